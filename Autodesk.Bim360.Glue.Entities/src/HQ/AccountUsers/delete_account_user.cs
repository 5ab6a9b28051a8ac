using System;


namespace Autodesk.Bim360.Glue.Entities.HQ.AccountUsers
{
    /// <summary>
    /// Request to delete an account user, identified by ea_user_id, email and oxygen_id together.
    /// No account id is carried here.
    /// </summary>
    public class delete_account_user
    {
        /// <summary>
        /// Gets or sets the ea_user_id.
        /// </summary>
        public System.Guid ea_user_id { get; set; }
        
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        public string email { get; set; }                                
        
        /// <summary>
        /// Gets or sets the oxygen_id.
        /// </summary>
        public string oxygen_id { get; set; }        
    }
}
