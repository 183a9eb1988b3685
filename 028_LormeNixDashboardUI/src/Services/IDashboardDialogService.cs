namespace LormeNix.Dashboard.UI.Services
{
    using System;

    /// <summary>
    /// Service to manage dashboard specific dialogs
    /// </summary>
    public interface IDashboardDialogService
    {
        /// <summary>
        /// Shows the notifications for current user.
        /// </summary>
        /// <param name="shellId">The shell unique identifier.</param>
        void ShowNotificationsForCurrentUser(Guid shellId);

        /// <summary>
        /// Gets the number of notifications for current user as displayed in the dialog.
        /// </summary>
        /// <returns>Number of records</returns>
        int GetNumberOfNotificationsForCurrentUser();
    }
}
