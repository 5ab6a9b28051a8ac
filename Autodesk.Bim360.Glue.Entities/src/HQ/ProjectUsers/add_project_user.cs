using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers {

    /// <summary>
    /// Request to add one user to a project. Guid fields read as Guid.Empty when not set, so
    /// callers must fill each id they mean to send.
    /// </summary>
    public class add_project_user {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

        /// <summary>
        /// Gets or sets the ea_user_id.
        /// </summary>
        public System.Guid ea_user_id { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        public string role { get; set; }

        /// <summary>
        /// Gets or sets the oxygen_id.
        /// </summary>
        public string oxygen_id { get; set; }

        /// <summary>
        /// Gets or sets the company_id.
        /// </summary>
        public System.Guid company_id { get; set; }

        /// <summary>
        /// Gets or sets the ea_project_id.
        /// </summary>
        public System.Guid ea_project_id { get; set; }
    }
}
