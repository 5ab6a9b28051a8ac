using System;
using Autodesk.Bim360.Entities.Hq.V1;
using System.Collections.Generic;

namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{

    /// <summary>
    /// Request to create a list of users in one account.
    /// </summary>
    public class create_account_user
    {

        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }

        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        public IList<create_account_user_info> users { get; set; }
    }
}
