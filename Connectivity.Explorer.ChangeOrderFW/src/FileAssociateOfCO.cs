/*
 * Holds one file version together with its version number, its item revision and its pinned and
 * cloaked flags; the parameterless constructor exists for XML deserialization.
 */
using Connectivity.Services.Item;
using Connectivity.Services.Document;

namespace Connectivity.Explorer.ChangeOrderFW
{
    public class FileAssociateOfCO
    {
        public FileAssociateOfCO() { }//Default Constructor required for XML Deserialize

        public FileAssociateOfCO(FileVersion fv, long versionNumber, ItemRevision itemRev, bool pinned, bool fileCloaked )
        {
            this.m_file = fv;
            this.m_fileVersionNumber = versionNumber;
            this.m_itemRev = itemRev;
            this.m_pinned = pinned;
            this.m_fileCloaked = fileCloaked;
        }

        bool m_pinned;
        bool m_fileCloaked;
        FileVersion m_file;
        ItemRevision m_itemRev; //various of the ItemRevision obeject data
        /// <summary>
        /// Starts at 1 when an object is built with the parameterless constructor.
        /// </summary>
        long m_fileVersionNumber = 1;  //various of the files version number
        public long VersionNumber { get { return this.m_fileVersionNumber; } set { this.m_fileVersionNumber = value; } }
        public bool IsPinned { get { return this.m_pinned; } set { this.m_pinned = value; } }
        
        /// <summary>
        /// Has no setter, so only the full constructor sets it; an object produced by XML
        /// deserialization keeps false.
        /// </summary>
        public bool FileCloaked { get { return this.m_fileCloaked; } }
   
        public FileVersion FileVer { get { return this.m_file; } set { this.m_file = value; } }

        public ItemRevision ItemRev { get { return this.m_itemRev; } set { this.m_itemRev = value; } }

    }
}
