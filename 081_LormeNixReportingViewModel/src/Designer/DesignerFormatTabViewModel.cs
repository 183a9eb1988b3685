/*
 * Drives a report designer's format tab. It aligns, resizes and respaces several selected design
 * items against an anchor item or against each other, and it converts the size units of selected
 * items and their children. The host calls RequestInvalidateRequery when the selection's property
 * models change. That call recomputes the selection flags and, when more than one item is
 * selected, fetches the merged Left, Top, Width and Height property models. Each layout command is
 * a nested class that reads this view model's private state and puts its edits into one recorded
 * undoable change. New positions are clamped to the parent's bounds through
 * CalculateValidLeftPosition and CalculateValidTopPosition. The conversion choices are loaded from
 * ReportDesignerSettings.Instance in the constructor and written back there whenever they change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DesignerFormatTabViewModel : BaseViewModel
    {
        #region Class Declarations
        /// <summary>
        /// Gives access to the selection, the anchor item, the design report with its undo/redo
        /// store and the property models; every command reaches the document through it.
        /// </summary>
        private DesignerMainViewModel _designerMainViewModel;
        private ICommand _alignToLeftCommand;
        private ICommand _alignToCentreCommand;
        private ICommand _alignToRightCommand;
        private ICommand _alignToTopCommand;
        private ICommand _alignToMiddleCommand;
        private ICommand _alignToBottomCommand;
        private ICommand _resizeToTallestCommand;
        private ICommand _resizeToWidestCommand;
        private ICommand _resizeToShortestCommand;
        private ICommand _resizeToNarrowestCommand;
        private ICommand _resizeToAnchorHeightCommand;
        private ICommand _resizeToAnchorWidthCommand;
        private ICommand _increaseHorizontalSpaceCommand;
        private ICommand _increaseVerticalSpaceCommand;
        private ICommand _decreaseHorizontalSpaceCommand;
        private ICommand _decreaseVerticalSpaceCommand;
        private ICommand _makeEqualHorizontalSpaceCommand;
        private ICommand _makeEqualVerticalSpaceCommand;
        /// <summary>
        /// Merged property models for the current multi-selection, filled by DefineLayoutProperties
        /// and reset to null when one or no item is selected. Layout commands test them in
        /// CanExecute and call Refresh after editing, so the property grid picks up the new
        /// positions.
        /// </summary>
        private MergedDesignItemPropertyModel _leftProperty;
        private MergedDesignItemPropertyModel _topProperty;
        private MergedDesignItemPropertyModel _heightProperty;
        private MergedDesignItemPropertyModel _widthProperty;
        private bool _preferLargeButtons;
        /// <summary>
        /// Cached selection facts, recomputed only when RequestInvalidateRequery receives
        /// "PropertyModelItemsChanged".
        /// </summary>
        private bool _hasSelections;
        /// <summary>
        /// True only when more than one design item was selected at the last recompute; the base
        /// CanExecute of every layout command returns this flag.
        /// </summary>
        private bool _isCurrentMultipleSelection;
        private bool _selectionsHaveChildren;
        /// <summary>
        /// Step in layout units for the increase and decrease spacing commands. It is multiplied by
        /// an item's index in sorted order, so with increase each gap grows by this amount, and
        /// with decrease item i moves at most this amount times i.
        /// </summary>
        private const double _RespacingValueLayout = 10.6;
        /// <summary>
        /// Grouped list of the units offered for conversion, built once in the constructor and
        /// never rebuilt.
        /// </summary>
        private ListCollectionView _convertUnitTypes;
        private ConvertUnitType _selectedUnitType;
        private bool _includeSelections;
        private bool _includeChildren;
        private bool _includeExpressions;
        /// <summary>
        /// Nullable; it takes whatever GetButtonDimesion parsed from the clicked button's Tag and
        /// is passed unchanged into RSizeConvertOptions.
        /// </summary>
        private RelativeTo? _conversionDimension;
        #endregion

        #region Constructors
        /// <summary>
        /// Loads the last-used conversion choices from the settings singleton into the backing
        /// fields, so no change notifications or settings writes happen during construction. It
        /// then builds the unit list and creates the two conversion commands.
        /// </summary>
        public DesignerFormatTabViewModel(DesignerMainViewModel designerMainViewModel)
        {
            _designerMainViewModel = designerMainViewModel;
            
            _includeSelections = ReportDesignerSettings.Instance.FormatSizeConversionIncludesSelections;
            _includeChildren = ReportDesignerSettings.Instance.FormatSizeConversionIncludesChildren;
            _includeExpressions = ReportDesignerSettings.Instance.FormatSizeConversionIncludesExpressions;
            _conversionDimension = ReportDesignerSettings.Instance.FormatSizeConversionDimension;

            // BuildUnitTypeList also assigns _selectedUnitType directly, so the saved unit is
            // restored without going through the SelectedUnitType setter.
            BuildUnitTypeList();

            // Unlike the layout commands, which are created lazily, these two DelegateCommands
            // exist from construction and bind to private methods of this class.
            this.ConvertSizesCommand = new DelegateCommand(this.ConvertSizes, this.CanConvertSizes);
            this.SetConversionDimensionCommand = new DelegateCommand(this.SetConversionDimension, this.CanSetConversionDimension);
        }
        #endregion

        #region Properties
        public DesignerMainViewModel DesignerMainViewModel
        {
            get { return _designerMainViewModel; }
        }

        /// <summary>
        /// Raises the change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool PreferLargeButtons
        {
            get { return _preferLargeButtons; }
            set
            {
                _preferLargeButtons = value;
                OnNonEntityPropertyChanged("PreferLargeButtons");
            }
        }

        /// <summary>
        /// Set only from RequestInvalidateRequery. Because CanPerformConversion is derived from
        /// this flag, an actual change also notifies that property.
        /// </summary>
        public bool HasSelections
        {
            get { return _hasSelections; }
            private set
            {
                if (UpdateProperty("HasSelections", ref _hasSelections, value))
                {
                    // Update dependent properties.
                    OnPropertyChanged("CanPerformConversion");
                }
            }
        }

        /// <summary>
        /// True when at least one selected visual item has visual children; it feeds
        /// CanPerformConversion the same way HasSelections does.
        /// </summary>
        public bool SelectionsHaveChildren
        {
            get { return _selectionsHaveChildren; }
            private set
            {
                if (UpdateProperty("SelectionsHaveChildren", ref _selectionsHaveChildren, value))
                {
                    // Update dependent properties.
                    OnPropertyChanged("CanPerformConversion");
                }
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads (HasSelections and IncludeSelections) or
        /// (SelectionsHaveChildren and IncludeChildren). Example: one selected item without
        /// children and IncludeSelections false gives false, even if IncludeChildren is true.
        /// </summary>
        public bool CanPerformConversion
        {
            get { return HasSelections && IncludeSelections || SelectionsHaveChildren && IncludeChildren; }
        }

        /// <summary>
        /// Like the other Include setters, this persists the choice to the settings singleton only
        /// when UpdateProperty reports an actual change.
        /// </summary>
        public bool IncludeSelections
        {
            get { return _includeSelections; }
            set 
            { 
                if (UpdateProperty("IncludeSelections", ref _includeSelections, value))
                {
                    ReportDesignerSettings.Instance.FormatSizeConversionIncludesSelections = value;

                    // Update dependent properties.
                    OnPropertyChanged("CanPerformConversion");
                }
            }
        }

        public bool IncludeChildren
        {
            get { return _includeChildren; }
            set 
            { 
                if (UpdateProperty("IncludeChildren", ref _includeChildren, value))
                {
                    ReportDesignerSettings.Instance.FormatSizeConversionIncludesChildren = value;

                    // Update dependent properties.
                    OnPropertyChanged("CanPerformConversion");
                }
            }
        }

        /// <summary>
        /// Not part of CanPerformConversion, so no dependent property needs a notification here.
        /// </summary>
        public bool IncludeExpressions
        {
            get { return _includeExpressions; }
            set
            {
                if (UpdateProperty("IncludeExpressions", ref _includeExpressions, value))
                {
                    ReportDesignerSettings.Instance.FormatSizeConversionIncludesExpressions = value;
                }
            }
        }

        public ListCollectionView ConvertUnitTypes
        {
            get { return _convertUnitTypes; }
        }

        /// <summary>
        /// Can stay null when the saved unit is not one of the listed units. It must be non-null
        /// before a conversion runs, because BuildConvertOptions and GetConversionResource read its
        /// members.
        /// </summary>
        public ConvertUnitType SelectedUnitType
        {
            get { return _selectedUnitType; }
            set
            {
                if (UpdateProperty("SelectedUnitType", ref _selectedUnitType, value))
                {
                    ReportDesignerSettings.Instance.FormatSizeConversionUnits = _selectedUnitType.UnitType;
                }
            }
        }

        /// <summary>
        /// Persisting null is allowed and records that no dimension is chosen.
        /// </summary>
        public RelativeTo? ConversionDimension
        {
            get { return _conversionDimension; }
            set
            {
                if (UpdateProperty("ConversionDimension", ref _conversionDimension, value))
                {
                    ReportDesignerSettings.Instance.FormatSizeConversionDimension = _conversionDimension;
                }
            }
        }

        #region Command Properties
        /// <summary>
        /// Each layout command is created on first access and cached, so every binding shares one
        /// instance. The command receives this view model so it can reach the private fields and
        /// helper methods.
        /// </summary>
        public ICommand AlignToLeftCommand
        {
            get
            {
                if (_alignToLeftCommand == null)
                {
                    _alignToLeftCommand = new AlignToLeftCmd(this);
                }

                return _alignToLeftCommand;
            }
        }

        public ICommand AlignToCentreCommand
        {
            get
            {
                if (_alignToCentreCommand == null)
                {
                    _alignToCentreCommand = new AlignToCentreCmd(this);
                }

                return _alignToCentreCommand;
            }
        }

        public ICommand AlignToRightCommand
        {
            get
            {
                if (_alignToRightCommand == null)
                {
                    _alignToRightCommand = new AlignToRightCmd(this);
                }

                return _alignToRightCommand;
            }
        }

        public ICommand AlignToTopCommand
        {
            get
            {
                if (_alignToTopCommand == null)
                {
                    _alignToTopCommand = new AlignToTopCmd(this);
                }

                return _alignToTopCommand;
            }
        }

        public ICommand AlignToMiddleCommand
        {
            get
            {
                if (_alignToMiddleCommand == null)
                {
                    _alignToMiddleCommand = new AlignToMiddleCmd(this);
                }

                return _alignToMiddleCommand;
            }
        }

        public ICommand AlignToBottomCommand
        {
            get
            {
                if (_alignToBottomCommand == null)
                {
                    _alignToBottomCommand = new AlignToBottomCmd(this);
                }

                return _alignToBottomCommand;
            }
        }

        /// <summary>
        /// Same lazy pattern; the resize commands also need _isCurrentMultipleSelection plus the
        /// relevant merged property model before they can run.
        /// </summary>
        public ICommand ResizeToTallestCommand
        {
            get
            {
                if (_resizeToTallestCommand == null)
                {
                    _resizeToTallestCommand = new ResizeToTallestCmd(this);
                }

                return _resizeToTallestCommand;
            }
        }

        public ICommand ResizeToWidestCommand
        {
            get
            {
                if (_resizeToWidestCommand == null)
                {
                    _resizeToWidestCommand = new ResizeToWidestCmd(this);
                }

                return _resizeToWidestCommand;
            }
        }

        public ICommand ResizeToShortestCommand
        {
            get
            {
                if (_resizeToShortestCommand == null)
                {
                    _resizeToShortestCommand = new ResizeToShortestCmd(this);
                }

                return _resizeToShortestCommand;
            }
        }

        public ICommand ResizeToNarrowestCommand
        {
            get
            {
                if (_resizeToNarrowestCommand == null)
                {
                    _resizeToNarrowestCommand = new ResizeToNarrowestCmd(this);
                }

                return _resizeToNarrowestCommand;
            }
        }

        public ICommand ResizeToAnchorHeightCommand
        {
            get
            {
                if (_resizeToAnchorHeightCommand == null)
                {
                    _resizeToAnchorHeightCommand = new ResizeToAnchorHeightCmd(this);
                }

                return _resizeToAnchorHeightCommand;
            }
        }

        public ICommand ResizeToAnchorWidthCommand
        {
            get
            {
                if (_resizeToAnchorWidthCommand == null)
                {
                    _resizeToAnchorWidthCommand = new ResizeToAnchorWidthCmd(this);
                }

                return _resizeToAnchorWidthCommand;
            }
        }

        /// <summary>
        /// Same lazy pattern; the spacing commands need both the position and size property models
        /// for their axis.
        /// </summary>
        public ICommand IncreaseHorizontalSpaceCommand
        {
            get
            {
                if (_increaseHorizontalSpaceCommand == null)
                {
                    _increaseHorizontalSpaceCommand = new IncreaseHorizontalSpaceCmd(this);
                }

                return _increaseHorizontalSpaceCommand;
            }
        }

        public ICommand IncreaseVerticalSpaceCommand
        {
            get
            {
                if (_increaseVerticalSpaceCommand == null)
                {
                    _increaseVerticalSpaceCommand = new IncreaseVerticalSpaceCmd(this);
                }

                return _increaseVerticalSpaceCommand;
            }
        }

        public ICommand DecreaseHorizontalSpaceCommand
        {
            get
            {
                if (_decreaseHorizontalSpaceCommand == null)
                {
                    _decreaseHorizontalSpaceCommand = new DecreaseHorizontalSpaceCmd(this);
                }

                return _decreaseHorizontalSpaceCommand;
            }
        }

        public ICommand DecreaseVerticalSpaceCommand
        {
            get
            {
                if (_decreaseVerticalSpaceCommand == null)
                {
                    _decreaseVerticalSpaceCommand = new DecreaseVerticalSpaceCmd(this);
                }

                return _decreaseVerticalSpaceCommand;
            }
        }

        public ICommand MakeEqualHorizontalSpaceCommand
        {
            get
            {
                if (_makeEqualHorizontalSpaceCommand == null)
                {
                    _makeEqualHorizontalSpaceCommand = new MakeEqualHorizontalSpaceCmd(this);
                }

                return _makeEqualHorizontalSpaceCommand;
            }
        }

        public ICommand MakeEqualVerticalSpaceCommand
        {
            get
            {
                if (_makeEqualVerticalSpaceCommand == null)
                {
                    _makeEqualVerticalSpaceCommand = new MakeEqualVerticalSpaceCmd(this);
                }

                return _makeEqualVerticalSpaceCommand;
            }
        }

        /// <summary>
        /// Assigned once in the constructor; the private setter keeps the binding target fixed.
        /// </summary>
        public ICommand ConvertSizesCommand { get; private set; }

        public ICommand SetConversionDimensionCommand { get; private set; }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Entry point for the host view model. Only "PropertyModelItemsChanged" triggers a
        /// recompute of the selection flags, the multi-selection flag and the merged property
        /// models. Every name, including that one, is then forwarded as a change notification so
        /// bound command states can requery.
        /// </summary>
        public void RequestInvalidateRequery(string propertyName)
        {
            if(propertyName == "PropertyModelItemsChanged")
            {
                // A non-empty selection always sets HasSelections, even when none of the selected
                // items is a VisualDesignItem.
                if (!CollectionHelper.IsNullOrEmpty(this.DesignerMainViewModel.SelectedDesignItems))
                {
                    HasSelections = true;

                    bool anyHaveChildren = false;
                    // Stops at the first item that has visual children, since one such item is
                    // enough for the flag.
                    foreach (VisualDesignItem currentItem in RetrieveSelectedVisualItems())
                    {
                        if(!CollectionHelper.IsNullOrEmpty(currentItem.VisualChildren))
                        {
                            anyHaveChildren = true;
                            break;
                        }
                    }
                    SelectionsHaveChildren = anyHaveChildren;
                }
                else
                {
                    HasSelections = false;
                    SelectionsHaveChildren = false;
                }

                // Uses the field just refreshed by the HasSelections setter; a count of exactly
                // one counts as a single selection.
                if (_hasSelections && this.DesignerMainViewModel.SelectedDesignItems.Count > 1)
                {
                    _isCurrentMultipleSelection = true;
                    DefineLayoutProperties();
                }
                else
                {
                    _isCurrentMultipleSelection = false;

                    // Clearing these makes every layout command's CanExecute return false until
                    // another multi-selection is made.
                    _leftProperty = null;
                    _topProperty = null;
                    _heightProperty = null;
                    _widthProperty = null;
                }
            }

            // Forwarding the name lets bindings listening for it, such as command states,
            // re-evaluate after the fields above are updated.
            OnNonEntityPropertyChanged(propertyName);
        }

        #region Convert Sizes Tab Methods
        /// <summary>
        /// Builds the unit list from the RSizeUnit values. Six plain units go into the standard
        /// group and five font-height units go into the advanced group. Any other enum value is
        /// left out, and the unit saved in settings becomes the initial selection.
        /// </summary>
        private void BuildUnitTypeList()
        {
            RSizeUnit settingsUnit = ReportDesignerSettings.Instance.FormatSizeConversionUnits;

            List<ConvertUnitType> unitsList = new List<ConvertUnitType>();
            // Enumerates every RSizeUnit value; values not named in the switch keep convUnit null
            // and are skipped below.
            foreach (RSizeUnit unitType in EnumHelper<RSizeUnit>.GetValuesList())
            {
                ConvertUnitType convUnit = null;
                switch (unitType)
                {
                    case RSizeUnit.Inches:
                    case RSizeUnit.Millimetres:
                    case RSizeUnit.Centimetres:
                    case RSizeUnit.Points:
                    case RSizeUnit.Picas:
                    case RSizeUnit.WpfUnits:
                        convUnit = new ConvertUnitType(unitType, false);
                        break;

                    case RSizeUnit.FontHeightInch16:
                    case RSizeUnit.FontHeightInch32:
                    case RSizeUnit.FontHeightInch64:
                    case RSizeUnit.FontHeightInch128:
                    case RSizeUnit.FontHeightInch256:
                        convUnit = new ConvertUnitType(unitType, true);
                        break;
                }

                if(convUnit != null)
                {
                    unitsList.Add(convUnit);
                    // If no listed unit matches the saved setting, _selectedUnitType stays null.
                    if(unitType == settingsUnit)
                    {
                        _selectedUnitType = convUnit;
                    }
                }
            }

            _convertUnitTypes = new ListCollectionView(unitsList);
            // Grouping by GroupName lets a bound list show standard and advanced units under
            // separate resource-provided headers.
            _convertUnitTypes.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
        }

        /// <summary>
        /// Reads the button's Tag as the name of a RelativeTo member. A Tag that is not a string,
        /// or does not parse, gives null.
        /// </summary>
        private static RelativeTo? GetButtonDimesion(ICheckableCommandParameter commandParameter)
        {
            RelativeTo buttonDimension;
            if (Enum.TryParse(commandParameter.Tag as string, out buttonDimension))
            {
                return buttonDimension;
            }

            return null;
        }

        /// <summary>
        /// Enablement of the convert command follows only the derived CanPerformConversion flag;
        /// the parameter is ignored.
        /// </summary>
        private bool CanConvertSizes(object parameter)
        {
            return CanPerformConversion;
        }

        /// <summary>
        /// Converts sizes on every selected visual item using options built from the current
        /// choices. The conversion runs inside a progress task and one recorded change, so a single
        /// undo reverts the whole conversion.
        /// </summary>
        private void ConvertSizes(object parameter)
        {
            if (CanPerformConversion)
            {
                RSizeConvertOptions options = BuildConvertOptions();

                // Filled by GetConversionResource; for example, with both selections and children
                // included it becomes "UndoRedo_ConvertAllSizesFormat".
                string undoRedoResourceFormat = "UndoRedo_{0}SizesFormat";
                string undoRedoDescription = GetConversionResource(undoRedoResourceFormat);

                string descriptionFormatResourceString = "DesignerFormatTabViewModel_{0}DescriptionFormat";
                string progressBarDescription = GetConversionResource(descriptionFormatResourceString);

                // The inner change context is disposed before the progress task ends, so the
                // recorded change is closed while progress is still shown.
                using (ProgressHelper.BeginMonitoredTask(false, progressBarDescription))
                using (IDocumentChangeContext changeContext = this.RecordChange(undoRedoDescription))
                {
                    foreach (VisualDesignItem visualItem in RetrieveSelectedVisualItems())
                    {
                        visualItem.ConvertSizes(options, changeContext);
                    }
                }
            }
        }

        /// <summary>
        /// Also keeps toggle buttons in sync. When the ribbon queries CanExecute with a checkable
        /// parameter, the parameter is marked handled and checked if its Tag matches the current
        /// dimension. A Tag that does not parse counts as checked when the dimension is null.
        /// </summary>
        private bool CanSetConversionDimension(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (checkableParameter != null)
            {
                RelativeTo? buttonDimesion = GetButtonDimesion(checkableParameter);
                checkableParameter.Handled = true;
                checkableParameter.IsChecked = (buttonDimesion == _conversionDimension);
            }

            return CanPerformConversion;
        }

        /// <summary>
        /// Clicking a dimension button stores its parsed Tag; an unparsable Tag stores null and
        /// clears the dimension.
        /// </summary>
        private void SetConversionDimension(object parameter)
        {
            ICheckableCommandParameter checkableParameter = parameter as ICheckableCommandParameter;
            if (checkableParameter != null)
            {
                ConversionDimension = GetButtonDimesion(checkableParameter);
            }
        }

        /// <summary>
        /// Opens an undo/redo change described by already-resolved text, unlike the base command's
        /// RecordChange, which passes a resource key. The designer UI state is captured at the
        /// moment the change is opened.
        /// </summary>
        private IDocumentChangeContext RecordChange(string actionDescription)
        {
            return _designerMainViewModel.DesignReport.UndoRedo.RecordChange(actionDescription,
                                                                             DesignerUiState.Create(_designerMainViewModel),
                                                                             false);
        }

        /// <summary>
        /// Each include flag is passed as true only when there is something to include. For
        /// example, IncludeChildren true with no selected item having children passes false for
        /// children.
        /// </summary>
        private RSizeConvertOptions BuildConvertOptions()
        {
            bool includeSelections = this.HasSelections && this.IncludeSelections;
            bool includeChildren = this.SelectionsHaveChildren && this.IncludeChildren;

            RSizeConvertOptions convOptions = new RSizeConvertOptions(SelectedUnitType.UnitType, this.ConversionDimension,
                                                                      includeSelections, includeChildren, IncludeExpressions);
            return convOptions;
        }

        /// <summary>
        /// Chooses a fragment from the effective include flags: both give "ConvertAll", selections
        /// alone give "ConvertSelections", children alone give "ConvertChildren", and neither
        /// returns null. The fragment fills the key format, the resource is looked up, and the
        /// result is formatted with the unit's display text.
        /// </summary>
        private string GetConversionResource(string resourceKeyFormat)
        {
            string resourceFragment = null;
            if (this.HasSelections && this.IncludeSelections)
            {
                if (this.SelectionsHaveChildren && this.IncludeChildren)
                {
                    resourceFragment = "ConvertAll";
                }
                else
                {
                    resourceFragment = "ConvertSelections";
                }
            }
            else if (this.SelectionsHaveChildren && this.IncludeChildren)
            {
                resourceFragment = "ConvertChildren";
            }

            if (resourceFragment != null)
            {
                // For example, "DesignerFormatTabViewModel_{0}DescriptionFormat" with
                // "ConvertChildren" gives
                // "DesignerFormatTabViewModel_ConvertChildrenDescriptionFormat".
                string resourceKey = string.Format(resourceKeyFormat, resourceFragment);
                string undoRedoFormat = ReportingResourceHelper.GetResourceString(resourceKey);

                // The looked-up format receives the selected unit's display text as {0} and is
                // formatted with the current UI culture.
                string resourceString = string.Format(CultureInfo.CurrentUICulture, undoRedoFormat, this.SelectedUnitType.DisplayValue);

                return resourceString;
            }

            return null;
        }

        /// <summary>
        /// Immutable list entry pairing a unit with its display text and group name, both resolved
        /// from resources once at construction.
        /// </summary>
        public class ConvertUnitType
        {
            private readonly RSizeUnit _unitType;
            private readonly string _displayValue;
            private readonly string _groupName;

            public ConvertUnitType(RSizeUnit unitType, bool isAdvanced)
            {
                _unitType = unitType;

                string displayValueKeyFormat = "DesignerFormatTabViewModel_RSizeUnit_{0}";
                // The enum is formatted by member name; for example, Inches gives
                // "DesignerFormatTabViewModel_RSizeUnit_Inches".
                string displayValueKey = string.Format(displayValueKeyFormat, _unitType);
                _displayValue = ReportingResourceHelper.GetResourceString(displayValueKey);

                // The isAdvanced flag only chooses which group header resource the entry falls
                // under.
                string groupKey = isAdvanced ? "DesignerFormatTabViewModel_RSizeUnitGroup_Advanced" 
                                             : "DesignerFormatTabViewModel_RSizeUnitGroup_Standard";
                _groupName = ReportingResourceHelper.GetResourceString(groupKey);
            }

            public RSizeUnit UnitType
            {
                get { return _unitType; }
            }

            public string DisplayValue
            {
                get { return _displayValue; }
            }

            public string GroupName
            {
                get { return _groupName; }
            }
        }
        #endregion

        #region Individual Commands
        /// <summary>
        /// Shared base for the layout commands. It stores the resource key that names each
        /// command's undo entry and enables the command only while more than one item is selected.
        /// Subclasses add checks for the merged property models they read.
        /// </summary>
        abstract internal class BaseMultipleSelectionCmd : BaseCommand<DesignerFormatTabViewModel>
        {
            private string _actionDescriptionKey;

            public BaseMultipleSelectionCmd(DesignerFormatTabViewModel viewModel, string actionDescriptionKey):base(viewModel)
            {
                _actionDescriptionKey = actionDescriptionKey;
            }

            /// <summary>
            /// Opens an undo/redo change whose description comes from the stored resource key,
            /// capturing the designer UI state; callers dispose the result to close the change.
            /// </summary>
            protected internal IDocumentChangeContext RecordChange()
            {
                IDocumentChangeContext context = ViewModel.DesignerMainViewModel.DesignReport.UndoRedo.RecordChangeResource(_actionDescriptionKey,
                                                                                                                             DesignerUiState.Create(ViewModel.DesignerMainViewModel),
                                                                                                                             false);
                return context;
            }

            /// <summary>
            /// Reads the private flag maintained by RequestInvalidateRequery; nested classes can
            /// access private members of the outer class.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel._isCurrentMultipleSelection;
            }
        }

        #region AlignToLeftCmd
        /// <summary>
        /// Moves every selected visual item so its left edge equals the anchor item's left edge,
        /// clamped to the item's parent bounds.
        /// </summary>
        internal class AlignToLeftCmd : BaseMultipleSelectionCmd
        {
            public AlignToLeftCmd(DesignerFormatTabViewModel viewModel):base(viewModel, "UndoRedo_AlignToLeft")
            {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null;
            }

            public override void Execute(object parameter)
            {
                using (IDocumentChangeContext context = RecordChange())
                {
                    // Read once before the loop, so moving the anchor itself, if it is selected,
                    // does not change the target.
                    double anchorLeft = ViewModel.DesignerMainViewModel.AnchorItem.CanvasLeft;

                    // Outer-level items come first, so items directly under a report part are
                    // moved before items nested inside them.
                    IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        // Both coordinates are registered because both are reassigned below: top
                        // is re-clamped even though only left is aligned.
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        // Re-clamping the unchanged top with CalculateValidTopPosition pulls an
                        // item that sits outside its parent's vertical bounds back inside.
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, anchorLeft);
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, currentItem.CanvasTop);
                    }

                    // Refreshing the merged Left model makes the property grid show the new
                    // values.
                    ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region AlignToCentreCmd
        /// <summary>
        /// Centres every selected item horizontally on the anchor item's midpoint.
        /// </summary>
        internal class AlignToCentreCmd : BaseMultipleSelectionCmd
        {
            public AlignToCentreCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_AlignToCentre") {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                LayoutDesignItem anchorItem = ViewModel.DesignerMainViewModel.AnchorItem;
                // Example: an anchor with left 100 and width 60 has its middle at 130. An item
                // with left 10 and width 20 has its middle at 20, so requestedLeft = 10 - (20 -
                // 130) = 120, and the item spans 120 to 140.
                double anchorMiddle = anchorItem.CanvasLeft + anchorItem.CanvasWidth / 2.0;

                // The order is taken before the change opens; item positions are read inside the
                // loop, just before each one moves.
                IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();

                using (IDocumentChangeContext context = RecordChange())
                {
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        double itemMiddle = currentItem.CanvasLeft + currentItem.CanvasWidth / 2.0;
                        double requestedLeft = currentItem.CanvasLeft - (itemMiddle - anchorMiddle);
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, requestedLeft);
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, currentItem.CanvasTop);
                    }

                    ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region AlignToRightCmd
        /// <summary>
        /// Aligns right edges. For example, an anchor with left 100 and width 60 gives a right edge
        /// of 160. An item with left 10 and width 20 has a right edge of 30, so requestedLeft = 10
        /// - (30 - 160) = 140.
        /// </summary>
        internal class AlignToRightCmd : BaseMultipleSelectionCmd
        {
            public AlignToRightCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_AlignToRight") {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                LayoutDesignItem anchorItem = ViewModel.DesignerMainViewModel.AnchorItem;
                double anchorRight = anchorItem.CanvasLeft + anchorItem.CanvasWidth;

                IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();

                using (IDocumentChangeContext context = RecordChange())
                {
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        double itemRight = currentItem.CanvasLeft + currentItem.CanvasWidth;
                        double requestedLeft = currentItem.CanvasLeft - (itemRight - anchorRight);
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, requestedLeft);
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, currentItem.CanvasTop);
                    }

                    ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region AlignToTopCmd
        /// <summary>
        /// Aligns top edges to the anchor's top, re-clamping each item's left the same way
        /// AlignToLeft re-clamps top.
        /// </summary>
        internal class AlignToTopCmd : BaseMultipleSelectionCmd
        {
            public AlignToTopCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_AlignToTop") {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null;
            }

            public override void Execute(object parameter)
            {
                using (IDocumentChangeContext context = RecordChange())
                {
                    double anchorTop = ViewModel.DesignerMainViewModel.AnchorItem.CanvasTop;

                    IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, anchorTop);
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, currentItem.CanvasLeft);
                    }

                    ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region AlignToMiddleCmd
        /// <summary>
        /// Centres vertically. For example, an anchor with top 50 and height 40 has its centre at
        /// 70. An item with top 0 and height 10 has its centre at 5, so requestedTop = 0 - (5 - 70)
        /// = 65, and the item spans 65 to 75.
        /// </summary>
        internal class AlignToMiddleCmd : BaseMultipleSelectionCmd
        {
            public AlignToMiddleCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_AlignToMiddle") {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                LayoutDesignItem anchorItem = ViewModel.DesignerMainViewModel.AnchorItem;
                double anchorCenter = anchorItem.CanvasTop + anchorItem.CanvasHeight / 2.0;

                IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();

                using (IDocumentChangeContext context = RecordChange())
                {
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        double itemCenter = currentItem.CanvasTop + currentItem.CanvasHeight / 2.0;
                        double requestedTop = currentItem.CanvasTop - (itemCenter - anchorCenter);
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, requestedTop);
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, currentItem.CanvasLeft);
                    }

                    ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region AlignToBottomCmd
        /// <summary>
        /// Aligns bottom edges. For example, an anchor bottom of 90 and an item with top 0 and
        /// height 10 give requestedTop = 0 - (10 - 90) = 80.
        /// </summary>
        internal class AlignToBottomCmd : BaseMultipleSelectionCmd
        {
            public AlignToBottomCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_AlignToBottom") {}

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                LayoutDesignItem anchorItem = ViewModel.DesignerMainViewModel.AnchorItem;
                double anchorBottom = anchorItem.CanvasTop + anchorItem.CanvasHeight;

                IList<VisualDesignItem> sortedHighestToLowest = ViewModel.SortItemsByLevel();

                using (IDocumentChangeContext context = RecordChange())
                {
                    foreach (VisualDesignItem currentItem in sortedHighestToLowest)
                    {
                        double itemBottom = currentItem.CanvasTop + currentItem.CanvasHeight;
                        double requestedTop = currentItem.CanvasTop - (itemBottom - anchorBottom);
                        context.AddPropertyChangeSource(currentItem, "CanvasLeft");
                        context.AddPropertyChangeSource(currentItem, "CanvasTop");
                        currentItem.CanvasTop = ViewModel.CalculateValidTopPosition(currentItem, requestedTop);
                        currentItem.CanvasLeft = ViewModel.CalculateValidLeftPosition(currentItem, currentItem.CanvasLeft);
                    }

                    ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                }
            }
        }
        #endregion

        #region ResizeToTallestCmd
        /// <summary>
        /// Finds the largest height among the merged height property's models and writes that
        /// model's own display text back through the merged property.
        /// </summary>
        internal class ResizeToTallestCmd : BaseMultipleSelectionCmd
        {
            public ResizeToTallestCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToTallest")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                // With no property models nothing is recorded or changed.
                if (ViewModel._heightProperty.PropertyModels.Count > 0)
                {
                    // The first model seeds the maximum, and the strict > test keeps the earliest
                    // of equal heights. LayoutValue is compared, but DisplayOriginal is written,
                    // so the winning item's text with its own unit is applied.
                    DesignRSize resultSize = ViewModel._heightProperty.PropertyModels[0].Value as DesignRSize;
                    double maxValue = resultSize.LayoutValue;
                    string maxStringValue = resultSize.DisplayOriginal;

                    for (int itemIndex = 1; itemIndex < ViewModel._heightProperty.PropertyModels.Count; ++itemIndex)
                    {
                        DesignRSize currentSize = ViewModel._heightProperty.PropertyModels[itemIndex].Value as DesignRSize;
                        if (currentSize.LayoutValue > maxValue)
                        {
                            maxValue = currentSize.LayoutValue;
                            maxStringValue = currentSize.DisplayOriginal;
                        }
                    }

                    // The change context is not kept in a variable; disposing it closes the
                    // recorded change around the single property write.
                    using (RecordChange())
                    {
                        ViewModel._heightProperty.Value = maxStringValue;
                    }
                }
            }
        }
        #endregion

        #region ResizeToWidestCmd
        /// <summary>
        /// Width counterpart of ResizeToTallestCmd, with the same seeding and tie rule.
        /// </summary>
        internal class ResizeToWidestCmd : BaseMultipleSelectionCmd
        {
            public ResizeToWidestCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToWidest")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                if (ViewModel._widthProperty.PropertyModels.Count > 0)
                {
                    DesignRSize resultSize = ViewModel._widthProperty.PropertyModels[0].Value as DesignRSize;
                    double maxValue = resultSize.LayoutValue;
                    string maxStringValue = resultSize.DisplayOriginal;

                    for (int itemIndex = 1; itemIndex < ViewModel._widthProperty.PropertyModels.Count; ++itemIndex)
                    {
                        DesignRSize currentSize = ViewModel._widthProperty.PropertyModels[itemIndex].Value as DesignRSize;
                        if (currentSize.LayoutValue > maxValue)
                        {
                            maxValue = currentSize.LayoutValue;
                            maxStringValue = currentSize.DisplayOriginal;
                        }
                    }

                    using (RecordChange())
                    {
                        ViewModel._widthProperty.Value = maxStringValue;
                    }
                }
            }
        }
        #endregion

        #region ResizeToShortestCmd
        /// <summary>
        /// Picks the smallest height, skipping heights that belong to vertical lines.
        /// </summary>
        internal class ResizeToShortestCmd : BaseMultipleSelectionCmd
        {
            public ResizeToShortestCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToShortest")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                double minValue = Double.MaxValue;
                string minStringValue = string.Empty;

                for (int itemIndex = 0; itemIndex < ViewModel._heightProperty.PropertyModels.Count; ++itemIndex)
                {
                    DesignRSize currentSize = ViewModel._heightProperty.PropertyModels[itemIndex].Value as DesignRSize;
                    // A height owned by a DesignLine of vertical type is not a candidate. Example:
                    // heights 30, 12 on a vertical line, and 20 give 20.
                    DesignLine parentLine = currentSize.DesignParent as DesignLine;
                    if (parentLine == null || parentLine.LineType != LineTypeEnum.Vertical)
                    {
                        if (currentSize.LayoutValue < minValue)
                        {
                            minValue = currentSize.LayoutValue;
                            minStringValue = currentSize.DisplayOriginal;
                        }
                    }
                }

                // If every model was skipped or there were none, minValue is still Double.MaxValue
                // and nothing is recorded.
                if (minValue < Double.MaxValue)
                {
                    using (RecordChange())
                    {
                        ViewModel._heightProperty.Value = minStringValue;
                    }
                }
            }
        }
        #endregion

        #region ResizeToNarrowestCmd
        /// <summary>
        /// Picks the smallest width, skipping widths that belong to horizontal lines.
        /// </summary>
        internal class ResizeToNarrowestCmd : BaseMultipleSelectionCmd
        {
            public ResizeToNarrowestCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToNarrowest")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                double minValue = Double.MaxValue;
                string minStringValue = string.Empty;

                for (int itemIndex = 0; itemIndex < ViewModel._widthProperty.PropertyModels.Count; ++itemIndex)
                {
                    DesignRSize currentSize = ViewModel._widthProperty.PropertyModels[itemIndex].Value as DesignRSize;
                    DesignLine parentLine = currentSize.DesignParent as DesignLine;
                    // Widths owned by a horizontal DesignLine are skipped, mirroring the
                    // vertical-line rule for heights.
                    if (parentLine == null || parentLine.LineType != LineTypeEnum.Horizontal)
                    {
                        if (currentSize.LayoutValue < minValue)
                        {
                            minValue = currentSize.LayoutValue;
                            minStringValue = currentSize.DisplayOriginal;
                        }
                    }
                }

                if (minValue < Double.MaxValue)
                {
                    using (RecordChange())
                    {
                        ViewModel._widthProperty.Value = minStringValue;
                    }
                }
            }
        }
        #endregion

        #region ResizeToAnchorWidthCmd
        /// <summary>
        /// Writes the anchor item's width text through the merged width property inside one
        /// recorded change.
        /// </summary>
        internal class ResizeToAnchorWidthCmd : BaseMultipleSelectionCmd
        {
            public ResizeToAnchorWidthCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToAnchorWidth")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    ViewModel._widthProperty.Value = ViewModel.DesignerMainViewModel.AnchorItem.Width.DisplayOriginal;
                }
            }
        }
        #endregion

        #region ResizeToAnchorHeightCmd
        /// <summary>
        /// Writes the anchor item's height text through the merged height property inside one
        /// recorded change.
        /// </summary>
        internal class ResizeToAnchorHeightCmd : BaseMultipleSelectionCmd
        {
            public ResizeToAnchorHeightCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_ResizeToAnchorHeight")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                using (RecordChange())
                {
                    ViewModel._heightProperty.Value = ViewModel.DesignerMainViewModel.AnchorItem.Height.DisplayOriginal;
                }
            }
        }
        #endregion

        #region IncreaseHorizontalSpaceCmd
        /// <summary>
        /// Widens every gap between horizontally sorted items by _RespacingValueLayout while
        /// keeping the leftmost item in place.
        /// </summary>
        internal class IncreaseHorizontalSpaceCmd : BaseMultipleSelectionCmd
        {
            public IncreaseHorizontalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_IncreaseHorizontalSpace")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemHorizontally();
                if (sortedItems.Count > 0)
                {
                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        double prevLeft = double.NaN;

                        // Runs from the rightmost item down to index 1, so item 0 never moves and
                        // item i moves right by 10.6 * i. Example: lefts 0, 50 and 100 with width
                        // 40 become 0, 60.6 and 121.2, so each 10 gap becomes 20.6.
                        for (int index = sortedItems.Count - 1; index > 0; index--)
                        {
                            VisualDesignItem currentItem = sortedItems[index];
                            VisualDesignItem parent = currentItem.VisualParent;
                            double requestedLeft = currentItem.CanvasLeft + _RespacingValueLayout * index;

                            double width = currentItem.CanvasWidth;
                            double requestedRight = requestedLeft + width;
                            // prevLeft is the already-placed left of the item to the right. If
                            // this item would overlap it, the item is pulled back to end at
                            // prevLeft, but never to the left of its original position.
                            if (!double.IsNaN(prevLeft))
                            {
                                // Is the previous item left greater than this items requested right?
                                if (prevLeft < requestedRight)
                                {
                                    // Calculate a left that would work to not overlap the prevLeft
                                    requestedLeft = prevLeft - width;

                                    // but, don't go past the left edge of the current
                                    if (requestedLeft < currentItem.CanvasLeft)
                                    {
                                        requestedLeft = currentItem.CanvasLeft;
                                    }
                                }
                            }

                            // Only the right edge is clamped here. A parent that is not a report
                            // part gives its canvas left and width. A report part gives its legal
                            // bounds only when ConstrainToMargins is set; otherwise both stay NaN
                            // and no clamp applies.
                            if (parent != null)
                            {
                                DesignReportPart parentReportPart = parent as DesignReportPart;
                                double left = Double.NaN;
                                double clientWidth = Double.NaN;
                                if (parentReportPart == null)
                                {
                                    left = parent.CanvasLeft;
                                    clientWidth = parent.CanvasWidth;
                                }
                                else if (parentReportPart.ConstrainToMargins)
                                {
                                    Rect clientRect = parentReportPart.CalculateLegalCanvasBounds();
                                    left = clientRect.Left;
                                    clientWidth = clientRect.Width;
                                }

                                if (!double.IsNaN(left) && !double.IsNaN(clientWidth))
                                {
                                    double right = left + clientWidth;
                                    // Example: a parent spanning 0 to 200 and a requested left of
                                    // 180 with width 40 overflow by 20, so requestedLeft becomes
                                    // 160.
                                    if (right - (requestedLeft + currentItem.CanvasWidth) < 0.0)
                                    {
                                        requestedLeft = right - currentItem.CanvasWidth;
                                    }
                                }
                            }

                            // Registering the property before assigning it lets the undo record
                            // capture the old value.
                            changeContext.AddPropertyChangeSource(currentItem, "CanvasLeft");
                            currentItem.CanvasLeft = requestedLeft;
                            prevLeft = requestedLeft;
                        }

                        ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion

        #region IncreaseVerticalSpaceCmd
        /// <summary>
        /// Vertical counterpart of IncreaseHorizontalSpaceCmd: the topmost item stays put and item
        /// i moves down by 10.6 * i.
        /// </summary>
        internal class IncreaseVerticalSpaceCmd : BaseMultipleSelectionCmd
        {
            public IncreaseVerticalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_IncreaseVerticalSpace") { }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemVertically();
                if (sortedItems.Count > 0)
                {
                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        double prevTop = double.NaN;

                        for (int index = sortedItems.Count - 1; index > 0; index--)
                        {
                            VisualDesignItem currentItem = sortedItems[index];
                            VisualDesignItem parent = currentItem.VisualParent; 
                            double requestedTop = currentItem.CanvasTop + _RespacingValueLayout * index;

                            double height = currentItem.CanvasHeight;
                            double requestedBottom = requestedTop + height;
                            // prevTop is the new top of the item below; an overlapping item is
                            // pulled up to end there, but not above its original top.
                            if (!double.IsNaN(prevTop))
                            {
                                // Is the previous item top greater than this items requested bottom?
                                if (prevTop < requestedBottom)
                                {
                                    // Calculate a top that would work to not overlap the prevTop
                                    requestedTop = prevTop - height;

                                    // but, don't go past the top edge of the current
                                    if (requestedTop < currentItem.CanvasTop)
                                    {
                                        requestedTop = currentItem.CanvasTop;
                                    }
                                }
                            }

                            // Only the bottom edge is clamped, using the parent's canvas bounds,
                            // or a report part's legal bounds when ConstrainToMargins is set.
                            if (parent != null)
                            {
                                DesignReportPart parentReportPart = parent as DesignReportPart;
                                double top = Double.NaN;
                                double clientHeight = Double.NaN;
                                if (parentReportPart == null)
                                {
                                    top = parent.CanvasTop;
                                    clientHeight = parent.CanvasHeight;
                                }
                                else if (parentReportPart.ConstrainToMargins)
                                {
                                    Rect clientRect = parentReportPart.CalculateLegalCanvasBounds();
                                    top = clientRect.Top;
                                    clientHeight = clientRect.Height;
                                }

                                if (!double.IsNaN(top) || !double.IsNaN(clientHeight))
                                {
                                    double bottom = top + clientHeight;

                                    if (bottom - (requestedTop + currentItem.CanvasHeight) < 0.0)
                                    {
                                        requestedTop = bottom - currentItem.CanvasHeight;
                                    }
                                }
                            }

                            changeContext.AddPropertyChangeSource(currentItem, "CanvasTop");
                            currentItem.CanvasTop = requestedTop;
                            prevTop = requestedTop;
                        }
                        ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion

        #region DecreaseHorizontalSpaceCmd
        /// <summary>
        /// Narrows gaps between horizontally sorted items. The leftmost item stays in place, and
        /// each following item moves left by at most _RespacingValueLayout * index, stopping flush
        /// against the new right edge of the item before it.
        /// </summary>
        internal class DecreaseHorizontalSpaceCmd : BaseMultipleSelectionCmd
        {
            public DecreaseHorizontalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_DecreaseHorizontalSpace")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemHorizontally();
                if (sortedItems.Count > 0)
                {
                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        // Item 0 only seeds the running right edge and is never moved.
                        double prevLeft = sortedItems[0].CanvasLeft;
                        double prevWidth = sortedItems[0].CanvasWidth;
                        double oldPrevRight = prevLeft + prevWidth;

                        for (int index = 1; index < sortedItems.Count; index++)
                        {
                            VisualDesignItem currentItem = sortedItems[index];

                            double requestedLeft;
                            // Distance from the previous item's right edge after its move.
                            // Example: lefts 0, 70 and 140 with width 40 become 59.4 (30 > 10.6,
                            // so 70 - 10.6) and then 118.8 (140 - 99.4 = 40.6 > 21.2, so 140 -
                            // 21.2), so each gap drops from 30 to 19.4.
                            double distanceRight = currentItem.CanvasLeft - oldPrevRight;
                            double maxDistance = _RespacingValueLayout * index;
                            // Do we have to move this to the left because we are too far away?
                            if (distanceRight > maxDistance)
                            {
                                requestedLeft = currentItem.CanvasLeft - maxDistance;
                            }
                            else
                            {
                                // When the gap is already within the limit, the item is placed
                                // directly against the previous item's right edge.
                                requestedLeft = oldPrevRight;
                            }

                            // Check if the requested left is off of the parent margins.  Adjust if nessesary.
                            requestedLeft = ViewModel.CalculateValidLeftPosition(currentItem, requestedLeft);

                            changeContext.AddPropertyChangeSource(currentItem, "CanvasLeft");
                            currentItem.CanvasLeft = requestedLeft;
                            // The running right edge follows the clamped position, so the next
                            // item is measured against where this one ended up.
                            prevLeft = requestedLeft;
                            prevWidth = currentItem.CanvasWidth;
                            oldPrevRight = prevLeft + prevWidth;
                        }

                        ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion

        #region DecreaseVerticalSpaceCmd
        /// <summary>
        /// Vertical counterpart of DecreaseHorizontalSpaceCmd: the topmost item stays put and each
        /// following item moves up by at most _RespacingValueLayout * index.
        /// </summary>
        internal class DecreaseVerticalSpaceCmd : BaseMultipleSelectionCmd
        {
            public DecreaseVerticalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_DecreaseVerticalSpace")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemVertically();

                if (sortedItems.Count > 0)
                {
                    // Seeded before the change opens, from the item that never moves.
                    double prevTop = sortedItems[0].CanvasTop;
                    double prevHeight = sortedItems[0].CanvasHeight;
                    double oldPrevBottom = prevTop + prevHeight;

                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        for (int index = 1; index < sortedItems.Count; index++)
                        {
                            VisualDesignItem currentItem = sortedItems[index];

                            double requestedTop;
                            double distanceDown = currentItem.CanvasTop - oldPrevBottom;
                            double maxDistance = _RespacingValueLayout * index;
                            // Do we have to move this to the top because we are too far away?
                            if (distanceDown > maxDistance)
                            {
                                requestedTop = currentItem.CanvasTop - maxDistance;
                            }
                            else
                            {
                                requestedTop = oldPrevBottom;
                            }

                            // Check if the requested top is off of the parent margins.  Adjust if nessesary.
                            requestedTop = ViewModel.CalculateValidTopPosition(currentItem, requestedTop);

                            changeContext.AddPropertyChangeSource(currentItem, "CanvasTop");
                            currentItem.CanvasTop = requestedTop;
                            // The top is read back from the item after assignment, so the running
                            // bottom reflects the stored value.
                            prevTop = currentItem.CanvasTop;
                            prevHeight = currentItem.CanvasHeight;
                            oldPrevBottom = prevTop + prevHeight;
                        }

                        ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion

        #region MakeEqualVerticalSpaceCmd
        /// <summary>
        /// Keeps the top and bottom items fixed and spreads the middle items so every vertical gap
        /// between neighbours is equal.
        /// </summary>
        internal class MakeEqualVerticalSpaceCmd : BaseMultipleSelectionCmd
        {
            public MakeEqualVerticalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_MakeEqualVerticalSpace")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._topProperty != null && ViewModel._heightProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemVertically();
                if (sortedItems.Count > 0)
                {
                    int numberInGaps = sortedItems.Count - 1;
                    VisualDesignItem firstItem = sortedItems[0];
                    VisualDesignItem lastItem = sortedItems[sortedItems.Count - 1];

                    double bottomOfFirst = firstItem.CanvasTop + firstItem.CanvasHeight;
                    double topOfLast = lastItem.CanvasTop;
                    // The free space is the last item's top minus the first item's bottom, minus
                    // the heights of the middle items. Example: first bottom 40, last top 200 and
                    // middle heights 30 and 30 leave 100, split over 3 gaps as about 33.33 each.
                    double totalSpaceBetweenOuterItems = topOfLast - bottomOfFirst;
                    for (int index = 1; index < sortedItems.Count - 1; index++)
                    {
                        VisualDesignItem currentItem = sortedItems[index];
                        totalSpaceBetweenOuterItems -= currentItem.CanvasHeight;
                    }

                    // With fewer than three items there is no middle item, so the loop below moves
                    // nothing.
                    double spaceInBetween = totalSpaceBetweenOuterItems / numberInGaps;
                    double prevItemBottom = bottomOfFirst;
                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        for (int index = 1; index < sortedItems.Count - 1; index++)
                        {
                            VisualDesignItem currentItem = sortedItems[index];
                            double unadjustedTop = prevItemBottom + spaceInBetween;

                            double newTop = ViewModel.CalculateValidTopPosition(currentItem, unadjustedTop);

                            changeContext.AddPropertyChangeSource(currentItem, "CanvasTop");
                            currentItem.CanvasTop = newTop;
                            // The chain continues from the unclamped top, so clamping one item
                            // does not shift where later items are placed.
                            prevItemBottom = unadjustedTop + currentItem.CanvasHeight;
                        }

                        ViewModel._topProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion

        #region MakeEqualHorizontalSpaceCmd
        /// <summary>
        /// Horizontal counterpart of MakeEqualVerticalSpaceCmd: the leftmost and rightmost items
        /// stay fixed and the middle items get equal horizontal gaps.
        /// </summary>
        internal class MakeEqualHorizontalSpaceCmd : BaseMultipleSelectionCmd
        {
            public MakeEqualHorizontalSpaceCmd(DesignerFormatTabViewModel viewModel) : base(viewModel, "UndoRedo_MakeEqualHorizontalSpace")
            {  }

            public override bool CanExecute(object parameter)
            {
                return base.CanExecute(parameter) && ViewModel._leftProperty != null && ViewModel._widthProperty != null;
            }

            public override void Execute(object parameter)
            {
                IList<VisualDesignItem> sortedItems = ViewModel.SortItemHorizontally();
                if (sortedItems.Count > 0)
                {
                    int numberInGaps = sortedItems.Count - 1;
                    VisualDesignItem firstItem = sortedItems[0];
                    VisualDesignItem lastItem = sortedItems[sortedItems.Count - 1];

                    double rightOfFirst = firstItem.CanvasLeft + firstItem.CanvasWidth;
                    double leftOfLast = lastItem.CanvasLeft;
                    // The free space is the last item's left minus the first item's right, minus
                    // the widths of the middle items, divided below by the item count minus one.
                    double totalSpaceBetweenOuterItems = leftOfLast - rightOfFirst;
                    for (int index = 1; index < sortedItems.Count - 1; index++)
                    {
                        VisualDesignItem currentItem = sortedItems[index];
                        totalSpaceBetweenOuterItems -= currentItem.CanvasWidth;
                    }

                    double spaceInBetween = totalSpaceBetweenOuterItems / numberInGaps;
                    double prevItemRight = rightOfFirst;
                    using (IDocumentChangeContext changeContext = RecordChange())
                    {
                        for (int index = 1; index < sortedItems.Count - 1; index++)
                        {
                            VisualDesignItem currentItem = sortedItems[index];

                            double unadjustedLeft = prevItemRight + spaceInBetween;
                            double newLeft = ViewModel.CalculateValidLeftPosition(currentItem, unadjustedLeft);

                            changeContext.AddPropertyChangeSource(currentItem, "CanvasLeft");
                            currentItem.CanvasLeft = newLeft;
                            // As in the vertical version, the running right edge uses the
                            // unclamped left.
                            prevItemRight = unadjustedLeft + currentItem.CanvasWidth;
                        }

                        ViewModel._leftProperty.Refresh(PropertyRefreshReason.Normal);
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Looks up the four merged size/position property models by their category and property
        /// resource keys. Any result that is not a MergedDesignItemPropertyModel leaves its field
        /// null, which disables the commands that need it.
        /// </summary>
        private void DefineLayoutProperties()
        {
            DesignItemPropertyModel resultProperty;

            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_SizePosition",
                                                               "DesignerModel_PropertyName_Left",
                                                               typeof(DesignRSize),
                                                               out resultProperty);
            _leftProperty = resultProperty as MergedDesignItemPropertyModel;

            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_SizePosition",
                                                               "DesignerModel_PropertyName_Top",
                                                               typeof(DesignRSize),
                                                               out resultProperty);
            _topProperty = resultProperty as MergedDesignItemPropertyModel;

            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_SizePosition",
                                                               "DesignerModel_PropertyName_Width",
                                                               typeof(DesignRSize),
                                                               out resultProperty);
            _widthProperty = resultProperty as MergedDesignItemPropertyModel;

            this.DesignerMainViewModel.TryGetItemPropertyModel("DesignerModel_CategoryName_SizePosition",
                                                               "DesignerModel_PropertyName_Height",
                                                               typeof(DesignRSize),
                                                               out resultProperty);
            _heightProperty = resultProperty as MergedDesignItemPropertyModel;
        }

        /// <summary>
        /// Keeps only the selected items that are VisualDesignItems, in selection order; the result
        /// is a new list, never null.
        /// </summary>
        private IList<VisualDesignItem> RetrieveSelectedVisualItems()
        {
            List<VisualDesignItem> visualDesignItems = new List<VisualDesignItem>();

            foreach (BaseDesignItem designItem in _designerMainViewModel.SelectedDesignItems)
            {
                VisualDesignItem visualItem = designItem as VisualDesignItem;
                if (visualItem != null)
                {
                    visualDesignItems.Add(visualItem);
                }
            }

            return visualDesignItems;
        }

        /// <summary>
        /// Orders by top, then by left for equal tops, into a new list, leaving the selection
        /// untouched.
        /// </summary>
        private IList<VisualDesignItem> SortItemVertically()
        {
            IList<VisualDesignItem> visualDesignItems = RetrieveSelectedVisualItems();

            if(visualDesignItems != null)
            {
                List<VisualDesignItem> sortedItems = visualDesignItems.OrderBy(item => item.CanvasTop)
                                                                      .ThenBy(currentItem => currentItem.CanvasLeft)
                                                                      .ToList();
                return sortedItems;
            }

            return null;
        }

        /// <summary>
        /// Orders by left, then by top for equal lefts.
        /// </summary>
        private IList<VisualDesignItem> SortItemHorizontally()
        {
            IList<VisualDesignItem> visualDesignItems = RetrieveSelectedVisualItems();
            if (visualDesignItems != null)
            {
                List<VisualDesignItem> sortedItems = visualDesignItems.OrderBy(item => item.CanvasLeft)
                                                                      .ThenBy(currentItem => currentItem.CanvasTop)
                                                                      .ToList();
                return sortedItems;
            }

            return null;
        }

        /// <summary>
        /// Clamps a requested left so the item stays within its parent's horizontal bounds. A
        /// non-report-part parent uses its canvas rectangle, and a report part uses its legal
        /// bounds only when ConstrainToMargins is set. With no parent, or an unconstrained report
        /// part, the request is returned unchanged.
        /// </summary>
        private double CalculateValidLeftPosition(VisualDesignItem item, double defaultLeft)
        {
            double calculatedLeft = defaultLeft;
            if (item != null)
            {
                VisualDesignItem parent = item.VisualParent;
                if (parent != null)
                {
                    DesignReportPart parentReportPart = parent as DesignReportPart;
                    double left = Double.NaN;
                    double clientWidth = Double.NaN;

                    if (parentReportPart == null)
                    {
                        left  = parent.CanvasLeft;
                        // Despite its name, clientWidth holds the parent's right edge here (left
                        // plus width), not a width.
                        clientWidth = left + parent.CanvasWidth;
                    }
                    else if (parentReportPart.ConstrainToMargins)
                    {
                        Rect clientRect = parentReportPart.CalculateLegalCanvasBounds();
                        left = clientRect.Left;
                        clientWidth = left + clientRect.Width;
                    }

                    if (!double.IsNaN(left) && !double.IsNaN(clientWidth))
                    {
                        // The left edge is checked first. With bounds 10 to 110 and an item width
                        // of 30: a request of 5 gives 10, a request of 90 gives 80 because 120
                        // exceeds 110, and a request of 50 stays 50.
                        if (left > calculatedLeft)
                        {
                            if ((calculatedLeft - left) < 0.0)
                            {
                                calculatedLeft = left;
                            }
                        }
                        else if (clientWidth < (calculatedLeft + item.CanvasWidth))
                        {
                            calculatedLeft = clientWidth - item.CanvasWidth;
                        }
                    }
                }
            }

            return calculatedLeft;
        }

        /// <summary>
        /// Vertical counterpart of CalculateValidLeftPosition. clientHeight holds the parent's
        /// bottom edge, and the top is checked before the bottom overflow.
        /// </summary>
        private double CalculateValidTopPosition(VisualDesignItem item, double defaultTop)
        {
            double calculatedTop = defaultTop;

            if (item != null)
            {
                VisualDesignItem parent = item.VisualParent;
                if (parent != null)
                {
                    DesignReportPart parentReportPart = parent as DesignReportPart;
                    double top = Double.NaN;
                    double clientHeight = Double.NaN;

                    if (parentReportPart == null)
                    {
                        top = parent.CanvasTop;
                        clientHeight = top + parent.CanvasHeight;
                    }
                    else if (parentReportPart.ConstrainToMargins)
                    {
                        Rect clientRect = parentReportPart.CalculateLegalCanvasBounds();
                        top = clientRect.Top;
                        clientHeight = top + clientRect.Height;
                    }

                    if (!double.IsNaN(top) && !double.IsNaN(clientHeight))
                    {
                        if (top > calculatedTop)
                        {
                            if ((calculatedTop - top) < 0.0)
                            {
                                calculatedTop = top;
                            }
                        }
                        else if (clientHeight < (calculatedTop + item.CanvasHeight))
                        {
                            // Example: with bounds 0 to 100, an item height of 20 and a requested
                            // top of 90, the bottom would be 110, so the top becomes 80.
                            calculatedTop = clientHeight - item.CanvasHeight;
                        }
                    }
                }
            }

            return calculatedTop;
        }

        /// <summary>
        /// Groups the selected visual items by nesting depth below their report part and returns
        /// them outermost first. The alignment commands use this order when moving items.
        /// </summary>
        private IList<VisualDesignItem> SortItemsByLevel()
        {
            IList<VisualDesignItem> selectedItems = RetrieveSelectedVisualItems();

            // Create a map of the levels (0 = the highest, ie.. the DesignReportPart)
            MultiMap<int, VisualDesignItem> levelMap = new MultiMap<int, VisualDesignItem>();
            foreach (VisualDesignItem currentItem in selectedItems)
            {
                VisualDesignItem parent = currentItem.VisualParent;
                // Every selected item is expected to have a DesignReportPart among its visual
                // ancestors; the walk follows VisualParent until it finds one.
                bool isRoot = parent is DesignReportPart;
                // Level 0 is an item whose direct parent is a report part; each extra ancestor
                // before the report part adds one.
                int level = 0;
                while(!isRoot)
                {
                    level++;
                    parent = parent.VisualParent;
                    isRoot = parent is DesignReportPart;
                }

                levelMap.Add(level, currentItem);
            }

            // Create the list from the map's values
            List<VisualDesignItem> highestFirst = new List<VisualDesignItem>(selectedItems.Count);
            // Levels are sorted ascending so level 0 comes first; items within a level are
            // appended in the order the map returns them.
            List<int> itemLevels = new List<int>(levelMap.Keys);
            itemLevels.Sort();
            foreach(int level in itemLevels)
            {
                highestFirst.AddRange(levelMap[level]);
            }

            return highestFirst;
        }
        #endregion
    }
}
