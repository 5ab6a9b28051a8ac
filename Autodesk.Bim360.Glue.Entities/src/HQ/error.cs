namespace Autodesk.Bim360.Glue.Entities.HQ {
    /// <summary>
    /// Error reply carrying a string code and a message, either of which may be null.
    /// </summary>
    public class error {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="error" /> class.
        /// </summary>
        public error() : base() { }

        /// <summary>
        /// Gets or sets the errorcode.
        /// </summary>
        public string errorcode { get; set; }        
        
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string message { get; set; }        
        
    }
}
