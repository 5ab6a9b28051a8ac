/*
 * Defines project_deleted as project_created with nothing added, so it carries only
 * service_project_id and status.
 */
namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    public class project_deleted : project_created
    {

    }
}
