/*
 * Backs an add-or-edit dialog for a SchemeCategory. The window title depends on the edit mode.
 * Validation combines the base class's errors with broken rules from the category business
 * component, chosen by mode. A successful save sets ChangesSaved. Three commands are built lazily:
 * one picks a shared image in a modal picker, one closes, and OK wraps the inherited
 * save-and-close with a wait cursor.
 */
using System.Collections.Generic;
using System.Windows.Input;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;


namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class SchemeCategoryConfigurationViewModel : BaseViewModel<SchemeCategory>
    {
        /// <summary>
        /// Starts false and becomes true, through the property, once Save succeeds; nothing in this
        /// class sets it back.
        /// </summary>
        private bool _changesSaved;

        private ICommand _changeImageCommand;
        private ICommand _cancelCommand;
        private ICommand _okCommand;

        public SchemeCategoryConfigurationViewModel(SchemeCategory categoryToEdit,
                                                    EditMode mode) :
            base(categoryToEdit, mode)
        {
            _changesSaved = false;
        }

        public string WindowTitle
        {
            get
            {
                // Only AddNew gets the add title; every other mode falls through to the edit
                // title.
                if (Mode == EditMode.AddNew)
                    return ReportingResourceHelper.GetResourceString("SchemeCategory_AddNew_Title");

                return ReportingResourceHelper.GetResourceString("SchemeCategory_Edit_Title");
            }
        }

        public bool ChangesSaved
        {
            get { return _changesSaved; }
            set
            {
                // The guard means the notification fires only on a real change, so a second
                // successful save raises no further event.
                if (_changesSaved != value)
                {
                    _changesSaved = value;
                    OnPropertyChanged("ChangesSaved");
                }
            }
        }

        /// <summary>
        /// These are fixed limits exposed as properties; nothing in this class checks the entity's
        /// values against them.
        /// </summary>
        public int NameMaxLength => 50;

        public int DescriptionMaxLength => 200;

        #region Commands

        public ICommand ChangeImageCommand
        {
            get
            {
                // Each command is created on first read and cached, so every later read returns
                // the same instance.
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

        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new OkCmd(this);

                return _okCommand;
            }
        }

        #endregion 


        public override bool CanClose(bool closeResult)
        {
            // The closeResult argument is ignored and true is always passed to the base check.
            return base.CanClose(true);
        }

        public override void Validate()
        {
            // Clearing first stops errors from earlier runs from piling up; base.Validate may then
            // add its own errors before the business rules are appended.
            Errors.Clear();
            base.Validate();

            // The business component is looked up by the entity type's name in the default data
            // context and cast with as.
            var bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext,
                                             typeof(SchemeCategory).Name) as SchemeCategoryBC;

            // Starts empty, so a mode other than Edit or AddNew adds no business-rule errors.
            var brokenRules = new List<Foundation.Validation.BrokenRule>();

            switch (Mode)
            {
                // Edit checks the entity against update rules, AddNew against insert rules.
                case EditMode.Edit:
                    brokenRules = bc.ValidateForDatabaseUpdate(Entity);
                    break;
                case EditMode.AddNew:
                    brokenRules = bc.ValidateForDatabaseInsert(Entity);
                    break;
            }

            // The null check covers a business component that returns no list at all.
            if (brokenRules != null && brokenRules.Count > 0)
                Errors.AddRange(brokenRules.ToArray());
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

        #region Inner Classes

        internal class ChangeImageCmd : BaseCommand<SchemeCategoryConfigurationViewModel>
        {
            public ChangeImageCmd(SchemeCategoryConfigurationViewModel viewModel) :
                base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                var imageDataView = new SelectSharedImageWindow();
                var imageData = new SharedImageViewModel();
                // The picker's owner is the currently active window, and the picker opens with the
                // entity's current image preselected.
                imageDataView.Owner = WindowHelper.GetActiveWindow();
                imageDataView.DataContext = imageData;
                imageData.SetInitialSelection(ViewModel.Entity.SharedImage);

                // ShowDialog returns a nullable bool, so only an explicit true copies the chosen
                // image back; false or null leave the entity unchanged.
                if (imageDataView.ShowDialog().GetValueOrDefault())
                    ViewModel.Entity.SharedImage = imageData.CurrentSharedImage;
            }
        }

        internal class CancelCmd : BaseCommand<SchemeCategoryConfigurationViewModel>
        {
            public CancelCmd(SchemeCategoryConfigurationViewModel viewModel) :
                base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                ViewModel.Close();
            }
        }

        internal class OkCmd : SaveAndCloseCmd<SchemeCategory>
        {
            public OkCmd(SchemeCategoryConfigurationViewModel viewModel) :
                base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // The wait cursor is shown on the active window while the base save-and-close
                // runs, and the arrow is set again afterwards.
                WindowHelper.GetActiveWindow().Cursor = Cursors.Wait;
                base.Execute(parameter);
                WindowHelper.GetActiveWindow().Cursor = Cursors.Arrow;
            }
        }

        #endregion
    }
}
