using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNixLicensing;


namespace LormeNix.Materials.Security
{
	/// <summary>
    /// A helper class for licensing features.
    /// </summary>
    public sealed class LicenseHelper
    {
        #region Inner Class

        /// <summary>
        /// The default licence check, backed by the LormeNixLicensing suite calls.
        /// </summary>
        private class LMSLicenseService : ILicenseService
        {
            #region Fields

            /// <summary>
            /// Static, so results are shared by every LicenseHelper instance for the life of the
            /// process.
            /// </summary>
            private static readonly ConcurrentDictionary<int, bool> _licensedFeatures = new ConcurrentDictionary<int, bool>();

            #endregion

            #region ILicenseService Methods

            public bool IsFeatureEnabled(LicenseArgs licenseArgs, string appName, bool withWarning)
            {
                if (licenseArgs == null) throw new ArgumentNullException("licenseArgs");

                // Results are cached by ModuleId alone. The first call's appName and withWarning
                // decide the result, and a module is never checked again. GetOrAdd may run
                // CheckLicense more than once under concurrent first calls.
                return _licensedFeatures.GetOrAdd(licenseArgs.ModuleId, key => CheckLicense(licenseArgs, appName, withWarning));
            }

            #endregion

            #region Methods

            private bool CheckLicense(LicenseArgs licenseArgs, string appName, bool withWarning)
            {
                int suiteDaysLeft = 0;
                long licenseValue = withWarning ?
                    AlmedexLicensing.CheckLormeNixSecurity(licenseArgs, appName, ref suiteDaysLeft) :
                    AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(licenseArgs, appName, ref suiteDaysLeft);

                if (licenseValue != 0)
                {
                    // A nonzero result counts only if it equals the first Next() of a Random
                    // seeded with the days left. Any other value is treated as unlicensed.
                    Random licenseRand = new Random(suiteDaysLeft);
                    long licenseSeed = licenseRand.Next();
                    if (licenseSeed != licenseValue)
                    {
                        licenseValue = 0;
                    }
                }

                return licenseValue != 0;
            }

            #endregion
        }

        #endregion

        #region Constants

		private static readonly Dictionary<Guid, int> _legacyIds = new Dictionary<Guid, int> {
			{ new Guid("A39FDE95-6E5C-48C2-9C72-7C92BAF226AA"), 0 },
			{ new Guid("BA396A8E-E643-4C8E-B497-99BF013B4FD5"), 1 },
			{ new Guid("231D4B35-D439-46E1-BE8E-D6457BE37B22"), 22 },
		};

		#endregion

		#region Fields

        private ILicenseService _licenseService = new LMSLicenseService();

		#endregion

        #region Properties

        /// <summary>
        /// Gets or sets the service for checking licensed features.
        /// </summary>
        public ILicenseService LicenseService
        {
            get { return _licenseService; }
            set { _licenseService = value; }
        }

        #endregion

        #region Constructors

        public LicenseHelper()
        {
        }

        /// <summary>
        /// Uses the given service for the licence checks; null keeps the default service.
        /// </summary>
        public LicenseHelper(ILicenseService licenseService)
        {
            if (licenseService != null)
                _licenseService = licenseService;
        }

        #endregion

        #region Public Methods

        /// <summary>
		/// Checks that the application is licensed for materials tracking.
		/// </summary>
		public void CheckLicensing()
		{
            // Modules and app names are paired by index and tried in order. Any one of them grants
            // materials use and ends the check early.
            int[] engineeringModules = { 10, 33, 15 };
            string[] engineeringApps = { "Engineering", "Structure", "MBA" };
            LicenseArgs engineeringLicense = CreateLicenseArgs(0, false);
            for (int i = 0; i < engineeringModules.Length; i++)
            {
                engineeringLicense.ModuleId = engineeringModules[i];
                if (LicenseService.IsFeatureEnabled(engineeringLicense, engineeringApps[i], false)) return;
            }

            // The materials module is tried last and is the only check made with warnings and
            // TrackCheck on.
            engineeringLicense.ModuleId = 36;
            engineeringLicense.TrackCheck = true;
            if (LicenseService.IsFeatureEnabled(engineeringLicense, "Materials", true)) return;

            throw new LicenseFailedException("Not licensed for materials usage");
		}

