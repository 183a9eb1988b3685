/*
 * Declares the contracts between a host and the Transfer Center. ITransferCenterAPI joins the
 * standard calls (products, plugins, schemes, job search, seal jobs and versioned configuration),
 * the licensed API and a UI provider, and adds version numbers and an upgrade check. UI is
 * returned as module proxies that pair a native view handle with a view-model proxy, and each
 * view-model is a lifetime sponsor. IAPIConfiguration supplies an API DLL name, a class name and
 * the Transfer Center location.
 */
using System;
using System.AddIn.Contract;
using System.Collections.Generic;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.SharedTypes.API
{
    /// <summary>
    /// Members are numbered 0 to 5 in declaration order, so a new status goes last; inserting one
    /// earlier would renumber every later member wherever those numbers are stored or compared.
    /// </summary>
    public enum CompatibilityStatus
    {
        Compatible,
        TransferCenterUpgradeRequired,
        ApplicationComponentsUpgradeRequired,
        Unknown,
        IncompatibleAPI,
        // The Transfer Center could not be reached (the admin navigation, part 135, offers a retry), appended.
        ConnectionError
    }


    public interface ITransferCenterAPI : ITransferCenterStandardAPI, ITransferCenterLicensedAPI, ITransferCenterUIProvider
    {
        uint TransferCenterSchemaVersion { get; }

        uint TransferCenterAPIVersion { get; }

        ITransferCenterLicensedAPI LicensedAPI { get; }

        TransferCenterCompatibilityResponse RequiresUpgrade();

        void InitializeUIAPI();
    }


    public interface ITransferCenterUIProvider
    {
        IUIModuleProxy<ITransferCenterConfigurationProxy> CreateTransferCenterConfigurationProxy( System.Guid shellId );

        IUIModuleProxy<IEditSchemeControlProxy> CreateEditSchemeControlProxy();
    }


    public interface ITransferCenterStandardAPI
    {
        IReadOnlyCollection<Product> GetProducts( string directory );

        ITransferCenterPlugin GetPlugin( Product product );

        SchemeFactors GetSchemeFactors( string suiteId, string pluginId );

        Scheme GetDefaultScheme( string suiteId );

        IEnumerable<Scheme> GetSchemes( string suiteId );

        IEnumerable<JobSearchResults> SearchForJobs( JobSearchQuery query );

        ArtifactsResponse GetArtifacts( ArtifactsRequest request );

        SendSealsJobResponse SubmitJob( SendSealsJobRequest request );
        GetSealInfoResponse GetSealInfo( GetSealInfoRequest request );

        SendAutoSealResponse SendAutoSeal( SendAutoSealRequest request );

        /// <summary>
        /// Returns the value as a string and also reports, through versionRead, the version that
        /// was read.
        /// </summary>
        string GetConfiguration( VersionedConfigurationKey key, out uint versionRead );

        void SetConfiguration( VersionedConfigurationKey key, string value );

        void DeleteValue( VersionedConfigurationKey key );

        void DeleteConfigurationPath( VersionedConfigurationKey key );

        IReadOnlyList<string> GetInstalledLormeNixSuiteLocations();
    }
    public interface ITransferCenterUIAPI
    {
        UIModule<ITransferCenterConfigurationProxy> CreateTransferCenterConfigurationModule( Guid shellId );

        UIModule<IEditSchemeControlProxy> CreateEditSchemeControlModule();
    }


    public interface IViewModelProxy : ILifetimeSponsor
    {
        /// <summary>
        /// Nullable, so null can mean that no owner window handle has been given.
        /// </summary>
        IntPtr? OwnerWindowHandle { get; set; }
    }


    public interface ITransferCenterConfigurationProxy : IViewModelProxy, ISavableProxy
    {
        NavigationNodeInfo RootNodeInfo { get; }

        string SelectedNodeKey { get; set; }

        void RegisterNavigationNotifier( IEventProxy<NavigationNodeVisibilityEventArgs> notifier );

        void UnregisterNavigationNotifier( IEventProxy<NavigationNodeVisibilityEventArgs> notifier );
    }
    public interface IEditSchemeControlProxy : IViewModelProxy
    {
        Scheme Scheme { get; }
        SchemeFactors SchemeFactors { get; }
        string JobDirectory { get; set; }
        void SetSchemeAndFactors( Scheme scheme, SchemeFactors schemeFactors );
        void SetCoverLetterInformation( SealInfo sealInfo );
        IReadOnlyList<string> Validate();
        void RegisterHasChangesNotifier( IEventProxy<bool> notifier );
        void UnregisterHasChangesNotifier( IEventProxy<bool> notifier );
    }


    /// <summary>
    /// T is covariant, so a proxy for a derived view-model type also works where an IUIModuleProxy
    /// of a base type such as IViewModelProxy is expected.
    /// </summary>
    public interface IUIModuleProxy<out T>  where T : ILifetimeSponsor
    {
        /// <summary>
        /// The System.AddIn contract for a native window handle, the form in which the view can be
        /// passed across an add-in boundary.
        /// </summary>
        INativeHandleContract ViewHandle { get; }

        T ViewModelProxy { get; }
    }


    public interface IAPIConfiguration
    {
        string ApiDllName { get; }

        string ApiClassName { get; }

        string GetTransferCenterLocation();
    }
}
