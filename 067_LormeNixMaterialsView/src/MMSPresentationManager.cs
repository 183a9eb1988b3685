/*
 * Handles navigation and organization events for the materials screens, receiving them through the
 * controller. When a navigation item is selected, it first lets the user save or cancel unsaved
 * work. It then fills the main working region with the views registered for the item's group and
 * activates either a requested tab or the first one. If the user refuses, the navigation tree goes
 * back to the previous node. It also tracks the active view, so SaveCommand and CancelCommand
 * point at that view model's commands or at a disabled placeholder.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using Prism.Commands;
using Prism.Regions;
using Unity;
using Unity.Resolution;
using System.Runtime.InteropServices;


using LormeNix.Common;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Navigation;
using LormeNix.Common.TeklaStructures;
using LormeNix.Materials.Common.TeklaStructures;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    [ComVisible(true)]
    public sealed class MMSPresentationManager : PresentationManager
    {
      
        #region Constructors and Deconstructors

        public MMSPresentationManager(IUnityContainer container,
                                      MMSController controller,
                                      IRegionManager regionManager) : base (container, regionManager)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }
            _controller = controller;

            // List of events we subscribe to.
            _controller.Subscribe<SelectedItemChangedEvent, SelectedItemChangedEventArgs>(OnSelectedItemChanged,
                                                                                          args => (args.ModuleName == typeof (MMSModule).FullName) && IsRunningInMMSShell);
            // Organization changes are handled only when sent by the business structure or
            // organization navigation view models. The item-selection subscription above also
            // needs IsRunningInMMSShell, which its filter reads from the static flag on every
            // event.
            _controller.Subscribe<OrganizationChangedEvent, OrganizationChangedEventArgs>(OnOrganizationChanged,
                                                                                          args => (args.Sender is BusinessStructureViewModel) || (args.Sender is OrganizationNavigationViewModelBase));
            // Both commands start as the placeholder whose CanExecute is always false, and stay
            // that way until a view becomes active.
            _saveCommand = _emptyCommand;
            _cancelCommand = _emptyCommand;
        }

        /// <summary>
        /// Static, so handlers from any view receive every request; it is raised with a null
        /// sender, and a handler sets TabItemToSelect to choose the tab.
        /// </summary>
        public static event EventHandler<SelectMMSTabItemEventArgs> SelectMMSTabItem;


        #endregion

        #region Event Subscribers's Handlers

        private void OnOrganizationChanged(OrganizationChangedEventArgs args)
        {
            // If the organization cannot be selected this throws, and the single-facility property
            // below is not updated.
            _controller.SetContextOrganization(args.Organization);

            //if the number of facilities is changed to one during export. 
            MaterialManagementUIHelpers.SetMaterialModelSingleFacilityProperty(args.IsSingleFacility);
        }

        private void OnSelectedItemChanged(SelectedItemChangedEventArgs args)
        {
            // A false result means the user kept unsaved changes, so the else branch restores the
            // previous navigation node.
            if (PromptSaveCancelDialog())
            {
                var nItem = args.Data as NavigationItem;
                if (nItem != null)
                {
                    // The item's key becomes the group name that GetViewTypes uses to look up the
                    // views to show.
                    args.GroupName = nItem.Key;
                    DeactivateLoadedViews();
                    
                    System.Collections.Generic.List<Type> vTypes;
                    try
                    {
                        vTypes = GetViewTypes(args.GroupName);
                    }
                    catch (Exception ex)
                    {
                        SuiteLogger.Instance.WriteError(string.Format("Failed to get view types for group '{0}'.\n{1}", args.GroupName, ex));
                        // A failed lookup is logged and treated like an empty group, so no views
                        // are added or activated.
                        vTypes = null;
                    }

                    if (vTypes != null)
                    {

						for (int i = 0; i < vTypes.Count; i++)
						{																		
							var vType = vTypes[i];
							var view = _container.Resolve(vType, 
							                              new ParameterOverride("shellId", args.ShellId),
							                              new ParameterOverride("navigationItem", args.Data)) as FrameworkElement;
                            
                            // Only the first view is reported to the shell as the last selected
                            // tab; the cast requires that view to be a TabItem.
                            if (i == 0)
                            {
                                var shell = _controller.GetShell(args.ShellId) as IMMSShell;
                                if (shell != null)
                                {
                                    shell.SetLastTabSelected((TabItem)view);
                                }
                            }
                            MainWorkingRegion.Add(view);
                        }
                          
                        if (MainWorkingRegion.Views.Any())
                        {
                            bool tabSelected = false;

                            var tabArgs = new SelectMMSTabItemEventArgs();
                            // Notify the view to select correct tab
                            if (SelectMMSTabItem != null)
                            {
                                SelectMMSTabItem(null, tabArgs);
                            }

                            if (tabArgs.TabItemToSelect.HasValue)
                            {
                                // Picks a view by comparing its TabItem Name with the string form
                                // of the requested value; with no match, the first view in the
                                // region is activated below.
                                var view = MainWorkingRegion.Views.Where(v => ((TabItem)v).Name == tabArgs.TabItemToSelect.ToString()).FirstOrDefault();
                                if (view != null)
                                {
                                    MainWorkingRegion.Activate(view);
                                    tabSelected = true;
                                }
                            }                            
                            
                            if (!tabSelected)
                            {
                                MainWorkingRegion.Activate(MainWorkingRegion.Views.First());
                            }

                        }
                    }
                }
            }
            else
            {
                if (args.OldData != null)
                {
                    JumpBackToOldNaviNode(args.OldData);
                }
            }
        }

        #endregion

        #region Methods

        private void JumpBackToOldNaviNode(Object oldNode)
        {
                // jump back to old node
                foreach (var view in _regionManager.Regions["OrganizationTreeRegion"].Views)
                {
                    var navigationViewModel = view as OrganizationNavigation;
                    if (navigationViewModel != null && oldNode != null)   
                    {
                        
                            navigationViewModel.ViewModel.JumpToItem(oldNode as NavigationItem);
                    }
                }        
          
        }
        /// <summary>
        /// Returns the dialog's answer for the first view whose view model has changes, or true
        /// when none has. View models scanned before that one that implement IDisposable are
        /// disposed along the way, even if the dialog then returns false.
        /// </summary>
        public bool PromptSaveCancelDialog()
        {
            foreach (var view in MainWorkingRegion.Views)
            {
                var element = view as FrameworkElement;
                if (element != null)
                {
                    // Check the view model itself.
                    var viewModel = element.DataContext as IChangeable;
                    if (viewModel != null)
                    {
                        if (viewModel.HasChanges)
                        {
                            return MaterialManagementUIHelpers.SaveCancelDialog(viewModel as SavableBaseViewModel);
                        }

                        if (element.DataContext is IDisposable)
                        {
                           (element.DataContext as IDisposable).Dispose();
                    }
                }
            }
                }
            return true;
        }
       
        public void DeactivateLoadedViews()
        {
            PresentationManager.DeactivateLoadedViews(MainWorkingRegion);
        }

        private void ActiveViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace, Move and Reset actions leave the commands unchanged and raise no event.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // Single throws unless exactly one view is active, so this relies on the
                    // region having one active view at a time.
                    var viewModel = (MainWorkingRegion.ActiveViews.Single<object>() as FrameworkElement).DataContext as ISavableViewModel;
                    _saveCommand = viewModel == null ? _emptyCommand : viewModel.SaveCommand;
                    _cancelCommand = viewModel == null ? _emptyCommand : viewModel.CancelChangesCommand;
                }
                else
                {
                    _saveCommand = _emptyCommand;
                    _cancelCommand = _emptyCommand;
                }

                ActiveViewChanged.RaiseEvent(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Public Properties

        public ICommand SaveCommand
        {
            get { return _saveCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public IRegion MainWorkingRegion
        {
            get
            {
                // The handler is attached only on first access, so it is attached once per
                // instance however often the property is read.
                if(_mainWorkingRegion == null)
                {
                    _mainWorkingRegion = _regionManager.Regions["MainWorkingRegion"];
                    _mainWorkingRegion.ActiveViews.CollectionChanged += ActiveViewsCollectionChanged;
                }
                return _mainWorkingRegion;
            }
        }

        /// <summary>
        /// Static, so every instance shares it; MMSModule sets it to true when the module starts
        /// inside the MMS shell.
        /// </summary>
        public static bool IsRunningInMMSShell
        {
            get { return _isRunningInMMSShell; }
            set { _isRunningInMMSShell = value; }
        }

        /// <summary>
        /// Set by MMSModule when exactly one costing block exists; the controller then skips the
        /// business structure panel.
        /// </summary>
        public static bool HasSingleCostingBlock
        {
            get { return _hasSingleCostingBlock; }
            set { _hasSingleCostingBlock = value; }
        }

        #endregion

        public event EventHandler ActiveViewChanged;

        /// <summary>
        /// Implemented by shells that record the first tab of each newly loaded group.
        /// </summary>
        public interface IMMSShell : IShellView
        {
            void SetLastTabSelected(TabItem tabItem);
        }

        #region Private Fields

        private readonly MMSController _controller;

        private ICommand _saveCommand;
        private ICommand _cancelCommand;
        private IRegion _mainWorkingRegion;
        static private bool _isRunningInMMSShell;
        static private bool _hasSingleCostingBlock;

        /// <summary>
        /// CanExecute always returns false, so controls bound to SaveCommand or CancelCommand stay
        /// disabled while no savable view is active.
        /// </summary>
        private readonly DelegateCommand _emptyCommand = new DelegateCommand(() => { }, () => false);

        #endregion
    }
}
