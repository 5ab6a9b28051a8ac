using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{
    /// <summary>
    /// Paged listing of account users. limit and offset are plain ints, so both default to zero
    /// when not set.
    /// </summary>
    public class list_account_users
    {
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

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
