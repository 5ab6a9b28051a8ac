// The facet and infoset files import these two namespaces; none of their types is used, so
// they are declared here empty.
namespace Autodesk.Ef.ABus
{
}

namespace Autodesk.Ef.ActiveData.Model
{
}
