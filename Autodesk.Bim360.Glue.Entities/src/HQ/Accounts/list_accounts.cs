namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts
{
    /// <summary>
    /// Paged account listing. limit and offset default to zero when not set.
    /// </summary>
    public class list_accounts
    {

        /// <summary>
        /// Gets or sets the limit.
        /// </summary>
        public int limit { get; set; }
                
        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public int offset { get; set; }        
    }
}
