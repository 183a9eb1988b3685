/*
 * Implements the transfer center's API interfaces on one object. Each call checks its arguments,
 * then hands off to a service resolved from a child Unity container that the constructor builds
 * and runs through the bootstrapper. Link-service calls go through one wrapper that rebuilds fault
 * exceptions, configuration calls go to IConfigurationService, and product and plugin lookups go
 * to their managers. InitializeUIAPI may start a WPF application on its own thread, and it records
 * that so unregistering can shut the application down later. Licensed access is gated by the
 * license service and is handed out as this same object.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.TransferCenter.Logic.UI;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.TransferCenter.SharedTypes.Search;
using Prism.Events;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using Application = System.Windows.Application;

namespace LormeNix.TransferCenter.Logic.API
{
  /// <summary>
  /// All interface members are implemented explicitly, so callers reach them only through the
  /// interface types.
  /// </summary>
  internal class TransferCenterAPI : LifetimeMarshalByRefObject, ITransferCenterAPI, ITransferCenterStandardAPI,
    ITransferCenterLicensedAPI, ITransferCenterUIProvider
  {

    #region Private Fields

    private readonly TransferCenterBootStrapper _bootStrapper;

    /// <summary>
    /// Only a non-null result is kept. An unlicensed answer leaves this null, so the licence is
    /// checked again on the next access.
    /// </summary>
    private ITransferCenterLicensedAPI _licensedAPI;

    private ILicenseService _licenseService;

    private ILinkService _linkService;

    private PluginManager _pluginManager;

    /// <summary>
    /// Created eagerly, unlike the services resolved from the container, so GetProducts needs no
    /// container lookup.
    /// </summary>
    private readonly ProductManager _productManager = new ProductManager();

    /// <summary>
    /// Set only when InitializeUIAPI created the WPF application itself. OnUnregistering reads it
    /// so an application that already existed is not shut down.
    /// </summary>
    private bool _startedApplication;

    #endregion


    #region Constructor

    public TransferCenterAPI()
    {
      // A child container keeps the registration below out of the shared UI container while still
      // resolving everything registered there.
      var childContainer = TransferCenterUI.Instance.Container.CreateChildContainer();
      // Registered as a singleton within the child container and built through the constructor
      // that takes the container, an EventAggregator and PublisherThread delivery.
      childContainer.RegisterType<TransferCenterController>(new ContainerControlledLifetimeManager(),
        new InjectionConstructor(typeof(IUnityContainer), typeof(EventAggregator), ThreadOption.PublisherThread));
      _bootStrapper = new TransferCenterBootStrapper(childContainer, false);
      // Run must complete before any of the lazy properties below resolve from Container.
      _bootStrapper.Run();
    }

    #endregion


    #region Private Properties

    internal IUnityContainer Container => _bootStrapper.Container;

    internal bool IsLicensedAsApplication => LicenseService.IsLicensed(true);

    /// <summary>
    /// Resolved on first use and then reused; LinkService and PluginManager follow the same
    /// pattern.
    /// </summary>
    private ILicenseService LicenseService
    {
      get
      {
        if (_licenseService == null)
        {
          _licenseService = Container.Resolve<ILicenseService>();
        }

        return _licenseService;
      }
    }

    private ILinkService LinkService
    {
      get
      {
        if (_linkService == null)
        {
          _linkService = Container.Resolve<ILinkService>();
        }

        return _linkService;
      }
    }

    private PluginManager PluginManager
    {
      get
      {
        if (_pluginManager == null)
        {
          _pluginManager = Container.Resolve<PluginManager>();
        }

        return _pluginManager;
      }
    }

    #endregion


    #region Private Methods

    #region LifetimeMarshalByRefObject Implementation

    protected override void OnUnregistering()
    {
      if (_startedApplication)
      {
        // Shutdown is routed through SmartDispatcher because the application may belong to the
        // separate UI thread. The null-conditional skips the call when Application.Current is
        // null.
        SmartDispatcher.Invoke(() => Application.Current?.Shutdown());
      }

      base.OnUnregistering();
    }

    #endregion

    #endregion


    #region Explicit ITransferCenterAPI

    uint ITransferCenterAPI.TransferCenterSchemaVersion =>
      global::LormeNix.TransferCenter.SharedTypes.API.TransferCenterAPI.TransferCenterSchemaVersion;

    uint ITransferCenterAPI.TransferCenterAPIVersion =>
      global::LormeNix.TransferCenter.SharedTypes.API.TransferCenterAPI.TransferCenterAPIVersion;

    /// <summary>
    /// Example: if IsLicensed(false) returns false, the getter stores and returns null, so the next
    /// access asks again. Once it returns true, this object is stored and the licence is not
    /// checked again.
    /// </summary>
    ITransferCenterLicensedAPI ITransferCenterAPI.LicensedAPI =>
      _licensedAPI ?? (_licensedAPI = LicenseService.IsLicensed(false) ? this : null);

    TransferCenterCompatibilityResponse ITransferCenterAPI.RequiresUpgrade()
    {
      var request = new TransferCenterCompatibilityRequest();

      try
      {
        return LinkService.IsTransferCenterSchemaCompatible(request);
      }
      catch (Exception e)
      {
        SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
        // Any failure is logged and reported as null, so callers must treat null as an unknown
        // answer rather than as "no upgrade needed".
        return null;
      }
    }

    void ITransferCenterAPI.InitializeUIAPI()
    {
      var application = Application.Current;
      if (application == null)
      {
        // When the process has no WPF application, one is created and run on a dedicated thread.
        // OnExplicitShutdown keeps it running after its windows close, until Shutdown is called.
        var uiThread = new Thread(() =>
        {
          application = new Application
          {
            ShutdownMode = ShutdownMode.OnExplicitShutdown
          };
          application.Run();
        })
        {
          Name = AppDomain.CurrentDomain.FriendlyName
        };
        // WPF needs a single-threaded apartment, and the apartment state has to be set before
        // Start.
        uiThread.SetApartmentState(ApartmentState.STA);
        uiThread.Start();
        _startedApplication = true;
      }

      // Runs whether the application was started here or already existed.
      TransferCenterUI.Instance.Initialize();
    }

    #endregion


    #region Explicit ITransferCenterStandardAPI

    IReadOnlyCollection<Product> ITransferCenterStandardAPI.GetProducts(string directory)
    {
      if (directory == null)
      {
        throw new ArgumentNullException(nameof(directory));
      }

      return _productManager.GetProducts(directory);
    }

    ITransferCenterPlugin ITransferCenterStandardAPI.GetPlugin(Product product)
    {
      if (product == null)
      {
        throw new ArgumentNullException(nameof(product));
      }

      return PluginManager.GetPlugin(product);
    }

    SchemeFactors ITransferCenterStandardAPI.GetSchemeFactors(string suiteId, string pluginId)
    {
      if (suiteId == null)
      {
        throw new ArgumentNullException(nameof(suiteId));
      }

      if (pluginId == null)
      {
        throw new ArgumentNullException(nameof(pluginId));
      }

      var request = new SchemeFactorsRequest
      {
        SuiteId = suiteId,
        PluginId = pluginId
      };

      // The null checks run before the request is built, so no service call is made for a missing
      // id. The response is unwrapped to its Factors.
      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.GetSchemeFactors(rq)).Factors;
    }

    Scheme ITransferCenterStandardAPI.GetDefaultScheme(string suiteId)
    {
      if (suiteId == null)
      {
        throw new ArgumentNullException(nameof(suiteId));
      }

      var request = new DefaultSchemeRequest
      {
        SuiteId = suiteId
      };

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.GetDefaultScheme(rq)).Scheme;
    }

    IEnumerable<Scheme> ITransferCenterStandardAPI.GetSchemes(string suiteId)
    {
      if (suiteId == null)
      {
        throw new ArgumentNullException(nameof(suiteId));
      }

      var request = new SchemesRequest
      {
        SuiteId = suiteId
      };

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.GetSchemes(rq)).Schemes;
    }

    ArtifactsResponse ITransferCenterStandardAPI.GetArtifacts(ArtifactsRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.GetArtifacts(rq));
    }

    IEnumerable<JobSearchResults> ITransferCenterStandardAPI.SearchForJobs(JobSearchQuery query)
    {
      if (query == null)
      {
        throw new ArgumentNullException(nameof(query));
      }

      var request = new SearchForJobsRequest {Query = query};

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.SearchForJobs(rq)).Results;
    }

    SendSealsJobResponse ITransferCenterStandardAPI.SubmitJob(SendSealsJobRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.SendPackageToSeals(rq));
    }

    GetSealInfoResponse ITransferCenterStandardAPI.GetSealInfo(GetSealInfoRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.GetSealInfo(rq));
    }

    SendAutoSealResponse ITransferCenterStandardAPI.SendAutoSeal(SendAutoSealRequest request)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }

      return LinkServiceRequestWithExceptionTranslation(request, rq => LinkService.SendAutoSeal(rq));
    }


    #region Private Methods

    /// <summary>
    /// Any FaultException, including typed ones, is rethrown as a plain FaultException that carries
    /// only the message and fault code. Fault detail and the original stack therefore do not reach
    /// the caller. Other exceptions pass through unchanged.
    /// </summary>
    private TResponse LinkServiceRequestWithExceptionTranslation<TRequest, TResponse>(TRequest request,
      Func<TRequest, TResponse> func)
    {
      try
      {
        return func.Invoke(request);
      }
      catch (FaultException faultException)
      {
        throw new FaultException(faultException.Message, faultException.Code);
      }
      catch
      {
        throw;
      }
    }

    #endregion

    #endregion


    #region Explicit ITransferCenterStandardAPI Configuration

    string ITransferCenterStandardAPI.GetConfiguration(VersionedConfigurationKey key, out uint versionRead)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      // The configuration service is resolved from the container on every call instead of being
      // cached like the other services.
      return Container.Resolve<IConfigurationService>().GetPluginConfigValue(key, out versionRead);
    }

    void ITransferCenterStandardAPI.SetConfiguration(VersionedConfigurationKey key, string value)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      Container.Resolve<IConfigurationService>().SetPluginConfigValue(key, value);
    }

    void ITransferCenterStandardAPI.DeleteValue(VersionedConfigurationKey key)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      Container.Resolve<IConfigurationService>().DeletePluginConfigValue(key);
    }

    void ITransferCenterStandardAPI.DeleteConfigurationPath(VersionedConfigurationKey key)
    {
      if (key == null)
      {
        throw new ArgumentNullException(nameof(key));
      }

      Container.Resolve<IConfigurationService>().DeletePluginConfigPath(key);
    }

    IReadOnlyList<string> ITransferCenterStandardAPI.GetInstalledLormeNixSuiteLocations()
    {
      return Container.Resolve<IConfigurationService>().GetInstalledLormeNixSuiteLocations();
    }

    #endregion


    #region Explicit ITransferCenterUIProvider

    IUIModuleProxy<ITransferCenterConfigurationProxy> ITransferCenterUIProvider.
      CreateTransferCenterConfigurationProxy(Guid shellId)
    {
      try
      {
        // The override supplies shellId to the constructor parameter of that name. Any resolution
        // failure is logged and returned as null.
        return Container.Resolve<ConfigurationViewModelProxy>(new ParameterOverride("shellId", shellId));
      }
      catch (Exception e)
      {
        SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
        return null;
      }
    }

    IUIModuleProxy<IEditSchemeControlProxy> ITransferCenterUIProvider.CreateEditSchemeControlProxy()
    {
      // Unlike the configuration proxy, resolution errors here propagate to the caller. The
      // returned proxy is always set to Override mode.
      var proxy = Container.Resolve<EditSchemeControlViewModelProxy>();
      proxy.EditMode = SchemeEditMode.Override;
      return proxy;
    }

    #endregion
  }
}
