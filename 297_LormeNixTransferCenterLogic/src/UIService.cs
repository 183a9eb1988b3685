using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Threading;
using LormeNix.TransferCenter.Logic.UI;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Properties;
using ResultValue = LormeNix.Foundation.UI.Controls.MessageBoxEx.ResultValue;

namespace LormeNix.TransferCenter.Logic
{
    /// <summary>
    /// Central place for the plugin's modal windows and message boxes, so every dialog gets the
    /// same owner resolution and title.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class UIService : IUIService
    {
        /// <summary>
        /// Opens a modal Edit Scheme window
        /// </summary>
        /// <param name="owner">target window</param>
        /// <param name="scheme">target scheme</param>
        /// <param name="schemeFactors">The scheme qualifiers.</param>
        public bool ShowEditSchemeDialog(Window owner, Scheme scheme, SchemeFactors schemeFactors, SchemeEditMode editMode)
        {
            // The view model gets the window itself so it can close it and set its dialog result;
            // this method only reads that result afterwards.
            EditSchemeWindow window = new EditSchemeWindow();
            EditSchemeWindowViewModel viewModel = new EditSchemeWindowViewModel(window, this, scheme, schemeFactors, editMode);
            window.ViewModel = viewModel;
            // The owner must be set before ShowDialog; WPF does not allow setting Owner on a
            // window once it is shown as a dialog.
            SetOwnerWindow(window, owner);
            bool? result = window.ShowDialog();
            // A null result, from closing without a dialog result, counts as not confirmed, the
            // same as false.
            return result == true;
        }

        /// <summary>
        /// Opens a modal AutoSeal window
        /// </summary>
        /// <param name="owner">window that should own this window</param>
        /// <param name="autoSealInformation">Auto Seal Information</param>
        public bool ShowAutoSealDialog(Window owner, AutoSealInfo autoSealInformation)
        {
            AutoSealWindow window = new AutoSealWindow();
            AutoSealWindowViewModel viewModel = new AutoSealWindowViewModel(window, this, autoSealInformation);
            window.ViewModel = viewModel;
            SetOwnerWindow(window, owner);
            bool? result = window.ShowDialog();
            return result == true;
        }

        /// <summary>
        /// Shows the edit user dialog.
        /// </summary>
        /// <param name="owner">window that should own this window</param>
        /// <param name="schemeFactors">Scheme factor list.</param>
        /// <param name="userOptions">User options.</param>
        /// <param name="companies">Available checker companies.</param>
        public bool ShowEditUserDialog(Window owner, SchemeFactors schemeFactors, AdminUserOptionsDisplayItem userOptions, List<IdStringValuePair> companies)
        {
            EditUserWindow window = new EditUserWindow();
            // Unlike the other edit windows, this view model is not given the window, so the
            // window is left to close itself.
            EditUserWindowViewModel viewModel = new EditUserWindowViewModel(this, schemeFactors, userOptions, companies);
            window.ViewModel = viewModel;
            SetOwnerWindow(window, owner);
            bool? result = window.ShowDialog();
            return result == true;
        }

        /// <summary>
        /// Opens a MessageBox Warning with customized information.
        /// </summary>
        /// <param name="owner">window that should own this window</param>
        /// <param name="message">Message to be displayed</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        /// <returns>MessageBoxExButton</returns>
        public ResultValue ShowWarningMessage(Window owner, string message, IntPtr? ownerHandle)
        {
            // OK is the default, so pressing Enter accepts the warning; callers must compare the
            // result against OK themselves.
            return ShowMessageBox(owner,
                 ownerHandle,
                 message,
                 Resources.TransferCenterDisplayName,
                 null,
                 MessageBoxEx.MessageBoxExButton.OK | MessageBoxEx.MessageBoxExButton.Cancel,
                 MessageBoxEx.MessageBoxExButton.OK,
                 SystemIcons.Warning);
        }

        /// <summary>
        /// Opens a MessageBoxEx with customized error information.
        /// </summary>
        /// <param name="owner">Window that should own this </param>
        /// <param name="message">Message to display</param>
        /// <param name="errors">Errors to display.</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        public void ShowErrorMessages(Window owner, string message, IEnumerable<string> errors, IntPtr? ownerHandle)
        {
            ShowMessageBox(owner,
                ownerHandle,
                message,
                Resources.TransferCenterDisplayName,
                errors,
                MessageBoxEx.MessageBoxExButton.OK,
                MessageBoxEx.MessageBoxExButton.OK,
                SystemIcons.Error);
        }

        /// <summary>
        /// Shows a standard error dialog
        /// </summary>
        /// <param name="owner">window that should own this window</param>
        /// <param name="message">Message to display</param>
        /// <param name="e">Exception to display</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        public void ShowError(Window owner, string message, Exception e, IntPtr? ownerHandle)
        {
            // The full ToString is used so the type, message and stack trace all appear as a sub
            // message. A null exception shows only the main message.
            IEnumerable<string> subMessages = e == null ? null : new[] { e.ToString() };
            ShowErrorMessages(owner, message, subMessages, ownerHandle);
        }

        /// <summary>
        /// This function returns true when button clicked is YES and return false when button clicked is NO.
        /// </summary>
        /// <param name="owner">window that should own this window</param>
        /// <param name="message">Message to be displayed</param>
        /// <param name="title">Title of the Message Dialog Box</param>
        /// <param name="buttonOption">Buttons that has to be displayed in the Dialog Box</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        /// <returns>MessageBoxExButton</returns>
        public ResultValue ShowConfirmDialog(Window owner, string message, string title, MessageBoxEx.MessageBoxExButton buttonOption, IntPtr? ownerHandle)
        {
            // No default button is set, so the caller's choice of buttons alone decides what the
            // user can pick.
            return ShowMessageBox(owner, ownerHandle, message, title, null, buttonOption, MessageBoxEx.MessageBoxExButton.None, SystemIcons.Question);
        }

        /// <summary>
        /// Show the dialog to change the users password.
        /// </summary>
        /// <param name="owner">Owner window</param>
        /// <param name="oldPassword">Return the old password if one was entered.</param>
        /// <param name="newPassword">Return the new password entered.</param>
        /// <returns>false if the user cancelled the dialog, otherwise true.</returns>
        public bool ShowChangePasswordDialog(Window owner, out string oldPassword, out string newPassword)
        {
            // The out values are cleared first, so a cancelled dialog always hands back nulls.
            oldPassword = null;
            newPassword = null;

            var window = new ChangePasswordWindow();
            SetOwnerWindow(window, owner);
            var viewModel = new ChangePasswordWindowViewModel(window)
            {
                ShowOldPassword = true
            };
            var result = window.ShowDialog();
            if (result == true)
            {
                // The passwords are read only after a true result; on cancel or close both stay
                // null.
                oldPassword = viewModel.OldPassword;
                newPassword = viewModel.NewPassword;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens a modally about dialog.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        public void ShowAboutDialog(Window owner)
        {
            // The entry assembly is used, so the version shown is the host application's, not this
            // plugin's. A missing attribute gives a null version rather than an exception.
            var assemblyInfoVersion = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>();

            var window = new AboutDialog(new AboutDialogViewModel
            {
                AppName = Resources.TransferCenterDisplayName,
                YearOfFirstPublication = 2016,
                Version = assemblyInfoVersion?.InformationalVersion
            });
            SetOwnerWindow(window, owner);
            window.ShowDialog();
        }


        #region Progress Window

        /// <summary>
        /// Runs long-running Task inside of a progress dialog window with the specified action on the thread.
        /// </summary>
        /// <typeparam name="T">The action to take on each progress update</typeparam>
        /// <param name="owner">The parent window of the Progress Window</param>
        /// <param name="args">The arguments used to initialize the view model</param>
        /// <param name="onProgressChanged">Method to call on progress updates</param>
        /// <param name="task">The task to be completed while the progress window is shown</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        public async Task RunWithProgressDialog<T>(
            Window owner,
            IProgressDialogWindowViewModelInitArgs args,
            Action<T, ProgressDialogWindowViewModel> onProgressChanged,
            Action<IProgress<T>> task,
            IntPtr? ownerHandle)
        {
            // The window is shown and progress is wired up on the calling thread, before the work
            // moves to the thread pool. Progress is created here, so its reports come back on this
            // thread.
            var progress = this.ShowProgressWindow(owner, ownerHandle, args, onProgressChanged, out var progressVM);

            // The work runs on a pool thread, so it must not touch UI objects directly and should
            // report only through the progress object.
            try
            {
                await Task.Run(() => task.Invoke(progress));
            }
            finally
            {
                // If the work throws, this close step still runs before the exception leaves here.
                EndProgressDialog(progressVM);
            }
        }

        /// <summary>
        /// Runs long-running Task inside of a progress dialog window with the specified action on the thread.
        /// </summary>
        /// <typeparam name="TArgs">The type of the args that are prepared within the task, and passed to the method on progress update.</typeparam>
        /// <typeparam name="TResult">The type of the task return value.</typeparam>
        /// <param name="owner">The parent window of the Progress Window</param>
        /// <param name="args">The arguments used to initialize the view model</param>
        /// <param name="onProgressChanged">Method to call on progress updates</param>
        /// <param name="task">The task to be completed while the progress window is shown</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        public async Task<TResult> RunWithProgressDialog<TArgs, TResult>(
            Window owner,
            IProgressDialogWindowViewModelInitArgs args,
            Action<TArgs, ProgressDialogWindowViewModel> onProgressChanged,
            Func<IProgress<TArgs>, TResult> task,
            IntPtr? ownerHandle)
        {
            var progress = this.ShowProgressWindow(owner, ownerHandle, args, onProgressChanged, out var progressVM);

            // This follows the same order as the overload above; the result is returned only after
            // the window has closed.
            TResult result;
            try
            {
                result = await Task.Run(() => task.Invoke(progress));
            }
            finally
            {
                EndProgressDialog(progressVM);
            }

            return result;
        }

        private void EndProgressDialog(ProgressDialogWindowViewModel vm)
        {
            // External progress is ended before closing, matching the start call made before the
            // window was shown.
            vm.EndExternalProgress();
            vm.View.Close();
        }

        #endregion Progress Window


        #region Private Helper Methods

        /// <summary>
        /// Main function to create MessageBoxEx window.
        /// </summary>
        /// <param name="ownerWindow">Window that should own this <see cref="MessageBoxEx"/>.</param>
        /// <param name="ownerHandle">Handle to the window that the dialog should use as its Owner window.</param>
        /// <param name="message">Message to be displayed</param>
        /// <param name="title">Title of the Message Dialog Box</param>
        /// <param name="subMessages">To display errors in the message dialog.</param>
        /// <param name="buttons">Buttons that has to be displayed in the Dialog Box</param>
        /// <param name="defaultButton">Button selected by default</param>
        /// <param name="icon">Icon to be displayed</param>
        private ResultValue ShowMessageBox(Window ownerWindow, IntPtr? ownerHandle, string message, string title, IEnumerable<string> subMessages,
            MessageBoxEx.MessageBoxExButton buttons, MessageBoxEx.MessageBoxExButton defaultButton, Icon icon)
        {
            // The sub messages are shown under the main message; null means none.
            var messageBox = new MessageBoxEx(new MessageBoxEx.Properties
            {
                MainMessage = message,
                SubMessages = subMessages,
                Buttons = buttons,
                MessageIcon = icon,
                DefaultButton = defaultButton
            })
            {
                Title = title
            };

            // The explicit handle is passed on here, so a message box can be owned by a window
            // outside WPF when no WPF owner is given.
            SetOwnerWindow(messageBox, ownerWindow, ownerHandle);
            // Result is read after ShowDialog returns, once the user has picked a button.
            messageBox.ShowDialog();
            return messageBox.Result;
        }

        private Progress<TArgs> ShowProgressWindow<TArgs>(Window owner, IntPtr? ownerHandle, IProgressDialogWindowViewModelInitArgs args, Action<TArgs, ProgressDialogWindowViewModel> onProgressChanged, out ProgressDialogWindowViewModel viewModel)
        {
            // Centring on the owner only has an effect once SetOwnerWindow below has set an owner.
            var window = new ProgressDialogWindow
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            SetOwnerWindow(window, owner, ownerHandle);

            var vm = new ProgressDialogWindowViewModel(window);
            vm.Initialize(args);

            // Progress<T> captures the synchronization context of the thread that creates it.
            // Creating it here, on the UI thread, makes ProgressChanged run on that thread, so the
            // handler may update the view model.
            var progress = new Progress<TArgs>();

            progress.ProgressChanged += (sender, e) => onProgressChanged.Invoke(e, vm);
            vm.StartExternalProgress();
            // Show, not ShowDialog, is used so the caller can go on and start the work while the
            // window stays open.
            window.Show();


            // The view model is handed back so the caller can end the progress and close the
            // window later.
            viewModel = vm;
            return progress;
        }

        #endregion Private Helper Methods


        /// <summary>
        /// Precedence is the given window, then the given handle, then the application's main
        /// window, which is used only when neither was given.
        /// </summary>
        private void SetOwnerWindow(Window window, Window ownerWindow, IntPtr? ownerHandle = default(IntPtr?))
        {
            var tempOwnerWindow = ownerWindow;
            // A null handle is treated as no handle at all.
            var tempOwnerHandle = ownerHandle ?? IntPtr.Zero;
            if (tempOwnerWindow == null && tempOwnerHandle == IntPtr.Zero && Application.Current != null)
            {
                // MainWindow is read through the dispatcher because this may run off the UI
                // thread.
                SmartDispatcher.Invoke(() => tempOwnerWindow = Application.Current.MainWindow);
                // The main window is not used when it is the dialog itself, since a window cannot
                // own itself.
                if (window == tempOwnerWindow || (tempOwnerWindow != null && !tempOwnerWindow.IsVisible))
                {
                    // somehow the current main window we are in is not visible (is it is being created, or is about to be destroyed)
                    // setting ourselves as the owner of our dialogs can cause major trouble if we don't do anything about it
                    // so blocking this if so.
                    tempOwnerWindow = null;
                }
            }
            if (tempOwnerWindow != null)
            {
                // A WPF owner wins over a handle when both are present.
                window.Owner = tempOwnerWindow;
            }
            else if (tempOwnerHandle != IntPtr.Zero)
            {
                try
                {
                    // Setting a native owner can fail for a bad handle. The failure is only logged
                    // and the dialog still shows, just without an owner.
                    WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                    interopHelper.Owner = tempOwnerHandle;
                }
                catch (Exception e)
                {
                    SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(e));
                }
            }
        }
    }
}
