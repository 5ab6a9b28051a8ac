namespace Autodesk.Bim360.Glue.Entities.HQ.Invites
{
    /// <summary>
    /// Reply to a user invite, with an invite id and url as strings.
    /// </summary>
    public class user_invited
    {
        
        /// <summary>
        /// Gets or sets the invite_id.
        /// </summary>
        public string invite_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the invite_url.
        /// </summary>
        public string invite_url { get; set; }        
    }
}
