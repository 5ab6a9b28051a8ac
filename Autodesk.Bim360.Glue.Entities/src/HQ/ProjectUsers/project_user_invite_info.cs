using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{

    /// <summary>
    /// One invitee in a project invite request, with a Guid company id, unlike the string company
    /// id in invite_user.
    /// </summary>
    public class project_user_invite_info
    {

        /// <summary>
        /// Default constructor.
        /// </summary>
        public project_user_invite_info() : base()
        { }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        public string role { get; set; }

        /// <summary>
        /// Gets or sets the company_id.
        /// </summary>
        public System.Guid company_id { get; set; }

        /// <summary>
        /// Gets or sets the ea_user_id.
        /// </summary>
        public System.Guid ea_user_id { get; set; }
    }
}
