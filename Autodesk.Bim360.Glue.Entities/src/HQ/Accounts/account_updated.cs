using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts {
    /// <summary>
    /// Reply after an account is updated. It mirrors update_account, but uses the service account
    /// id and non-nullable start and end dates, so the reply always carries both dates; an unset
    /// one reads as DateTime.MinValue. The limits stay nullable as in the request.
    /// </summary>
    public class account_updated {

        /// <summary>
        /// Initializes a new instance of the <see cref="account_updated" /> class.
        /// </summary>
        public account_updated() : base() { }
     
        /// <summary>
        /// Gets or sets the service_account_id.
        /// </summary>
        public System.Guid service_account_id { get; set; }       
        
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
        public System.DateTime start_date { get; set; }        
        
        /// <summary>
        /// Gets or sets the end_date.
        /// </summary>
        public System.DateTime end_date { get; set; }        
    }
}
