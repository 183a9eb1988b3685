using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Core;

namespace LormeNix.Infrastructure.ProductInfo
{
	/// <summary>
	/// LormeNix Product information are assumed constants are deployment except
	/// for special cases where or they can be overrideable if the resource file 
	/// named "LormeNixProductInformation.overrides.xml" is present 
	/// in the same directory as the executing assembly. 
	/// This override mechanism is used for development and stress test purposes.
	/// </summary>
	public sealed class LormeNixProductInformation : ILormeNixProductInformation
	{
		#region Private fields

		// In our product information file an optional property can be defined for product id override.
		const string _productInfoOverridesFile = "LormeNixProductInformation.overrides.xml";
		/// <summary>
		/// Single shared instance, built once in the static constructor and exposed through
		/// Instance.
		/// </summary>
		private static readonly LormeNixProductInformation _instance;
		private static readonly Version _assemblyVersion;

		private DatasetType? _dataset;
		private Guid? _productId;
		private SchemaVersion _dbVersion;
		private SchemaVersion _minSupportedDbVersion;
		private string _updateURL;
		/// <summary>
		/// Null means "not set". IsCompatibleWithDatabaseVersion then picks the default by user
		/// type, and OverrideValuesWith never copies it because it is XmlIgnore.
		/// </summary>
		private bool? _relaxVersionCheck;

		#endregion Private fields

		#region Construction

		/// <summary>
		/// Order matters: the embedded resource supplies the base values, the overrides file (only
		/// for LormeNix users) replaces the non-null ones, and only then are the remaining nulls
		/// filled with defaults.
		/// </summary>
		static LormeNixProductInformation()
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			_assemblyVersion = executingAssembly.GetName().Version;

			XmlSerializer serializer = new XmlSerializer(typeof(LormeNixProductInformation));
			
			using (StringReader reader = new StringReader(Properties.Resources.LormeNixProductInformation))
			{
				// The XmlSerializer needs the private parameterless constructor and the public
				// settable properties; DBVersion and MinSupportedDBVersion exist only to carry the
				// schema versions through serialization.
				_instance = (LormeNixProductInformation)serializer.Deserialize(reader);
			}

			// When user is identified as a LormeNix user, we allow host product info overrides for development and stress test purposes.
			if (RuntimeEnvironment.Instance.IsLormeNixUser && !String.IsNullOrEmpty(executingAssembly.Location))
			{
				// The overrides file is looked up beside the assembly, not in the current
				// directory. A deserialization failure here escapes the static constructor and
				// makes the type unusable.
				string overridesFile = Path.Combine(Path.GetDirectoryName(executingAssembly.Location), _productInfoOverridesFile);
				if (File.Exists(overridesFile))
				{
					LormeNixProductInformation overrides;
					using (FileStream stream = File.OpenRead(overridesFile))
					{
						overrides = serializer.Deserialize(stream) as LormeNixProductInformation;
					}
					// Apply product information overrides on top of current ones
					_instance.OverrideValuesWith(overrides);
				}
			}

			// Makes sure all product info defined
			_instance.CompleteMissingInformation();
		}

		/// <summary>
		/// Prevents a default instance of the <see cref="LormeNixProductInformation"/> class from being created.
		/// </summary>
		private LormeNixProductInformation()
		{ }

		#endregion Construction

		#region Public properties

