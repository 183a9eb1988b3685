using System.Collections.Generic;
using System.Windows;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The invalid facility view model.
    /// </summary>
    public class InvalidFacilityViewModel : EmptyViewModel
    {
        #region Members

        /// <summary>
        /// The window title.
        /// </summary>
        private string _windowTitle;

        /// <summary>
        /// The first message.
        /// </summary>
        private string _firstMessage;

        /// <summary>
        /// The second message.
        /// </summary>
        private string _secondMessage;

        /// <summary>
        /// The third message.
        /// </summary>
        private string _thirdMessage;

        /// <summary>
        /// The first entities name.
        /// </summary>
        private List<string> _firstEntitiesName;

        /// <summary>
        /// The second entities name.
        /// </summary>
        private List<string> _secondEntitiesName;

        /// <summary>
        /// The ok command
        /// </summary>
        private DelegateCommand<object> _okCommand;

        /// <summary>
        /// The cancel command
        /// </summary>
        private DelegateCommand<object> _cancelCommand;

        /// <summary>
        /// The message box result.
        /// </summary>
        private MessageBoxResult _messageBoxResult;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFacilityViewModel" /> class.
        /// </summary>
        public InvalidFacilityViewModel()
        {
            // The commands exist from construction, so buttons bound before any text is set still
            // work.
            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
        }

        #endregion

        #region Properties        

        /// <summary>
        /// Gets or sets the window title.
        /// </summary>
        /// <value>
        /// The window title.
        /// </value>
        public string WindowTitle
        {
            // Setters raise no change notification, so the texts must be assigned before the
            // dialog is shown; later changes will not reach the view.
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
            }
        }

        /// <summary>
        /// Gets or sets the first message.
        /// </summary>
        /// <value>
        /// The first message.
        /// </value>
        public string FirstMessage
        {
            get { return _firstMessage; }
            set
            {
                _firstMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets the second message.
        /// </summary>
        /// <value>
        /// The second message.
        /// </value>
        public string SecondMessage
        {
            get { return _secondMessage; }
            set
            {
                _secondMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets the third message.
        /// </summary>
        /// <value>
        /// The third message.
        /// </value>
        public string ThirdMessage
        {
            get { return _thirdMessage; }
            set
            {
                _thirdMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets the first entities name.
        /// </summary>
        /// <value>
        /// The first entities name.
        /// </value>
        public List<string> FirstEntitiesName
        {
            // Holds the names listed under the first message; the view model never copies or
            // checks the list, so null or empty reaches the view as given.
            get { return _firstEntitiesName; }
            set
            {
                _firstEntitiesName = value;
            }
        }

        /// <summary>
        /// Gets or sets the second entities name.
        /// </summary>
        /// <value>
        /// The second entities name.
        /// </value>
        public List<string> SecondEntitiesName
        {
            // Holds the names listed under the second message; an empty list still shows its
            // heading.
            get { return _secondEntitiesName; }
            set
            {
                _secondEntitiesName = value;
            }
        }

        /// <summary>
        /// Gets or sets the ok command.
        /// </summary>
        /// <value>
        /// The ok command.
        /// </value>
        public DelegateCommand<object> OkCommand
        {
            get { return _okCommand; }
            set
            {
                _okCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public DelegateCommand<object> CancelCommand
        {
            get { return _cancelCommand; }
            set
            {
                _cancelCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the message result.
        /// </summary>
        /// <value>
        /// The message result.
        /// </value>
        public MessageBoxResult MessageResult
        {
            // Stays at the default MessageBoxResult value until OK or Cancel runs, so a window
            // closed by other means reports neither OK nor Cancel.
            get
            {
                return _messageBoxResult;
            }

            set
            {
                _messageBoxResult = value;
            }
        }

        #endregion

        #region Methods       

        /// <summary>
        /// Handles the ok command event
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnOK(object parameter)
        {
            // The result is set before the close request so that code reacting to the close
            // already sees OK.
            _messageBoxResult = MessageBoxResult.OK;
            OnRequestClose();
        }

        /// <summary>
        /// Handles the cancel command event
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void OnCancel(object parameter)
        {
            // Cancel is recorded first for the same reason, so the caller can tell a refusal from
            // a confirmation.
            _messageBoxResult = MessageBoxResult.Cancel;
            OnRequestClose();
        }
        #endregion
    }
}
