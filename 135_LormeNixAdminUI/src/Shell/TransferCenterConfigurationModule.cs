/*
 * Wraps the transfer center's configuration module for one shell so the admin UI can show its
 * view, drive its node selection and owner window, and route save and cancel through it. The
 * constructor builds command proxies over the module's view-model proxy and registers them and
 * this object with it; Dispose unregisters the same three and then disposes the module. When the
 * module reports a node's visibility through Raise, the matching item in the assigned navigation
 * view model is hidden or shown. Setters, Dispose, Raise and the SelectedNodeKey getter share one
 * lock.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Windows;
using System.Windows.Input;

using SharedTypes = LormeNix.TransferCenter.SharedTypes.API;

using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Navigation;
using LormeNix.Infrastructure.UI;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;

namespace LormeNix.Admin.UI.Shell
{
    public sealed class TransferCenterConfigurationModule : RemotableObservableObject, IEventProxy<NavigationNodeVisibilityEventArgs>, ILifetimeSponsor, IDisposable
    {
        #region Private Data Members

        private CommandProxy _saveCommand;
        private CommandProxy _cancelCommand;

        private OrganizationNavigationViewModel _navigationViewModel;

        private readonly TransferCenterAPI _tcApi;
        private readonly Guid _shellId;

        private UIModule<ITransferCenterConfigurationProxy> _module;

        /// <summary>
        /// After Dispose sets _module to null under this lock, other locked members see the null
        /// and skip the proxy.
        /// </summary>
        private readonly object _syncObject;

        #endregion

        #region Public Interface

        /// <summary>
        /// Asks the transfer center for its configuration module of the shell; where it gives one,
        /// the save and cancel commands are handed to it and this object hears which navigation
        /// nodes it shows.
        /// </summary>
        public TransferCenterConfigurationModule(Guid shellId, TransferCenterAPI tcApi)
        {
            _syncObject = new object();
            _shellId = shellId;
            _tcApi = tcApi;
            // Null-conditional calls leave _module null when there is no API, no UI API or no
            // module; module-backed members then return null or empty or do nothing, and
            // SaveCommand and CancelCommand return null.
            _module = tcApi?.UIAPI?.CreateTransferCenterConfigurationModule(shellId);
            if (_module != null)
            {
                ITransferCenterConfigurationProxy proxy = _module.ViewModelProxy;
                // Each proxy wraps a Prism command whose execute and can-execute delegates point
                // at the module's proxy; the same instances are registered next and unregistered
                // in Dispose.
                _saveCommand = new CommandProxy(new Prism.Commands.DelegateCommand(proxy.OnSave, proxy.CanSave));
                _cancelCommand = new CommandProxy(new Prism.Commands.DelegateCommand(proxy.OnCancel, proxy.CanCancel));
                proxy.RegisterSaveCommandProxy(_saveCommand);
                proxy.RegisterCancelCommandProxy(_cancelCommand);
                // Makes this object the receiver of navigation node visibility events, handled by
                // the explicit Raise implementation.
                proxy.RegisterNavigationNotifier(this);
            }
        }

        #region Properties

        public TransferCenterAPI TCApi
        {
            get { return _tcApi; }
        }

        public OrganizationNavigationViewModel NavigationViewModel
        {
            get { return _navigationViewModel; }
            set
            {
                // The lock keeps this assignment from interleaving with Raise, which reads the
                // field.
                lock (_syncObject)
                    Set<OrganizationNavigationViewModel>(ref _navigationViewModel, value, "NavigationViewModel");
            }
        }

        public NavigationNodeInfo RootNodeInfo
        {
            // Not locked; returns the module's root node, or null when there is no module.
            get { return _module?.ViewModelProxy.RootNodeInfo; }
        }
        public string SelectedNodeKey
        {
            get
            {
                lock (_syncObject)
                    return _module == null ? string.Empty : _module.ViewModelProxy.SelectedNodeKey;
            }
            set
            {
                lock (_syncObject)
                {
                    if ((_module != null) && (_module.ViewModelProxy.SelectedNodeKey != value))
                    {
                        _module.ViewModelProxy.SelectedNodeKey = value;
                        // The key is read back after assignment and the change is announced only
                        // if the module kept it; setting "X" while the module stays on "A" raises
                        // no notification.
                        if (_module.ViewModelProxy.SelectedNodeKey == value)
                            OnPropertyChanged("SelectedNodeKey");
                    }
                }
            }
        }

        public FrameworkElement MainWorkingArea
        {
            get { return _module?.View; }
        }

        public nint? OwnerWindowHandle
        {
            get 
            { 
                return _module?.ViewModelProxy.OwnerWindowHandle; 
            }
            set
            {
                lock (_syncObject)
                {
                    // Nullable comparison treats null and a handle as different, so moving from or
                    // to null counts as a change; unlike SelectedNodeKey, the value is not read
                    // back before notifying.
                    if ((_module != null) &&
                        (_module.ViewModelProxy.OwnerWindowHandle != value))
                    {
                        _module.ViewModelProxy.OwnerWindowHandle = value;
                        OnPropertyChanged("OwnerWindowHandle");
                    }
                }
            }
        }

        public ICommand SaveCommand { get { return _saveCommand; } }
        public ICommand CancelCommand { get { return _cancelCommand; } }

        #endregion

        public void Dispose()
        {
            lock (_syncObject)
            {
                // _module is set to null afterwards, so a second call does nothing; unregistration
                // happens before the module itself is disposed.
                if (_module != null)
                {
                    _module.ViewModelProxy.UnRegisterSaveCommandProxy(_saveCommand);
                    _module.ViewModelProxy.UnRegisterCancelCommandProxy(_cancelCommand);
                    _module.ViewModelProxy.UnregisterNavigationNotifier(this);

                    _module.Dispose();
                    _module = null;
                }
            }
        }

        /// <summary>
        /// Reachable only through IEventProxy. Looks up the item by the event's key and sets
        /// IsItemHidden to the inverse of Visibility, so Visibility false hides it; an unknown key
        /// or an unset navigation view model is ignored.
        /// </summary>
        void IEventProxy<NavigationNodeVisibilityEventArgs>.Raise(NavigationNodeVisibilityEventArgs args)
        {
            lock (_syncObject)
            {
                if (_navigationViewModel != null)
                {
                    NavigationItem target = _navigationViewModel.OrganizationNavigationModel.Lookup(args.Key);

                    if (target != null)
                        target.IsItemHidden = !args.Visibility;
                }
            }
        }

        #endregion
    }
}
