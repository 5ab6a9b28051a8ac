using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Invites
{

    /// <summary>
    /// Invite request. Its account and project ids lack the ea_ prefix used elsewhere, and
    /// company_id is a string here rather than a Guid.
    /// </summary>
    public class invite_user
    {
        
        /// <summary>
        /// Gets or sets the account_id.
        /// </summary>
        public System.Guid account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the project_id.
        /// </summary>
        public System.Guid project_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }        
        
        /// <summary>
        /// Gets or sets the ea_user_id.
        /// </summary>
        public System.Guid ea_user_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        public string role { get; set; }        
        
        /// <summary>
        /// Gets or sets the company_id.
        /// </summary>
        public string company_id { get; set; }        
    }
}
