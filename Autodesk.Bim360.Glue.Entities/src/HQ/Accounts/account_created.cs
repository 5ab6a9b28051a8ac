using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts {
    /// <summary>
    /// Reply after an account is created, with its service id, a status string and a host id given
    /// as a string.
    /// </summary>
    public class account_created {

        /// <summary>
        /// Initializes a new instance of the <see cref="account_created" /> class.
        /// </summary>
        public account_created() : base() { }

      
        /// <summary>
        /// Gets or sets the service_account_id.
        /// </summary>
        public System.Guid service_account_id { get; set; }
               

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }
        
        /// <summary>
        /// Gets or sets the glue_host_id.
        /// </summary>
        public string glue_host_id { get; set; }        
    }
}
