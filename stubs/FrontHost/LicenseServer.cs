// Stand-in for the till's licence server. It grants no licence module: every request is refused.
namespace FrontHost
{
    internal static class LicenseServer
    {
        public static bool IsModuleGranted(int moduleId)
        {
            return false;
        }
    }
}
