using System;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
 
    /// <summary>
    /// Request to list the projects of one account.
    /// </summary>
    public class list_projects
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="list_projects" /> class.
        /// </summary>
        public list_projects() : base() { }

        
        /// <summary>
        /// Gets or sets the ea_account_id.
        /// </summary>
        public System.Guid ea_account_id { get; set; }        
        
    }
}
