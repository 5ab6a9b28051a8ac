using System;
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {
    /// <summary>
    /// Company list request: the partner_company_info fields plus the account id.
    /// </summary>
    public class list_company : partner_company_info {

        /// <summary>
        /// Initializes a new instance of the <see cref="list_company" /> class.
        /// </summary>
        public list_company() : base() { }
        
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }        
        
    }
}
