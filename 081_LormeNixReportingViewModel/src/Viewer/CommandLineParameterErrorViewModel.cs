/*
 * Holds a list of broken rules for a dialog that only shows them, and offers an OK command whose
 * only action is to close that dialog with a true result.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Globalization;
using LormeNix.Reporting.ViewModel.Commands;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class CommandLineParameterErrorViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// The list is stored exactly as passed to the constructor, with no copy and no null check,
        /// so later changes the caller makes to it show through ParameterErrors.
        /// </summary>
        private List<BrokenRule> _paremeterErrors;
        private ICommand _okCommand;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of values to be displayed.
        /// </summary>
        public List<BrokenRule> ParameterErrors
        {
            get { return _paremeterErrors; }
        }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // The command is created on the first read and then reused, so every binding gets
                // the same instance.
                if (_okCommand == null)
                    _okCommand = new OkCmd(this);

                return _okCommand;
            }
        }

        #endregion

        public CommandLineParameterErrorViewModel( List<BrokenRule> paremeterErrors)
        {
            _paremeterErrors = paremeterErrors;
        }

        /// <summary>
        /// Returns true for any close result, so this dialog never refuses to close.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        #region Command Definitions

        internal class OkCmd : BaseCommand<CommandLineParameterErrorViewModel>
        {
            #region Constructors....

            /// <summary>
            /// Initializes a new instance of the OkCmd class.
            /// </summary>
            /// <param name="viewModel">The viewmodel.</param>
            public OkCmd(CommandLineParameterErrorViewModel viewModel)
                : base(viewModel)
            { }
            #endregion

            #region Execute Command....
            public override void Execute(object parameter)
            {
                // The parameter is ignored; closing always reports a true result through the base
                // view model.
                this.ViewModel.Close(true);
            }
            #endregion
        }

        #endregion
    }
}
