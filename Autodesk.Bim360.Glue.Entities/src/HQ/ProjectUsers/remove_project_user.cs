using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Request to remove a project user, with the same fields as the invite removal request.
    /// </summary>
    public class remove_project_user
    {
        
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the ea_project_id.
        /// </summary>
        public System.Guid ea_project_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }        
        
        /// <summary>
        /// Gets or sets the ea_user_id.
        /// </summary>
        public System.Guid ea_user_id { get; set; }        
    }
}
