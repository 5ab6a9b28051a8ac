using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts
{

    /// <summary>
    /// Account update request. Apart from the account id, every field is a nullable type or a
    /// string, so a request can leave any of them null. Unlike create_account, the dates here are
    /// nullable, which lets a request leave them out. The limits may likewise be null.
    /// </summary>
    public class update_account
    {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

        /// <summary>
        /// Gets or sets the display_name.
        /// </summary>
        public string display_name { get; set; }        
        
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }        
        
        /// <summary>
        /// Gets or sets the status_reason.
        /// </summary>
        public string status_reason { get; set; }        
                
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        public string category { get; set; }        
        
        /// <summary>
        /// Gets or sets the price_model.
        /// </summary>
        public string price_model { get; set; }        
        
        /// <summary>
        /// Gets or sets the max_projects.
        /// </summary>
        public Nullable<System.Int32> max_projects { get; set; }        
        
        /// <summary>
        /// Gets or sets the max_users.
        /// </summary>
        public Nullable<System.Int32> max_users { get; set; }        
        
        /// <summary>
        /// Gets or sets the start_date.
        /// </summary>
        public Nullable<System.DateTime> start_date { get; set; }        
        
        /// <summary>
        /// Gets or sets the end_date.
        /// </summary>
        public Nullable<System.DateTime> end_date { get; set; }        
    }
}
