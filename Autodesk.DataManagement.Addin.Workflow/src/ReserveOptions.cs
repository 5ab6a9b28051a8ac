using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Workflow
{
    /// <summary>
    /// A Dto class for reserve options
    /// </summary>
    public abstract class ReserveOptions
    {
        /// <summary>
        /// Both workflows walk this set in full, so it must be assigned before the options reach
        /// DoWork; a null set fails there.
        /// </summary>
        public HashSet<IFile> SelectedFiles { get; set; }
    }

    /// <summary>
    /// A Dto class for checkout options
    /// </summary>
    public class CheckOutOptions : ReserveOptions
    {
        public CheckOutOptions()
        {
            Comment = null;
            GetLatestVersion = false;
            // Left null here so the data provider has to fill it from the user's selection.
            SelectedFiles = null; // must assign
        }

        public string Comment { get; set; }

        public bool GetLatestVersion { get; set; }
    }

    /// <summary>
    /// A Dto class for Undo checkout options
    /// </summary>
    public class UndoCheckOutOptions : ReserveOptions
    {
        public UndoCheckOutOptions()
        {
            // Files are replaced by default when a checkout is undone, unless the caller turns
            // this off.
            ReplaceFiles = true;
            SelectedFiles = null; // must assign
        }

        public bool ReplaceFiles { get; set; }
    }
}