		/// <summary>
		/// Gets the internal <see cref="ILormeNixProductInformation"/> instance.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static ILormeNixProductInformation Instance
		{
			get 
			{
				return _instance;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to relax the DB/Sapphire version check.
		/// By default, relaxation is always on except for LormeNix users (where default = off).
		/// </summary>
		/// <value>
		/// <c>true</c> to relax the DB/Sapphire version check; otherwise, <c>false</c>.
		/// </value>
		[XmlIgnore]
		public bool? RelaxVersionCheck
		{
			get
			{
				return _relaxVersionCheck;
			}
			set
			{
				_relaxVersionCheck = value;
			}
		}
	
		/// <summary>
		/// Gets the update dataset type.
		/// </summary>
		/// <value>
		/// The update dataset type.
		/// </value>
		public static string UpdateDatasetType
		{
			get
			{
				return LormeNixProductInformation.Instance.Dataset.ToString();
			}
		}

		#region IProductInformation Members

		/// <summary>
		/// Gets or sets the dataset type.
		/// </summary>
		/// <value>The dataset type.</value>
		public DatasetType Dataset
		{
			get 
			{
				// Safe to read .Value once the static constructor has run, because
				// CompleteMissingInformation guarantees _dataset is set; the same applies to
				// ProductId.
				return _dataset.Value;
			}
			set
			{
				_dataset = value;
			}
		}

		/// <summary>
		/// Gets or sets the product id.
		/// </summary>
		/// <value>The product id.</value>
		public Guid ProductId
		{
			get
			{
				return _productId.Value;
			}
			set
			{
				_productId = value;
			}
		}

		/// <summary>
		/// Gets the database version.
		/// </summary>
		/// <value>The database version.</value>
		public SchemaVersion DatabaseVersion
		{
			get
			{
				return _dbVersion;
			}
		}

		/// <summary>
		/// Gets the min supported database version.
		/// </summary>
		/// <value>The min supported database version.</value>
		public SchemaVersion MinSupportedDatabaseVersion
		{
			get
			{
				return _minSupportedDbVersion;
			}
		}

		/// <summary>
		/// Gets or sets the update URL.
		/// </summary>
		/// <value>The update URL.</value>
		public string UpdateURL
		{
			get
			{
				return _updateURL;
			}
			set
			{
				_updateURL = value;
			}
		}

		/// <summary>
		/// [For serialization only] Gets/sets the database version.
		/// </summary>
		public string DBVersion
		{
			get
			{
				return _dbVersion.ToString();
			}
			set
			{
				// An empty or missing attribute becomes SchemaVersion.Empty, which
				// IsCompatibleWithDatabaseVersion treats as "accept any database".
				_dbVersion = String.IsNullOrEmpty(value) ? SchemaVersion.Empty : new SchemaVersion(value);
			}
		}

		/// <summary>
		/// [For serialization only] Gets/sets the min supported database version.
		/// </summary>
		public string MinSupportedDBVersion
		{
			get
			{
				return _minSupportedDbVersion.ToString();
			}
			set
			{
				_minSupportedDbVersion = String.IsNullOrEmpty(value) ? SchemaVersion.Empty : new SchemaVersion(value);
			}
		}

		/// <summary>
		/// Gets the suite version.
		/// </summary>
		/// <value>
		/// The suite version.
		/// </value>
		[XmlIgnore]
		public SuiteVersion SuiteVersion
		{
			get
			{
				return SuiteVersion.Version;
			}
		}

		/// <summary>
		/// Gets the assembly version.
		/// </summary>
		/// <value>
		/// The assembly version.
		/// </value>
		public static Version AssemblyVersion
		{
			get
			{
				return _assemblyVersion;
			}
		}

		#endregion

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Determines whether this instance is compatible with the specified dataset type.
		/// </summary>
		/// <param name="datasetType">Type of the dataset.</param>
		/// <returns>
		///   <c>true</c> if this instance is compatible with the specified dataset type; otherwise, <c>false</c>.
		/// </returns>
		public bool IsCompatibleWithDataset(DatasetType datasetType)
		{
			// USInitial and CAInitial are interchangeable with each other. Supply, Build, USSuite,
			// CASuite and EOR form one interchangeable group. A product with None accepts every
			// dataset, and any other type must match exactly.
			switch (_dataset)
			{
				case DatasetType.None:
					return true;
				
				case DatasetType.USInitial:
				case DatasetType.CAInitial:
					return (datasetType == DatasetType.USInitial || datasetType == DatasetType.CAInitial);

				case DatasetType.Supply:
				case DatasetType.Build:
				case DatasetType.USSuite:
				case DatasetType.CASuite:
				case DatasetType.EOR:
					return (datasetType == DatasetType.USSuite || datasetType == DatasetType.CASuite || datasetType == DatasetType.Supply || datasetType == DatasetType.Build || datasetType == DatasetType.EOR);
			};

			return (_dataset == datasetType);
		}

		/// <summary>
		/// Determines whether this instance is compatible with the specified database version.
		/// </summary>
		/// <param name="databaseVersion">The database version.</param>
		/// <returns>
		///   <c>true</c> if this instance is compatible with the specified database version; otherwise, <c>false</c>.
		/// </returns>
		public bool IsCompatibleWithDatabaseVersion(SchemaVersion databaseVersion)
		{
			if (databaseVersion == null)
				throw new ArgumentNullException("databaseVersion");

			// Not sure how to handle its compatibility
			if (_dbVersion.Equals(SchemaVersion.Empty))
				return true;

			// No strict check for minor version (ex: supports 7.1 and DB 7.1.100 is assumed to be compatible and will <b>requires</b> upgrade)
			bool suppressMinorVersionCheck;
			// When not defined, LormeNix users wants the "strict" mode (which is false by default)
			if (_relaxVersionCheck == null && !RuntimeEnvironment.Instance.IsLormeNixUser)
				suppressMinorVersionCheck = true; //For customers, we want this "relax" mode to be true by default
			else
				suppressMinorVersionCheck = (_relaxVersionCheck == false);
			// Passing false for the minor check makes 7.1 and 7.1.100 compare as equal. On an
			// equal comparison, the database revision must be at least the product's own revision,
			// e.g. product revision 3 accepts DB revision 5 but rejects DB revision 2.
			if (_dbVersion.CompareTo(databaseVersion, suppressMinorVersionCheck, true) == 0)
			{
				//Same Major/Minor version (Build number is ignored)
				return (_dbVersion.Revision <= databaseVersion.Revision);
			}

			return false;
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Overrides the values with the specified <see cref="LormeNixProductInformation"/> object.
		/// </summary>
		/// <param name="other">The other.</param>
		private void OverrideValuesWith(LormeNixProductInformation other)
		{
			if (other != null)
			{
				// Only values actually present in the overrides file replace the embedded ones;
				// absent elements leave the base values untouched.
				if (other._dataset != null)
					_dataset = other._dataset;
				if (other._productId != null)
					_productId = other._productId;
				if (other._dbVersion != null)
					_dbVersion = other._dbVersion;
				if (other._minSupportedDbVersion != null)
					_minSupportedDbVersion = other._minSupportedDbVersion;
				if (other._updateURL != null)
					_updateURL = other._updateURL;
			}
		}

		/// <summary>
		/// Completes the missing information.
		/// </summary>
		private void CompleteMissingInformation()
		{
			// Fills every value still unset with a neutral default, so the getters that call
			// .Value never throw.
			if (_dataset == null)
				_dataset = DatasetType.None;
			if (_productId == null)
				_productId = Guid.Empty;
			if (_dbVersion == null)
				_dbVersion = SchemaVersion.Empty;
			if (_minSupportedDbVersion == null)
				_minSupportedDbVersion = SchemaVersion.Empty;
			if (_updateURL == null)
				_updateURL = String.Empty;
		}

		#endregion Private methods		
	}
}
