using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// ViewModel class used to track the state of the BrokenRulesErrorWindow and its associated ViewModel.
    /// </summary>
    public class BrokenRulesErrorWindowViewModel :BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Instance of an event handler used to bind to the OK command.
        /// </summary>
        private ICommand _okCommand;

        /// <summary>
        /// The error message that will be displayed by this Window.
        /// </summary>
        private String _errorMessage;
        
        /// <summary>
        /// Window title displayed in the header of the modal dialog.
        /// </summary>
        private String _headingText;

        /// <summary>
        /// set of broken rules to show.
        /// </summary>
        private IList<BrokenRule> _brokenRules;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the error message that will be displayed by this Window.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set 
            {
                // Assigning an equal string raises no change notification, so the view only
                // refreshes when the text really differs.
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the title for the modal dialog.
        /// </summary>
        public string HeadingText
        {
            get { return _headingText; }
            // Unlike ErrorMessage, this setter raises no PropertyChanged, so a change after the
            // window is bound is not shown.
            set { _headingText = value; }
        }

        /// <summary>
        /// Gets the command that a view can bind to in order to handle the user actioning the OK control.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                // Created lazily on first read so that every later binding to OKCommand gets the
                // same command instance.
                if (_okCommand == null)
                    _okCommand = new OKCmd(this);

                return _okCommand;
            }
        }

        #endregion

        /// <summary>
        /// Private so that instances only come from ShowBrokenRulesDialog, which guarantees a
        /// non-empty rule list.
        /// </summary>
        private BrokenRulesErrorWindowViewModel(string title, IList<BrokenRule> brokenRules)
        {            
            _headingText = title;

            _brokenRules = brokenRules;

            // The whole list is collapsed into one string up front; later changes to the rules
            // list are not reflected in ErrorMessage.
            StringBuilder errorMessageBuilder = new StringBuilder();

            //construct the error message to display.
            foreach(BrokenRule brokenRule in brokenRules)
            {
                // Each rule's ErrorMessage is used as a composite format string with PropertyName
                // as argument {0}; for example "{0} is required" with "Name" gives "Name is
                // required". A message holding stray braces makes AppendFormat throw
                // FormatException.
                errorMessageBuilder.AppendFormat(brokenRule.ErrorMessage, brokenRule.PropertyName);
                // One rule per line, so the message ends with a trailing line break.
                errorMessageBuilder.AppendLine();
            }

            ErrorMessage = errorMessageBuilder.ToString();
        }

        /// <summary>
        /// Show the broken rules dialog with the supplied collection of broken rules as the content for the Window.
        /// </summary>
        /// <param name="brokenRules">Collection of broken rules to display.</param>
        /// <param name="windowHeadingId">Identifier to lookup a resource to be used as the heading for the window.</param>
        public static Boolean ShowBrokenRulesDialog(ICollection<BrokenRule> brokenRules, String windowHeadingId)
        {
            // A null or empty collection shows no window and returns false, so callers can use the
            // result to tell whether anything was reported.
            if (brokenRules != null && brokenRules.Count > 0)
            {
                // Create a local copy of the collection that specifically supports enumeration as an index.
                List<BrokenRule> rules = new List<BrokenRule>(brokenRules);

                // A null or empty heading id falls back to the generic reporting title resource.
                String windowHeading = ReportingResourceHelper.GetResourceString(String.IsNullOrEmpty(windowHeadingId) ? "MessageBox_Reporting_Title" : windowHeadingId);

                BrokenRulesErrorWindowViewModel viewModel = new BrokenRulesErrorWindowViewModel(windowHeading, rules);

                BrokenRulesErrorWindow brokenRulesWindow = new BrokenRulesErrorWindow();

                brokenRulesWindow.DataContext = viewModel;

                // Blocks until the user closes the modal dialog; the method returns true whether
                // or not OK was pressed.
                brokenRulesWindow.ShowDialog();

                return true;
            }

            return false;
        }

        public override bool CanClose(bool closeResult)
        {
            // Nothing here needs confirming, so the window may always close.
            return true;
        }

        #region Commmand Definitions
        /// <summary>
        /// The OK command used to close the windows
        /// </summary>
        internal class OKCmd : BaseCommand<BrokenRulesErrorWindowViewModel>
        {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the OKCmd class.
            /// </summary>
            /// <param name="viewModel">The window view model.</param>
            public OKCmd(BrokenRulesErrorWindowViewModel viewModel)
                : base(viewModel)
            { }
            #endregion

            #region Execute Command
            public override void Execute(object parameter)
            {
                this.ViewModel.Close(true);
            }
            #endregion
        }
        #endregion
    }
}
