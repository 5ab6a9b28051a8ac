using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    /// <summary>
    /// Reply after a project is created, with its service id and a status string.
    /// </summary>
    public class project_created
    {
        
      
        /// <summary>
        /// Gets or sets the service_project_id.
        /// </summary>
        public System.Guid service_project_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }        
    }
}
