using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Request to invite a list of users to one project under one account. The list may be null or
    /// empty; each entry carries its own email, role and company.
    /// </summary>
    public class add_project_user_invite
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
        /// Gets or sets the users.
        /// </summary>
        public IList<project_user_invite_info> users { get; set; }
    }
}
