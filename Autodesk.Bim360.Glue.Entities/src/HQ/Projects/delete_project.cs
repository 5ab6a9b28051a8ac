using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{


    /// <summary>
    /// Request to delete one project, named by account and project id.
    /// </summary>
    public class delete_project
    {
        
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the ea_project_id.
        /// </summary>
        public System.Guid ea_project_id { get; set; }        
        

    }
}
