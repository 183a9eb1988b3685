/*
 * Backs a view that shows a secured flag and a warning icon, and calls Close with true when its
 * confirm command runs.
 */
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using System.Drawing;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.ViewModel.Designer
{
    internal class ChangeReportSecurityViewModel : BaseViewModel
    {
        private bool _isSecured;
        private ImageSource _warningImage;

        /// <summary>
        /// The setter raises IsSecured change notification only when the value actually differs.
        /// </summary>
        public bool IsSecured
        {
            get
            {
                return _isSecured;
            }
            set
            {
                if (_isSecured != value)
                {
                    _isSecured = value;
                    OnPropertyChanged("IsSecured");
                }
            }
        }

        /// <summary>
        /// The icon is built from the system warning icon on the first read and reused on every
        /// later read.
        /// </summary>
        public ImageSource WarningImage
        {
            get
            {
                if( _warningImage == null )
                {
                    _warningImage = WindowHelper.CreateImageFromGdiPlusIcon(SystemIcons.Warning);
                }
                return _warningImage;
            }
        }

        public ICommand ConfirmActionCommand
        {
            get;
            private set;
        }

        public ChangeReportSecurityViewModel(bool isSecured)
        {
            _isSecured = isSecured;

            ConfirmActionCommand = new DelegateCommand(OnConfirmAction);
        }

        /// <summary>
        /// Every close request is allowed, whatever result is passed.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        /// <summary>
        /// Ignores the command parameter and closes with a true result.
        /// </summary>
        private void OnConfirmAction(object parameter)
        {
            Close(true);
        }
    }
}
