using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Reply for a removed project user with its service id, email and status.
    /// </summary>
    public class project_user_removed
    {
        
	    /// <summary>
		/// Gets or sets the service_user_id.
		/// </summary>
		public System.Guid service_user_id { get; set; }		
        
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }        
        
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }        
    }
}
