using System;
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts
{

    /// <summary>
    /// Account creation request. Start and end dates are non-nullable and read as DateTime.MinValue
    /// when not set, so both must be filled. Limits on projects and users are nullable and may be
    /// left out. company_info is a nested object that may be null.
    /// </summary>
    public class create_account
    {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }
   
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string name { get; set; }
        
        /// <summary>
        /// Gets or sets the display_name.
        /// </summary>
        public string display_name { get; set; }        
        
        /// <summary>
        /// Gets or sets the price_model.
        /// </summary>
        public string price_model { get; set; }        
                
        /// <summary>
        /// Gets or sets the start_date.
        /// </summary>
        public System.DateTime start_date { get; set; }
        
        /// <summary>
        /// Gets or sets the end_date.
        /// </summary>
        public System.DateTime end_date { get; set; }        
        
        /// <summary>
        /// Gets or sets the max_projects.
        /// </summary>
        public Nullable<System.Int32> max_projects { get; set; }        
        
        /// <summary>
        /// Gets or sets the max_users.
        /// </summary>
        public Nullable<System.Int32> max_users { get; set; }

        /// <summary>
        /// Gets or sets the company_info.
        /// </summary>
        public company_info company_info { get; set; }
    }
}