		/// <summary>
		/// Checks if feature Material User Defined Values license(3604) if application is US, Material UDFs license(3602) otherwise.
		/// return <code>true</code> when enabled, <code>false</code> otherwise.
		/// </summary>
		public bool IsLicensedForUserDefinedEngineeringValues()
		{
			SysInfo sysinfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
			// North American (US) sites check 3604 and all other regions check 3602.
			int moduleId = (sysinfo.Region == RegionType.NorthAmerica) ? 3604 : 3602;
			LicenseArgs licenseArgs = CreateLicenseArgs(moduleId, true);
			return LicenseService.IsFeatureEnabled(licenseArgs, "Materials", false);
		}

        /// <summary>
        /// Checks if the alias product line is licensed.
        /// It is based off item 3603
        /// </summary>
        /// <returns>True when licensed for Alieases</returns>
        public bool IsLicensedForAlias()
        {
            var licenseArgs = CreateLicenseArgs(3603, true);
            return LicenseService.IsFeatureEnabled(licenseArgs, "Materials", false);
        }

		/// <summary>
		/// Returns the features licensed for a manufacturer with a specified ID.
		/// </summary>
		/// <param name="manufacturerId">The selected manufacturer's global ID.</param>
		public LicensedFeatures GetManufacturerFeatures(Guid manufacturerId)
		{
			// Ids that yield no manufacturer code keep every feature.
			LicensedFeatures features = LicensedFeatures.All;

			int manufactureCode;
			// Known legacy ids map to fixed codes. Any other id supplies its code from the third
			// group of its "D" form.
			if (!_legacyIds.TryGetValue(manufacturerId, out manufactureCode)) {
				string hex = manufacturerId.ToString("D", CultureInfo.InvariantCulture).Substring(14, 4);
				// Only groups starting with "1" carry a code, held in the last three hex digits.
				// For example, "102A" gives "02A", which is 42. Any other group gives -1.
				if (hex.StartsWith("1")) {
					hex = hex.Substring(1);
					manufactureCode = Convert.ToInt32(hex, 16);
				} else {
					manufactureCode = -1;
				}
			}
			if (manufactureCode >= 0) {
				// Each manufacturer has a block of ten module ids. Code 22 gives 10220 for
				// Inclusion and 10221 for Design.
				int baseModuleId = (manufactureCode * 10) + 10000;
				features = LicensedFeatures.None;
				// The array order fixes the offset from baseModuleId, so reordering it swaps which
				// module unlocks which feature.
				LicensedFeatures[] manufacturerFeature = { LicensedFeatures.Inclusion, LicensedFeatures.Design };
				LicenseArgs licenseArgs = CreateLicenseArgs(0, false);
				for (int i = 0; i < manufacturerFeature.Length; i++) {
					licenseArgs.ModuleId = baseModuleId + i;
					// The app name is built per module, for example "manufacturer10220".
					if (LicenseService.IsFeatureEnabled(licenseArgs, "manufacturer" + licenseArgs.ModuleId, false)) {
						features |= manufacturerFeature[i];
					}
				}
			}

			return features;
		}

		/// <summary>
		/// Whether a manufacturer's materials may be included: its licensed features hold
		/// Inclusion.
		/// </summary>
		public bool IsManufacturerLicensed(Guid manufacturerId)
		{
			return GetManufacturerFeatures(manufacturerId).HasFlag(LicensedFeatures.Inclusion);
		}

		/// <summary>
		/// Checks if trace mode is licensed
		/// </summary>
		/// <returns>True when licensed for trace mode</returns>
		public bool IsLicensedForTraceMode()
		{
			var licenseArgs = CreateLicenseArgs(419, true);
			return LicenseService.IsFeatureEnabled(licenseArgs, "Trace Mode", false);
		}

		#endregion

		#region Private Methods
        /// <summary>
        /// Wraps the suite factory so every caller also sets TrackCheck.
        /// </summary>
        private LicenseArgs CreateLicenseArgs(int moduleId, bool trackCheck)
        {
            LicenseArgs licenseArgs = SuiteLicenseHelper.CreateLicenseArgs(moduleId);
            licenseArgs.TrackCheck = trackCheck;
            return licenseArgs;
        }

		#endregion
    }
}
