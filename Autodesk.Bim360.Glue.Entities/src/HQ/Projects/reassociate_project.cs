using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    /// <summary>
    /// Request that moves a project from ea_project_id to new_ea_project_id within one account.
    /// Each id reads as Guid.Empty if left unset.
    /// </summary>
    public class reassociate_project
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="reassociate_project" /> class.
        /// </summary>
        public reassociate_project() : base() { }

  
        
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the ea_project_id.
        /// </summary>
        public System.Guid ea_project_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the new_ea_project_id.
        /// </summary>
        public System.Guid new_ea_project_id { get; set; }        
        

    }
}
