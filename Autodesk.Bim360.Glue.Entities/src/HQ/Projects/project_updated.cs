/*
 * Defines project_updated as project_created unchanged, holding the same service_project_id and
 * status properties.
 */
namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    public class project_updated : project_created
    {
        
    }
}
