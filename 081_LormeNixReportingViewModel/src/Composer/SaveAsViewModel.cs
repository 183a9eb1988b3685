/*
 * Dialog view model for saving a report definition with new details. It edits the given
 * ReportDefinition in Edit mode, keeps its categories, and works out from the entity's context
 * types whether a primary data context must be chosen. Sub-dialogs pick a shared image and
 * categories, replacing values only when the user confirms. OkCommand runs Validate and closes
 * with a true result only when no broken rules remain.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Designer;
using LormeNix.Reporting.ViewModel.Viewer;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.Composer
{
    public class SaveAsViewModel : BaseViewModel<ReportDefinition>
    {
        #region Members

        /// <summary>
        /// Set true in the constructor; CanSetContext raises a change notification only when the
        /// value actually changes.
        /// </summary>
        private bool _canSetContext = false;
        /// <summary>
        /// Computed once in the constructor; Validate checks the primary context only when it is
        /// true.
        /// </summary>
        private bool _isContextRequired = false;
        private ContextTypesDescriptor _contextTypesDescriptor = null;
        /// <summary>
        /// Replaced as a whole when the categories dialog is confirmed, never edited in place here.
        /// </summary>
        private ComposedReportCategories _categories = null;
        #endregion

        #region Properties

        public ComposedReportCategories Categories
        {
            get
            {
                return _categories;
            }
        }

        /// <summary>
        /// Reads through to the current categories object, so the text follows each replacement;
        /// the setter discards its value.
        /// </summary>
        public string CategoriesText
        {
            get
            {
                return _categories.DisplayText;
            }

            set
            {
                // Nothing to do here. This property exists to update View only.
            }
        }

        public bool IsContextRequired
        {
            get
            {
                return _isContextRequired;
            }
        }

        public bool CanSetContext
        {
            get
            {
                return _canSetContext;
            }

            set
            {
                if (_canSetContext != value)
                {
                    _canSetContext = value;
                    OnNonEntityPropertyChanged("CanSetContext");
                }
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
        /// Fixed values of 50 and 200 exposed for binding; the Validate override below does not use
        /// them.
        /// </summary>
        public int NameMaxLength
        {
            get
            {
                return 50;
            }
        }

        public int DescriptionMaxLength
        {
            get
            {
                return 200;
            }
        }

        public DelegateCommand SelectImageCommand { get; private set; }

        public DelegateCommand SelectCategoriesCommand { get; private set; }

        public DelegateCommand OkCommand { get; private set; }

        #endregion

        #region Public Methods

        public SaveAsViewModel(ReportDefinition composedReport, ICollection<ReportDefinitionCategory> categories)
            : base(composedReport, EditMode.Edit)
        {
            // The descriptor combines the context types supported for this report with its
            // MultiContext value; its SelectedContextTypes feeds the multi-context check below.
            _contextTypesDescriptor = new ContextTypesDescriptor(EntityDataProviderHelper.RetrieveSupportedContextTypes(composedReport), composedReport.MultiContext);
            _canSetContext = true;

            // A type counts as selectable when it holds a value other than None; a null value
            // reads as None through GetValueOrDefault.
            bool isPrimaryContextSelectable = Entity.PrimaryRequiredDataContextType.GetValueOrDefault(DataContextType.None) == DataContextType.None ? false : true;
            bool isSecondaryContextSelectable = Entity.SecondaryRequiredDataContextType.GetValueOrDefault(DataContextType.None) == DataContextType.None ? false : true;
            bool isMultiContextSelectable = (_contextTypesDescriptor.SelectedContextTypes != null && _contextTypesDescriptor.SelectedContextTypes.Count > 0);

            // Context is required when a secondary type is set or multi-context types are
            // selected; a primary type alone does not make it required. For example, secondary
            // None with one selected multi-context type gives true.
            _isContextRequired = (isSecondaryContextSelectable || isMultiContextSelectable);
            // A null or None primary type is stored as an explicit None on the entity.
            if (!isPrimaryContextSelectable)
            {
                Entity.PrimaryRequiredDataContextType = DataContextType.None;
            }

            _categories = new ComposedReportCategories(categories);

            SelectImageCommand = new DelegateCommand(OnSelectSharedImage);
            SelectCategoriesCommand = new DelegateCommand(OnSelectCategories);
            OkCommand = new DelegateCommand(OnOk);
        }

        /// <summary>
        /// Opens the shared image dialog with the current image preselected; the entity changes
        /// only on a true dialog result, so cancelling keeps the old image.
        /// </summary>
        private void OnSelectSharedImage(object parameter)
        {
            SelectSharedImageWindow selectSharedImage = new SelectSharedImageWindow();
            SharedImageViewModel selectSharedImageViewModel = new SharedImageViewModel();
            selectSharedImage.DataContext = selectSharedImageViewModel;

            selectSharedImageViewModel.SetInitialSelection(Entity.SharedImage);
            bool? windowResult = selectSharedImage.ShowDialog();
            if (windowResult == true)
            {
                Entity.SharedImage = selectSharedImageViewModel.CurrentSharedImage;
            }
        }

        private void OnSelectCategories(object parameter)
        {
            // The dialog gets a copy of the current categories, so cancelling leaves _categories
            // unchanged.
            List<ReportDefinitionCategory> categories = new List<ReportDefinitionCategory>(_categories);

            ReportCategoriesWindow window = new ReportCategoriesWindow();
            ReportCategoriesViewModel viewModel = new ReportCategoriesViewModel(categories, Entity.IsUserDefined, true);
            window.DataContext = viewModel;

            bool? windowResult = window.ShowDialog();
            if (windowResult == true)
            {
                // Both Categories and CategoriesText are raised, because the text is read from the
                // replaced object.
                _categories = new ComposedReportCategories(viewModel.ReportCategories);
                OnNonEntityPropertyChanged("Categories");
                OnNonEntityPropertyChanged("CategoriesText");
            }
        }

        /// <summary>
        /// Close(true) runs only when Validate leaves Errors empty; otherwise the dialog stays open
        /// with the broken rules.
        /// </summary>
        private void OnOk(object parameter)
        {
            Validate();
            if (Errors.Count < 1)
            {
                Close(true);
            }
        }

        /// <summary>
        /// Closing is allowed for any close result, so cancelling is never blocked by validation.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        public override void Validate()
        {
            // Cleared before the base validation so rules from an earlier OK click do not pile up.
            Errors.Clear();
            base.Validate();

            if (string.IsNullOrEmpty(Entity.Name))
            {
                Errors.Add(new BrokenRule(Entity, "Name", "ReportDefinition_Name_Empty"));
            }
            Guid reportId = Entity.Id;
            // Looks up an existing report with the same name; a match with a different Id is a
            // duplicate, while finding this entity itself passes. An empty name is still looked up
            // after its own rule is added.
            ReportDefinition findReport = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().GetByName(Entity.Name);
            if (findReport != null && reportId != findReport.Id)
            {
                Errors.Add(new BrokenRule(Entity, "Name", "ReportDefinition_Name_NotUnique"));
            }
            // At least one category is needed; the rule is attached to CategoriesText, the bound
            // property.
            if (Categories.Count == 0)
            {
                Errors.Add(new BrokenRule(Entity, "CategoriesText", "ReportDefinition_Composed_Categories_Empty"));
            }

            // Both checks run on their own, so one primary value can add two rules: one when the
            // descriptor does not accept it and one when it is None.
            if (_isContextRequired)
            {
                DataContextType primaryContextType = Entity.PrimaryRequiredDataContextType.GetValueOrDefault(DataContextType.None);
                if (!ContextTypesDescriptor.IsContextTypeSelectable(_contextTypesDescriptor, primaryContextType))
                {
                    Errors.Add(new BrokenRule(Entity, "PrimaryRequiredDataContextType", "PrimaryContextType_ErrorMessage_Required"));
                }
                if (primaryContextType == DataContextType.None)
                {
                    Errors.Add(new BrokenRule(Entity, "PrimaryRequiredDataContextType", "ReportDefinition_PrimaryRequiredDataContextType_Required"));
                }
            }
        }
        #endregion
    }
}
