using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {
    /// <summary>
    /// Reply after a company is updated, with its service id and a status string.
    /// </summary>
    public class company_updated {

        /// <summary>
        /// Initializes a new instance of the <see cref="company_updated" /> class.
        /// </summary>
        public company_updated() : base() { }
      
        /// <summary>
        /// Gets or sets the service_company_id.
        /// </summary>
        public System.Guid service_company_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }        
    }
}
