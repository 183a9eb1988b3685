using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.UI;
using LormeNix.Utilities.Configuration;
using LormeNixLicensing;
using System;
using System.IO;
using System.Windows.Forms;
using LicenseUtil = LormeNix.Infrastructure.Helpers.SuiteLicenseHelper;

namespace LormeNix.Settings
{
	/// <summary>
	/// Serves as the primary application settings entry point and takes care of setting correct local settings
	/// </summary>
	public static class ApplicationSettings
	{
		#region Product IDs
		/// <summary>
		/// Each product ID is compared against the installed product ID in Initialize to decide
		/// which product license is checked.
		/// </summary>
		private static readonly Guid StructureProductID = new Guid("84147AC4-1024-4527-A16E-01ADCF20BECB");
		private static readonly Guid SupplierProductID = new Guid("54A4F58A-A38A-4371-BFC2-8C07AA5C412E");
		private static readonly Guid MiveLorProductID = new Guid("388C3C87-0477-45D6-B5CC-E111CFD0E8B0");
		private static readonly Guid EORVerticalProductID = new Guid("AFA7BAA1-2CC4-4C37-9941-0869444C8F32");
		#endregion

		#region Internal Fields

		/// <summary>
		/// This is a flag that a program can use when setting up the ApplcationSettings.  i.e.  IsViewerApplication = true|false;
		/// </summary>
		private static Boolean _isViewerApplication = false;

		/// <summary>
		/// This is a flag that a program can use when setting up the ApplicationSettings.  i.e. IsStandaloneEngineering = true|false;
		/// </summary>
		private static Boolean _isStandaloneEngineering = false;

		/// <summary>
		/// This is a flag that a program can use to check if the truss design engine is licensed
		/// </summary>
		private static Boolean _trussDesignEngineLicensed = false;

		/// <summary>
		/// This is a flag that a program can use to check if the Nimbus Integration is licensed
		/// </summary>
		private static Boolean _nimbusIntegration = false;

		/// <summary>
		/// This is a flag that a program can use to check if the Management Module is Licensed
		/// </summary>
		private static Boolean _management = false;

		/// <summary>
		/// This is a flag that a program can use when setting up the ApplicationSettings. i.e. IsInputDistanceFISFormat = true|false;
		/// </summary>
		private static Boolean _isInputDistanceFISFormat = false;

		/// <summary>
		/// This is a flag that a program can use when setting up the ApplicationSettings.  i.e. IsRunningSeals = true|false;
		/// </summary>
		private static Boolean _isRunningSeals = false;

		/// <summary>
		/// This is a flag that a program can use when setting up the ApplicationSettings.  i.e. IsReviewingEngineer = true|false;
		/// </summary>
		private static Boolean _isReviewingEngineer = false;

		/// <summary>
		/// Indicates whether new jobs should use truss framer functions when updating instead of traditional framer.
		/// </summary>
		private static Boolean _newJobsUseTrussIntegration = false;

		/// <summary>
		/// This is the current global display units.
		/// </summary>
		private static UnitScheme displayUnits = null;
		#endregion

		#region Configuration
		/// <summary>
		/// Sets the current application configuration to the specified configuration.
		/// </summary>
		/// <param name="config"></param>
		public static void SetConfiguration(Configuration config)
		{
			// Only the stored value changes; licensing flags already computed by Initialize are
			// not recomputed, and IsCurrentConfiguration reads the new value on its next call.
			configuration = config;
		}

		/// <summary>
		/// The system trace flag
		/// </summary>
		private static bool _isSystemTrace = false;
		/// <summary>
		/// Reading this triggers the one-time license check, so the first read can be slower than
		/// later ones.
		/// </summary>
		public static bool IsSystemTrace
		{
			get
			{
				Initialize();
				return _isSystemTrace;
			}
		}

		/// <summary>
		/// The MiveLor Integration flag
		/// </summary>
		private static bool _isMiveLor = false;
		public static bool IsMiveLor
		{
			get
			{
				Initialize();
				return _isMiveLor;
			}
		}

		/// <summary>
		/// Set once by Initialize; after that the licensing flags below are never refreshed for the
		/// life of the process.
		/// </summary>
		private static bool _isInitialized = false;
		private static bool _designEngineAssemblyPresent = false;
		/// <summary>
		/// Only one of the four product flags can become true, because Initialize checks a single
		/// installed product.
		/// </summary>
		private static bool _isTrussFramer = false;
		private static bool _isSupply = false;
		private static bool _isEORVertical = false;

		/// <summary>
		/// Gets a value indicating whether [is EOR vertical].
		/// </summary>
		/// <value><c>true</c> if [is EOR vertical]; otherwise, <c>false</c>.</value>
		public static bool IsEORVertical
		{
			get
			{
				Initialize();
				return _isEORVertical;
			}
		}

		/// <summary>
		/// Configuration is a flags type, so this default is matched by bitwise overlap in
		/// IsCurrentConfiguration rather than by equality.
		/// </summary>
		private static Configuration configuration = Configuration.USA;

