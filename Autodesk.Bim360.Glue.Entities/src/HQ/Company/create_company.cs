using System;
using Autodesk.Bim360.Entities.Hq.V1;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company
{

    /// <summary>
    /// Request to create one or more companies under an account. The list may be null or empty.
    /// </summary>
    public class create_company
    {

        /// <summary>        
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }
              
        /// <summary>
        /// Gets or sets the companies.
        /// </summary>
        public IList<partner_company_info> companies { get; set; }
    }
}
