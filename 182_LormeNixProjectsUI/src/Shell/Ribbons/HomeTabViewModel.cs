/*
 * Fills the Home ribbon tab's region with its group views. Each candidate group type is checked
 * against the controller's suppressible features, resolved from the Unity container and added in
 * list order. Initialize must run after the HomeTabRegion region has been registered with the
 * region manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Ribbons.Search;
using LormeNix.Configuration;
using LormeNix.Foundation.UI.ViewModel;
using Unity;
using Unity.Resolution;
using Prism.Regions;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public sealed class HomeTabViewModel : EmptyViewModel
    {
        private readonly IUnityContainer _container;
        private readonly IProjectsController _controller;
        private readonly IRegionManager _regionManager;

        public HomeTabViewModel(IUnityContainer container, IProjectsController controller, IRegionManager regionManager)
        {
            _container = container;
            _controller = controller;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            var homeTabRegion = _regionManager.Regions["HomeTabRegion"];

            var viewsToAdd = new List<Type>
            {
                typeof(UpdateGroup),
                typeof(InsertGroup),
                typeof(LibraryGroup),
                typeof(CommunicateGroup),
                typeof(SearchGroup),
                typeof(CostingPricingGroup)
            };

            foreach (var view in viewsToAdd)
            {
                var featureSuppressionSettingsHelper = new FeatureSuppressionSettingsHelper();
                // The view is identified by its full type name, which Type.ToString returns, so
                // suppression settings must use namespace-qualified names.
                var viewSuppressed = featureSuppressionSettingsHelper.IsViewSuppressed(null, _controller.SuppressibleFeatures, view.ToString(), null);

                if (!viewSuppressed)
                {
                    // The override supplies the controller's ShellId to any constructor parameter
                    // named shellId during this resolve.
                    homeTabRegion.Add(_container.Resolve(view, new ParameterOverride("shellId", this._controller.ShellId)));
                }
            }

            // The production tracker group is added last, only when this configuration value is
            // non-blank, and it bypasses the suppression check.
            if (!string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:ManualProductionTracker")))
            {
                homeTabRegion.Add(_container.Resolve(typeof(ManualProductionTrackerGroup), new ParameterOverride("shellId", this._controller.ShellId)));
            }
        }
    }
}
