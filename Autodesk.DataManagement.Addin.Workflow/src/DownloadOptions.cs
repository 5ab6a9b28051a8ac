namespace Autodesk.DataManagement.Addin.Workflow
{
    /// <summary>
    /// A data class for download options
    /// </summary>
    public class DownloadOptions
    {
        /// <summary>
        /// Chooses what happens on download: read-only copy, checkout, or checkout of all files.
        /// </summary>
        public enum Actions
        {
            ReadOnly,
            CheckOut,
            CheckOutAll
        }

        /// <summary>
        /// Gets and sets the action to download
        /// </summary>
        public Actions Action { get; set; }
        
        /// <summary>
        /// Gets and sets whether it should perform the operation on the latest file
        /// </summary>
        public bool IsLatest { get; set; }

        /// <summary>
        /// Set whether to work with the released or unreleased file
        /// </summary>
        public bool ReleaseBiased { get; set; } 
    }
}
