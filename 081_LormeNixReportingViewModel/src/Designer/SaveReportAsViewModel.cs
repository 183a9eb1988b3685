/*
 * Backs a save-as dialog that stores either a report definition or a report block, chosen by which
 * constructor ran. The block constructor wraps the block in a temporary report and chains to the
 * report constructor, then records the block, so a non-null block field marks block mode from then
 * on. The dialog edits the name, categories, shared image and the allowed and primary data context
 * types. OkCmd runs Validate, then CommitChanges, and closes only when both pass. CommitChanges
 * rebuilds the template from the given DesignReport under the chosen context when that context
 * differs from the design's own, then puts the design's context back before inserting the block or
 * saving the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    internal class SaveReportAsViewModel : BaseViewModel<ReportDefinition>
    {
        private String _windowTitle = null;

        /// <summary>
        /// Null in report mode; IsReportBlock, Categories, CategoriesText and the commands all test
        /// this field to tell the two modes apart.
        /// </summary>
        private ReportBlock _block = null;
        /// <summary>
        /// In block mode this holds the temporary report built from the block; the dialog edits it,
        /// and Validate copies those edits back onto the block.
        /// </summary>
        private ReportDefinition _report = null;
        /// <summary>
        /// Only one of the two category collections is set. Report categories stay null in block
        /// mode, because that constructor chains with null, and block categories stay null in
        /// report mode.
        /// </summary>
        private ReportCategoryCollection _reportCategories = null;
        private ReportBlockCategoryCollection _blockCategories = null;
        /// <summary>
        /// The designer's design report. CommitChanges changes its context only for as long as it
        /// takes to build a template, then restores it.
        /// </summary>
        private DesignReport _designReport = null;
        /// <summary>
        /// Passed on to the report manager's Save; it is false in block mode, where nothing reads
        /// it.
        /// </summary>
        private Boolean _isSecured = false;
        private ContextTypesDescriptor _contextTypesDescriptor = null;

        /// <summary>
        /// Filled by a constructor from the block's or the report's required context; code that
        /// reads it treats null as StandardModel.
        /// </summary>
        private DataContextType? _primaryContextType = null;

        /// <summary>
        /// Chains to the report constructor with the temporary report, no report categories and
        /// isSecured false. The context descriptor and design report are therefore set up from the
        /// temporary report first, and the primary context and title set there are then overwritten
        /// with the block's values.
        /// </summary>
        public SaveReportAsViewModel(ReportBlock block, ReportBlockCategoryCollection categories, DesignReport designReport) :
            this(DesignerMainViewModel.CreateTemporaryReportFromBlock(block), null, designReport, false)
        {
            _block = block;

            _primaryContextType = _block.RequiredDataContext;

            _blockCategories = new ReportBlockCategoryCollection(categories);

            // locals
            _windowTitle = ReportingResourceHelper.GetResourceString("DesignerSaveAsBlock_Title");
        }

        public SaveReportAsViewModel(ReportDefinition report, ReportCategoryCollection reportCategories, DesignReport designReport, Boolean isSecured) :
            base(report, EditMode.None)
        {
            _report = report;
            _reportCategories = reportCategories;
            _designReport = designReport;
            _isSecured = isSecured;

            // The descriptor is built from the context types the data provider supports for this
            // report and from the report's current multi-context setting. Its SelectedContextTypes
            // later serve as AllowedPrimaryContextTypes and as the multi-context text that
            // CommitChanges compares and applies.
            _contextTypesDescriptor = new ContextTypesDescriptor(EntityDataProviderHelper.RetrieveSupportedContextTypes(report), report.MultiContext);

            _primaryContextType = _report.PrimaryRequiredDataContextType;

            // locals
            _windowTitle = ReportingResourceHelper.GetResourceString("DesignerSaveAsReport_Title");
        }

        public String WindowTitle
        {
            get
            {
                return _windowTitle;
            }
        }

        public ReportDefinition ReportDefinition
        {
            get
            {
                return _report;
            }
        }

        public Boolean IsReportBlock
        {
            get
            {
                return _block != null;
            }
        }

        public ContextTypesDescriptor ContextTypesDescriptor
        {
            get
            {
                return _contextTypesDescriptor;
            }
        }

        /// <summary>
        /// Returns the descriptor's selection list itself; UpdateAllowedPrimaryContextTypes
        /// replaces that list and raises the change for this property.
        /// </summary>
        public IList<DataContextType> AllowedPrimaryContextTypes
        {
            get
            {
                return _contextTypesDescriptor.SelectedContextTypes;
            }
        }

        public DataContextType? PrimaryContextType
        {
            get
            {
                return _primaryContextType;
            }
            set
            {
                if (_primaryContextType != value)
                {
                    // The field is assigned before the null check. Assigning null therefore leaves
                    // the field null and throws the required-field message instead of raising
                    // PropertyChanged.
                    _primaryContextType = value;

                    if (!value.HasValue)
                    {
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("PrimaryContextType_ErrorMessage_Required"));
                    }

                    OnPropertyChanged("PrimaryContextType");
                }
            }
        }

        public ReportBlockCategoryCollection BlockCategories
        {
            get
            {
                return _blockCategories;
            }

            set
            {
                if (_blockCategories != value)
                {
                    _blockCategories = value;

                    // In block mode, Categories and CategoriesText are derived from this
                    // collection, so their bindings are notified as well.
                    OnNonEntityPropertyChanged("BlockCategories");
                    OnNonEntityPropertyChanged("Categories");
                    OnNonEntityPropertyChanged("CategoriesText");
                }
            }
        }

        public ReportCategoryCollection ReportCategories
        {
            get
            {
                return _reportCategories;
            }

            set
            {
                if (_reportCategories != value)
                {
                    _reportCategories = value;

                    // In report mode, Categories and CategoriesText are derived from this
                    // collection, so their bindings are notified as well.
                    OnNonEntityPropertyChanged("ReportCategories");
                    OnNonEntityPropertyChanged("Categories");
                    OnNonEntityPropertyChanged("CategoriesText");
                }
            }
        }

        /// <summary>
        /// Returns the collection for the current mode, typed as IEnumerable because the block and
        /// report category collections are different types.
        /// </summary>
        public IEnumerable Categories
        {
            get
            {
                if (_block != null)
                {
                    return _blockCategories;
                }

                return _reportCategories;
            }
        }

        /// <summary>
        /// Display text of the current mode's categories. Validate attaches the empty-categories
        /// rule for blocks to this property name.
        /// </summary>
        public String CategoriesText
        {
            get
            {
                if (_block != null)
                {
                    return _blockCategories.DisplayText;
                }

                return _reportCategories.DisplayText;
            }
            set
            {
            }
        }

        /// <summary>
        /// Fixed limits exposed to the view; Validate does not check them.
        /// </summary>
        public Int32 NameMaxLength
        {
            get
            {
                return 50;
            }
        }

        public Int32 DescriptionMaxLength
        {
            get
            {
                return 200;
            }
        }

        /// <summary>
        /// Rebuilds Errors from the checks below. base.Validate runs first, but anything it left in
        /// Errors is cleared, so only these rules decide whether OkCmd goes on to commit.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            Errors.Clear();

            if (IsReportBlock)
            {
                // Copies the dialog's edits from the temporary report onto the block first, so the
                // name and uniqueness checks see the edited values.
                DesignerMainViewModel.UpdateBlockFromTemporaryReport(_report, _block);

                // if the name property is empty then add an error to the Errors list 
                if (String.IsNullOrEmpty(_block.Name))
                {
                    Errors.Add(new BrokenRule(_block, "Name", "ReportBlock_Name_Empty"));
                }

                // The block manager decides uniqueness against stored blocks; this check runs even
                // when the name is empty, so both name rules can be reported together.
                if (!ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().IsNameUnique(_block))
                {
                    Errors.Add(new BrokenRule(_block, "Name", "ReportBlock_Name_NotUnique"));
                }

                if (_blockCategories.Count < 1)
                {
                    Errors.Add(new BrokenRule(_block, "CategoriesText", "ReportBlock_Categories_Empty"));
                }
            }
            else
            {
                if (String.IsNullOrEmpty(_report.Name))
                {
                    Errors.Add(new BrokenRule(_report, "Name", "ReportDefinition_Name_Empty"));
                }

                // A report found under the same name counts as a clash only if it is a different
                // record. For example, re-saving report X named "Sales" finds X itself and adds
                // nothing, while a different report named "Sales" gets the not-unique rule.
                Guid id = _report.Id;
                ReportDefinition retrieved = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetByName(_report.Name);

                if ((retrieved != null) && (id != retrieved.Id))
                {
                    Errors.Add(new BrokenRule(_report, "Name", "ReportDefinition_Name_NotUnique"));
                }

                // A null primary context is judged as StandardModel, the same default that
                // CommitChanges and the commands use.
                var existingContextType = PrimaryContextType ?? DataContextType.StandardModel;
                if (!ContextTypesDescriptor.IsContextTypeSelectable(_contextTypesDescriptor, existingContextType))
                {
                    Errors.Add(new BrokenRule(
                            _report,
                            "PrimaryRequiredDataContextType",
                            "PrimaryContextType_ErrorMessage_Required"));
                }
            }
        }

        /// <summary>
        /// Returns true when the manager reports no broken rules. On failure it shows the rules in
        /// a dialog and returns false, so OkCmd keeps the window open.
        /// </summary>
        public Boolean CommitChanges()
        {
            ICollection<BrokenRule> brokenRules;

            if (IsReportBlock)
            {
                // Compares the design's current block context with the chosen one; the template is
                // rebuilt only when they differ, otherwise the block keeps the template it already
                // has.
                var originalContextType = _designReport.ReportBlockEntity.RequiredDataContext;
                var newContextType = PrimaryContextType ?? DataContextType.StandardModel;
                if (originalContextType != newContextType)
                {
                    // Switch, build, copy and switch back must run in this order. BuildTemplate
                    // works on the context set just before it, and restoring the original
                    // afterwards leaves the design report as it was.
                    SetBlockContext(newContextType);
                    _block.Template = _designReport.BuildTemplate();
                    // Read back from the design entity after SetBlockContext, so the block takes
                    // the value the design actually holds.
                    _block.RequiredDataContext = _designReport.ReportBlockEntity.RequiredDataContext;
                    SetBlockContext(originalContextType);
                }

            // The block is always inserted as a new record here, never updated.
            brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Insert(_block);

            }
            else
            {
                // set the report properties with data from the DesignReport
                var existingContext = _designReport.ReportEntity.MultiContext;

                // All three context values are captured before any change, so the design report
                // can be restored exactly.
                var existingPrimaryRequiredDataContextType = _designReport.ReportEntity.PrimaryRequiredDataContextType;
                var existingSecondaryRequiredDataContextType = _designReport.ReportEntity.SecondaryRequiredDataContextType;

                // Turns the dialog's selected context types into the text form stored in
                // MultiContext, so it can be compared with the design's current text.
                var selectedContext = DataContextHelper.CreateMultiContextText(_contextTypesDescriptor.SelectedContextTypes);

                // A difference in any of the multi-context text, the primary context or the
                // secondary context forces a rebuild. The secondary value comes from the report
                // being saved, since nothing in this view model edits it.
                if ((existingContext != selectedContext) ||
                    (DataContextDefinition.AreEqual(existingPrimaryRequiredDataContextType, PrimaryContextType) == false) ||
                    (DataContextDefinition.AreEqual(existingSecondaryRequiredDataContextType, ReportDefinition.SecondaryRequiredDataContextType) == false))
                {
                    // Applies the dialog's context to the design for the moment, so BuildTemplate
                    // produces a template for it; the report then takes its context values back
                    // from the design entity.
                    SetReportContext(selectedContext, PrimaryContextType, ReportDefinition.SecondaryRequiredDataContextType);

                    _report.Template = _designReport.BuildTemplate();

                    _report.MultiContext = _designReport.ReportEntity.MultiContext;
                    _report.PrimaryRequiredDataContextType = _designReport.ReportEntity.PrimaryRequiredDataContextType;
                    _report.SecondaryRequiredDataContextType = _designReport.ReportEntity.SecondaryRequiredDataContextType;

                    // revert temporarily to initial design report state
                    SetReportContext(existingContext, existingPrimaryRequiredDataContextType, existingSecondaryRequiredDataContextType);
                }

                // commit changes and save 
                brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Save(_report, _isSecured);
            }

            // A null result counts as success, the same as an empty one.
            if ((brokenRules != null) && (brokenRules.Count > 0))
            {
                BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, null);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Left empty, so calls to this method display nothing here; save errors are shown by
        /// CommitChanges, and validation errors stay in Errors.
        /// </summary>
        public override void ShowErrorMessages(IList<BrokenRule> brokenRules)
        {
            // do nothing
        }

        /// <summary>
        /// Cancelling (closeResult false) always closes without checks; only an accepting close
        /// goes through the base check.
        /// </summary>
        public override Boolean CanClose(Boolean closeResult)
        {
            if (!closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }

        /// <summary>
        /// Replaces the descriptor's selection after the context-type editor closes. The comparison
        /// is by reference and the stored list is always a fresh copy, so a later call with the
        /// same incoming list still runs. Example: a selection of type A alone makes A the primary
        /// context, while a selection of A and B leaves the primary alone and only re-raises its
        /// change when the report's stored primary (null read as StandardModel) is among them.
        /// </summary>
        public void UpdateAllowedPrimaryContextTypes(IList<DataContextType> contextTypes)
        {
            if (contextTypes != _contextTypesDescriptor.SelectedContextTypes)
            {
                if ((contextTypes != null) && (contextTypes.Count > 0))
                {
                    List<DataContextType> selected = new List<DataContextType>(contextTypes);

                    _contextTypesDescriptor.SelectedContextTypes = selected;

                    if (selected.Count == 1)
                    {
                        PrimaryContextType = selected[0];
                    }
                    else
                    {
                        // Checks the report definition's stored primary, not the dialog's current
                        // choice, to decide whether to refresh the primary binding.
                        var primaryContextType = ReportDefinition.PrimaryRequiredDataContextType ?? DataContextType.StandardModel;
                        if (selected.Contains(primaryContextType))
                        {
                            OnPropertyChanged("PrimaryContextType");
                        }
                    }

                    OnPropertyChanged("AllowedPrimaryContextTypes");
                    OnPropertyChanged("ContextTypesDescriptor");
                }
                else
                {
                    // A null or empty selection is stored as an empty list, so this method never
                    // stores null; the primary context is left unchanged.
                    _contextTypesDescriptor.SelectedContextTypes = new List<DataContextType>();

                    OnPropertyChanged("AllowedPrimaryContextTypes");
                    OnPropertyChanged("ContextTypesDescriptor");
                }
            }
        }

        /// <summary>
        /// Re-initialising after the change lets the design recompute its supported context types
        /// before CommitChanges calls BuildTemplate.
        /// </summary>
        private void SetBlockContext(DataContextType requiredContext)
        {
            _designReport.ReportBlockEntity.RequiredDataContext = requiredContext;
            _designReport.InitialiseSupportedContextTypes();
        }

        /// <summary>
        /// Used both to apply the dialog's context and to restore the captured one; re-initialising
        /// keeps the design's supported types in step with whichever was set last.
        /// </summary>
        private void SetReportContext(String multiContext, DataContextType? primaryContext, DataContextType? secondaryContext)
        {
            _designReport.ReportEntity.MultiContext = multiContext;
            _designReport.ReportEntity.PrimaryRequiredDataContextType = primaryContext;
            _designReport.ReportEntity.SecondaryRequiredDataContextType = secondaryContext;
            _designReport.InitialiseSupportedContextTypes();
        }

        #region Commands

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand SelectImageCommand
        {
            get
            {
                if (_selectImageCommand == null)
                {
                    _selectImageCommand = new SelectImageCmd(this);
                }

                return _selectImageCommand;
            }
        }
        private ICommand _selectImageCommand = null;

        private class SelectImageCmd : Commands.BaseCommand<SaveReportAsViewModel>
        {
            public SelectImageCmd(SaveReportAsViewModel viewModel) :
                base(viewModel)
            {
            }

            /// <summary>
            /// Opens the shared-image picker modally over the active window with the report's
            /// current image preselected; only an OK result replaces that image. In block mode the
            /// image is set on the temporary report.
            /// </summary>
            public override void Execute(Object parameter)
            {
                var selectSharedImageWindow = new LormeNix.Reporting.View.Viewer.SelectSharedImageWindow();
                SharedImageViewModel selectSharedImageViewModel = new SharedImageViewModel();

                selectSharedImageWindow.Owner = WindowHelper.GetActiveWindow();
                selectSharedImageWindow.DataContext = selectSharedImageViewModel;

                selectSharedImageViewModel.SetInitialSelection(ViewModel.ReportDefinition.SharedImage);

                Boolean? result = selectSharedImageWindow.ShowDialog();

                if (result.HasValue && (result.Value == true))
                {
                    ViewModel.ReportDefinition.SharedImage = selectSharedImageViewModel.CurrentSharedImage;
                }
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }

                return _okCommand;
            }
        }
        private ICommand _okCommand = null;

        private class OkCmd : Commands.BaseCommand<SaveReportAsViewModel>
        {
            public OkCmd(SaveReportAsViewModel viewModel) :
                base(viewModel)
            {
            }

            /// <summary>
            /// Any validation error stops here without committing, and the window closes only when
            /// CommitChanges also succeeds, so a failure at either step keeps the dialog open with
            /// the user's input.
            /// </summary>
            public override void Execute(Object parameter)
            {
                ViewModel.Validate();
                // A null Errors list is treated as having no errors.
                if (ViewModel.Errors == null || (ViewModel.Errors.Count < 1))
                {
                    if (ViewModel.CommitChanges())
                    {
                        ViewModel.Close(true);
                    }
                }
            }
        }

        public ICommand SelectCategoriesCommand
        {
            get
            {
                if (_selectCategoriesCommand == null)
                {
                    _selectCategoriesCommand = new SelectCategoriesCmd(this);
                }

                return _selectCategoriesCommand;
            }
        }
        private ICommand _selectCategoriesCommand = null;

        private class SelectCategoriesCmd : Commands.BaseCommand<SaveReportAsViewModel>
        {
            public SelectCategoriesCmd(SaveReportAsViewModel viewModel) :
                base(viewModel)
            {
            }

            /// <summary>
            /// Both branches edit the current mode's categories in the same window. On OK the
            /// result is wrapped in a new collection and set through the property; the new instance
            /// passes the setter's reference check and raises the notifications for Categories and
            /// CategoriesText. Cancel leaves the categories unchanged.
            /// </summary>
            public override void Execute(Object parameter)
            {
                // build the model for the categories window
                if (ViewModel.IsReportBlock)
                {
                    ReportCategoriesWindow window = new ReportCategoriesWindow();
                    // In block mode, IsUserDefined is read from the temporary report.
                    ReportCategoriesViewModel viewModel = new ReportCategoriesViewModel(ViewModel.BlockCategories, ViewModel.ReportDefinition.IsUserDefined);

                    window.DataContext = viewModel;
                    Boolean? result = window.ShowDialog();
                    if (result.HasValue && (result.Value == true))
                    {
                        ViewModel.BlockCategories = new ReportBlockCategoryCollection(viewModel.BlockCategories);
                    }
                }
                else
                {
                    ReportCategoriesWindow window = new ReportCategoriesWindow();
                    ReportCategoriesViewModel viewModel = new ReportCategoriesViewModel(ViewModel.ReportCategories, ViewModel.ReportDefinition.IsUserDefined);

                    window.DataContext = viewModel;
                    Boolean? result = window.ShowDialog();
                    if (result.HasValue && (result.Value == true))
                    {
                        ViewModel.ReportCategories = new ReportCategoryCollection(viewModel.ReportCategories);
                    }
                }
            }
        }

        public ICommand EditAllowedContextTypesCommand
        {
            get
            {
                if (_editAllowedContextTypesCommand == null)
                {
                    _editAllowedContextTypesCommand = new EditAllowedContextTypesCmd(this);
                }

                return _editAllowedContextTypesCommand;
            }
        }
        private ICommand _editAllowedContextTypesCommand = null;

        internal class EditAllowedContextTypesCmd : Commands.BaseCommand<SaveReportAsViewModel>
        {
            public EditAllowedContextTypesCmd(SaveReportAsViewModel viewModel) :
                base(viewModel)
            {
            }

            /// <summary>
            /// Enabled only when the descriptor exists and reports supported types that can be
            /// chosen.
            /// </summary>
            public override Boolean CanExecute(Object parameter)
            {
                return ViewModel.ContextTypesDescriptor != null && ViewModel.ContextTypesDescriptor.HasSupportedTypesDefined();
            }

            public override void Execute(Object parameter)
            {
                EditMultiContextViewModel viewModel = new EditMultiContextViewModel(
                        ViewModel.ContextTypesDescriptor,
                        false);

                EditMultiContextWindow window = new EditMultiContextWindow(EditMultiContextWindow.HelpContextKey.ReportSaveAs);
                window.DataContext = viewModel;

                // Captured before the dialog opens, with null read as StandardModel, so the
                // primary can be restored or replaced once the new selection is known.
                var originalPrimaryContextType = ViewModel.PrimaryContextType ?? DataContextType.StandardModel;

                if (window.ShowDialog() == true)
                {
                    // Runs before the primary is reassigned, so the allowed list already holds the
                    // new selection when PrimaryContextType changes.
                    ViewModel.UpdateAllowedPrimaryContextTypes(viewModel.SelectedContextTypes);

                    // No selection keeps the original; exactly one selected type becomes the
                    // primary; several types keep the original only if it is among them. Example:
                    // with an original of StandardModel and a selection of A and B,
                    // PrimaryContextType is not touched, and Validate checks its current value
                    // against the new selection.
                    Boolean keepOriginal = false;

                    if ((viewModel.SelectedContextTypes == null) || (viewModel.SelectedContextTypes.Count == 0))
                    {
                        keepOriginal = true;
                    }
                    else if (viewModel.SelectedContextTypes.Count == 1)
                    {
                        originalPrimaryContextType = viewModel.SelectedContextTypes[0];

                        keepOriginal = true;
                    }
                    else
                    {
                        keepOriginal = viewModel.SelectedContextTypes.Contains(originalPrimaryContextType);
                    }

                    if (keepOriginal)
                    {
                        // For a single selection this repeats what
                        // UpdateAllowedPrimaryContextTypes already set, so the setter's equality
                        // check raises nothing. For an empty selection, a null original becomes
                        // StandardModel here.
                        ViewModel.PrimaryContextType = originalPrimaryContextType;
                    }
                }
            }
        }

        #endregion
    }
}
