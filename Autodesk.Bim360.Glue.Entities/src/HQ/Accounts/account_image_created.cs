using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Accounts
{

    /// <summary>
    /// Reply after an account image is created, with the service account id and the image id.
    /// </summary>
    public class account_image_created
    {
        
        /// <summary>
        /// Gets or sets the service_account_id.
        /// </summary>
        public System.Guid service_account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the image_id.
        /// </summary>
        public System.Guid image_id { get; set; }       
    }
}