		/// <summary>
		/// Gets or sets a value indicating whether the application is a viewer application.
		/// </summary>
		public static bool IsViewerApplication
		{
			get { return _isViewerApplication; }
			set { _isViewerApplication = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the defalt input distances should follow
		/// the FIS input format.
		/// </summary>
		public static bool IsInputDistanceFISFormat
		{
			get { return _isInputDistanceFISFormat; }
			set { _isInputDistanceFISFormat = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the application is running in Standalone Engineering mode.
		/// </summary>
		public static bool IsStandaloneEngineering
		{
			get { return _isStandaloneEngineering; }
			set { _isStandaloneEngineering = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the application is running Seals Module.
		/// </summary>
		public static bool IsRunningSeals
		{
			get { return _isRunningSeals; }
			set { _isRunningSeals = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the application is running EOR Module 
		/// </summary>
		public static bool IsReviewingEngineer
		{
			get { return _isReviewingEngineer; }
			set { _isReviewingEngineer = value; }
		}

		/// <summary>
		/// Indicates whether new jobs should use truss framer functions when updating instead of traditional framer.
		/// </summary>
		public static Boolean NewJobsUseTrussIntegration
		{
			// Asia Pacific always reads true once truss integration is supported; North America
			// returns the stored flag; any other configuration reads false even if the stored flag
			// is true.
			get
			{
				Initialize();

				if (ApplicationSupportsTrussIntegration)
				{
					if (ApplicationConfiguration.IsCurrentConfiguration(Configuration.AsiaPacific))
					{
						return true;
					}

					if (ApplicationConfiguration.IsCurrentConfiguration(Configuration.NorthAmerica))
					{
						return _newJobsUseTrussIntegration;
					}
				}

				return false;
			}
			set
			{
				// Initialize runs first so that its own default for the flag cannot later
				// overwrite the value assigned here.
				Initialize();

				// Only allow this to be true if the necessary pre-requisites to use truss framer are true.
				// False can be set at anytime.
				_newJobsUseTrussIntegration = value && ApplicationSupportsTrussIntegration;
			}
		}

		/// <summary>
		/// Gets a boolean flag that indicates whether the current application supports Truss Integration and Truss Design and the appropriate license is enabled.
		/// </summary>
		public static Boolean ApplicationSupportsTrussIntegration
		{
			get
			{
				Initialize();

				// The design engine file must be in the runtime folder for every configuration;
				// the licenses are consulted only for North America.
				if (_designEngineAssemblyPresent)
				{
					// This combination is required for all Asia Pacific applications.
					if (ApplicationConfiguration.IsCurrentConfiguration(Configuration.AsiaPacific))
					{
						return true;
					}

					// These two license options are used for North America applications.
					if (ApplicationConfiguration.IsCurrentConfiguration(Configuration.NorthAmerica))
					{
						// North America needs a truss framer or EOR vertical product license plus
						// the truss design engine license.
						return (_isTrussFramer || _isEORVertical) && _trussDesignEngineLicensed;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a boolean flag that indicates whether the current application supports Nimbus Integration and the Integration license is on.
		/// </summary>
		public static Boolean ApplicationSupportsNimbusIntegration
		{
			get
			{
				Initialize();
				// Always false; Initialize still runs so that reading this has the same side
				// effects as the other license properties.
				return false;
			}
		}

		/// <summary>
		/// Gets a Boolean flag that indicates whether the management Module is Licensed or not
		/// </summary>
		public static Boolean IsManagementLicensed
		{
			get
			{
				Initialize();
				return _management;
			}
		}

		/// <summary>
		/// Gets the current application configuration.
		/// </summary>
		internal static Configuration Configuration
		{
			get { return configuration; }
		}
		#endregion

		#region User Mode
		/// <summary>
		/// With every bit set, IsUserModeValid passes for any user mode that has at least one bit.
		/// </summary>
		private static UserMode userMode = UserMode.AllUserModesSupported;

		/// <summary>
		/// Sets the current application user mode to the specified mode.
		/// </summary>
		/// <param name="mode"></param>
		public static void SetCurrentUserMode(UserMode mode)
		{
			userMode = mode;
		}

		/// <summary>
		/// Gets the current application user mode.
		/// </summary>
		internal static UserMode CurrentUserMode
		{
			get { return userMode; }
		}
		#endregion

		#region Input Mode
		/// <summary>
		/// Standard is the first input mode registered, so it holds the lowest bit.
		/// </summary>
		private static InputMode inputMode = InputMode.Standard;

		/// <summary>
		/// Sets the current application input mode to the specified mode.
		/// </summary>
		/// <param name="mode"></param>
		public static void SetCurrentInputMode(InputMode mode)
		{
			inputMode = mode;
		}

		/// <summary>
		/// Gets the current application input mode.
		/// </summary>
		internal static InputMode CurrentInputMode
		{
			get { return inputMode; }
		}
		#endregion

		#region Display Units

		/// <summary>
		/// Sets the current global application units to the specified mode mode.
		/// If you do not set the current units, this application will use the user preferred UI units definition.
		/// For example, if the users preferred units are USA, this application will showthem using USA units. 
		/// </summary>
		/// <param name="units"></param>
		public static void SetDisplayUnits(UnitScheme units)
		{
			displayUnits = units;
		}

		/// <summary>
		/// Gets the current global application display units
		/// </summary>
		internal static UnitScheme DisplayUnits
		{
			get
			{
				// With nothing set, the scheme is read from UnitsAPI on every call, so changes to
				// the user's preferred units show up immediately.
				if (displayUnits == null)
					return UnitsAPI.Instance.CurrentUnitScheme;
				else
					return displayUnits;
			}
		}
		#endregion

		#region Fis Input
		private static bool useFisCalculator = false;

		/// <summary>
		/// Gets or Sets the flag to indicate that the FisCalculator should be used.
		/// </summary>
		public static bool UseFisCalculator
		{
			get
			{
				return useFisCalculator;
			}
			set
			{
				useFisCalculator = value;
			}
		}
		#endregion

		/// <summary>
		/// This function determines if an application is present, and licensed for Truss Framer or EOR
		/// </summary>
		private static void Initialize()
		{
			// Not locked; two threads reaching this at once can both run the license checks, and
			// the results are the same.
			if (!_isInitialized)
			{
				// The same seed variable is passed by reference through every license check in
				// this run, so each check starts from the value the previous one left.
				Int32 seed = 0;

				if (InstalledProductID == StructureProductID)
				{
					_isTrussFramer = IsLicensed(33, "TrussFramer", ref seed);
					if (_isTrussFramer == true)
					{
						// Trace mode is checked only when the product license itself passed;
						// otherwise it stays false.
						_isSystemTrace = IsLicensed(419, "Trace Mode", ref seed);
					}
				}
				else if (InstalledProductID == MiveLorProductID)
				{
					_isMiveLor = IsLicensed(40, "MiveLor", ref seed);
					if (_isMiveLor == true)
					{
						_isSystemTrace = IsLicensed(4003, "Trace Mode", ref seed);
					}
				}
				else if (InstalledProductID == SupplierProductID)
				{
					_isSupply = IsLicensed(37, "Supply", ref seed);
					if (_isSupply == true)
					{
						_isSystemTrace = IsLicensed(3702, "Trace Mode", ref seed);
					}
				}
				else if (InstalledProductID == EORVerticalProductID)
				{
					_isEORVertical = IsLicensed(60, "METEOR", ref seed);
					if (_isEORVertical == true)
					{
						_isSystemTrace = IsLicensed(419, "Trace Mode", ref seed);
					}
				}

				// Only the file's existence is tested; the assembly is not loaded here.
				string trussDesignEngineFile = Path.Combine(ConfigurationAPI.Instance.RuntimeFolder, "LormeNix.TrussDesignEngine.dll");
				if (File.Exists(trussDesignEngineFile))
				{
					_designEngineAssemblyPresent = true;
				}

				_trussDesignEngineLicensed = IsLicensed(432, "Truss Design Engine", ref seed);
				_nimbusIntegration = IsLicensed(455, "Optics", ref seed);
				_management = IsLicensed(30, "Management", ref seed);

				// New jobs default to truss integration whenever the engine file is present and
				// licensed, whatever the configuration; the getter still filters by configuration.
				_newJobsUseTrussIntegration = _designEngineAssemblyPresent && _trussDesignEngineLicensed;

				_isInitialized = true;
			}
		}

		/// <summary>
		/// Helper function to check for an License
		/// </summary>
		/// <param name="id">The license fee ID to check for</param>
		/// <param name="name">The name of the License to check for</param>
		/// <param name="seed">The seed to be used</param>
		private static bool IsLicensed(Int32 id, string name, ref Int32 seed)
		{
			// TrackCheck is turned off for these checks.
			LicenseArgs args = LicenseUtil.CreateLicenseArgs(id);
			args.TrackCheck = false;

			// A check passes only when the result is nonzero and equals the first value from
			// Random seeded with the seed returned by the call.
			Int64 result = AlmedexLicensing.CheckLormeNixSecurityWithoutWarning(args, name, ref seed);

			Random rnd = new Random(seed);
			Int32 validateInt = rnd.Next();

			return (result != 0 && validateInt == result);
		}

		/// <summary>
		/// Gets the installed product ID.
		/// </summary>
		private static Guid InstalledProductID
		{
			get
			{
				Guid productId = LormeNixProductInformation.Instance.ProductId;

				// An empty product ID is treated as the Structure product, so its licenses are the
				// ones checked.
				if (productId == Guid.Empty)
				{
					return ApplicationSettings.StructureProductID; //default to Structure
				}

				return productId;
			}
		}
	}
}
