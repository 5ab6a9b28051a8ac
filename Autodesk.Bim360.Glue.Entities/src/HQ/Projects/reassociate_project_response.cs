namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    /// <summary>
    /// Reply to a project reassociation, holding only a status string.
    /// </summary>
    public class reassociate_project_response
    {
        
 
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public string status { get; set; }
    }
}
