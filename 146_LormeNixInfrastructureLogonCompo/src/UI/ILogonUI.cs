using System.Security;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.LogonComponent.UI;
using LormeNix.Infrastructure.UI.Dialogs;

namespace LormeNix.Infrastructure.LogonComponent.UI
{
    /// <summary>
    /// Logon UI that also acts as splash screen and password reset prompt.
    /// </summary>
    public interface ILogonUI : ISplashScreen, ILormeNixApplicationInfo, IResetPasswordUI 
    {

        /// <summary>
        ///  Displays the logon dialog.
        /// </summary>
        void ShowLogonDialog();
        /// <summary>
        /// Reverts to the splash screen just as it was when you launched the logon component.
        /// </summary>
        void RevertToSplashScreen();

        /// <summary>
        /// Gets or sets the logon context used by the UI.
        /// Must be set before logging on.
        /// </summary>
        /// <value>The logon context.</value>
        LogonContext LogonContext { get; set; }

        /// <summary>
        /// Raised for a logon, separate from LogonUserAttempted below.
        /// </summary>
        event LogonUserEventHandler LogonUser;

        /// <summary>
        /// Raised for each logon attempt.
        /// </summary>
        event LogonUserEventHandler LogonUserAttempted;
    }
}
