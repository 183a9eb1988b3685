/*
 * Holds the error message for a failed page render and an OK command that closes the view model
 * with a true result.
 */
using LormeNix.Infrastructure.Core;
using LormeNix.Reporting.ViewModel.Commands;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class PageRenderingErrorViewModel : BaseViewModel
    {
        private ICommand _okCommand;
        private string _errorMessage;

        public PageRenderingErrorViewModel(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// The command is created on first read and then reused.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new OKCmd(this);
                }

                return _okCommand;
            }
        }

        /// <summary>
        /// Closing is never refused, whatever the result.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        internal class OKCmd : BaseCommand<PageRenderingErrorViewModel>
        {
            public OKCmd(PageRenderingErrorViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// The parameter is ignored.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
        }
    }
}
