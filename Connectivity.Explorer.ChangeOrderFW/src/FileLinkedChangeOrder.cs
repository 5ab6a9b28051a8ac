/*
 * A change-order explorer row that also remembers the file version it is linked to; the
 * file-linked property provider reads that version to fetch file properties.
 */
using Connectivity.Services.Document;
using Connectivity.Services.ChangeOrder;
using Connectivity.Explorer.ChangeOrderObjects;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public class FileLinkedChangeOrder : ChangeOrderExplorerObject
    {
        public FileLinkedChangeOrder(FileVersion fv, ChangeOrder linkedCO)
            : base(linkedCO)
        {
            this.FileVersion = fv;
        }

        public FileVersion FileVersion { get; private set; }
    }
}
