using System;
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company
{
    /// <summary>
    /// Company update request: the partner_company_info fields plus the account and company ids
    /// that pick the target.
    /// </summary>
    public class update_company : partner_company_info
    {
        /// <summary>        
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }
        
        /// <summary>
        /// Gets or sets the ea_company_id.
        /// </summary>
        public System.Guid ea_company_id { get; set; }        
        
    }
}
