/*
 * Runs update checks through an UpdateCheckerViewModel and decides which window, if any, to show.
 * Both entry points build the view model with GetViewModel and start its asynchronous query. They
 * continue on the caller's synchronization context, so they must be called from the UI thread. The
 * automatic path logs errors silently and shows a corner bubble only when an update is due. The
 * manual path reports errors in a message box and opens the dialog whenever the query succeeds. On
 * every path the view model is disposed once no window still uses it.
 */
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.Properties;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ProductInfo;
using Prism.Commands;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Common.UI.UpdateChecker
{
  public static class UpdateChecker
  {
    public static void RunAutomaticUpdateCheck(IntPtr ownerWindowHandle, UpdateCheckOptions options = null)
    {
      UpdateCheckerViewModel vm = GetViewModel(options);

      vm.QueryForUpdatesAsync().ContinueWith(task =>
      {
        if (task.Status == TaskStatus.Faulted)
        {
          // The automatic check only logs the error and shows no message box.
          HandleException(LormeNix.Common.UI.Properties.Resources.UpdateChecker_ErrorCheckingForUpdates, task.Exception, false);
          vm.Dispose();
          return;
        }

        bool showDialog = vm.NeedsUpdate;
        if (showDialog)
        {
          // With null options this filter is skipped, even though GetViewModel still loads the
          // stored settings in that case.
          if (options?.UtilizesUserSettings ?? false)
          {
            // The update is suppressed when the stored ignored version equals the selected one, or
            // while the current time is at or before NextScheduledCheck. The view model's OK
            // handling writes both of these values.
            bool ignoredUpdate = vm.UserSettings.IgnoredUpdate != null && vm.SelectedUpdate != null && vm.UserSettings.IgnoredUpdate.CompareTo(vm.SelectedUpdate.Version) == 0;
            bool delayReminder = DateTime.Now <= vm.UserSettings.NextScheduledCheck;
            showDialog = !ignoredUpdate && !delayReminder;
          }
        }

        if (showDialog)
        {
          string productDisplayName = string.IsNullOrEmpty(options?.ProductDisplayName) ? LormeNix.Common.UI.Properties.Resources.UpdateChecker_SuiteProductDisplayName : options.ProductDisplayName;
          ShowBubbleAlert(vm, productDisplayName, ownerWindowHandle);
        }
        else
        {
          // There is nothing to show, so the view model is released here; otherwise
          // ShowBubbleAlert takes over its disposal.
          vm.Dispose();
        }
      }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    public static void RunManualUpdateCheck(IntPtr ownerWindowHandle, UpdateCheckOptions options = null)
    {
      UpdateCheckerViewModel vm = GetViewModel(options);

      vm.QueryForUpdatesAsync().ContinueWith(task =>
      {
        if (task.Status == TaskStatus.Faulted)
        {
          HandleException(LormeNix.Common.UI.Properties.Resources.UpdateChecker_ErrorCheckingForUpdates, task.Exception, true);
          return;
        }

        new UpdateCheckerDialog(ownerWindowHandle)
        {
          DataContext = vm
        }.ShowDialog();
      }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(task =>
      {
        // This second continuation runs whatever the first one's outcome was, and only after
        // ShowDialog has returned. The view model is therefore disposed on every path, including
        // the faulted one.
        vm.Dispose();
      });
    }

    /// <summary>
    /// Ownership of the view model passes to the windows. The bubble's Closed handler disposes it
    /// unless OK was pressed, in which case the update dialog's Closed handler does.
    /// </summary>
    private static void ShowBubbleAlert(UpdateCheckerViewModel viewModel, string productDisplayName, IntPtr ownerWindowHandle)
    {
      ShutdownMode defaultShutdownMode = Application.Current.ShutdownMode;

      UpdateBubbleAlert dialog = new UpdateBubbleAlert
      {
        ProductDisplayName = productDisplayName
      };

      // The handler is declared before it is assigned so that it can unsubscribe itself.
      EventHandler closedEvent = null;

      bool showingUpdateChecker = false;

      closedEvent = new EventHandler((sender, args) =>
      {
        Application.Current.ShutdownMode = defaultShutdownMode;

        if (!showingUpdateChecker)
        {
          viewModel.Dispose();
        }

        dialog.Closed -= closedEvent;
      });

      dialog.Closed += closedEvent;

      dialog.OkClicked += (sender, args) =>
      {
        showingUpdateChecker = true;
        // The bubble raises OkClicked through BeginInvoke, so this handler can run off the UI
        // thread; the dialog is therefore created through the dispatcher.
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          UpdateCheckerDialog updateDialog = new UpdateCheckerDialog(ownerWindowHandle)
          {
            DataContext = viewModel
          };

          updateDialog.Closed += (s, a) =>
          {
            viewModel.Dispose();
          };

          updateDialog.Show();
        }));
      };
      // Closing the bubble must not end the application while it is the only window; closedEvent
      // restores the saved mode.
      Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
      dialog.Show();
    }

    private static UpdateCheckerViewModel GetViewModel(UpdateCheckOptions options)
    {
      // When no product is given, the update API is queried for "sapphire".
      var product = string.IsNullOrEmpty(options?.Product) ? "sapphire" : options.Product;

      UpdateCheckerViewModel vm = new UpdateCheckerViewModel(product)
      {
        UtilizeUserSettings = options?.UtilizesUserSettings ?? true
      };

      if (vm.UtilizeUserSettings)
      {
        // Default settings are used when nothing is stored. Assigning through UserSettings also
        // fills an empty download directory.
        vm.UserSettings =
          (UpdateNotificationUserSettings)UserSettingsManagerBC.Get(UpdateNotificationUserSettings.SettingsId,
              new System.Xml.Serialization.XmlSerializer(typeof(UpdateNotificationUserSettings))) ??
          new UpdateNotificationUserSettings();
      }

      return vm;
    }

    private static void HandleException(string message, Exception ex, bool promptUI)
    {
      // ParseException may replace the generic message with the cannot-connect text before it is
      // logged and shown.
      ParseException(ex, ref message);

      SuiteLogger.Instance.WriteError(message + "\n" + ExceptionHelper.GetExceptionDescription(ex), null);

      if (promptUI)
      {
        MessageBoxEx.ShowErrorMessage(message);
      }
    }

    private static void ParseException(Exception ex, ref string message)
    {
      AggregateException agEx = ex as AggregateException;
      HttpRequestException httpEx = ex as HttpRequestException;
      System.Net.WebException webEx = ex as System.Net.WebException;

      // This unwraps recursively. AggregateException{HttpRequestException{WebException}} becomes
      // the cannot-connect message. An aggregate with two inner exceptions, or any other type,
      // leaves the message unchanged.
      if (agEx != null && agEx.InnerExceptions.Count == 1)
      {
        ParseException(agEx.InnerExceptions[0], ref message);
      }
      else if (httpEx != null && httpEx.InnerException is System.Net.WebException)
      {
        ParseException(httpEx.InnerException, ref message);
      }
      else if (webEx != null)
      {
        message = Properties.Resources.UpdateChecker_CannotConnect;
      }
    }
  }
}
