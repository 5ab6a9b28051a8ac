// Stand-in for the viewer API's unit and command-context enums that the viewer bridge (001) names.
namespace Autodesk.Pelvotor.Api
{
    public enum Units
    {
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUCIPExecutionContext
    {
    }
}
