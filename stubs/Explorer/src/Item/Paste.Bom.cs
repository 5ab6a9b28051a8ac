// Stand-in for the explorer program's item paste handler (the handler of the "item.paste" command): pastes the items the
// program's Copy command put on its clipboard into the BOM of the destination row, through the BOM view's editor.
using System;
using System.Collections.Generic;
using System.Linq;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Framework
{
    public partial class ItemPasteHandler : IPasteHandler
    {
        /// <summary>The items on the program's clipboard.</summary>
        public static List<ItemRevision> Clipboard { get; } = new List<ItemRevision>();

        /// <summary>The row pasted into, or the selection whose first row is.</summary>
        public object Destination { get; set; }

        IExplorerObject Row { get { return Destination as IExplorerObject ?? (Destination as ExplorerSelectionSet)?.Objects.FirstOrDefault(); } }

        public bool IsPasteEnabled() { return Clipboard.Count > 0 && Row != null; }

        /// <summary>Adds the clipboard's items to the BOM of the destination row; a refused paste is shown to the user.</summary>
        public void Paste(IBomEditor editor)
        {
            try { editor.AddItems(Row, Clipboard); }
            catch (Exception ex) { Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex, null); }
        }
    }
}
