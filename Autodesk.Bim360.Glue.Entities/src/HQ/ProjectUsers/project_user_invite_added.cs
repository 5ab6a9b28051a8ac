namespace Autodesk.Bim360.Glue.Entities.HQ.ProjectUsers
{
    /// <summary>
    /// Reply for one added project invite, echoing the email with the invite id and url.
    /// </summary>
    public class project_user_invite_added
    {

        /// <summary>
        /// Gets or sets the invite_id.
        /// </summary>
        public string invite_id { get; set; }

        /// <summary>
        /// Gets or sets the invite_url.
        /// </summary>
        public string invite_url { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }
    }
}
