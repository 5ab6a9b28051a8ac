using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{

    /// <summary>
    /// Reply after an account user is created, holding only its service id.
    /// </summary>
    public class account_user_created
    {
        
        /// <summary>
        /// Gets or sets the service_user_id.
        /// </summary>
        public System.Guid service_user_id { get; set; }        
    }
}
