/*
 * Builds licensing arguments for a module id and stamps them with the suite's current version
 * string.
 */
using System;
using System.Security.Cryptography;
using LormeNixLicensing;

namespace LormeNix.Infrastructure.Helpers
{
    public static class SuiteLicenseHelper
    {
        public static LicenseArgs CreateLicenseArgs(int moduleId)
        {
            LicenseArgs licenseArgs = new LicenseArgs(moduleId);
            licenseArgs.AppVersion = Core.SuiteVersion.Version.ToString();

            return licenseArgs;
        }
    }
}
