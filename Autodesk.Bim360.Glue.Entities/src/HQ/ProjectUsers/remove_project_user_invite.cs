using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Request to remove a project invite, naming the account, the project and the user by email
    /// and id.
    /// </summary>
    public class remove_project_user_invite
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
