/*
 * Holds editable SMTP server settings for a settings control, plus sender and recipient values
 * used only for a test email. While their switches are off, the getters hide the port and the
 * credentials, returning 0 or null. The stored values survive, so turning a switch back on
 * restores them, and equality and CopyFrom both read through these getters. EncryptedPassword is a
 * Base64 view of Password. TrySendingEmail runs in two modes: from the test command it checks
 * settings, shows a dialog and reports by message box, while an implicit call needs a failure
 * handler and returns the outcome silently.
 */
using Prism.Commands;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Email;
using LormeNix.Foundation.Utilities.Security;
using LormeNix.Foundation.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// Wrapper for SmtpClientConfig, to provide a ViewModel for use with SMTPSettingsUserControl.
    /// </summary>
    public sealed class SMTPSettingsViewModel : ObservableObject, IEquatable<SMTPSettingsViewModel>
    {
        /// <summary>
        /// The selectors read the public getters, so a hidden port counts as 0 and hidden
        /// credentials as null; the three test email fields take no part in equality or hashing.
        /// </summary>
        private static readonly EqualityBuilder<SMTPSettingsViewModel> _comparer = new EqualityBuilder<SMTPSettingsViewModel>()
            .With(p => p.ServerAddress).With(p => p.UseSpecificPort).With(p => p.ServerPort).With(p => p.UseSSLConnection)
            .With(p => p.UseAuthentication).With(p => p.UserName).With(p => p.Password);

        #region Member Variables

        string _serverAddress = string.Empty;
        bool _useSpecificPort;
        int _serverPort;
        bool _useSSLConnection;
        bool _useAuthentication;
        string _userName = string.Empty;
        string _password = string.Empty;

        /// <summary>
        /// Used only to fill the test email and never copied into SmtpClientConfig.
        /// </summary>
        string _testFromEmailAddress = string.Empty;
        string _testFromEmailDisplayName = string.Empty;
        string _testToEmailAddress = string.Empty;

        readonly ICommand _testConnectionCommand;

        #endregion

        public string ServerAddress
        {
            get => _serverAddress;
            // Null becomes empty and surrounding whitespace is removed, so this getter never
            // returns null.
            set => Set(ref _serverAddress, value?.Trim() ?? string.Empty);
        }

        public bool UseSpecificPort
        {
            get => _useSpecificPort;
            set
            {
                // ServerPort's visible value depends on this flag, so bound views are told to
                // re-read it, but only when the flag actually changes.
                if (Set(ref _useSpecificPort, value))
                    OnPropertyChanged(nameof(ServerPort));
            }
        }

        public int ServerPort
        {
            // The stored port is kept while the flag is off; e.g. set 587 and turn the flag off,
            // this reads 0, then turn it on again and it reads 587.
            get => _useSpecificPort ? _serverPort : 0;
            set => Set(ref _serverPort, value);
        }

        public bool UseSSLConnection
        {
            get => _useSSLConnection;
            set => Set(ref _useSSLConnection, value);
        }

        public bool UseAuthentication
        {
            get => _useAuthentication;
            set
            {
                // Both credential getters depend on this flag, so both are re-announced when it
                // changes.
                if (Set(ref _useAuthentication, value))
                {
                    OnPropertyChanged(nameof(UserName));
                    OnPropertyChanged(nameof(Password));
                }
            }
        }

        public string UserName
        {
            // Reads null while authentication is off, even though the setter stores empty rather
            // than null.
            get => !_useAuthentication ? null : _userName;
            set => Set(ref _userName, value?.Trim() ?? string.Empty);
        }

        public string Password
        {
            get => !_useAuthentication ? null : _password;
            set
            {
                // Not trimmed, so whitespace stays part of the password; a real change also
                // re-announces EncryptedPassword.
                if (Set(ref _password, value ?? string.Empty))
                    OnPropertyChanged(nameof(EncryptedPassword));
            }
        }

        public string EncryptedPassword
        {
            get
            {
                // Goes through Password, so this is null when authentication is off or the
                // password is empty.
                var password = Password;
                return !string.IsNullOrEmpty(password) ? Convert.ToBase64String(StringEncryptor.Instance.Encrypt(password)) : null;
            }

            set
            {
                // Null or empty input clears the password, stored as empty; any other text must be
                // valid Base64 or FromBase64String throws FormatException.
                Password = string.IsNullOrEmpty(value) ? null : StringEncryptor.Instance.Decrypt(Convert.FromBase64String(value));
            }
        }

        public string TestFromEmailAddress
        {
            get => _testFromEmailAddress;
            set => Set(ref _testFromEmailAddress, value?.Trim() ?? string.Empty);
        }

        public string TestFromEmailDisplayName
        {
            get => _testFromEmailDisplayName;
            // The display name is kept untrimmed, unlike the two addresses.
            set => Set(ref _testFromEmailDisplayName, value ?? string.Empty);
        }

        public string TestToEmailAddress
        {
            get => _testToEmailAddress;
            set => Set(ref _testToEmailAddress, value?.Trim() ?? string.Empty);
        }

        public ICommand TestConnectionCommand => _testConnectionCommand;

        public SMTPSettingsViewModel()
        {
            // No CanExecute predicate is given, so the command stays enabled; all checks happen
            // inside TrySendingEmail.
            _testConnectionCommand = new DelegateCommand(OnTestConnection);
        }

        /// <summary>
        /// Copies the values of configuration object into the property.
        /// </summary>
        /// <param name="copy">The configuration object to copy from.</param>
        public void CopyFrom(SMTPSettingsViewModel copy)
        {
            if (copy is null)
                throw new ArgumentNullException(nameof(copy));

            // Values come through copy's getters, e.g. if copy has UseSpecificPort false,
            // copy.ServerPort reads 0 and 0 replaces this instance's stored port; with
            // authentication off the credential getters read null, which the setters store as
            // empty.
            ServerAddress = copy.ServerAddress;
            UseSpecificPort = copy.UseSpecificPort;
            ServerPort = copy.ServerPort;
            UseSSLConnection = copy.UseSSLConnection;
            UseAuthentication = copy.UseAuthentication;
            UserName = copy.UserName;
            Password = copy.Password;

            TestFromEmailAddress = copy.TestFromEmailAddress;
            TestFromEmailDisplayName = copy.TestFromEmailDisplayName;
            TestToEmailAddress = copy.TestToEmailAddress;
        }

        /// <summary>
        /// Validates the settings.
        /// </summary>
        /// <returns>
        /// Returns an enumeration of BrokenRule instances describing each validation error,
        /// returning an empty enumeration if the object is valid.
        /// </returns>
        public IEnumerable<BrokenRule> Validate()
        {
            var rules = new List<BrokenRule>();
            // The port is checked only when a specific port is in use; e.g. 0 or 70000 yields one
            // rule and 25 yields none. The server address is not checked here.
            if (_useSpecificPort)
            {
                if (_serverPort < 1 || _serverPort > 65535)
                {
                    var rule = new BrokenRule(
                        string.Format(Properties.Resources.InvalidEmailServerPort, (ushort)1, (ushort)65535), null, null)
                    {
                        IsMessage = true
                    };
                    rules.Add(rule);
                }
            }

            return rules;
        }

        public bool Equals(SMTPSettingsViewModel other) => _comparer.Equals(this, other);
        public override bool Equals(object obj) => Equals(obj as SMTPSettingsViewModel);
        public override int GetHashCode() => _comparer.GetHashCode(this, 0);

        void OnTestConnection()
        {
            TrySendingEmail(true, null);
        }

        /// <summary>
        /// Attempts to send a test email to verify SMTP settings.
        /// </summary>
        /// <param name="isTestButtonClicked">True if the user explicitly clicked a test email button; otherwise False, if a test email is being sent implicitly.</param>
        /// <param name="failureHandler">
        /// Callback for handling an exception that occurs during attempted email send, passing in the email send exception and returning a Boolean
        /// indicating whether to proceed with email operation. This parameter may only be null if isTestButtonClicked is True.
        /// </param>
        /// <returns>True if an email was sent successfully; otherwise False.</returns>
        public bool TrySendingEmail(bool isTestButtonClicked, HandleEmailSendFailure failureHandler)
        {
            // Names the first missing test field, in the order from address, display name, to
            // address; it only matters for implicit calls, since a button click lets the dialog
            // collect these values.
            string propName = null;
            if (string.IsNullOrWhiteSpace(_testFromEmailAddress))
                propName = nameof(TestFromEmailAddress);

            else if (string.IsNullOrWhiteSpace(_testFromEmailDisplayName))
                propName = nameof(TestFromEmailDisplayName);

            else if (string.IsNullOrWhiteSpace(_testToEmailAddress))
                propName = nameof(TestToEmailAddress);

            if (!isTestButtonClicked)
            {
                // Implicit calls need a handler because a send failure is passed to it instead of
                // being shown.
                if (failureHandler is null)
                    throw new ArgumentNullException(nameof(failureHandler));

                if (propName != null)
                    throw new InvalidOperationException($"{propName} value must be provided");
            }

            // Null means keep going; once a step sets true or false, later steps are skipped and
            // that value is returned.
            bool? result = null;
            if (isTestButtonClicked)
            {
                // Button mode reports problems to the user and returns false; an implicit call
                // with no server address instead returns true without sending, and an implicit
                // call never runs Validate.
                if (string.IsNullOrWhiteSpace(_serverAddress))
                {
                    MessageBoxEx.ShowErrorMessage(Properties.Resources.EmptySmtpServerAddress);
                    result = false;
                }
                else
                {
                    var brokenRules = Validate();
                    if (brokenRules.Any())
                    {
                        MessageBoxEx.ShowErrorMessages(string.Empty, brokenRules);
                        result = false;
                    }
                }
            }

            // Not ready to send test email because server address is missing.
            else if (string.IsNullOrWhiteSpace(_serverAddress))
                result = true;

            // Copied into locals, so dialog edits affect only this send and never change the view
            // model's test properties.
            var emailAddress = _testFromEmailAddress;
            var displayName = _testFromEmailDisplayName;
            var toAddress = _testToEmailAddress;

            if (!result.HasValue)
            {
                if (isTestButtonClicked)
                {
                    var dialog = new TestEmailDialog();
                    var vm = dialog.ViewModel;
                    vm.SenderName = displayName;
                    vm.SenderAddress = emailAddress;
                    vm.RecipientAddress = toAddress;
                    // Cancelling or closing the dialog, which gives a false or null result, ends
                    // the test with false.
                    if (!dialog.ShowDialog().GetValueOrDefault())
                        result = false;

                    else
                    {
                        emailAddress = vm.SenderAddress;
                        displayName = vm.SenderName;
                        toAddress = vm.RecipientAddress;
                    }
                }
            }

            if (!result.HasValue)
            {
                // Built from the private fields; the port is assigned only when a specific port is
                // chosen and the credentials only when authentication is on, otherwise those
                // properties stay unassigned.
                var smtpConfig = new SmtpClientConfig
                {
                    ServerName = _serverAddress,
                    IsUseSSL = _useSSLConnection,
                    IsAuthenticationRequired = _useAuthentication
                };
                if (_useSpecificPort)
                    smtpConfig.ServerPortNumber = _serverPort;
                if (_useAuthentication)
                {
                    smtpConfig.UserName = _userName;
                    smtpConfig.Password = _password;
                }

                // Any exception from the send is captured so the cursor can be restored and the
                // outcome reported or handed to the failure handler.
                Exception testException = null;
                try
                {
                    if (isTestButtonClicked)
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    var content = Properties.Resources.TestEmailContent;
                    EmailHelper.Send(
                        false, emailAddress, displayName, toAddress.ToEnumerable(), content, content, smtpConfig, null, null);
                }
                catch (Exception ex)
                {
                    testException = ex;
                }
                finally
                {
                    // Runs even when Send throws, so the wait cursor never stays on after a button
                    // test.
                    if (isTestButtonClicked)
                        System.Windows.Input.Mouse.OverrideCursor = null;
                }

                // Button mode shows the outcome and returns whether the send succeeded; implicit
                // mode returns true on success, otherwise whatever the handler returns, so the
                // handler can let the caller proceed despite the failure.
                if (isTestButtonClicked)
                {
                    var passed = testException is null;
                    result = passed;

                    if (!passed)
                        MessageBoxEx.ShowErrorMessage(string.Format(Properties.Resources.TestEmailSendFailed, testException.Message));

                    else
                        MessageBoxEx.ShowInformationMessage(Properties.Resources.TestEmailSendPassed);
                }

                else
                    result = testException is null || failureHandler(testException);
            }

            // Every path sets result before this point, so the default of false is not reached in
            // practice.
            return result.GetValueOrDefault();
        }

        /// <summary>
        /// Receives the exception from a failed implicit send; its return value becomes
        /// TrySendingEmail's result.
        /// </summary>
        public delegate bool HandleEmailSendFailure(Exception ex);
    }
}
