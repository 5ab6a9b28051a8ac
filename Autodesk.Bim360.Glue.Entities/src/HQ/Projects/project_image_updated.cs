using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    /// <summary>
    /// Reply after a project image changes, giving the service project id and the new image id.
    /// Both are non-nullable Guids.
    /// </summary>
    public class project_image_updated
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="project_image_updated" /> class.
        /// </summary>
        public project_image_updated() : base() { }

      
        /// <summary>
        /// Gets or sets the service_project_id.
        /// </summary>
        public System.Guid service_project_id { get; set; }
              
        

        /// <summary>
        /// Gets or sets the image_id.
        /// </summary>
        public System.Guid image_id { get; set; }
        
    }
}
