/*
 * A topmost alert window that shows a feature detail, a general message, an optional action
 * message and checkbox text taken from resources. It records in Result which of its two buttons
 * closed it. When the feature detail equals the reporting sync error resource, the buttons read
 * Yes and No instead. The public properties are plain fields whose setters skip equal values and
 * raise no change notification.
 */
using System.Windows;
using LormeNix.Fusion.Resources;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using RResource = LormeNix.Common.Resources.Resource;
using ControlResult = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;

namespace LormeNix.Management.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for OkDisableAlertDialog.xaml
    /// </summary>
    public partial class OkDisableAlertDialog : Window
    {
        //Private members
        private string _checkBoxMessage;
        private string _featureDetail;
        /// <summary>
        /// Both button handlers write this field directly, bypassing the private Result setter.
        /// </summary>
        private ResultValue _result;
        private string _generalMessage;
        private string _actionMessage;
        private bool _isAlertDisabled;
        private bool _isCancelable;

        //Constructor
        public OkDisableAlertDialog(string featureDetail, string generalMessage, string actionMessage = null, bool isCancelable = false)
        {
            // Must run before the constructor touches _okButton and _cancelButton below.
            InitializeComponent();

            //Initialize message content variables
            _checkBoxMessage = Resource.DisableAlertDialog_CheckboxMessage;
            _featureDetail = featureDetail;
            _generalMessage = generalMessage;
            _actionMessage = actionMessage;
            _isAlertDisabled = false;
            _isCancelable = isCancelable;

            //Init Buttons for proper names
            if (featureDetail == RResource.ReportingSync_Error)
            {
                // The match is an exact string comparison with the reporting sync error resource.
                // Any other feature detail keeps the labels defined in the markup.
                _okButton.Content = LormeNix.ProjectManagement.Resources.Resource.Yes;
                _cancelButton.Content = LormeNix.ProjectManagement.Resources.Resource.No;
            }

            //Initializes Properties
            Topmost = true;
            // Result stays None if the window is closed any way other than the two buttons.
            Result = ControlResult.None;
            Title = Resource.Application_Title;
        }

        //Public Properties

        #region Public Properties
        public string CheckBoxContent
        {
            get
            {
                return _checkBoxMessage;
            }
            set
            {
                // The comparison only avoids a redundant assignment. No change event is raised
                // here or in the other setters.
                if (value != _checkBoxMessage)
                {
                    _checkBoxMessage = value;
                }
            }
        }
        public string FeatureName
        {
            get
            {
                return _featureDetail;
            }
            set
            {
                if (value != _featureDetail)
                {
                    _featureDetail = value;
                }
            }
        }
        public string GeneralMessage
        {
            get
            {
                return _generalMessage;
            }
            set
            {
                if (value != _generalMessage)
                {
                    _generalMessage = value;
                }
            }
        }
        public string ActionMessage
        {
            get
            {
                return _actionMessage;
            }
            set
            {
                if (value != _actionMessage)
                {
                    _actionMessage = value;
                }
            }
        }
        /// <summary>
        /// Starts false in the constructor, and only this setter changes it.
        /// </summary>
        public bool IsAlertDisabled
        {
            get { return _isAlertDisabled; }
            set
            {
                if (value != _isAlertDisabled)
                {
                    _isAlertDisabled = value;
                }
            }
        }
        /// <summary>
        /// Only the constructor goes through this private setter.
        /// </summary>
        public ResultValue Result
        {
            get { return _result; }
            private set
            {
                if (value != _result)
                {
                    _result = value;
                }
            }
        }
        public bool IsCancelable
        {
            get { return _isCancelable; }
            set
            {
                if (value != _isCancelable)
                {
                    _isCancelable = value;
                }
            }
        }
        #endregion

        //Private Methods
        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window after setting the result lets the caller read Result once the
            // window is gone.
            _result = ControlResult.Cancel;
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            _result = ControlResult.OK;
            Close();
        }

        /// <summary>
        /// An alert that its feature detail says all of (the reporting sync error's question), with
        /// no general or action message.
        /// </summary>
        public OkDisableAlertDialog(string featureDetail)
            : this(featureDetail, null)
        {
        }
    }
}
