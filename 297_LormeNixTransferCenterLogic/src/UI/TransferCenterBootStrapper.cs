/*
 * Prism bootstrapper that loads the transfer center module into a container the caller passes in.
 * With useShell set, CreateShell resolves an IShellView using a new region manager and a fresh
 * shell id. ShowShell then shows that shell as a modal window, owned by a native window when a
 * handle is given. Without a shell, CreateShell returns null and ShowShell does nothing.
 */
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Regions;
using LormeNix.TransferCenter.Logic.UI;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Interop;
using Unity;
using Unity.Resolution;

namespace LormeNix.TransferCenter.Logic.UI {
  [ExcludeFromCodeCoverage]
  internal sealed class TransferCenterBootStrapper : UnityBootstrapper {
    private readonly IUnityContainer _container;
    private readonly bool _hasShell;
    private IShellView _shell;
    public TransferCenterBootStrapper(IUnityContainer container, bool useShell = true) {
      _container = container ?? throw new ArgumentNullException(nameof(container));
      _hasShell = useShell;
    }
    public bool HasShell => _hasShell;
    public void ShowShell(IntPtr parentWnd) {
      if(_hasShell) {
        if(parentWnd != IntPtr.Zero) {
          // Setting Owner on the interop helper makes the native window the owner of the WPF
          // window.
          var wndHelper = new WindowInteropHelper(_shell as Window) {
            Owner = parentWnd
          };
        }
        (_shell as Window).ShowDialog();
      }
    }
    protected override IUnityContainer CreateContainer() {
      return _container;
    }
    protected override IModuleCatalog CreateModuleCatalog() {
      return ((IModuleCatalog)new ModuleCatalog()).AddModule(typeof(TransferCenterModule));
    }
    protected override DependencyObject CreateShell() {
      if(_hasShell) {
        // The region manager override applies only to the IShellView's constructor, while shellId
        // applies to any type in the resolve that takes that parameter.
        IRegionManager regionManager = Container.Resolve<Prism.Regions.RegionManager>();
        _shell = Container.Resolve<IShellView>(new ParameterOverride("regionManager", regionManager).OnType<IShellView>(), new ParameterOverride("shellId", Guid.NewGuid()));
      }
      return _shell as DependencyObject;
    }
    protected override RegionAdapterMappings ConfigureRegionAdapterMappings() {
      var mappings = base.ConfigureRegionAdapterMappings();
      // These adapters let regions be hosted in the ribbon's Tab and StackPanel controls.
      mappings.RegisterMapping(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab), Container.Resolve<TabRegionAdapter>());
      mappings.RegisterMapping(typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel), Container.Resolve<StackPanelRegionAdapter>());
      return mappings;
    }
  }
}
