/*
 * View model for a window that serves both as a splash screen and as a logon form, depending on
 * IsSplashScreen. When ILogonUI.ShowLogonDialog switches to logon mode, ShowView pushes a nested
 * dispatcher frame and blocks until OnLogin succeeds or OnClose runs; both end that frame through
 * RevertToSplashScreen. OnLogin copies the entered credentials into a LogonContext and raises
 * LogonUser, then LogonUserAttempted. Handlers of LogonUser report the outcome through
 * UserLogsOnSuccessfully. Derived flags such as IsPasswordNeeded and RequiresUserTerms are
 * re-announced through property-change notifications whenever the values they read change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.UI.Dialogs;
using LormeNix.Infrastructure.UI.ViewModel;
using LormeNix.Infrastructure.UI.WPF;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Prism.Commands;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.Helpers;

namespace LormeNix.Infrastructure.LogonComponent.UI
{
    /// <summary>
    /// ViewModel for <see cref="Infrastructure.LogonComponent.UI.LogonWindow"/>
    /// </summary>
    public class LogonWindowViewModel : SplashScreenViewModel, ILogonUI, IResetPasswordUI
    {
        #region Fields

        private DelegateCommand _logonCommand;
        private DelegateCommand _cancelCommand;
        private string _userName = string.Empty;

        /// <summary>
        /// Nested frame that keeps ShowView blocked while the logon form is open. It is non-null
        /// only during that time and is cleared by RevertToSplashScreen.
        /// </summary>
        private DispatcherFrame _frame = null;
        private string _userTermsAndConditions;

        private bool _isSplashScreen;
        private bool _requiresUserTerms;
        private bool _isUserTermsAccepted;

        private SecureString _password;
        /// <summary>
        /// When true, the constructor skips the saved last login name, and
        /// ConfigureLoginScreenPortion skips reading security settings.
        /// </summary>
        private readonly bool _isLightWeight;
        private LogonContext _logonContext;

        #endregion

        #region Constructors
        public static LogonWindowViewModel Create<T>(bool isSplashScreen) where T : ISplashScreenWindow, new()
        {
            return Create<T>(isSplashScreen, null, null, false);
        }

        public static LogonWindowViewModel Create<T>(
            bool isSplashScreen = false, 
            int? yearOfFirstPublication = null, 
            int? yearOfLastRevision = null,
            bool isLightWeight = false) where T : ISplashScreenWindow, new()
        {
            return new LogonWindowViewModel(typeof(T), isSplashScreen, yearOfFirstPublication, yearOfLastRevision, isLightWeight);
        }

        /// <summary>
        /// In splash mode, reading the screen configuration is deferred until the IsSplashScreen
        /// setter switches to logon mode.
        /// </summary>
        protected LogonWindowViewModel(Type viewType, bool isSplashScreen, int? yearOfFirstPublication, int? yearOfLastRevision, bool isLightWeight)
            : base(viewType, yearOfFirstPublication, yearOfLastRevision)
        {
            _logonCommand = new DelegateCommand(OnLogin);
            _cancelCommand = new DelegateCommand(OnClose);
            _isSplashScreen = isSplashScreen;
            _isLightWeight = isLightWeight;

            if (_isLightWeight == false)
            {
                // Prefills the user name with the last login name, if one is stored in the user
                // settings.
                if (LocalApplicationConfiguration.Instance.UserSettings.ContainsKey(LocalApplicationConfiguration.LastLoginNameKey))
                {
                    UserName = LocalApplicationConfiguration.Instance.UserSettings[LocalApplicationConfiguration.LastLoginNameKey];
                }
            }

            if (!isSplashScreen)
            {
                ConfigureLoginScreenPortion();
            }
        }
        #endregion

        #region Methods
        protected virtual void OnLogin()
        {
            // Reuses the assigned LogonContext, so its ForceCredentials and authentication
            // settings apply, and writes the entered credentials into that same object. A new
            // context is created only when none has been assigned.
            LogonContext logonContext = _logonContext ?? new LogonContext();
            logonContext.UserName = this.UserName;
            logonContext.Password = this.Password;

            // This check returns before the wait cursor is set, so the cursor is not changed on
            // this path.
            if (logonContext.ForceCredentials && (string.IsNullOrEmpty(logonContext.UserName) == true))
            {
                // If login screen configuration is ForceCredentials but user did not enter user name then show error.
                MessageBoxEx.ShowErrorMessage(Resource.Login_InvalidUserNamePassword, this.View as Window);

                return;
            }

            // The previous cursor is restored only when the logon fails, so the user can try again
            // with a normal cursor.
            Cursor currentCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;

            LogonUserEventArgs args = new LogonUserEventArgs(logonContext);

            // LogonUser handlers decide the outcome. LogonUserAttempted follows, and the window
            // uses it to clear the password box after a failure.
            OnLogonUser(args);

            if (args.UserLogsOnSuccessfully)
            {
                // Ends the nested frame, which lets the blocked ShowView call return.
                RevertToSplashScreen();
            }
            else
            {
                Mouse.OverrideCursor = currentCursor;
            }
        }        
        
        protected void OnClose()
        {
            RevertToSplashScreen();
        }

        public void RevertToSplashScreen()
        {
            // Switching to splash mode first re-announces the logo, terms and password flags.
            // Clearing the frame afterwards makes repeated calls harmless.
            IsSplashScreen = true;

            if (_frame != null)
            {
                // PushFrame returns once the dispatcher finishes its current work and sees
                // Continue set to false.
                _frame.Continue = false;
                _frame = null;
            }
        }

        public override void ShowView()
        {
            base.ShowView();

            // Pushes a frame only in logon mode and only when none is active. The call blocks here
            // while the dispatcher keeps processing UI messages.
            if (!IsSplashScreen && _frame == null)
            {
                _frame = new DispatcherFrame();
                Dispatcher.PushFrame(_frame);
            }
        }
        #endregion

        #region Events
        public event LogonUserEventHandler LogonUser;

        public event LogonUserEventHandler LogonUserAttempted;

        protected virtual void OnLogonUser(LogonUserEventArgs e)
        {
            LogonUserEventHandler handler = LogonUser;

            if (handler != null)
            {
                handler(this, e);
            }

            // LogonUserAttempted is raised after LogonUser even when LogonUser has no subscribers.
            OnLogonUserAttempted(e);
        }

        protected virtual void OnLogonUserAttempted(LogonUserEventArgs e)
        {
            LogonUserEventHandler handler = LogonUserAttempted;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// This method is used to configure how the login screen will be displayed. 
        /// Configurations can be Regular, TermsOfUseAU, TermsOfUseNZ.
        /// The configuration information is retrieved via the PasswordRequestParameter1 and
        /// PasswordRequestParameter2 properties of the SecuritySettings instance. 
        /// </summary>
        private void ConfigureLoginScreenPortion()
        {
            if (_isLightWeight)
            {
                return;
            }

            SecuritySettings securitySettings = SecuritySettingsManagerBC.GetSecuritySettingsForSystem();

            // Regular clears the terms text, which turns RequiresUserTerms off. TermsOfUse hides
            // the legal disclaimer and picks the terms text by region. Unknown values throw
            // NotSupportedException, which propagates out of the constructor or the IsSplashScreen
            // setter.
            switch ((PasswordScreenFormat) securitySettings.PasswordRequestParameter1)
            {
                case PasswordScreenFormat.Regular:
                    UserTermsAndConditions = null;
                    break;
                case PasswordScreenFormat.TermsOfUse:
                    LegalDisclaimer = null;

                    switch ((PasswordScreenRegion) securitySettings.PasswordRequestParameter2)
                    {
                        case PasswordScreenRegion.Australia:
                            UserTermsAndConditions = Resource.UserTermsAndConditionsAU;
                            break;
                        case PasswordScreenRegion.NewZealand:
                            UserTermsAndConditions = Resource.UserTermsAndConditionsNZ;
                            break;
                        default:
                            throw new NotSupportedException("Invalid logon screen user terms type " + securitySettings.PasswordRequestParameter2 + " specified.");
                    }
                    break;
                default:
                    throw new NotSupportedException("Invalid logon screen type " + securitySettings.PasswordRequestParameter1 + " specified.");
            }
        }
        #endregion

        #region ILogonUI Members
        /// <summary>
        /// Shows the logon dialog.
        /// </summary>
        void ILogonUI.ShowLogonDialog()
        {
            // IsSplashScreen must become false before ShowView runs; otherwise ShowView would not
            // push the blocking frame. Changing it also reloads the screen configuration.
            IsSplashScreen = false;
            ShowView();
        }

        #endregion

        #region Properties
        public string UserName
        {
            get { return _userName; }
            // A null value is stored as an empty string, so UserName is never null.
            set { SetObject(ref _userName, value ?? string.Empty); }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public SecureString Password
        {
            get { return _password; }
            set { SetObject(ref _password, value); }
        }

        public LogonContext LogonContext
        {
            get { return _logonContext; }
            set
            {
                // Moves the PropertyChanged subscription from the old context to the new one, so
                // IsPasswordNeeded keeps tracking later changes to whichever context is current.
                if (_logonContext != value)
                {
                    if (_logonContext != null)
                    {
                        _logonContext.PropertyChanged -= OnLogonContextPropertyChanged;
                    }

                    _logonContext = value;

                    if (_logonContext != null)
                    {
                        _logonContext.PropertyChanged += OnLogonContextPropertyChanged;
                    }

                    OnPropertyChanged(() => LogonContext);
                    OnPropertyChanged(() => IsPasswordNeeded);

                }
            }
        }

        public override bool IsSplashScreen
        {
            get { return _isSplashScreen; }
            protected set
            {
                // Set returns true only when the value actually changes, so the side effects below
                // run only on a real switch. Each switch to logon mode reads the security settings
                // again.
                if(Set(ref _isSplashScreen, value))
                {
                    if (!_isSplashScreen)
                    {
                        ConfigureLoginScreenPortion();
                    }

                    SetTopmost(TryToMakeTopmost);
                    OnPropertyChanged(() => RequiresUserTerms);
                    OnPropertyChanged(() => ProductLogo);
                    OnPropertyChanged(() => IsPasswordNeeded);
                }
            }
        }

        public bool IsPasswordNeeded
        {
            get
            {
                // The && binds tighter than the ||. With no context, a password is needed.
                // UnsecuredMode gives false. Windows authentication gives false, unless
                // ForceCredentials is also set, which gives true.
                return _logonContext == null ||
                       _logonContext.UnsecuredMode == false &&  (_logonContext.UseWindowsAuthentication == false || _logonContext.ForceCredentials);
            }
        }
        public bool IsUserTermsAccepted
        {
            // When no terms are required, the terms count as accepted. The check reads the field
            // directly, so it ignores splash mode.
            get { return _isUserTermsAccepted || !_requiresUserTerms; }
            set { Set(ref _isUserTermsAccepted, value); }
        }

        public string UserTermsAndConditions
        {
            get { return _userTermsAndConditions; }
            // A non-empty text turns RequiresUserTerms on; null or empty turns it off.
            set { if( Set(ref _userTermsAndConditions, value)) RequiresUserTerms = !string.IsNullOrEmpty(_userTermsAndConditions);  }
        }

        public override bool RequiresUserTerms
        {
            // Terms are reported as not required while in splash mode, even when they are
            // configured.
            get { return _requiresUserTerms && !this.IsSplashScreen; }
            // IsUserTermsAccepted reads this field, so its change is announced too.
            protected set { if(Set(ref _requiresUserTerms, value)) OnPropertyChanged(() => IsUserTermsAccepted); }
        }

        public override Image ProductLogo
        {
            // The logon form always shows the default resource logo. A logo assigned through the
            // setter therefore appears only in splash mode.
            get { return IsSplashScreen ? base.ProductLogo : Resource.SplashScreen_LormeNixDefault; }
            set { base.ProductLogo = value; }
        }
        public ICommand LogonCommand { get { return _logonCommand; } }

        public ICommand CancelCommand { get { return _cancelCommand; } }
        #endregion

        #region Other Events

        private void OnLogonContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(() => IsPasswordNeeded);
        }
        #endregion

        /// <summary>
        /// Shows a modal password-change window. A dialog result of null counts as false, and
        /// newPassword stays null unless the result is true.
        /// </summary>
        public bool ShowResetPasswordDialog(out SecureString newPassword)
        {
            newPassword = null;

            Window window = new ChangePasswordWindow();

            // A reference to this view model is kept so NewPasswordSecure can be read after the
            // window closes.
            var changePasswordWindowViewModel = new ChangePasswordWindowViewModel(window);

            bool result = window.ShowDialog().GetValueOrDefault();

            if (result)
            {
                newPassword = changePasswordWindowViewModel.NewPasswordSecure;
            }

            return result;
        }
    }
}
