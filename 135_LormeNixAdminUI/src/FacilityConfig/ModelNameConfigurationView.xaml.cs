/*
 * A tab page for the model name configuration screen; its bindings resolve against the view model
 * that Unity injects through the ViewModel property.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Admin.UI.Configuration;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using Unity;

namespace LormeNix.Admin.UI.FacilityConfig
{
  /// <summary>
  /// Interaction logic for ModelNameConfigurationView.xaml
  /// </summary>
  [FusionInjection("FacilityOverview", 7)]
  public partial class ModelNameConfigurationView : TabItem, IModelNameConfigurationView
  {
    public ModelNameConfigurationView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Unity sets this after construction. The setter reassigns DataContext only when a different
    /// object arrives, and the getter reads DataContext back, so it is null until something assigns
    /// a context.
    /// </summary>
    [Dependency]
    public ModelNameConfigurationViewModel ViewModel
    {
      set
      {
        if (value != DataContext)
          DataContext = value;
      }
      get { return (ModelNameConfigurationViewModel) DataContext; }
    }
  }
}
