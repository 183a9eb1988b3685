/*
 * A view model for a dialog that adds or edits a report definition category. It wraps the category
 * entity through its base class, picks a window title by edit mode, and offers commands to choose
 * a shared image and to close. Validate clears the error list, runs base validation, then appends
 * broken rules from the category business component, using the insert or update check depending on
 * the mode. A successful Save sets ChangesSaved so listeners learn that a save happened.
 */
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.SystemHelper;
using System.Windows.Input;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.View;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;


namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ReportDefinitionCategoryConfigurationViewModel : BaseViewModel<ReportDefinitionCategory>
    {
        #region Fields

        /// <summary>
        /// Starts false for each instance and is set only by Save, after base.Save succeeds.
        /// </summary>
        private bool _changesSaved;
        private ICommand _changeImageCommand;
        private ICommand _cancelCommand;
        #endregion

        #region Constructor

        public ReportDefinitionCategoryConfigurationViewModel(ReportDefinitionCategory categoryToEdit, EditMode mode)
            : base(categoryToEdit, mode)
        {
            _changesSaved = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// AddNew gets the add-new resource title; every other mode, Edit included, gets the edit
        /// title.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                if (Mode == EditMode.AddNew)
                    return ReportingResourceHelper.GetResourceString(@"ReportDefinitionCategory_AddNew_Title");
                return ReportingResourceHelper.GetResourceString(@"ReportDefinitionCategory_Edit_Title");
            }
        }

        public bool ChangesSaved
        {
            get { return _changesSaved; }
            set
            {
                // Only a real change raises PropertyChanged, so setting true twice notifies once.
                if (_changesSaved != value)
                {
                    _changesSaved = value;
                    OnPropertyChanged("ChangesSaved");
                }
            }
        }

        /// <summary>
        /// Fixed values of 50 for the name and 200 for the description, not read from the entity or
        /// the business layer.
        /// </summary>
        public int NameMaxLength
        {
            get {  return 50; }
        }

        public int DescriptionMaxLength
        {
            get { return 200; }
        }


        #region Commands

        /// <summary>
        /// Created on first read and reused after that, so every reader gets the same command
        /// instance.
        /// </summary>
        public ICommand ChangeImageCommand
        {
            get
            {
                if (_changeImageCommand == null)
                    _changeImageCommand = new ChangeImageCmd(this);
                return _changeImageCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new CancelCmd(this);
                return _cancelCommand;
            }
        }
        #endregion
        #endregion

        #region Public Methods

        public override void Validate()
        {
            // Clearing first keeps rules from an earlier call out of this result.
            Errors.Clear();
            base.Validate();

            // The business component is looked up by the entity's type name in the default data
            // context; the cast throws if the mapper returns a different type.
            ReportDefinitionCategoryBC reportDefCategoryBC = (ReportDefinitionCategoryBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(ReportDefinitionCategory).Name);
            List<BrokenRule> rulesList = null;

            // Any mode other than Edit or AddNew leaves rulesList null, so only the base
            // validation errors remain.
            switch (this.Mode)
            {
                case EditMode.Edit:
                    rulesList = reportDefCategoryBC.ValidateForDatabaseUpdate(this.Entity);
                    break;
                case EditMode.AddNew:
                    rulesList = reportDefCategoryBC.ValidateForDatabaseInsert(this.Entity);
                    break;
            }

            // Example: if ValidateForDatabaseInsert returns two broken rules, both are appended
            // after whatever base.Validate added.
            if ((rulesList != null) && (rulesList.Count > 0))
                this.Errors.AddRange(rulesList.ToArray());
        }


        public override bool Save()
        {
            if (base.Save())
            {
                // Goes through the property, so a ChangesSaved notification is raised when a save
                // succeeds.
                ChangesSaved = true;
                return true;
            }
            return false;
        }
        #endregion

        #region Overriden Methods


        /// <summary>
        /// The closeResult argument is ignored, and the base is always asked with true.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return base.CanClose(true);
        }
        #endregion

        #region Commands

        internal class ChangeImageCmd : BaseCommand<ReportDefinitionCategoryConfigurationViewModel>
        {
            public ChangeImageCmd(ReportDefinitionCategoryConfigurationViewModel viewModel) : base(viewModel)
            {}

            /// <summary>
            /// Opens a modal image picker owned by the active window, with the category's current
            /// image preselected.
            /// </summary>
            public override void Execute(object parameter)
            {
                SelectSharedImageWindow selectSharedImageWindow = new SelectSharedImageWindow();

                SharedImageViewModel selectSharedImageViewModel = new SharedImageViewModel();
                selectSharedImageWindow.Owner = WindowHelper.GetActiveWindow();
                selectSharedImageWindow.DataContext = selectSharedImageViewModel;

                selectSharedImageViewModel.SetInitialSelection(ViewModel.Entity.SharedImage);

                // A null or false dialog result leaves the entity's image unchanged; only true
                // copies the picker's selection.
                if (selectSharedImageWindow.ShowDialog().GetValueOrDefault(false))
                    ViewModel.Entity.SharedImage = selectSharedImageViewModel.CurrentSharedImage;
            }
        }

        internal class CancelCmd : BaseCommand<ReportDefinitionCategoryConfigurationViewModel>
        {
            public CancelCmd(ReportDefinitionCategoryConfigurationViewModel viewModel) : base(viewModel)
            {}

            public override void Execute(object parameter)
            {
                // Closes without calling Save, so ChangesSaved keeps its current value.
                ViewModel.Close();
            }
        }
        #endregion
    }
}
