/*
 * Exposes a configuration view model to an add-in host through ITransferCenterConfigurationProxy,
 * ISavableProxy and IUIModuleProxy. The constructor creates a child container and a scoped region
 * manager attached to a ConfigurationWorkingArea. It then resolves the navigation view model,
 * snapshots the navigation tree as NavigationNodeInfo, and turns the working area into a native
 * handle contract for the host. The host registers command proxies and visibility notifiers. When
 * the mirrored Save or Cancel command's CanExecute changes, the matching proxies are refreshed,
 * and node visibility changes are raised to the notifiers. The selected node key flows both ways
 * between the host and the navigation view model. Dispose or the finalizer unregisters every
 * registered proxy.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI;
using Unity;
using Unity;
using Unity.Resolution;
using Prism.Regions;
namespace LormeNix.TransferCenter.Logic.UI
{
	// This class is the "wrapper" the add-in will use as its ViewModelProxy.  It has methods to support
	// that and properties to help it cast and generate a handle.  All of these members will basically be
	// implementing the ITransferCenterConfigurationProxy interface.
	internal sealed class ConfigurationViewModelProxy: ConfigurationViewModel, ITransferCenterConfigurationProxy, ISavableProxy, IUIModuleProxy<ITransferCenterConfigurationProxy>
	{
		private readonly Prism.Regions.IRegion _mainRegion;
		private readonly INativeHandleContract _containingViewContract;
		private readonly ConfigurationWorkingArea _containingView = new ConfigurationWorkingArea();
		private readonly ConfigurationNavigationViewModel _navigationVM;
		private readonly NavigationNodeInfo _navigationNodeInfo;
		/// <summary>
		/// One handler instance per command type is kept so the same delegate is added to the new
		/// command and removed from the old one.
		/// </summary>
		private readonly EventHandler _saveCanExecuteChangedEventHandler;
		private readonly EventHandler _cancelCanExecuteChangedEventHandler;
		private List<IEventProxy<NavigationNodeVisibilityEventArgs>> _navigationNodeNotifiers = new List<IEventProxy<NavigationNodeVisibilityEventArgs>>();
		private List<ICommandProxy> _saveCommandProxies = new List<ICommandProxy>();
		private List<ICommandProxy> _cancelCommandProxies = new List<ICommandProxy>();
		/// <summary>
		/// An empty key means no node is selected, and null assignments are stored as empty.
		/// </summary>
		private string _selectedNodeKey = string.Empty;
		/// <summary>
		/// The base class gets a child container, so the scoped region manager registered below
		/// stays out of the parent container.
		/// </summary>
		public ConfigurationViewModelProxy(IUnityContainer container,
										   IRegionManager regionManager,
										   IUIService uiService,
										   TransferCenterController controller,
										   Guid shellId)
			: base(container.CreateChildContainer(), uiService, controller, shellId)
		{
			_saveCanExecuteChangedEventHandler = new EventHandler(OnSaveCanExecuteChanged);
			_cancelCanExecuteChangedEventHandler = new EventHandler(OnCancelCanExecuteChanged);
			IRegionManager subRegionManager = regionManager.CreateRegionManager();
			// Registered before the navigation view model and any sub views are resolved, so those
			// resolutions receive the scoped manager.
			Container.RegisterInstance<IRegionManager>(subRegionManager);
			RegionManager.SetRegionManager(_containingView, subRegionManager);
			// The region is read right after the manager is attached to the working area, so it
			// must already be registered under that name.
			_mainRegion = subRegionManager.Regions["MainWorkingRegion"];
			// nameof(shellId) yields "shellId", which must match the constructor parameter name of
			// the navigation view model.
			_navigationVM = Container.Resolve<ConfigurationNavigationViewModel>(new ParameterOverride(nameof(shellId), ShellId));
			_navigationVM.PropertyChanged += OnNavigationVMPropertyChanged;
			// Taken once at construction, so later changes to the tree are not reflected in
			// RootNodeInfo.
			_navigationNodeInfo = ExtractInfo(_navigationVM.RootNode);
			_containingViewContract = FrameworkElementAdapters.ViewToContractAdapter(_containingView);
		}

		~ConfigurationViewModelProxy() 
		{
			// The finalizer unregisters the proxies in case Dispose was never called. Dispose
			// suppresses finalization, so a normal Dispose does not repeat this.
			OnDispose();
		}

		#region ITransferCenterConfigurationProxy Members

		NavigationNodeInfo ITransferCenterConfigurationProxy.RootNodeInfo
			=> _navigationNodeInfo;

		string ITransferCenterConfigurationProxy.SelectedNodeKey
		{
			get => _selectedNodeKey;
			set
			{
				string validValue = value ?? string.Empty;
				if (_selectedNodeKey != validValue)
				{
					// The stored key is the key of the node that actually ended up selected, or
					// empty when nothing is selected. An unmatched key can therefore leave the
					// property at a different value from the one assigned.
					_navigationVM.SelectedNavigationNode = _navigationVM.RootNode.Find(validValue);
					validValue = (_navigationVM.SelectedNavigationNode != null) ? _navigationVM.SelectedNavigationNode.Key : string.Empty;
					Set(ref _selectedNodeKey, validValue, nameof(ITransferCenterConfigurationProxy.SelectedNodeKey));
				}				
			}
		}

		INativeHandleContract IUIModuleProxy<ITransferCenterConfigurationProxy>.ViewHandle
			=> _containingViewContract;

		ITransferCenterConfigurationProxy IUIModuleProxy<ITransferCenterConfigurationProxy>.ViewModelProxy
			=> this;
		#endregion

		#region Overrides
		protected override ConfigurationNavigationViewModel NavigationViewModel
			=> _navigationVM;

		protected override IRegion MainRegion
			=> _mainRegion;
		#endregion Overrides

		/// <summary>
		/// Unity calls an InjectionMethod after construction when it resolves this type, which
		/// supplies the Configuration argument and starts the base class's region and event hooks.
		/// </summary>
		[InjectionMethod]
		public override void Initialize(Configuration config)
		{
			base.Initialize(config);

		}

		#region IDisposable Methods

		public void Dispose()
		{
			OnDispose();
			GC.SuppressFinalize(this);
		}
		#endregion IDisposable Methods

		#region ISavableProxy Members
		void ISavableProxy.OnSave()
		{
			// Passes null as the parameter, so unlike PromptSaveCancelDialog the save command gets
			// no CancelEventArgs to refuse with.
			if (SaveCommand.CanExecute(null))
			{
				SaveCommand.Execute(null);
			}
		}
		
		bool ISavableProxy.CanSave() => SaveCommand.CanExecute(null);
		
		void ISavableProxy.OnCancel()
		{
			if (CancelChangesCommand.CanExecute(null))
			{
				CancelChangesCommand.Execute(null);
			}
		}
		
		bool ISavableProxy.CanCancel() => CancelChangesCommand.CanExecute(null);
		
		void ISavableProxy.RegisterSaveCommandProxy(ICommandProxy command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			// Registered proxies are refreshed whenever the current save command's CanExecute
			// changes.
			RemotableUtilities.Register(command, _saveCommandProxies);
		}

		void ISavableProxy.UnRegisterSaveCommandProxy(ICommandProxy command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			RemotableUtilities.Unregister(command, _saveCommandProxies);
		}

		void ISavableProxy.RegisterCancelCommandProxy(ICommandProxy command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			RemotableUtilities.Register(command, _cancelCommandProxies);
		}

		void ISavableProxy.UnRegisterCancelCommandProxy(ICommandProxy command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			RemotableUtilities.Unregister(command, _cancelCommandProxies);
		}
		#endregion ISavableProxy Members

		#region ITransferCenterConfiguration
		void ITransferCenterConfigurationProxy.RegisterNavigationNotifier(IEventProxy<NavigationNodeVisibilityEventArgs> notifier)
		{
			if (notifier == null)
				throw new ArgumentNullException(nameof(notifier));
			RemotableUtilities.Register(notifier, _navigationNodeNotifiers);
		}

		void ITransferCenterConfigurationProxy.UnregisterNavigationNotifier(IEventProxy<NavigationNodeVisibilityEventArgs> notifier)
		{
			if (notifier == null)
				throw new ArgumentNullException(nameof(notifier));
			RemotableUtilities.Unregister(notifier, _navigationNodeNotifiers);
		}
		#endregion

		#region Overrides

		protected override void OnCancelCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
			if (oldCommand != null)
			{
				// Moving the handler means only the current command's CanExecute changes refresh
				// the remote proxies; the old command stays silent.
				oldCommand.CanExecuteChanged -= _cancelCanExecuteChangedEventHandler;
			}
			if (newCommand != null)
			{
				newCommand.CanExecuteChanged += _cancelCanExecuteChangedEventHandler;
			}
		}

		protected override void OnSaveCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
			if (oldCommand != null)
			{
				oldCommand.CanExecuteChanged -= _saveCanExecuteChangedEventHandler;
			}
			if (newCommand != null)
			{
				newCommand.CanExecuteChanged += _saveCanExecuteChangedEventHandler;
			}
		}

		protected override void OnNodeVisibilityChanged(NavigationNodeVisibilityEventArgs args)
		{
			// Each registered notifier receives the same args. The list is passed by ref to the
			// helper.
			RemotableUtilities.With<IEventProxy<NavigationNodeVisibilityEventArgs>, List<IEventProxy<NavigationNodeVisibilityEventArgs>>>(ref _navigationNodeNotifiers, d => d.Raise(args));
		}
		#endregion Overrides

		#region Private Methods
		private void OnNavigationVMPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only non-null selections are pushed to the host; clearing the selection leaves
			// SelectedNodeKey as it was.
			if ((e.PropertyName == nameof(ConfigurationNavigationViewModel.SelectedNavigationNode))
			   && (_navigationVM.SelectedNavigationNode != null))
			{
				((ITransferCenterConfigurationProxy)this).SelectedNodeKey = _navigationVM.SelectedNavigationNode.Key;
			}
		}
		private void OnSaveCanExecuteChanged(object sender, EventArgs e)
		{
			RemotableUtilities.With<ICommandProxy, List<ICommandProxy>>(ref _saveCommandProxies, cmd => cmd.Refresh());
		}

		private void OnCancelCanExecuteChanged(object sender, EventArgs e)
		{
			RemotableUtilities.With<ICommandProxy, List<ICommandProxy>>(ref _cancelCommandProxies, cmd => cmd.Refresh());
		}

		private NavigationNodeInfo ExtractInfo(NavigationNode node)
		{
			// Recurses depth-first. For example, a root with two leaf children gives one info
			// holding two infos with empty child arrays.
			var childInfo = node.Children.Select(n => ExtractInfo(n)).ToArray();
			return new NavigationNodeInfo(node.Key, node.DisplayName, childInfo);    
		}

		private void OnDispose()
		{
			// Each list is checked for null before it is handed to the helper. This runs from both
			// Dispose and the finalizer.
			if (_saveCommandProxies != null)
				RemotableUtilities.Unregister<ICommandProxy, List<ICommandProxy>>(ref _saveCommandProxies, null);
			if (_cancelCommandProxies != null)
				RemotableUtilities.Unregister<ICommandProxy, List<ICommandProxy>>(ref _cancelCommandProxies, null);
			if (_navigationNodeNotifiers != null)
				RemotableUtilities.Unregister<IEventProxy<NavigationNodeVisibilityEventArgs>, List<IEventProxy<NavigationNodeVisibilityEventArgs>>>(ref _navigationNodeNotifiers, null);
		}
		#endregion Private Methods
	}
}
