/*
 * Drives the report designer's Insert ribbon tab. It tracks which report item type or custom
 * report item (CRI) is armed for insertion, and it switches the selection manager between select
 * mode and insert mode. It also wraps the current selection in a new panel, or swaps a selected
 * rectangle-based panel for another panel type. The wrap and swap CanExecute handlers read cached
 * flags, so RequestInvalidateRequery must run with "PropertyModelItemsChanged" after every
 * selection change. Wrap and swap both build an RDL XML fragment, delete or detach the original
 * items, and paste the fragment back through the selection manager inside a single undo/redo
 * record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DesignerInsertTabViewModel : BaseViewModel
    {
        #region Private fields

        private DesignerMainViewModel _designerMainViewModel;
        private DesignerHomeTabViewModel _designerHomeTabViewModel;

        private string _insertionType;
        private bool _preferLargeButtons;
        private string _selectedWrappingPanelType;

        private CriUiDescriptor[] _criDescriptors;
        private CriUiDescriptor _selectedCri;
        private CriUiDescriptor _previousCri;

        private bool _hasValidWrapSelection;
        private bool _hasValidSwapSelection;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerInsertTabViewModel"/> class.
        /// </summary>
        /// <param name="designerMainViewModel">The designer main view model.</param>
        /// <param name="customReportItemTypes">The custom report item types.</param>
        public DesignerInsertTabViewModel(DesignerMainViewModel designerMainViewModel, IList<string> customReportItemTypes)
        {
            // Initialize references
            _designerMainViewModel = designerMainViewModel;

            // Cancelling insert mode elsewhere, for example on the design surface, reaches
            // OnCancelInsertMode through this event. The armed type and CRI are then cleared, so
            // the ribbon buttons uncheck.
            _designerMainViewModel.SelectionManager.CancelInsertMode
                += OnCancelInsertMode;

            // The home tab view model is captured once here. Wrap and swap use its DeleteItems to
            // remove the original items.
            _designerHomeTabViewModel = designerMainViewModel.DesignerHomeTabViewModel;

            // Initialize private variables
            _insertionType = null;
            // Both CRI fields start as null, so the first CRI click is always treated as a new
            // selection by InsertCri.
            _selectedCri = null;
            _previousCri = null;

            // Get settings
            _selectedWrappingPanelType = ReportDesignerSettings.Instance.InsertTabWrappingPanelTypeName;

            // Build custom report item lists
            CriDescriptors = BuildCriDescriptors(customReportItemTypes);

            // Initialize commands
            InsertItemCommand = new DelegateCommand(InsertItem, CanInsertItem);
            // Items and data regions share ToggleInsertMode. Their CanExecute handlers also set
            // the checked state of the ribbon button.
            InsertDataRegionCommand = new DelegateCommand(InsertDataRegion, CanInsertDataRegion);
            InsertCriCommand = new DelegateCommand(InsertCri, CanInsertCri);

            ShowCustomReportItemsManagerCommand = new DelegateCommand(ShowCustomReportItemsManager);

            WrapSelectionCommand = new DelegateCommand(WrapSelection, CanWrapSelection);
            // With a null parameter, CanSwapPanels checks only the cached swap flag, so the popup
            // button is enabled for any single rectangle-based selection. EmptyPopupCommand has no
            // CanExecute and is always enabled.
            SwapPanelsPopupCommand = new DelegateCommand(OpenPanelsPopup, CanSwapPanels);
            SwapPanelsCommand = new DelegateCommand(SwapPanels, CanSwapPanels);
            EmptyPopupCommand = new DelegateCommand(OpenPanelsPopup);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the designer main view model.
        /// </summary>
        /// <value>
        /// The designer main view model.
        /// </value>
        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
        }

        /// <summary>
        /// Gets or sets the collection of CRI view model descriptors.
        /// </summary>
        public CriUiDescriptor[] CriDescriptors
        {
            get { return _criDescriptors; }
            set
            {
                // This is a reference comparison, so an array freshly rebuilt by
                // BuildCriDescriptors always counts as a change and raises the notification.
                if (_criDescriptors != value)
                {
                    _criDescriptors = value;
                    OnPropertyChanged("CriDescriptors");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected CRI view model descriptor.
        /// </summary>
        public CriUiDescriptor SelectedCri
        {
            get { return _selectedCri; }
            set
            {
                // The setter has no equality check and raises the notification on every
                // assignment. Setting null also forgets _previousCri, so the next CRI click arms
                // that CRI instead of toggling it off.
                _selectedCri = value;
                if (_selectedCri == null)
                {
                    _previousCri = null;
                }
                OnNonEntityPropertyChanged("SelectedCri");
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected insertion.
        /// </summary>
        public string SelectedInsertionType
        {
            get { return _insertionType; }
            set
            {
                if (_insertionType != value)
                {
                    _insertionType = value;
                    OnNonEntityPropertyChanged("SelectedInsertionType");
                }
            }
        }

        public bool PreferLargeButtons
        {
            get { return _preferLargeButtons; }
            set
            {
                _preferLargeButtons = value;
                OnNonEntityPropertyChanged("PreferLargeButtons");
            }
        }

        public string SelectedWrappingPanelType
        {
            get
            {
                return _selectedWrappingPanelType;
            }
            set
            {
                // The value is written to the designer settings only when UpdateNonEntityProperty
                // returns true. WrapSelection assigns it on each successful wrap.
                if (UpdateNonEntityProperty<string>("SelectedWrappingPanelType", ref _selectedWrappingPanelType, value))
                {
                    ReportDesignerSettings.Instance.InsertTabWrappingPanelTypeName = value;
                }
            }
        }

        /// <summary>
        /// Gets the insert report item command.
        /// </summary>
        /// <value>
        /// The insert report item command.
        /// </value>
        public ICommand InsertItemCommand { get; private set; }

        /// <summary>
        /// Gets the insert CRI command.
        /// </summary>
        /// <value>
        /// The insert CRI command.
        /// </value>
        public ICommand InsertCriCommand { get; private set; }

        /// <summary>
        /// Gets the insert data region command.
        /// </summary>
        /// <value>
        /// The insert data region command.
        /// </value>
        public ICommand InsertDataRegionCommand { get; private set; }

        /// <summary>
        /// Gets the command that opens the custom report item (CRI) manager window.
        /// </summary>
        /// <value>
        /// The show custom report items manager.
        /// </value>
        public ICommand ShowCustomReportItemsManagerCommand { get; private set; }

        /// <summary>
        /// Gets the wrap selection command.
        /// </summary>
        /// <value>
        /// The wrap selection command.
        /// </value>
        public ICommand WrapSelectionCommand { get; private set; }

        /// <summary>
        /// Gets the swap panels popup command.
        /// </summary>
        /// <value>
        /// The swap panels popup command.
        /// </value>
        public ICommand SwapPanelsPopupCommand { get; private set; }

        /// <summary>
        /// Gets the swap panels command.
        /// </summary>
        /// <value>
        /// The swap panels command.
        /// </value>
        public ICommand SwapPanelsCommand { get; private set; }

        /// <summary>
        /// Gets the empty popup command.
        /// </summary>
        /// <value>
        /// The empty popup command.
        /// </value>
        public ICommand EmptyPopupCommand { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Enters select mode.
        /// </summary>
        public void EnterSelectMode()
        {
            // Select mode is switched on before format painting is stopped. EnterInsertionMode
            // stops painting first.
            _designerMainViewModel.SelectionManager.IsInSelectMode = true;
            if (_designerMainViewModel.SelectionManager.IsInFormatPainterMode == true)
            {
                _designerMainViewModel.StopFormatPainting();
            }
        }

        /// <summary>
        /// Enters the insertion mode.
        /// </summary>
        public void EnterInsertionMode()
        {
            if (_designerMainViewModel.SelectionManager.IsInFormatPainterMode == true)
            {
                _designerMainViewModel.StopFormatPainting();
            }
            // Focus moves to the design surface before insert mode is switched on.
            _designerMainViewModel.MoveFocusToDesignSurface();
            _designerMainViewModel.SelectionManager.IsInInsertMode = true;
        }

        /// <summary>
        /// Returns the selection recorded by the previous call, then records the current selection.
        /// For example, a first click on CRI A returns null and stores A. A second click on A
        /// returns A, which equals SelectedCri, so InsertCri disarms it. A click on B after A
        /// returns A, which differs from B, so B is armed.
        /// </summary>
        public CriUiDescriptor GetPreviouslySelectedCri()
        {
            CriUiDescriptor savedPrevious = _previousCri;
            _previousCri = _selectedCri;
            return savedPrevious;
        }

        public void RequestInvalidateRequery(string propertyName)
        {
            // Only this property name recomputes the cached wrap and swap flags. Any other name is
            // just passed on to OnPropertyChanged.
            if (propertyName == "PropertyModelItemsChanged")
            {
                // Wrap and Swap require a valid selection
                List<BaseDesignItem> selectedItems = DesignerMainViewModel.SelectedDesignItems;
                if (!CollectionHelper.IsNullOrEmpty(selectedItems))
                {
                    bool validWrapSelection = true;
                    VisualDesignItem singleDesignParent = null;

                    // A wrap is valid only when every selected item is a LayoutDesignItem and all
                    // of them share the first item's DesignParent, compared by reference. For
                    // example, two text boxes in the same rectangle give true. One in the body and
                    // one in a rectangle give false.
                    foreach (BaseDesignItem item in selectedItems)
                    {
                        if (item as LayoutDesignItem is LayoutDesignItem selectedLayoutItem)
                        {
                            if (singleDesignParent == null)
                            {
                                if (selectedLayoutItem.DesignParent is VisualDesignItem visualDesignParent)
                                {
                                    singleDesignParent = visualDesignParent;
                                }
                                else if (selectedLayoutItem.DesignParent is DesignReportPart reportPart)
                                {
                                    singleDesignParent = reportPart;
                                }
                                else
                                {
                                    // A first parent that is neither a VisualDesignItem nor a
                                    // DesignReportPart makes the whole selection unwrappable.
                                    validWrapSelection = false;
                                    break;
                                }
                            }
                            else if (singleDesignParent != selectedLayoutItem.DesignParent)
                            {
                                validWrapSelection = false;
                                break;
                            }
                        }
                        else
                        {
                            // Any selected item that is not a LayoutDesignItem ends the check with
                            // false.
                            validWrapSelection = false;
                            break;
                        }
                    }

                    _hasValidWrapSelection = validWrapSelection;
                    // A swap needs exactly one selected item, and it must be a DesignRectangle or
                    // a type derived from it.
                    _hasValidSwapSelection = selectedItems.Count == 1 && selectedItems[0] is DesignRectangle;
                }
                else
                {
                    // An empty or null selection disables both wrap and swap.
                    _hasValidWrapSelection = false;
                    _hasValidSwapSelection = false;
                }
            }

            // The notification is raised for every name after the flags are updated, so listeners
            // that requery the commands see the new values.
            OnPropertyChanged(propertyName);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates one descriptor per type name, in the order of the list. A null or empty list
        /// yields null.
        /// </summary>
        private CriUiDescriptor[] BuildCriDescriptors(IList<string> customReportItemTypes)
        {
            if (customReportItemTypes != null && customReportItemTypes.Count > 0)
            {
                var criDescriptors = new CriUiDescriptor[customReportItemTypes.Count];
                for (int i = 0; i < customReportItemTypes.Count; i++)
                {
                    CriUiDescriptor criDescriptor = CriUiDescriptor.CreateCriDescriptor(customReportItemTypes[i]);
                    criDescriptors[i] = criDescriptor;
                }
                return criDescriptors;
            }

            return null;
        }

        #endregion

        #region Event handlers

        private void OnCancelInsertMode(object sender, EventArgs e)
        {
            // Clearing SelectedCri through its setter also resets _previousCri.
            SelectedInsertionType = null;
            SelectedCri = null;
        }

        #endregion

        #region Command handlers

        /// <summary>
        /// When the ribbon passes a checkable parameter, this method marks it handled. It checks
        /// the button only if the button's Tag equals the armed insertion type. Whether the command
        /// is enabled depends only on IsInsertAllowed.
        /// </summary>
        private bool CanInsertItem(object parameter)
        {
            ICheckableCommandParameter checkParam = parameter as ICheckableCommandParameter;
            if (checkParam != null)
            {
                string itemRdlElementName = checkParam.Tag as string;

                bool isChecked = itemRdlElementName == SelectedInsertionType;
                checkParam.Handled = true;
                checkParam.IsChecked = isChecked;
            }
            return IsInsertAllowed();
        }

        private void InsertItem(object parameter)
        {
            ToggleInsertMode(parameter);
        }

        /// <summary>
        /// Uses the same check logic as CanInsertItem, here matching data region Tags against the
        /// armed type.
        /// </summary>
        private bool CanInsertDataRegion(object parameter)
        {
            ICheckableCommandParameter checkParam = parameter as ICheckableCommandParameter;
            if (checkParam != null)
            {
                string regionType = checkParam.Tag as string;

                bool isChecked = regionType == SelectedInsertionType;
                checkParam.Handled = true;
                checkParam.IsChecked = isChecked;
            }
            return IsInsertAllowed();
        }

        private void InsertDataRegion(object parameter)
        {
            ToggleInsertMode(parameter);
        }

        /// <summary>
        /// The CRI command sets no checked state. Its enablement uses the same rules as the other
        /// insert commands.
        /// </summary>
        private bool CanInsertCri(object parameter)
        {
            return IsInsertAllowed();
        }

        private void InsertCri(object parameter)
        {
            CriUiDescriptor selectedCri = SelectedCri;
            // GetPreviouslySelectedCri is always called, even when nothing is selected, so the
            // recorded previous CRI stays in step with each click.
            CriUiDescriptor previousCri = GetPreviouslySelectedCri();
            if (selectedCri == previousCri
                && previousCri != null)
            {
                // A second click on the same CRI disarms it and returns to select mode.
                SelectedCri = null;
                SelectedInsertionType = null;
                EnterSelectMode();
            }
            else
            {
                // With no CRI selected and none to toggle off, nothing changes.
                if (selectedCri != null)
                {
                    // The insertion type is set to the type's full name, not an RDL element name.
                    // The item and data region buttons therefore all uncheck when their CanExecute
                    // handlers run.
                    SelectedInsertionType = typeof(DesignCustomReportItem).FullName;
                    EnterInsertionMode();
                }
            }
        }

        private bool IsInsertAllowed()
        {
            // Inserting requires an open report in design mode, with no page item selected.
            return (DesignerMainViewModel.ReportOpen &&
                DesignerMainViewModel.InDesignMode &&
                !DesignerMainViewModel.DesignerViewModel.PageItemSelected);
        }

        private void ShowCustomReportItemsManager(object parameter)
        {
            var viewModel = new CriDialogViewModel();
            
            var metroDialog = new CriDialogWindow { DataContext = viewModel };
            // ShowDialog returns a nullable bool. Both false and null (window closed) skip the
            // refresh.
            bool? result = metroDialog.ShowDialog();

            if (result.GetValueOrDefault(false))
            {
                // Refresh custom report items
                var criManager = EntityCustomReportItemHelper.CriManager;
                // Rebuilding from the manager's sorted type list produces a new array, so the
                // CriDescriptors notification always fires.
                CriDescriptors = BuildCriDescriptors(criManager.SortedCriTypes);
            }
        }

        /// <summary>
        /// Toggles on the button's Tag. The same Tag as the armed type disarms it and returns to
        /// select mode. A different Tag arms that type and clears any CRI. For example, clicking
        /// "Textbox" twice arms it and then disarms it. A non-checkable parameter or an empty Tag
        /// does nothing.
        /// </summary>
        private void ToggleInsertMode(object parameter)
        {
            ICheckableCommandParameter checkParam = parameter as ICheckableCommandParameter;
            if (checkParam != null)
            {
                string itemRdlElementName = checkParam.Tag as string;

                if (!String.IsNullOrEmpty(itemRdlElementName))
                {
                    if (SelectedInsertionType == itemRdlElementName)
                    {
                        SelectedInsertionType = null;
                        SelectedCri = null;
                        EnterSelectMode();
                    }
                    else
                    {
                        SelectedInsertionType = itemRdlElementName;
                        SelectedCri = null;
                        EnterInsertionMode();
                    }
                }
            }
        }

        /// <summary>
        /// Wrapping needs the cached wrap flag and a non-empty type-name string. Any other wrapper
        /// type is then allowed.
        /// </summary>
        private bool CanWrapSelection(object parameter)
        {
            if (_hasValidWrapSelection)
            {
                if (parameter is string wrapperTypeString)
                {
                    if (!String.IsNullOrEmpty(wrapperTypeString))
                    {
                        if (wrapperTypeString == typeof(DesignMultiColumnPanel).FullName)
                        {
                            // Only the first selected item is checked for DesignTable and
                            // DesignMatrix ancestors. The selection is non-empty here because the
                            // wrap flag is false for empty selections.
                            BaseDesignItem selectedItem = DesignerMainViewModel.SelectedDesignItems[0];
                            if (!selectedItem.TryFindAncestor(out DesignTable justVarName0)
                                && !selectedItem.TryFindAncestor(out DesignMatrix justVarName1))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The parameter is the full type name of the wrapping panel. TryGetPanelType resolves it,
        /// and a null report or an unknown type does nothing.
        /// </summary>
        private void WrapSelection(object parameter)
        {
            DesignReport designReport = DesignerMainViewModel.DesignReport;
            if (designReport != null
                && TryGetPanelType(parameter, out Type panelType))
            {
                // Set a property on the wrapping panel advanced settings so that tool-tips can display them after wrapping.
                SelectedWrappingPanelType = (string)parameter;

                // Generate a new panel name
                string defaultName = GetDefaultName(panelType, designReport);

                // Build an Xml document containing Rdl markup of the wrapping panel element with un-named
                // imbedded report items to be added after the wrapping panel is created.
                List<VisualDesignItem> selectedItems = DesignerMainViewModel.SelectionManager.GetTopLevelSelection();
                // TryBuildRdlFragment also gives the paste position and tells whether the items
                // are reinserted with clip. When it returns false, the report is left unchanged.
                if (WrappingHelper.TryBuildRdlFragment(panelType, defaultName, selectedItems, out XmlDocument fragmentDocument, out Point refPoint, out bool reInsertedWithClip))
                {
                    // In the clip case the originals are not deleted, so item and grouping name
                    // restrictions are suspended while the fragment is pasted. A null in a using
                    // statement disposes nothing. The undo record wraps the delete and the paste,
                    // so a single undo reverses the whole wrap.
                    using (reInsertedWithClip ? designReport.DesignItemNames.SuspendNamespaceRestrictions() : null)
                    using (reInsertedWithClip ? designReport.DesignGroupingNames.SuspendNamespaceRestrictions() : null)
                    using (designReport.UndoRedo.RecordChangeResource($"UndoRedo_WrapItems_{panelType.Name}", DesignerUiState.Create(_designerMainViewModel)))
                    {
                        // Delete the original report items
                        if (!reInsertedWithClip)
                        {
                            _designerHomeTabViewModel.DeleteItems(selectedItems);
                        }
                        else
                        {
                            _designerMainViewModel.SelectionManager.ClearSelection();
                        }


                        // Create the wrapping panel and re-create the imbedded report items
                        VisualDesignItem designParent = selectedItems[0].DesignParent as VisualDesignItem;
                        // The fragment is pasted under the parent of the first top-level selected
                        // item, at the reference point from the fragment builder. This recreates
                        // the wrapped items inside the new panel.
                        _designerMainViewModel.SelectionManager.PasteInsertion(designParent, refPoint, fragmentDocument.DocumentElement);
                    }
                }
            }
        }

        private void OpenPanelsPopup(object parameter)
        {
            // Handled in the view code
        }

        private bool CanSwapPanels(object parameter)
        {
            // A null parameter comes from the popup button and needs only the cached flag. A
            // concrete target type gets the checks below.
            if (parameter == null)
            {
                return _hasValidSwapSelection;
            }
            else if (_hasValidSwapSelection)
            {
                if (parameter is string swapTypeString)
                {
                    DesignRectangle panelToReplace = DesignerMainViewModel.SelectedDesignItems[0] as DesignRectangle;
                    if (panelToReplace != null)
                    {
                        // Re-use type is not allowed
                        if (swapTypeString == panelToReplace.GetType().FullName)
                        {
                            return false;
                        }

                        // Panels inside tables or matrices cannot be swapped to a MultiColumnPanel
                        if (swapTypeString == typeof(DesignMultiColumnPanel).FullName)
                        {
                            if (!panelToReplace.TryFindAncestor(out DesignTable _)
                                && !panelToReplace.TryFindAncestor(out DesignMatrix _))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void SwapPanels(object parameter)
        {
            // The swap needs a report, a rectangle-based first selected item, a VisualDesignItem
            // parent and a resolvable target type. If any of these is missing, nothing happens.
            DesignReport designReport = DesignerMainViewModel.DesignReport;
            if (designReport != null 
                && DesignerMainViewModel.SelectedDesignItems[0] is DesignRectangle panelToReplace)
            {
                VisualDesignItem designParent = panelToReplace.DesignParent as VisualDesignItem;
                if (designParent != null
                    && TryGetPanelType(parameter, out Type panelType))
                {
                    IUiState uiState = DesignerUiState.Create(_designerMainViewModel);
                    using (IDocumentChangeContext changeContext = designReport.UndoRedo.RecordChangeResource("UndoRedo_SwapPanels", uiState))
                    {
                        // Generate a new panel name
                        if (HasDefaultName(panelToReplace))
                        {
                            string defaultName = GetDefaultName(panelType, designReport);
                            changeContext.AddPropertyChangeSource(panelToReplace, "Name");
                            panelToReplace.Name = defaultName;
                        }

                        // A panel arranged by its parent is not deleted, only deselected. Name
                        // restrictions are therefore suspended while its serialized copy is
                        // pasted.
                        using (panelToReplace.IsArrangedByParent ? designReport.DesignItemNames.SuspendNamespaceRestrictions() : null)
                        using (panelToReplace.IsArrangedByParent ? designReport.DesignGroupingNames.SuspendNamespaceRestrictions() : null)
                        {
                            // Save Xml of existing panel
                            var writer = new StringWriter();
                            using (XmlWriter rdlFragmentWriter = XmlWriter.Create(writer))
                            {
                                // The old panel's content is written inside a ReportItems element
                                // as markup of the target type. A type outside the four handled
                                // ones produces an empty ReportItems element.
                                rdlFragmentWriter.WriteStartElement("ReportItems");
                                if (panelType == typeof(DesignRectangle))
                                {
                                    DesignRectangle.ToRectangleXml(rdlFragmentWriter, panelToReplace);
                                }
                                else if (panelType == typeof(DesignStackPanel))
                                {
                                    DesignStackPanel.ToStackPanelXml(rdlFragmentWriter, panelToReplace);
                                }
                                else if (panelType == typeof(DesignScalingPanel))
                                {
                                    DesignScalingPanel.ToScalingPanelXml(rdlFragmentWriter, panelToReplace);
                                }
                                else if (panelType == typeof(DesignMultiColumnPanel))
                                {
                                    DesignMultiColumnPanel.ToMultiColumnPanelXml(rdlFragmentWriter, panelToReplace);
                                }
                                rdlFragmentWriter.WriteEndElement();
                            }

                            // Store the location of the existing panel
                            Point refPoint = new Point(panelToReplace.CanvasLeft, panelToReplace.CanvasTop);

                            // Delete the existing panel
                            if (!panelToReplace.IsArrangedByParent)
                            {
                                _designerHomeTabViewModel.DeleteItems(new List<VisualDesignItem>(1) { panelToReplace });
                            }
                            else
                            {
                                _designerMainViewModel.SelectionManager.ClearSelection();
                            }

                            // Create an Xml document of the Rdl with a new type of panel and Paste it
                            XmlDocument fragmentDocument = new XmlDocument();
                            // The written text is parsed back so that its root ReportItems element
                            // can be handed to PasteInsertion.
                            fragmentDocument.LoadXml(writer.ToString());
                            _designerMainViewModel.SelectionManager.PasteInsertion(designParent, refPoint, fragmentDocument.DocumentElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the full type name in the assembly that contains DesignReport. Assembly.GetType
        /// returns null for an unknown name, so a non-string, an empty string or an unknown name
        /// all give false with a null type.
        /// </summary>
        private static bool TryGetPanelType(object parameter, out Type panelType)
        {
            panelType = null;

            if (parameter is string wrapperTypeString)
            {
                if (!String.IsNullOrEmpty(wrapperTypeString))
                {
                    // Find the type
                    Assembly executingAssembly = typeof(DesignReport).Assembly;
                    panelType = executingAssembly.GetType(wrapperTypeString);
                }
            }

            return panelType != null;
        }

        private static bool HasDefaultName(DesignRectangle panel)
        {
            // The prefix comes from a resource keyed by the panel's runtime type name. The name
            // counts as default when it starts with the prefix and the rest parses as an integer.
            // With a prefix P, the name P12 gives true, and P12a gives false.
            string defaultNamePrefix = ReportingResourceHelper.GetResourceString($"DesignerModel_{panel.GetType().Name}_DefaultName");
            bool hasDefaultName = panel.Name.StartsWith(defaultNamePrefix) && int.TryParse(panel.Name.Replace(defaultNamePrefix, String.Empty), out _);
            return hasDefaultName;
        }

        private static string GetDefaultName(Type panelType, DesignReport report)
        {
            string defaultNamePrefix = ReportingResourceHelper.GetResourceString($"DesignerModel_{panelType.Name}_DefaultName");
            // The item name registry produces a report-unique name from the resource prefix of the
            // target panel type.
            return report.DesignItemNames.GenerateName(defaultNamePrefix, false);
        }

        #endregion
    }
}
