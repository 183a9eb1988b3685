using System.Linq;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Events;
using LormeNix.Projects.UI.Shell;
using Prism.Regions;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// The working area's views for the selection (the counterpart of ConfigureMainWorkingArea).
    /// </summary>
    public sealed partial class ProjectsController
    {
        /// <summary>
        /// Adds to the region the views the view mapper lists for the selected entity's type (the
        /// arguments' group name), in their order, leaving out those the facility's feature
        /// suppression hides. Each view is a LazyLoadUserControl, which builds the real view the
        /// first time it is activated. The view with the same tab header as the one shown before
        /// (oldView) is activated again, else the first one.
        /// </summary>
        private void LoadViews(SelectedItemChangedEventArgs args, IRegion region, object oldView)
        {
            var suppressionHelper = new FeatureSuppressionSettingsHelper();
            object oldHeader = (oldView as System.Windows.DependencyObject)?.GetValue(ViewModelProperties.HeaderProperty);
            object viewToActivate = null;

            foreach (WorkingAreaView workingAreaView in _projectShellViewMapper.GetViewTypes(args.GroupName))
            {
                if (suppressionHelper.IsViewSuppressed(ProjectFacilityId, _suppressibleFeatures, workingAreaView.Type.ToString(), null))
                {
                    continue;
                }

                var view = new LazyLoadUserControl(_container, workingAreaView);
                region.Add(view);
                if (viewToActivate == null && oldHeader != null && Equals(oldHeader, workingAreaView.Header))
                {
                    viewToActivate = view;
                }
            }

            viewToActivate = viewToActivate ?? region.Views.FirstOrDefault();
            if (viewToActivate != null)
            {
                region.Activate(viewToActivate);
            }
        }
    }
}
