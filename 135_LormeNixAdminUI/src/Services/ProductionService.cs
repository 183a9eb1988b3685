/*
 * Shows production-related dialogs and gives access to an optional sort plugin. The static
 * constructor looks up an IProductionSortProvider once, before the type is first used. The static
 * accessors share that result and report its absence as false or null. The instance methods
 * resolve windows through the Unity container, make the active window their owner, and show them
 * modally.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Integration.Production;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using Unity;
using Unity.Resolution;

namespace LormeNix.Admin.UI.Services
{
  public sealed class ProductionService : DialogService
  {
    private readonly IUnityContainer _container;
    private static IProductionSortProvider _sortProvider;

    static ProductionService()
    {
            // FirstOrDefault keeps only the first plugin found in assemblies matching the name
            // pattern; with none, _sortProvider stays null.
            _sortProvider = PluginsManager.GetPluginsFromAssembly<IProductionSortProvider>("LormeNix.*Sort*.dll", PluginsManager.SearchFolder.Programs).FirstOrDefault();
    }

    /// <summary>
    ///   Creates a new instance of <see cref="T:LormeNix.Admin.UI.Services.ProductionService" />.
    /// </summary>
    /// <param name="container">The container.</param>
    public ProductionService(IUnityContainer container)
    {
      _container = container;
    }

    /// <summary>
    /// Callers can check this before GetProductionSortProvider, which returns null when no plugin
    /// was found.
    /// </summary>
    public static bool HasProductionSortProvider()
    {
      return _sortProvider != null;
    }

    public static IProductionSortProvider GetProductionSortProvider()
    {
      return _sortProvider;
    }

    /// <summary>
    ///   Shows the production file delivery tracking point dialog.
    /// </summary>
    public void ShowConfigureProductionFileDeliveryTrackingPointsDialog()
    {
      var productionFileDeliveryTrackingPointWindow = _container.Resolve<ProductionFileDeliveryTrackingPointWindow>();
      productionFileDeliveryTrackingPointWindow.Owner = FindActiveWindow();
      // ShowDialog blocks until the window closes, and its result is not used.
      productionFileDeliveryTrackingPointWindow.ShowDialog();
    }

    /// <summary>
    ///   Shows the external tracking point relationships dialog for the facility.
    /// </summary>
    public void ShowExternalTrackingPointRelationships(Facility facility, IEnumerable<TrackingPointDefinitionGroup> trackingPointGroups)
    {
        // ParameterOverride matches by constructor parameter name, so these strings must match the
        // view's parameter names or the override is not applied.
        var view = _container.Resolve<ExternalTrackingPointRelationshipsView>(new ParameterOverride("facility", facility), new ParameterOverride("trackingPointGroups", trackingPointGroups));
        view.Owner = FindActiveWindow();
        view.ShowDialog();
    }
  }
}
