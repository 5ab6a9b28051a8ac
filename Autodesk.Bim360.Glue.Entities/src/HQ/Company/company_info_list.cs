using System;
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {
    /// <summary>
    /// Company listing entry: the partner_company_info fields plus the service id and a status
    /// string.
    /// </summary>
    public class company_info_list : partner_company_info {

        /// <summary>
        /// Initializes a new instance of the <see cref="company_info_list" /> class.
        /// </summary>
        public company_info_list() : base() { }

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
