/*
 * Builds one configuration shell view that has its own child Unity container and its own Prism
 * region manager, so the regions and view models resolved for this shell stay apart from those of
 * other shells. The constructor registers that region manager in the child container before it
 * resolves the view model, with the shell id passed in by parameter override. The help command
 * binding is added to the help button on Loaded and removed on Unloaded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.OnlineHelpClient;
using Prism.Regions;
using Unity;
using Unity.Resolution;

namespace LormeNix.TransferCenter.Logic.UI
{
  [ExcludeFromCodeCoverage]
  public sealed partial class ConfigurationShell
  {
    private readonly IUnityContainer _childContainer;

    public ConfigurationShell(IUnityContainer container, IRegionManager regionManager, Guid shellId)
    {
      InitializeComponent();

      // create a child IOC container off the main one and register it with this instance of the job shell
      _childContainer = container.CreateChildContainer();

      // A scoped region manager, which RegionManager.SetRegionManager attaches to this view so
      // that regions declared inside the shell register here and not globally.
      var shellRegionManager = regionManager.CreateRegionManager();
      // This must come before the Resolve below, so that the view model's IRegionManager
      // dependency receives this scoped instance.
      _childContainer.RegisterInstance(shellRegionManager);

      RegionManager.SetRegionManager(this, shellRegionManager);

      // resolve this view's view model and set it as this view's DataContext
      var shellIdOverride = new ParameterOverride("shellId", shellId);
      this.DataContext = _childContainer.Resolve<ConfigurationShellViewModel>(shellIdOverride);

      this.Loaded += ConfigurationShell_Loaded;
      this.Unloaded += ConfigurationShell_Unloaded;
    }
    
    internal ConfigurationShellViewModel ViewModel
    {
      get
      {
        return (ConfigurationShellViewModel) this.DataContext;
      }
    }

    private void ConfigurationShell_Loaded(object sender, RoutedEventArgs e)
    {
      // This is removed again on Unloaded, so repeated load cycles do not stack copies of the same
      // binding.
      _shellHelpButton.CommandBindings.Add(HelpProvider.CommandBinding);
    }

    private void ConfigurationShell_Unloaded(object sender, RoutedEventArgs e)
    {
      _shellHelpButton.CommandBindings.Remove(HelpProvider.CommandBinding);
    }
  }
}
