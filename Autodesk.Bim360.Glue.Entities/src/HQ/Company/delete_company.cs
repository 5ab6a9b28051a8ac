using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {

    /// <summary>
    /// Request to delete one company, named by account and company id.
    /// </summary>
    public class delete_company {

        /// <summary>
        /// Initializes a new instance of the <see cref="delete_company" /> class.
        /// </summary>
        public delete_company() : base() { }
        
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
