/*
 * Supplies the names callers join with semicolons for TryBindToRuntime, where Any matches any
 * valid install at its list position.
 */
namespace Autodesk.Pelvotor.Api.Resolver
{
    public sealed class RuntimeNames
    {
        public static string PelvotorManage { get { return "Pelvotor Manage"; } }
        public static string PelvotorSimulate { get { return "Pelvotor Simulate"; } }
        public static string Any { get { return "Any"; } }
    }
} // namespace Autodesk.Pelvotor.Api.Resolver
