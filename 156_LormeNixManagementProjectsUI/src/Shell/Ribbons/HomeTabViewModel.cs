/*
 * Fills the ribbon's HomeTabRegion with the update and library group views. It resolves each group
 * from the Unity container, passing the controller's shell id. Groups that the controller's
 * suppressible-feature settings mark as suppressed are skipped.
 */
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI;
using Prism.Regions;
using Unity;
using Unity.Resolution;

namespace LormeNix.Management.Projects.UI.Shell.Ribbons
{
    public sealed class HomeTabViewModel : EmptyViewModel
    {
        private readonly IProjectsController _controller;
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _container;

        public HomeTabViewModel(IUnityContainer container, IProjectsController controller, IRegionManager regionManager)
        {
            _container = container;
            _controller = controller;
            _regionManager = regionManager;
        }

        /// <summary>
        /// This must run after HomeTabRegion exists in the region manager. Each call resolves the
        /// groups again and adds them to the region again.
        /// </summary>
        public void Initialize()
        {
            var regionComponent = _regionManager.Regions["HomeTabRegion"];
            foreach (var type in new[] { typeof(UpdateGroup), typeof(LibraryGroup) })
            {
                // Suppression is looked up by the group type's full name from Type.ToString, so
                // settings must name groups that way.
                if (!new FeatureSuppressionSettingsHelper().IsViewSuppressed(null, _controller.SuppressibleFeatures, type.ToString(), null))
                {
                    // The override supplies any constructor parameter named shellId met while
                    // resolving the group.
                    regionComponent.Add(_container.Resolve(type, new ParameterOverride("shellId", _controller.ShellId)));
                }
            }
        }
    }
}
