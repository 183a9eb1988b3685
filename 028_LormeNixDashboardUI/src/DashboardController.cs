/*
 * Keeps the dashboard's open gadgets, each wrapped in a GadgetDockingItemViewModel, together with
 * the observable display settings the shell binds to. Restoring or refreshing loads the gadget
 * gallery, reads the logged-in user's stored gadget selections and passes each one to ShowGadget.
 * ShowGadget picks a plugin by display type, then either adds a new docking item or swaps the
 * plugin inside the existing one, and loads it. A collection-changed handler keeps
 * HasUserSelectedGadgets in step with the list. OnShellClosed saves and disposes every gadget
 * before unhooking that handler and disposing the container. Pending edits in editable gadgets are
 * committed, then saved or cancelled through a Yes/No/Cancel prompt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SecurityManagement;
using LormeNix.Administration.UI.Controllers;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Docking;
using LormeNix.Common.UI.Services;
using LormeNix.Dashboard.UI.Docking;
using LormeNix.Dashboard.UI.Properties;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities.Container;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.ReportServer;
using Prism.Common;
using Unity;
using Unity.Resolution;
using LormeNix.Common.UI.Shared;

namespace LormeNix.Dashboard.UI
{
    using Resources = LormeNix.Dashboard.UI.Properties.Resources;
    /// <summary>
    ///     Dashboard shell controller implementation
    /// </summary>
    public sealed class DashboardController : IDashboardController
    {
        #region Fields

        private readonly IGadgetsGallery _gadgetsGallery;
        private readonly IUnityContainer _container;
        private readonly IQueryModelManagerBC _queryModelManagerBC;
        private readonly UserSelectedGadgetManagerBC _userSelectedGadgetManagerBC;
        /// <summary>
        /// Every add, remove or clear on this collection raises CollectionChanged, which recomputes
        /// _hasUserSelectedGadgets.
        /// </summary>
        private readonly ObservableCollection<GadgetDockingItemViewModel> _userSelectedGadgets = new ObservableCollection<GadgetDockingItemViewModel>();

        private readonly ObservableObject<MdiType> _mdiType = new ObservableObject<MdiType>();
        private readonly ObservableObject<bool> _showGadgetToolbars = new ObservableObject<bool>();
        private readonly ObservableObject<bool> _showInteractiveConditions = new ObservableObject<bool>();
        private readonly ObservableObject<bool> _hideGadgetCloseButtons = new ObservableObject<bool>();
        private readonly ObservableObject<bool> _hasUserSelectedGadgets = new ObservableObject<bool>();

        #endregion
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DashboardController" /> class.
        /// </summary>
        /// <param name="gadgetsGallery">The gadgets gallery.</param>
        /// <param name="container">The container.</param>
        /// <param name="queryModelManagerBC">The query model manager bc.</param>
        public DashboardController(IGadgetsGallery gadgetsGallery, IUnityContainer container, IQueryModelManagerBC queryModelManagerBC)
        {
            _container = container;
            _gadgetsGallery = gadgetsGallery;

            // The flag is only recomputed when the collection changes, so it keeps its initial
            // value until the first gadget is added.
            _userSelectedGadgets.CollectionChanged += UpdateHasUserGadgets;

            _queryModelManagerBC = queryModelManagerBC;

            // Obtained through ManagerBCMapper rather than the constructor's parameters;
            // DeleteGadget uses it to ask whether a gadget is in use elsewhere.
            _userSelectedGadgetManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>();
        }

        #endregion

        #region Properties

        public IEnumerable<GadgetDockingItemViewModel> UserSelectedGadgets
        {
            get
            {
                return _userSelectedGadgets;
            }
        }
        public ObservableObject<MdiType> MdiType
        {
            get
            {
                return _mdiType;
            }
        }
        public ObservableObject<bool> ShowGadgetToolbars
        {
            get
            {
                return _showGadgetToolbars;
            }
        }
        public ObservableObject<bool> ShowInteractiveConditions
        {
            get
            {
                return _showInteractiveConditions;
            }
        }
        public ObservableObject<bool> HideGadgetCloseButtons
        {
            get
            {
                return _hideGadgetCloseButtons;
            }
        }

        public string AlternateRowBackgrounds { get; set; }
        public string ShowGroupedColumns { get; set; }

        public ObservableObject<bool> HasUserSelectedGadgets
        {
            get
            {
                return _hasUserSelectedGadgets;
            }
        }

        /// <summary>
        ///     Gets the currently selectd reporting contexts based on the active gadget.
        /// </summary>
        public IEnumerable<ExternalDataContext> ReportingContexts
        {
            // Recomputed on every read from whichever gadget is active; null when no active gadget
            // is reportable.
            get
            {
                return GetReportingContexts();
            }
        }

        #endregion
        #region Functions

        public void OnShellClosed()
        {
            // ToArray takes a snapshot, so the loop saves and disposes the gadgets that were open
            // when it started.
            var gadgets = _userSelectedGadgets.Select(x => x.Gadget).ToArray();
            foreach (var gadget in gadgets)
            {
                gadget.Save();
                gadget.Dispose();
            }
            // Unhooked so that later changes to the collection no longer touch the flag.
            _userSelectedGadgets.CollectionChanged -= UpdateHasUserGadgets;

            // After this, ShowGadget can no longer resolve docking items, so the controller should
            // not be used once the shell has closed.
            _container.Dispose();
        }

        /// <summary>
        /// The gallery is loaded first because ShowGadget looks up plugins in
        /// _gadgetsGallery.Items. Each stored selection is then replayed through RefreshGadget,
        /// which adds new gadgets and replaces those already open with the same Id. Open gadgets
        /// with no stored selection are left in place.
        /// </summary>
        public void RestoreSelectedGadgets()
        {
            _gadgetsGallery.LoadGadgetsGallery();

            var userSelectedGadgetManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserSelectedGadgetManagerBC, UserSelectedGadget>();
            foreach (var t in userSelectedGadgetManagerBC.GetAllByUser(LogonAPI.Instance.CurrentlyLoggedInUserId))
            {
                RefreshGadget(t);
            }
        }

        /// <summary>
        /// Asks for confirmation first. The message depends on whether GetGadgetInUse, given the
        /// settings of the gadgets open here, reports the query model as in use with other users.
        /// On Yes, the query-model use for filterType is deleted. If that fails, the errors are
        /// shown and the open list is unchanged; if it succeeds, every open item showing that model
        /// is closed.
        /// </summary>
        public void DeleteGadget(QueryModel gadget, FilterType filterType)
        {
            if (gadget == null)
            {
                throw new ArgumentNullException("gadget");
            }

            bool dialogResponse;

            var inUseWithOtherUsers = _userSelectedGadgetManagerBC.GetGadgetInUse(gadget, _userSelectedGadgets.Select(x => x.Gadget.Settings), LogonAPI.Instance.CurrentlyLoggedInUserId);

            if (!inUseWithOtherUsers)
            {
                dialogResponse = (MessageBoxEx.ResultValue.Yes == MessageBoxEx.ShowQuestionMessage(string.Format(Resource.System_Delete_Confirmation_Msg, Common.Resources.Resource.Gadget_DisplayName)));
            }
            else
            {
                dialogResponse = (MessageBoxEx.ResultValue.Yes == MessageBoxEx.ShowWarningMessage(Common.Resources.Resource.Gadget_DeleteInUseGadget));
            }

            if (dialogResponse)
            {
                var result = new ResultInfo(_queryModelManagerBC.DeleteQueryModelUse(gadget, filterType));

                if (result.HasError)
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_DeletingData, result.Errors);
                }
                else
                {
                    // ToList copies the matches, because removing items from the
                    // ObservableCollection while it is being enumerated would throw.
                    foreach (var userGadgetDisplay in (from ugd in _userSelectedGadgets where gadget.Id == ugd.QueryModel.Id select ugd).ToList())
                    {
                        _userSelectedGadgets.Remove(userGadgetDisplay);
                    }
                }
            }
        }

        public void RemoveGadget(UserSelectedGadget userGadget)
        {
            // Matches on the id of the gadget's settings; nothing happens when no open gadget has
            // that id.
            var foundGadget = _userSelectedGadgets.FirstOrDefault(x => x.Gadget.Settings.Id == userGadget.Id);
            if (foundGadget != null)
            {
                _userSelectedGadgets.Remove(foundGadget);
            }
        }

        public void RemoveUserGadgets()
        {
            // The list is cleared only on Yes; Clear raises a single CollectionChanged, which sets
            // HasUserSelectedGadgets to false.
            if (MessageBoxEx.ShowWarningMessage(Resources.ClearUserGadgetsWarning) == MessageBoxEx.ResultValue.Yes)
            {
                _userSelectedGadgets.Clear();
            }
        }

        /// <summary>
        /// Returns true when nothing changed, when the user saves successfully, or when the user
        /// discards the changes. Returns false when saving fails or the prompt is cancelled, so the
        /// caller can stop what it was doing.
        /// </summary>
        public bool SaveChanges()
        {
            var saveSuccessful = true;

            // The Where calls EnsureCommittedAndHasChanges on every editable gadget, ending each
            // in-progress edit before HasChanges is read. ToList forces this to happen once,
            // before the prompt.
            var gadgetsWithChanges = _userSelectedGadgets.Select(x => x.Gadget).OfType<IEditableGadget>().Where(g => EnsureCommittedAndHasChanges(g)).ToList();
            if (gadgetsWithChanges.Any())
            {
                // No discards the changes and still returns true. Cancel, or any other answer,
                // returns false without touching the gadgets.
                switch (MessageBoxEx.ShowQuestionMessage(Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel))
                {
                    case MessageBoxEx.ResultValue.Yes:
                        saveSuccessful = SaveChanges(gadgetsWithChanges);
                        break;
                    case MessageBoxEx.ResultValue.No:
                        CancelChanges(gadgetsWithChanges);
                        break;
                    default:
                        saveSuccessful = false;
                        break;
                }
            }

            return saveSuccessful;
        }

        public void RefreshGadget(UserSelectedGadget userGadget)
        {
            ShowGadget(userGadget);
        }

        /// <summary>
        /// Refreshes only the first open gadget whose query model has the same Id; the call does
        /// nothing if no open gadget shows that model.
        /// </summary>
        public void RefreshGadget(QueryModel model)
        {
            var queryModelGadget = _userSelectedGadgets.FirstOrDefault(x => x.QueryModel.Id == model.Id);
            if (queryModelGadget != null)
            {
                ShowGadget(queryModelGadget.Gadget.Settings);
            }
        }

        /// <summary>
        /// After restoring, gadgets whose model is not in the foreground are flagged to refresh the
        /// next time they get focus.
        /// </summary>
        public void RefreshAllGadgets()
        {
            RestoreSelectedGadgets();

            foreach (var userSelectedGadgetDisplay in _userSelectedGadgets.Where(x => x.Gadget.Settings.QueryModel.GadgetModel.IsInForeground == false))
            {
                userSelectedGadgetDisplay.Gadget.RefreshNextFocus = true;
            }
        }

      

        private void ShowGadget(UserSelectedGadget item)
        {
            try
            {
                // Types other than grid, bar chart and pie chart are checked against the query's
                // first property. If that property is neither numeric nor a sum or count, the user
                // is told and the display type on the item's model is switched to Grid. The plugin
                // lookup below then uses Grid.
                if (item.QueryModel.GadgetModel.GadgetDisplayType != GadgetType.Grid &&
                   item.QueryModel.GadgetModel.GadgetDisplayType != GadgetType.BarChart &&
                   item.QueryModel.GadgetModel.GadgetDisplayType != GadgetType.PieChart)
                {
                    var packet = MetadataParser.GetPacketFromXML(item.QueryModel.Content);

                    if (packet != null)
                    {
                        var firstQueryProperty = packet.QueryProperties.FirstOrDefault();

                        if (firstQueryProperty != null && !firstQueryProperty.BusinessProperty.IsNumeric && !firstQueryProperty.IsSumOrCount)
                        {
                            MessageBoxEx.ShowInformationMessage(
                                String.Format(Resources.GadgetTypeChangedToGridMessage, item.QueryModel.Name, item.QueryModel.GadgetModel.GadgetDisplayType.ToString(), GadgetType.Grid.ToString()));

                            item.QueryModel.GadgetModel.GadgetDisplayType = GadgetType.Grid;
                        }
                    }
                }

                // The plugin is chosen by the gallery entry whose Description equals the display
                // type's name, for example "Grid" for GadgetType.Grid. If no entry matches, the
                // next line throws and the empty catch ends the call without showing anything.
                var gadgetPluginInfo = _gadgetsGallery.Items.FirstOrDefault(info => info.Description == item.QueryModel.GadgetModel.GadgetDisplayType.ToString());
                var gadget = PluginsManager.GetPlugin<IGadget>(gadgetPluginInfo.AssemblyQualifiedName);
                gadget.Settings = item;

                var existingDockingItemViewModel = _userSelectedGadgets.FirstOrDefault(x => x.Gadget.Settings.Id == item.Id);
                if (existingDockingItemViewModel == null)
                {
                    // The new plugin instance is passed to the view model's constructor through
                    // the parameter named "gadget".
                    existingDockingItemViewModel = _container.Resolve<GadgetDockingItemViewModel>(new ParameterOverride("gadget", gadget));
                    _userSelectedGadgets.Add(existingDockingItemViewModel);
                }
                else
                {
                    // A non-editable gadget always counts as unchanged. An editable one counts as
                    // changed only when it implements IChangeable and reports HasChanges.
                    var gadgetUnchanged = true;
                    if (existingDockingItemViewModel.Gadget.Settings.QueryModel.GadgetModel.IsEditable)
                    {
                        gadgetUnchanged = !(existingDockingItemViewModel.Gadget is Foundation.UI.Interfaces.IChangeable) || !((Foundation.UI.Interfaces.IChangeable)existingDockingItemViewModel.Gadget).HasChanges;
                    }

                    // When unchanged, the new plugin takes over the old one's paging, and the old
                    // plugin is saved, disposed and replaced. When changed, the old plugin and its
                    // pending edits stay in the docking item.
                    if (gadgetUnchanged)
                    {
                        gadget.PageOfMaxNumberOfResults = existingDockingItemViewModel.Gadget.PageOfMaxNumberOfResults;
                        existingDockingItemViewModel.Gadget.Save();
                        existingDockingItemViewModel.Gadget.Dispose();
                        existingDockingItemViewModel.Gadget = gadget;
                    }

                    gadget.Settings.RefreshRate = item.RefreshRate;
                    gadget.RefreshRate = gadget.Settings.QueryModel.RefreshRate;

                    // The freshly created plugin is not used when the existing one is kept, so it
                    // is disposed here.
                    if (!gadgetUnchanged)
                    {
                        gadget.Dispose();
                    }
                }

                // IsInForeground stays true once set; otherwise it takes the item's IsActive
                // value.
                existingDockingItemViewModel.GadgetModel.IsInForeground = !existingDockingItemViewModel.GadgetModel.IsInForeground ? existingDockingItemViewModel.IsActive : existingDockingItemViewModel.GadgetModel.IsInForeground;

                // Runs for both new and reused docking items.
                existingDockingItemViewModel.LoadGadget();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops at the first gadget whose focused edit field has an error and returns false;
        /// gadgets before it have already accepted their changes. After that, any data-source
        /// errors show one message and make the result false.
        /// </summary>
        private bool SaveChanges(IEnumerable<IEditableGadget> gadgets)
        {
            var valid = true;

            foreach (var gadget in gadgets)
            {
                if (gadget.FocusedEditFieldHasError(true))
                {
                    return false;
                }

                gadget.AcceptChanges();
            }

            if (gadgets.Any(g => g.DataSourceView.HasErrors))
            {
                MessageBoxEx.ShowErrorMessage(Fusion.Resources.Resource.Dashboard_SaveError, null);
                valid = false;
            }

            return valid;
        }

        private void CancelChanges(IEnumerable<IEditableGadget> gadgets)
        {
            foreach (var gadget in gadgets)
            {
                gadget.CancelChanges();
            }
        }

        private bool EnsureCommittedAndHasChanges(IEditableGadget gadget)
        {
            // EndEdit commits an edit still in progress, so HasChanges also covers it.
            gadget.EndEdit();

            return gadget.HasChanges;
        }

        private void UpdateHasUserGadgets(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputed from the whole collection, whatever kind of change occurred.
            _hasUserSelectedGadgets.Value = _userSelectedGadgets.Any();
        }

        private IEnumerable<ExternalDataContext> GetReportingContexts()
        {
            // Uses the first active docking item whose gadget implements IReportableGadget.
            var activeGadget = _userSelectedGadgets.Where(x => x.IsActive).Select(x => x.Gadget).OfType<IReportableGadget>().FirstOrDefault();

            return activeGadget == null ? null : activeGadget.ReportingContexts;
        }

        #endregion
    }
}
