// Stand-in for the viewer's licence service: it holds no licences, so every request is refused.
namespace Roamer
{
    public static class LicenseService
    {
        public static bool Request(string feature)
        {
            return false;
        }
    }
}
