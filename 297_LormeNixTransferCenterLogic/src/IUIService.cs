/*
 * Declares the dialogs and messages the logic can show. Each takes an owner window, and the
 * message boxes and progress runs also accept an optional native owner handle. Edit dialogs return
 * a bool, message prompts return a MessageBoxEx result value, and the change-password dialog
 * returns both passwords through out parameters. Both RunWithProgressDialog overloads take a task
 * delegate that receives an IProgress, plus a callback that gets each progress value along with
 * the dialog view model. Each returns a Task, and the second one also yields the task's result.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.TransferCenter.Logic.UI;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic
{
  internal interface IUIService
  {
    #region Public

    #region Methods

    bool ShowEditSchemeDialog(Window owner, Scheme scheme, SchemeFactors schemeFactors, SchemeEditMode editMode);

    bool ShowAutoSealDialog(Window owner, AutoSealInfo autoSealInformation);

    bool ShowEditUserDialog(Window owner, SchemeFactors schemeFactors, AdminUserOptionsDisplayItem userOptions, System.Collections.Generic.List<IdStringValuePair> companies);

    MessageBoxEx.ResultValue ShowWarningMessage(Window owner, string message, IntPtr? ownerHandle = null);

    void ShowErrorMessages(Window owner, string label, System.Collections.Generic.IEnumerable<string> errors = null, IntPtr? ownerHandle = null);

    void ShowError(Window owner, string message, Exception e = null, IntPtr? ownerHandle = null);

    MessageBoxEx.ResultValue ShowConfirmDialog(Window owner, string message, string label, MessageBoxEx.MessageBoxExButton buttons = MessageBoxEx.MessageBoxExButton.OKCancel, IntPtr? ownerHandle = null);

    bool ShowChangePasswordDialog(Window owner, out string oldPassword, out string newPassword);

    void ShowAboutDialog(Window owner);

    Task RunWithProgressDialog<T>(Window owner, IProgressDialogWindowViewModelInitArgs args, Action<T, ProgressDialogWindowViewModel> onProgressChanged, Action<IProgress<T>> task, IntPtr? ownerHandle = null);

    Task<TResult> RunWithProgressDialog<TArgs, TResult>(Window owner, IProgressDialogWindowViewModelInitArgs args, Action<TArgs, ProgressDialogWindowViewModel> onProgressChanged, Func<IProgress<TArgs>, TResult> task, IntPtr? ownerHandle = null);

    #endregion Methods

    #endregion Public
  }
}
