/*
 * Holds an ITransferCenterAPI instance wrapped in an AppDomainObject and exposes it only after a
 * compatibility check. Create locates the install through FindTransferCenterInstallation and
 * instantiates the configured class. The constructor then runs Reinitialize to ask the instance
 * whether an upgrade is needed. StandardAPI and LicensedAPI stay null unless the status is
 * Compatible, while UIAPI is built on first read. State changes lock _syncObject.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	public sealed class TransferCenterAPI
	{
		#region Private Members

		private CompatibilityStatus _compatibilityStatus = CompatibilityStatus.Unknown;
		private Uri _upgradeLocation;
		private AppDomainObject<ITransferCenterAPI> _apiInstance;
		private Lazy<TransferCenterUIAdapter> _uiAdapter;
		private object _syncObject = new object();

		#endregion

		#region Lifetime

		private TransferCenterAPI(AppDomainObject<ITransferCenterAPI> apiInstance)
		{
			_apiInstance = apiInstance;
			// The Lazy is not thread-safe itself (false), so its factory and UIAPI both lock
			// _syncObject instead. If _apiInstance is null at the first read, a null adapter is
			// cached.
			_uiAdapter = new Lazy<TransferCenterUIAdapter>(() => 
			{ 
				lock (_syncObject)
				{
					_apiInstance?.Value.InitializeUIAPI();
					return _apiInstance == null ? null : new TransferCenterUIAdapter(_apiInstance.Value);
				}
			}, false);
			Reinitialize();
		}

		#endregion

		#region Public Properties

		public static uint TransferCenterSchemaVersion => 5;
		public static uint TransferCenterAPIVersion => 3;
		/// <summary>
		/// Null for Unknown and for both upgrade-required states; this is what hides StandardAPI
		/// and LicensedAPI.
		/// </summary>
		private AppDomainObject<ITransferCenterAPI> ApiInstance => _compatibilityStatus == CompatibilityStatus.Compatible ? _apiInstance : null;
		public CompatibilityStatus CompatibilityStatus => _compatibilityStatus;
		public Uri UpgradeLocation => _upgradeLocation;
		public ITransferCenterStandardAPI StandardAPI => ApiInstance?.Value;
		public ITransferCenterLicensedAPI LicensedAPI => ApiInstance?.Value.LicensedAPI;
		public ITransferCenterUIAPI UIAPI
		{
			get
			{
				lock (_syncObject)
					return _uiAdapter?.Value;
			}
		}

		#endregion

		#region Public Methods

		public void Reinitialize()
		{
			lock (_syncObject)
			{
				// A null response leaves the status Unknown, so a later call retries. Once the
				// status is decided, it is never recomputed here.
				if (_compatibilityStatus == CompatibilityStatus.Unknown && _apiInstance != null)
				{
					TransferCenterCompatibilityResponse response = _apiInstance.Value.RequiresUpgrade();

					if (response != null)
					{
						// Example: a compatible response with a remote version of 3 gives
						// Compatible, and 2 or 4 gives ApplicationComponentsUpgradeRequired. An
						// incompatible response gives TransferCenterUpgradeRequired.
						_upgradeLocation = response.InstallLocation;

						// If the response is compatible, we need to determine if the version of the API we're using is compatible.
						if (response.IsCompatible)
							_compatibilityStatus = IsAPICompatibleWithVersion(_apiInstance.Value.TransferCenterAPIVersion) ? CompatibilityStatus.Compatible : CompatibilityStatus.ApplicationComponentsUpgradeRequired;
						else
							_compatibilityStatus = CompatibilityStatus.TransferCenterUpgradeRequired;
					}
				}
			}
		}

		public static bool IsAPICompatibleWithVersion(uint apiVersion)
		{
			// Exact match only, so no newer or older version is accepted.
			return apiVersion == TransferCenterAPIVersion;
		}

		public static AppDomainHelper FindTransferCenterInstallation(IAPIConfiguration apiConfiguration)
		{
			if (apiConfiguration == null) throw new ArgumentNullException(nameof(apiConfiguration));
			var location = apiConfiguration.GetTransferCenterLocation();

			// Returns null when the location is empty, when the folder is missing, or when
			// FindAssembly leaves AssemblyName null.
			if (!string.IsNullOrEmpty(location) && Directory.Exists(location))
			{
				var domainHelper = new AppDomainHelper(location, null);
				domainHelper.FindAssembly(apiConfiguration.ApiDllName);

				if (domainHelper.AssemblyName != null)
					return domainHelper;
			}
			return null;
		}

		public static TransferCenterAPI Create(IAPIConfiguration apiConfiguration)
		{
			var domainHelper = FindTransferCenterInstallation(apiConfiguration);

			if (domainHelper != null)
			{
				var api = domainHelper.CreateInstance<ITransferCenterAPI>("TransferCenter", apiConfiguration.ApiClassName);

				if (api != null)
					return new TransferCenterAPI(api);
			}

			return null;
		}

		public void ReleaseAPI()
		{
			lock (_syncObject)
			{
				// Afterwards the API accessors return null and Reinitialize does nothing, while
				// CompatibilityStatus keeps its last value.
				_apiInstance?.Dispose();
				_apiInstance = null;
				_uiAdapter = null;
			}
		}

		#endregion
	}
}
