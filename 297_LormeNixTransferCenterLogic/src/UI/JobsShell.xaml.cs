using LormeNix.Foundation.OnlineHelpClient;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Prism.Regions;
using Unity;
using Unity.Resolution;

namespace LormeNix.TransferCenter.Logic.UI {
  /// <summary>
  /// Interaction logic for JobsShell.xaml
  /// </summary>
  public sealed partial class JobsShell : UserControl {
    private readonly IUnityContainer _childContainer;
    #region constructors and destructor
    /// <summary>
    /// Initializes a new instance of the JobsShell class.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="regionManager">The region manager.</param>
    /// <param name="shellId">The shell id.</param>
    public JobsShell(IUnityContainer container, IRegionManager regionManager, Guid shellId) {
      InitializeComponent();
      // A child container per shell keeps this shell's registrations out of the parent container.
      _childContainer = container.CreateChildContainer();
      // A scoped region manager lets region names repeat across shells without clashing.
      var childRegionManager = regionManager.CreateRegionManager();
      // Registered before the view model is resolved, so it and its dependencies receive the
      // scoped manager.
      _childContainer.RegisterInstance<IRegionManager>(childRegionManager);
      // Attaching the scoped manager to this view makes regions declared in XAML register with it.
      RegionManager.SetRegionManager(this, childRegionManager);
      DataContext = _childContainer.Resolve<JobsShellViewModel>(new ParameterOverride("shellId", shellId));
    }
    internal JobsShellViewModel ViewModel => (JobsShellViewModel)DataContext;
    #endregion
    #region Others

    // Add and remove help provider's command binding to/from help button as it is displayed/hidden.
    private void HelpButton_Loaded(object sender, RoutedEventArgs e) {
      var cb = sender as Button;
      cb.CommandBindings.Add(HelpProvider.CommandBinding);
    }

    private void HelpButton_Unloaded(object sender, RoutedEventArgs e) {
      var cb = sender as Button;
      cb.CommandBindings.Remove(HelpProvider.CommandBinding);
    }
    #endregion
  }
}
