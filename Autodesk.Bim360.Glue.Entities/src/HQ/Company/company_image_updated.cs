using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Company {
    /// <summary>
    /// Reply after a company image changes, with the service company id and the new image id.
    /// </summary>
    public class company_image_updated {

        /// <summary>
        /// Initializes a new instance of the <see cref="company_image_updated" /> class.
        /// </summary>
        public company_image_updated() : base() { }
        
        /// <summary>
        /// Gets or sets the service_company_id.
        /// </summary>
        public System.Guid service_company_id { get; set; }              
        

        /// <summary>
        /// Gets or sets the image_id.
        /// </summary>
        public System.Guid image_id { get; set; }        
    }
}
