using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Foundation.Validation;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// ViewModel that powers the execution of <see cref="EditSubreportParametersWindow"/>.
    /// </summary>
    internal class EditSubreportParametersViewModel : BaseViewModel<ReportDefinition>
    {
        private DesignSubreport _subreport;
        private SubreportParameterWrapper _selectedParameter;
        private ObservableCollection<DesignSubreportParameter> _parameters;
        private ObservableCollection<SubreportParameterWrapper> _parameterWrappers;
        private EditExpressionCmd _editExpressionCommand;
        private CommitCmd _okCommand;

        /// <summary>
        /// Constructs the ViewModel.
        /// </summary>
        /// <param name="subreport">Subreport to edit.</param>
        public EditSubreportParametersViewModel(DesignSubreport subreport)
            : base(subreport.GetDesignReport().ReportEntity, EditMode.Edit)
        {
            _subreport = subreport;
            _parameters = new ObservableCollection<DesignSubreportParameter>();
            _parameterWrappers = new ObservableCollection<SubreportParameterWrapper>();

            // Initialize and store local copied parameters
            if (subreport != null)
            {
                // Each row works on a clone so edits and cancel leave the subreport's own
                // parameters untouched until CommitCmd calls UpdateParameters.
                foreach (DesignSubreportParameter param in subreport.Parameters)
                {
                    // Make a copy of the parameter.
                    DesignSubreportParameter clone =
                        param.Clone() as DesignSubreportParameter;
                    // Parameters and ParameterWrappers are filled in the same order and the
                    // wrapper holds the same clone, so edits made through a row land in the list
                    // that is validated and committed.
                    _parameters.Add(clone);
                    // Make a wrapper for the row
                    _parameterWrappers.Add(new SubreportParameterWrapper(clone, subreport.ParameterDefinitions?[clone.Name] as LormeNix.Reporting.ReportEngine.Core.ReportParameter));
                }
            }
        }

        /// <summary>
        /// Gets a collection of local parameter values.
        /// </summary>
        public ObservableCollection<DesignSubreportParameter> Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets a collection of local parameter wrappers.
        /// </summary>
        public ObservableCollection<SubreportParameterWrapper> ParameterWrappers
        {
            get { return _parameterWrappers; }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return _selectedParameter;
            }
            set
            {
                // Any value that is not a SubreportParameterWrapper becomes null, which clears the
                // selection instead of throwing.
                SubreportParameterWrapper wrapper = value as SubreportParameterWrapper;
                // Change notification is raised only when the selection actually changes, which
                // avoids redundant binding updates.
                if (_selectedParameter != wrapper)
                {
                    _selectedParameter = wrapper;
                    OnNonEntityPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets the edited subreport.
        /// </summary>
        public DesignSubreport Subreport
        {
            get { return _subreport; }
        }

        /// <summary>
        /// Command that subreport parameter editor items can execute for editing an expression.
        /// </summary>
        public ICommand EditExpressionCommand
        {
            get
            {
                if (_editExpressionCommand == null)
                {
                    _editExpressionCommand = new EditExpressionCmd(this);
                }
                return _editExpressionCommand;
            }
        }

        /// <summary>
        /// Command to "OK" (commit) the data.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new CommitCmd(this);
                }
                return _okCommand;
            }
        }

        /// <summary>
        /// Determines whether this viewModel can be closed. The implementation always
        /// returns true for this viewModel.
        /// </summary>
        /// <param name="closeResult">true if the start state is OK, false if CANCEL.</param>
        /// <returns>
        /// <c>True</c> if the ViewModel can be closed, <c>False</c> otherwise.
        /// </returns>
        public override bool CanClose(bool closeResult)
        {
            // Closing is never blocked here; the error check happens in CommitCmd before it calls
            // Close(true).
            return true;
        }

        /// <summary>
        /// Validates the entity as a whole.
        /// </summary>
        public override void Validate()
        {
            // Errors are cleared first so that a value fixed since the last attempt no longer
            // blocks the commit.
            Errors.Clear();
            List<BrokenRule> rules = Validation();
            if (rules != null && rules.Count > 0)
            {
                Errors.AddRange(rules.ToArray());
            }
        }

        private List<BrokenRule> Validation()
        {
            List<BrokenRule> errors = new List<BrokenRule>();
            foreach (DesignSubreportParameter param in _parameters)
            {
                // Each parameter's value expression is checked; a non-empty result is the error
                // text and an empty or null result means the value is valid.
                string text = param.Value.ValidateExpression();
                if (!string.IsNullOrEmpty(text))
                {
                    // One rule is added per failing parameter, carrying its name and the error
                    // text, so two bad values give two entries.
                    errors.Add(new BrokenRule(
                        (IValidateableObject)Entity,
                        "Parameters",
                        "EditSubreportParameter_Error_ValueType",
                        new string[] { param.Name, text }));
                }
            }
            return errors;
        }

        /// <summary>
        /// Command that subreport parameter editor items can execute for editing an expression.
        /// </summary>
        private class EditExpressionCmd : BaseCommand<EditSubreportParametersViewModel>
        {
            /// <summary>
            /// Constructs the EditExpressionCmd.
            /// </summary>
            /// <param name="viewModel"></param>
            public EditExpressionCmd(EditSubreportParametersViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Executes the "edit" command for editing an expression on a subreport parameter.
            /// </summary>
            /// <param name="parameter">Expression</param>
            public override void Execute(object parameter)
            {
                SubreportParameterWrapper wrapper = parameter as SubreportParameterWrapper;
                if (wrapper != null)
                {
                    // The expression editor works directly on the clone's expression, so changes
                    // go into the local copy, never into the subreport itself.
                    DesignExpression expr = wrapper.Value;
                    ExpressionEditorWindow win = new ExpressionEditorWindow();
                    ExpressionEditorViewModel vm = new ExpressionEditorViewModel(expr);
                    win.Owner = WindowHelper.GetActiveWindow();
                    win.DataContext = vm;
                    // ShowDialog returns a nullable bool; only an explicit true refreshes the row,
                    // while false or null leave the display as it was.
                    if (win.ShowDialog() == true)
                    {
                        wrapper.NotifyExpressionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Command that subreport parameter editor items can execute for commiting the changes.
        /// </summary>
        private class CommitCmd : BaseCommand<EditSubreportParametersViewModel>
        {
            /// <summary>
            /// Constructs a new CommitCmd.
            /// </summary>
            /// <param name="viewModel">The viewmodel this command works with.</param>
            public CommitCmd(EditSubreportParametersViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Executes the "edit" command for committing the setting.
            /// </summary>
            /// <param name="parameter">Not used.</param>
            public override void Execute(object parameter)
            {
                // Validate runs on every OK, so the error list always reflects the current values
                // rather than a stale earlier check.
                ViewModel.Validate();

                // The copies are written back and the dialog closed only when no errors remain;
                // otherwise the dialog stays open with the errors listed.
                if (ViewModel.Errors == null || ViewModel.Errors.Count < 1)
                {
                    // Writing back happens before Close so the subreport holds the edited values
                    // by the time the window result is seen.
                    ViewModel.Subreport.UpdateParameters(ViewModel.Parameters);
                    ViewModel.Close(true);
                }
            }
        }
    }
}
