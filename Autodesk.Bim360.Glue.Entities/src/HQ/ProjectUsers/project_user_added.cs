using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Reply after adding a project user, giving the service user id and an invite url.
    /// </summary>
    public class project_user_added
    {

        /// <summary>
        /// Gets or sets the service_user_id.
        /// </summary>
        public System.Guid service_user_id { get; set; }
        
     
        /// <summary>
        /// Gets or sets the invite_url.
        /// </summary>
        public string invite_url { get; set; }        
    }
}
