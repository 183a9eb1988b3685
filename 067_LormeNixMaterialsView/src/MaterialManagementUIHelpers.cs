namespace LormeNix.Materials.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interop;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using LormeNix.Common;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.UI.Converters;
    using LormeNix.Foundation.UI.Interfaces;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Infrastructure.SoftLocking.Entity;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Security;
    using LormeNix.MaterialManagement.BusinessModel;
    using LormeNix.MaterialManagement.Resources;
    using Prism.Events;
    using CommonResources = LormeNix.Common.Resources.Resource;
    using ConsiderGroupHandle = LormeNix.Materials.ModelAccess.ConsiderGroupHandle;
    using ConsiderGroupCollection = LormeNix.Materials.ModelAccess.ConsiderGroupCollection;
    using InfrastructureResources = LormeNix.Infrastructure.Resources.Resource;
    using MessageBoxEx = LormeNix.Foundation.UI.Controls.MessageBoxEx;
    using Privilege = LormeNix.Infrastructure.Entity.Privilege;
    using Resource = LormeNix.MaterialManagement.Resources.Resource;
    using StatusBar = System.Windows.Controls.Primitives.StatusBar;
    using Window = System.Windows.Window;

    /// <summary>
    /// Class defines helper methods used in the MM UI.
    /// </summary>
    public static class MaterialManagementUIHelpers
    {
        /// <summary>
        /// Stands for constants being used in MM UI.
        /// </summary>
        public static Dictionary<string, string> Constants = new Dictionary<string, string>
        {
            {"MMSShellName", "MMSShell"}
        };

        private static nint _mainWindowHnd = System.IntPtr.Zero;
        private static IEventAggregator _eventAggregator;

        public static nint ParentWinHnd
        {
            get { return _mainWindowHnd; }
            set { _mainWindowHnd = value; }
        }

        internal static string GetComboBoxOptionString(ComboBoxOptions option)
        {
            return EnumToDisplayConverter.ToDisplayString(option);
        }

        /// <summary>
        /// Gets the specific string used in MMS UI by resource key.
        /// </summary>
        /// <param name="resKey">Resource key.</param>
        /// <returns></returns>
        public static string GetResourceString(string resKey)
        {
            var resourceString = Resource.ResourceManager.GetString(resKey);

            // Try the resource string from Studio when it's not in Material Management Resx File.
            if (string.IsNullOrEmpty(resourceString))
            {
                resourceString = LormeNix.Foundation.ResourceManagement.GlobalResources.GetString(resKey);
            }

            return resourceString;
        }

        /// <summary>
        /// Registers a standalone window's main handle.
        /// </summary>
        /// <param name="window">A standalone window which can be opened by user in MMS UI.</param>
        public static void RegisterStandaloneMainWindowHnd(Window window)
        {
            // The handle is zero if the window has not yet been shown or had its handle created.
            _mainWindowHnd = new WindowInteropHelper(window).Handle;
        }

        /// <summary>
        /// Sets the parent window into main Window when it's loaded.
        /// </summary>
        /// <param name="view">The Dialog.</param>
        /// <param name="parentWnd">A windows parent.</param>
        internal static void SetParentWinHnd(this Window view, System.IntPtr parentWnd = default(System.IntPtr))
        {
            // Without a view there is no window to assign an owner to.
            if (view == null)
            {
                return;
            }

            WindowInteropHelper helper = new WindowInteropHelper(view);
            // A zero handle means no explicit parent was given, so the registered main window
            // handle is used; that handle may itself still be zero.
            if (!parentWnd.Equals(System.IntPtr.Zero))
            {
                helper.Owner = parentWnd;
            }
            else
            {
                helper.Owner = _mainWindowHnd;
            }
        }

        /// <summary>
        /// Check whether exits time validation errors, if yes, show a message box for error display.
        /// </summary>
        /// <param name="viewModel">A view model that has time editor controls and implemented IValidatableViewModel.</param>
        /// <returns></returns>
        public static bool HasExitingTimeErrors(this IValidatableViewModel viewModel)
        {
            bool hasExitingError = false;

            IList<LormeNix.Foundation.Validation.BrokenRule> exitingTimeErrors = null;
            if (viewModel != null)
            {
                exitingTimeErrors = viewModel.Validate();
            }

            // A null view model or a null result from Validate counts as having no errors.
            if (exitingTimeErrors != null && exitingTimeErrors.Count > 0)
            {
                // Display the error message and prevent the user from navigation.
                MessageBoxEx.ShowErrorMessages(InfrastructureResources.System_Error_ValidatingData, exitingTimeErrors);
                hasExitingError = true;
            }

            return hasExitingError;
        }

        private static StatusBar GetCurrentStatusBar()
        {
            StatusBar statusBar = null;

            if (System.Windows.Application.Current != null)
            {
                var mainWindow = System.Windows.Application.Current.MainWindow as ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow;
                if (mainWindow != null)
                {
                    statusBar = mainWindow.StatusBar as StatusBar;
                }
            }

            return statusBar;
        }

        internal static void OpenLongWaitingDialog(LongWaitingDelegate lwDelegate)
        {
            var statusBar = GetCurrentStatusBar();

            // Falls back to the ready message when there is no status bar or its first item is not
            // a text block, so the text restored afterwards is always defined.
            var oldValue = Resource.MMS_OperationReadyMessage;
            if (statusBar != null && statusBar.Items.Count > 0)
            {
                var statusBarItem = statusBar.Items[0] as TextBlock;
                if (statusBarItem != null)
                {
                    oldValue = statusBarItem.Text;
                }
            }

            // Open working waiting dialog.
            SetStatusBarText(statusBar, Resource.MMS_OperationThinkingMessage, true);
            // The delegate runs synchronously on the calling thread; if it throws, the status bar
            // is still restored and the wait cursor cleared.
            try
            {
                lwDelegate();
            }
            finally
            {
                // End executing the long time operation and revert the status bar into old value.
                SetStatusBarText(statusBar, oldValue, false);
            }
        }

        /// <summary>
        /// Initializes information in status bar.
        /// </summary>
        /// <param name="entityLock">The Entity lock.</param>
        public static void InitializeStatusBar(EntityLock entityLock)
        {
            // Throws when entityLock is null, because the subscription below dereferences it, even
            // though UpdateStatusBar accepts null.
            UpdateStatusBar(entityLock);
            // Subscribes to later lock changes; each call adds another handler, so calling this
            // twice for the same lock updates the status bar twice per change.
            entityLock.PropertyChanged += EntityLock_PropertyChanged;
        }

        /// <summary>
        /// Save the Event Aggregator into a static field to allow us to publish events at static Utility Current time
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        public static void RegisterEventPublisher(IEventAggregator eventAggregator)
        {
            // Rejects null so later publishes through the stored aggregator don't fail on a
            // missing instance.
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Updates the status bar.
        /// </summary>
        /// <param name="entityLock">The Entity lock.</param>
        public static void UpdateStatusBar(EntityLock entityLock)
        {
            // Shows the soft-lock message only when the FailToGetLock bit (locked by another user) is set in LockResult;
            // any other lock outcome, or a null lock, falls back to the ready text.
            var statusBarText = ((entityLock != null) && ((entityLock.LockResult & LockResult.FailToGetLock) == LockResult.FailToGetLock))
                                    ? string.Format(Resource.MMS_SoftLockingMessage, entityLock.LockInfo) : Resource.MMS_OperationReadyMessage;

            SetStatusBarText(GetCurrentStatusBar(), statusBarText, false);
        }

        private static void SetStatusBarText(StatusBar theStatusBar, string statusBarText, bool isBusy)
        {
            // Needs at least two items because both a text block and a progress bar must be
            // present; with fewer, nothing changes, including the cursor.
            if ((theStatusBar != null) && (theStatusBar.Items != null) && (theStatusBar.Items.Count >= 2))
            {
                TextBlock textBlock = null;
                ActiproSoftware.Windows.Controls.AnimatedProgressBar progressBar = null;
                bool isTextBlockFound = false;
                bool isProgressBarFound = false;
                for (int itemFoundCount = 0,
                    i = 0; (i < theStatusBar.Items.Count) && (itemFoundCount < 2); i++)
                {
                    if (theStatusBar.Items[i] is TextBlock)
                    {
                        textBlock = theStatusBar.Items[i] as TextBlock;
                        if (textBlock != null)
                        {
                            if (!isTextBlockFound)
                            {
                                isTextBlockFound = true;
                                itemFoundCount++;
                            }
                        }
                    }

                    if (theStatusBar.Items[i] is ActiproSoftware.Windows.Controls.AnimatedProgressBar)
                    {
                        progressBar = theStatusBar.Items[i] as ActiproSoftware.Windows.Controls.AnimatedProgressBar;
                        if (progressBar != null)
                        {
                            if (!isProgressBarFound)
                            {
                                isProgressBarFound = true;
                                itemFoundCount++;
                            }
                        }
                    }
                }

                // The cursor and progress bar are only touched when both items were found, so a
                // status bar lacking either one leaves the text unchanged as well.
                if ((textBlock != null) && (progressBar != null))
                {
                    if (!isBusy)
                    {
                        System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow;
                        progressBar.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        System.Windows.Application.Current.MainWindow.Cursor = Cursors.Wait;
                        progressBar.Visibility = Visibility.Visible;
                        // The animated bar is set to its full value so it displays while the
                        // operation runs, rather than reporting real progress.
                        progressBar.Value = 100;
                    }

                    textBlock.Text = statusBarText;
                }
            }
        }

        /// <summary>
        /// Pops up an cancel dialog.
        /// </summary>
        /// <param name="saveableViewModel"> a savable view model. </param>
        /// <returns> true or false. </returns>
        public static bool SaveCancelDialog(SavableBaseViewModel saveableViewModel)
        {
            // With no view model there is nothing to save, so the caller may proceed.
            if (saveableViewModel == null)
            {
                return true;
            }

            // Each case maps one dialog result to whether the caller may continue: true lets
            // navigation or closing proceed, false keeps the user on the current view.
            switch (MessageBoxEx.ShowQuestionMessage(InfrastructureResources.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel))
            {
                case MessageBoxEx.ResultValue.Yes:
                    // Respond to the order of making changes: Navigate --> Yes
                    // We need to check if we can save. If we have pending Errors on ViewModel.
                    if (saveableViewModel.Save() == false)
                    {
                        // When saving fails, the user chooses between staying to correct errors
                        // (No, returns false) and dropping the changes (Yes).
                        if (MessageBoxEx.ShowQuestionMessage(CommonResources.ShellClosing_Error, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.No)
                        {
                            return false;
                        }

                        saveableViewModel.DiscardChanges();

                        // Do the cleanup
                        saveableViewModel.HasChanges = false;
                        return true;
                    }

                    return true;
                case MessageBoxEx.ResultValue.None:
                    // Respond to the order of making changes: Exit --> Yes(unknown)
                    // We don't save the changes while we close this view.
                    MMSController.DataHandle.Rollback();
                    return true;
                case MessageBoxEx.ResultValue.No:
                    return false;
                case MessageBoxEx.ResultValue.Cancel:
                    // Respond to the order of making changes: Exit --> Yes(non-unknown)
                    // We need to check if we can save. If we have pending Errors on ViewModel.
                    if (saveableViewModel.Save() == false)
                    {
                        saveableViewModel.DiscardChanges();

                        // Do the cleanup
                        saveableViewModel.HasChanges = false;
                    }

                    return true;
                default: // maybe dialog was closed with the X, so treat it like no
                    return false;
            }
        }

        /// <summary>
        /// An interface class to initialize context that is specific to Material Management service.
        /// </summary>
        public static void InitializingMMSSpecificContext()
        {
            // Load the application selection list.
            var applicationSelectionListCategoryManagerBC = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.BusinessManagers.SystemConfiguration.ApplicationSelectionListCategoryManagerBC, LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListCategory>();
            var rootIds = applicationSelectionListCategoryManagerBC.GetIdsByParent(null);
            // Each root category is fetched once up front; the results are discarded here, so only
            // the side effect of the Get calls is wanted.
            for (var i = 0; i < rootIds.Length; i++)
            {
                applicationSelectionListCategoryManagerBC.Get(rootIds[i]);
            }
        }

        /// <summary>
        /// Gets the Consider Groups belonging to the given BOM Line's MaterialCategory.
        /// </summary>
        /// <param name="considerGroups">All of the Consider Groups.</param>
        /// <param name="appCats">All of the ApplicationCategories.</param>
        /// <param name="matCat">The BOM Line's MaterialCategory.</param>
        public static List<ConsiderGroupItem> GetConsiderListFilterItemValues(ConsiderGroupCollection considerGroups, ApplicationCategoryCollection appCats, MaterialCategoryHandle matCat)
        {
            if (considerGroups == null)
            {
                throw new ArgumentNullException("considerGroups");
            }

            if (matCat == null)
            {
                throw new ArgumentNullException("matCat");
            }

            // A dictionary of the unique Consider Group Names that belong to the BOM Line's MaterialCategory. <Name, HasDuplicates>.
            var nameDictionary = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

            // Matching Consider Groups.
            var matchingConsiderGroupsAppCats = new List<Tuple<ConsiderGroupHandle, ApplicationCategoryHandle>>();

            // Loop through each of the Consider Groups.
            foreach (var cg in considerGroups)
            {
                // Get the Group's Application Category.
                var appCat = appCats.Find(cg.ApplicationCategoryID);

                // Consider Group Application Category must be in the 1st level. Skip all others.
                if (appCat?.Parent == Guid.Empty)
                {
                    // Get the Application Categories whose parent Id matches the Consider Group's appCatId.
                    var childAppCatIds = new HashSet<Guid>(appCats.Where(child => child.Parent == appCat.Id).Select(child => child.Id));
                    var hasMatchingChildren = childAppCatIds.Any();

                    // Check for matches.
                    var itMatches = hasMatchingChildren
                        ? new HashSet<Guid>(considerGroups.Where(c => string.Equals(c.Name, cg.Name, StringComparison.InvariantCultureIgnoreCase) && childAppCatIds.Contains(c.ApplicationCategoryID))
                                             .SelectMany(c => c.MaterialList.Select(k => k.MaterialCategoryKey))).Contains(matCat.Id)
                        : cg.MaterialList.Any(key => key.MaterialCategoryKey == matCat.Id);

                    // If this is a match, add it the filter list.
                    if (itMatches)
                    {
                        matchingConsiderGroupsAppCats.Add(new Tuple<ConsiderGroupHandle, ApplicationCategoryHandle>(cg, appCat));
                    }

                    // Look for duplicate names.
                    if (!nameDictionary.ContainsKey(cg.Name))
                    {
                        nameDictionary.Add(cg.Name, false);
                    }
                    else
                    {
                        // Set the "duplicates found" to true.
                        nameDictionary[cg.Name] = true;
                    }
                }
            }

            // The list of items displayed in the filter ComboBox, start it with the "All" item.
            var considerGroupItems = new List<ConsiderGroupItem>
            {
                new ConsiderGroupItem(GetComboBoxOptionString(ComboBoxOptions.All))
            };

            // Sort by Consider Name, then App Cat Name, for the matches.
            foreach (var cgac in matchingConsiderGroupsAppCats.OrderBy(cgac => cgac.Item1.Name).ThenBy(cgac => cgac.Item2.Name))
            {
                // Create an endpoint for the list of items.
                var displayValue = nameDictionary[cgac.Item1.Name] ? string.Format("{0} ({1})", cgac.Item1.Name, cgac.Item2.Name) : cgac.Item1.Name;
                considerGroupItems.Add(new ConsiderGroupItem(displayValue, cgac.Item1, cgac.Item2, considerGroups, appCats, matCat));
            }

            // Return the filtered values.
            return considerGroupItems;
        }

        /// <summary>
        /// Adjusts UI modifier code to compatible with multi-/single-facilities, now we support multi-facilities, but be careful for Side-Nav.
        /// </summary>
        /// <param name="isLocal">False, refer to a new code, true, refer to legacy code.</param>
        /// <param name="shellId">A shell id, currently, we only support MMS shell(Guid:8a4d7c81-fb40-46ae-8e62-c452f9c7e1c8), It can be got from UnityService.Instance.Container.Resolve(typeof(IApplicationState).AssemblyQualifiedName); </param>
        /// <returns>True, use legacy code, false use one code for multi-/single-facilities, now we support multi-facilities, but be careful for Side-Nav.</returns>
        public static bool AdjustUIModifier(bool isLocal, Guid shellId)
        {
            // Throws if no shell exists for the id. For the MMS shell, the caller's mode is
            // returned unchanged.
            if (ShellManager.GetShellById(shellId).ShellName.CompareTo(Constants["MMSShellName"]) == 0)
            {
                return isLocal;
            }

            // If current business model has several facilities, keep the given mode.
            if (!DataModel.Instance.IsSingleFacility)
            {
                return isLocal;
            }

            return true;
        }

        /// <summary>
        /// Update single-facility property into MaterialManagement Data Model.
        /// </summary>
        /// <param name="isSingleFacility">True, single-facility, false, multi-facilities.</param>
        public static void SetMaterialModelSingleFacilityProperty(bool isSingleFacility)
        {
            // Checks AppModel but writes to DataModel; the flag is set only when AppModel.Instance
            // exists.
            if (AppModel.Instance != null)
            {
                DataModel.Instance.IsSingleFacility = isSingleFacility;
            }
        }

        /// <summary>
        /// Gets the facilities which are used to push down / inherit the material consider lists.
        /// </summary>
        /// <returns> facilities. </returns>
        public static ObservableCollection<FacilityItem> GetPushDownFacilities(MaterialPermission permission, IList<Guid> screenQualifiers, out bool useMultiFacilityMode)
        {
            // Initial value.
            useMultiFacilityMode = false;

            // List that contains entities for WPF control data binding. Add a none item first.
            var facilityItems = new List<FacilityItem>
            {
                new FacilityItem(Resource.MMS_Text_None, null, false)
            };

            // Get current selected business
            var selectedBusiness = MMSController.DataHandle.BusinessCollection.Selected;

            // Only used for multi-facility mode
            if (!DataModel.Instance.IsSingleFacility)
            {
                // Push-down targets are listed only when the selected business is an operating
                // company positioned on the selected block; otherwise only the None item is
                // returned.
                if (selectedBusiness.IsOperatingCompany && selectedBusiness.Block.Id == MMSController.DataHandle.SelectedBlockHandle.Id)
                {
                    facilityItems.AddRange(GetPushDownFacilityItemList(permission, screenQualifiers));
                    // The None item is always first, so multi-facility mode means at least one
                    // real target was added.
                    useMultiFacilityMode = facilityItems.Count > 1;
                }
            }

            return new ObservableCollection<FacilityItem>(facilityItems);
        }

        private static List<FacilityItem> GetPushDownFacilityItemList(MaterialPermission permission, IList<Guid> screenQualifiers)
        {
            // Get data handle.
            var dataHandle = MMSController.DataHandle;

            // List that contains entities for WPF control data binding
            var entityFacilityItems = new List<FacilityItem>();

            // Get current select company
            var rootBussiness = dataHandle.BusinessCollection.First(b => b.IsOperatingCompany);

            // Recursion to add the item into list
            // Handle the situation: the first Operating Company is not the selected one, and every company name binding.
            foreach (var item in rootBussiness.FacilityCollection)
            {
                // Facilities on the selected block are skipped, because settings can't be pushed
                // to the source itself.
                if (item.Block != null && item.Block.Id != dataHandle.SelectedBlockHandle.Id)
                {
                    if (ValidatePushDownFacilityPrivileges(permission, screenQualifiers, new List<Guid> { item.Id }))
                    {
                        entityFacilityItems.Add(new FacilityItem(item.Name, item.Id, false));
                    }
                }
            }

            // Handle the situation: the first Operating Company is the selected one, and every company name binding.
            foreach (var business in dataHandle.BusinessCollection.Where(b => b.ParentID == rootBussiness.Id))
            {
                GetFacilityPushDownItemList(permission, screenQualifiers, business, ref entityFacilityItems);
            }

            return entityFacilityItems;
        }

        private static void GetFacilityPushDownItemList(MaterialPermission permission, IList<Guid> screenQualifiers, BusinessHandle business, ref List<FacilityItem> facilities)
        {
            // Get data handle.
            var dataHandle = MMSController.DataHandle;

            // A business is offered as a whole only if it has facilities and the user holds the
            // required rights on all of them together.
            if (business.Block != null && business.Block.Id != dataHandle.SelectedBlockHandle.Id && business.FacilityCollection.Any())
            {
                if (ValidatePushDownFacilityPrivileges(permission, screenQualifiers, business.FacilityCollection.Select(f => f.Id).ToList()))
                {
                    facilities.Add(new FacilityItem(business.Name, business.Id, true));
                }
            }

            foreach (var facility in business.FacilityCollection)
            {
                if (facility.Block != null && facility.Block.Id != dataHandle.SelectedBlockHandle.Id)
                {
                    if (ValidatePushDownFacilityPrivileges(permission, screenQualifiers, new List<Guid> { facility.Id }))
                    {
                        facilities.Add(new FacilityItem(facility.Name, facility.Id, false));
                    }
                }
            }

            // Walks child businesses depth-first, so each business appears before its own
            // facilities and descendants.
            foreach (var chilBusiness in dataHandle.BusinessCollection.Where(b => b.ParentID == business.Id))
            {
                GetFacilityPushDownItemList(permission, screenQualifiers, chilBusiness, ref facilities);
            }
        }

        private static bool ValidatePushDownFacilityPrivileges(MaterialPermission permission, IList<Guid> qualifiers, IList<Guid> facilityIds)
        {
            // Collects which of the four rights the user has for the screen qualifiers; a target
            // is valid only if it grants each of them too. If the user has none of the four, every
            // target passes.
            var currentStajPrivileges = new List<Privilege>();

            // This lookup runs again for every candidate, because it does not depend on the
            // facility.
            var currentUserPrivileges = SecurityHelper.GetCurrentUserPrivileges(permission, qualifiers);

            foreach (var privilege in new[] { Privilege.Read, Privilege.Update, Privilege.Create, Privilege.ConvertAndSave })
            {
                if (currentUserPrivileges.HasFlag(privilege))
                {
                    currentStajPrivileges.Add(privilege);
                }
            }

            var stajId = SecurityHelper.GetCurrentUserPrivileges(permission, facilityIds);

            foreach (var privilege in currentStajPrivileges)
            {
                if (!stajId.HasFlag(privilege))
                {
                    return false;
                }
            }

            return true;
        }

        internal static void EntityLock_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var entityLock = sender as EntityLock;
            if ((entityLock != null) && e.PropertyName == "LockResult")
            {
                UpdateStatusBar(entityLock);
            }
        }

        public static void ProcessPreviewMouseLeftButtonDown(MouseButtonEventArgs e, IValidatableViewModel viewModel)
        {
            // Marks the event handled so the click does not reach the control and navigation is
            // blocked while errors remain.
            if (HasExitingTimeErrors(viewModel))
            {
                e.Handled = true;
            }
        }

        public static void ProcessPreviewMouseWheel(MouseWheelEventArgs e, IValidatableViewModel viewModel)
        {
            if (HasExitingTimeErrors(viewModel))
            {
                e.Handled = true;
            }
        }

        public static void ProcessPreviewKeyDown(KeyEventArgs e, IValidatableViewModel viewModel)
        {
            // Only navigation keys trigger validation; typing keys pass through so the user can
            // fix the value.
            switch (e.Key)
            {
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                case Key.PageDown:
                case Key.PageUp:
                    if (HasExitingTimeErrors(viewModel))
                    {
                        e.Handled = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
