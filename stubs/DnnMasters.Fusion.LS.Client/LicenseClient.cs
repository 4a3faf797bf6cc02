// Stand-in for the client of a licence server, which cannot be reached here: it ALWAYS refuses.
// No key, domain, setting or date makes GetInstallationStatus answer Registered, and the trial is always expired.
using System;
using System.Reflection;

namespace DnnMasters.Fusion.LS.Client
{
    public static class LicService
    {
        public enum InstallationStatus
        {
            Registered,
            Pending,
            NotRegistered,
            LocationInvalid,
            LicenseInvalid,
            LicenseExpired,
            ApplicationInvalid
        }
    }

    public class LicenseUtility
    {
        public LicenseUtility(Assembly assembly, string licenseKey, string domain)
        {
        }

        // No licence server can register a key here.
        public LicService.InstallationStatus GetInstallationStatus()
        {
            return LicService.InstallationStatus.NotRegistered;
        }
    }

    public class TrialChecker
    {
        public TrialChecker(Assembly assembly, string domain)
        {
        }

        public bool IsExpired => true;

        public TimeSpan ExpireTime => TimeSpan.Zero;

        public void Check()
        {
        }
    }
}
