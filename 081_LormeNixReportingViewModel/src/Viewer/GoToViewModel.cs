/*
 * Backs a small "go to" dialog that asks for a page or scheme number. The mode picks the title and
 * label resources. Number starts at the current index and SpinnerUpperLimit at the given maximum,
 * and both can be bound. OK rejects a number of zero or below with a warning box; otherwise it
 * closes with true, and the caller can read Number.
 */
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Commands;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{   
    public class GoToViewModel : BaseViewModel
    {
        private GoToMode _goToMode;
        private int _number;
        private int _spinnerUpperLimit;

        private ICommand _okCommand;

        public GoToViewModel(int currentIndex, int maxCount, GoToMode mode)
        {
            _goToMode = mode;
            // Stored as given with no range check; a currentIndex above maxCount is not clamped
            // here.
            _number = currentIndex;
            _spinnerUpperLimit = maxCount;
        }

        public string WindowTitle
        {
            get
            {
                // Only ViewerScheme gets the scheme texts; ViewerPage and ComposerPage both fall
                // through to the page texts.
                if (_goToMode == GoToMode.ViewerScheme)
                {
                    return ReportingResourceHelper.GetResourceString("GoToWindow_Scheme_WindowTitle");
                }
                return ReportingResourceHelper.GetResourceString("GoToWindow_Page_WindowTitle");

            }
        }

        public string NumberLabel
        {
            get
            {
                if (_goToMode == GoToMode.ViewerScheme)
                {
                    return ReportingResourceHelper.GetResourceString("GoToWindow_Scheme_NumberLabel");
                }
                return ReportingResourceHelper.GetResourceString("GoToWindow_Page_NumberLabel");

            }
        }

        public int Number
        {
            get { return _number; }
            set
            {
                // A notification is raised only when the value really changes.
                if (_number != value)
                {
                    _number = value;
                    OnNonEntityPropertyChanged("Number");
                }
            }
        }

        public int SpinnerUpperLimit
        {
            get { return _spinnerUpperLimit; }
            set
            {
                if (_spinnerUpperLimit != value)
                {
                    _spinnerUpperLimit = value;
                    OnPropertyChanged("SpinnerUpperLimit");
                }
            }
        }

        public GoToMode Mode => _goToMode;

        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Created on first use and reused for the dialog's lifetime.
                    _okCommand = new OKCmd(this);
                }
                return _okCommand;
            }
        }

        //This can fire on close from the OK, so it's an override of base that is overriden again in the views
        public override bool CanClose(bool closeResult)
        {
            // Closing is allowed for either result.
            return true;
        }

        internal class OKCmd : BaseCommand<GoToViewModel>
        {
            public OKCmd(GoToViewModel viewModel) : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Only a lower bound is checked here: Number 0 or -2 shows the warning and keeps
                // the dialog open, while Number 5 closes it whatever the spinner limit is.
                if (ViewModel.Number <= 0)
                {
                    MessageBox.Show(ReportingResourceHelper.GetResourceString("GoToWindow_CouldNotDetermine"), ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Closing with true signals acceptance; the chosen number stays in Number for the
                // caller.
                ViewModel.Close(true);
            }
        }

        public enum GoToMode
        {
            ViewerPage,
            ViewerScheme,
            ComposerPage
        }
    }
}
