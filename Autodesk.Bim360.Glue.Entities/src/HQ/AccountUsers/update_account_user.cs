using System;
using System.Collections.Generic;
 
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{
 
    /// <summary>
    /// Request to update a list of users in one account.
    /// </summary>
    public class update_account_user
    {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        public IList<update_account_user_info> users { get; set; }
    }
}
