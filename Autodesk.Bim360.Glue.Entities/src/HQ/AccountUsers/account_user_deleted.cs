using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{

    /// <summary>
    /// Reply after an account user is deleted, with email, service id and status.
    /// </summary>
    public class account_user_deleted
    {
        
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }        
        
        /// <summary>
        /// Gets or sets the service_user_id.
        /// </summary>
        public System.Guid service_user_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }        
    }
}
