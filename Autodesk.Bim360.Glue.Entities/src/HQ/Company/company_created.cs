using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {
    /// <summary>
    /// Reply after a company is created, holding only its service id.
    /// </summary>
    public class company_created {

        /// <summary>
        /// Initializes a new instance of the <see cref="company_created" /> class.
        /// </summary>
        public company_created() : base() { }
      
        /// <summary>
        /// Gets or sets the service_company_id.
        /// </summary>
        public System.Guid service_company_id { get; set; }        
        
    }
}
