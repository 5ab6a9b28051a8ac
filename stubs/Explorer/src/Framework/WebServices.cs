// Stand-in for the server client's licence-usage manager (Autodesk.Connectivity.WebServices.LicenseManager):
// tracks idle mode and running background operations.
namespace Autodesk.Connectivity.WebServices
{
    public partial class LicenseManager
    {
        public static LicenseManager Instance { get; } = new LicenseManager();
        public bool IdleMode { get; set; }
        public int BackgroundOperations { get; private set; }
        public bool IsApplicationInIdleMode() { return IdleMode; }
        public void StartBackgroundOperation() { BackgroundOperations++; }
        public void EndBackgroundOperation() { BackgroundOperations--; }
    }
}
