// API values
namespace Autodesk.Pelvotor.Api.Resolver
{
    /// <summary>
    /// API major version used for registry lookup and assembly version checks.
    /// </summary>
    class BuildVersionInfo
    {
        internal static int ApiMajor { get { return 23; } }
    }
} // namespace Autodesk.Pelvotor.Api.Resolver
