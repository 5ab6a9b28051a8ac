/*
 * Declares create_project as update_project with no added members, so it carries exactly
 * update_project's properties.
 */
using Autodesk.Bim360.Entities.Hq.V1;

namespace Autodesk.Bim360.Glue.Entities.HQ.Projects
{
    public class create_project : update_project
    {
    }
}
