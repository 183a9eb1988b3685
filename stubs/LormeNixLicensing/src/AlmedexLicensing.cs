// Stand-in for the suite's licensing library (LormeNixLicensing). There is no licence server or
// key store here: every check refuses and no licence information is found. Nothing may pass it.
namespace LormeNixLicensing
{
    /// <summary>The licence checks the suite calls; each refuses.</summary>
    public static class AlmedexLicensing
    {
        /// <summary>The installed licence's details; none is installed, so null.</summary>
        public static ILicenseInfo GetLicenseInfo()
        {
            return null;
        }

        /// <summary>The seat (cloud) id of the installed licence; none is installed, so null.</summary>
        public static string GetMe()
        {
            return null;
        }

        /// <summary>
        /// Drops the installed licence, so that the next start asks for an activation. None is
        /// installed here, so there is nothing to drop.
        /// </summary>
        public static void RemoveLicense()
        {
        }

        /// <summary>Checks a feature's licence, warning the user on failure. Refuses: 0.</summary>
        public static long CheckLormeNixSecurity(LicenseArgs args, string name, ref int hash)
        {
            return 0;
        }

        /// <summary>Checks a feature's licence without a warning. Refuses: 0.</summary>
        public static long CheckLormeNixSecurityWithoutWarning(LicenseArgs args, string name, ref int hash)
        {
            return 0;
        }
    }

    /// <summary>The details of an installed licence.</summary>
    public interface ILicenseInfo
    {
        string UserEmail { get; }
        string UserName { get; }
        string CustomerNumber { get; }
        string CustomerName { get; }
    }

    /// <summary>The feature a licence check asks for.</summary>
    public class LicenseArgs
    {
        public LicenseArgs(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; set; }

        /// <summary>Whether the check is recorded in the licence's usage log.</summary>
        public bool TrackCheck { get; set; }

        /// <summary>The version of the suite that asks.</summary>
        public string AppVersion { get; set; }
    }
}
