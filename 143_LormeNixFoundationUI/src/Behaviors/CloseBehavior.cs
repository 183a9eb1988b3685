/*
 * Attached properties that let a window's view model close the window, and let a command see, and
 * possibly cancel, a close the user starts. Setting IsEnabled to true hooks the window's Closed
 * event and, once the window is loaded, subscribes to RequestClose on a DataContext that
 * implements ICloseableViewModel. That handler either sets DialogResult or calls Close. Setting
 * ClosingCommand hooks Closing, where the command gets the CancelEventArgs unless the close came
 * from a RequestClose response. Per-window state lives in three private attached properties:
 * IsClosing, IsRespondingToRequest and the release action for the current RequestClose handler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Foundation.UI.Behaviors
{
   public static class CloseBehavior
   {
      public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
         "IsEnabled",
         typeof(Boolean),
         typeof(CloseBehavior),
         new PropertyMetadata(false, OnIsEnabledChanged));

      public static readonly DependencyProperty ClosingCommandProperty = DependencyProperty.RegisterAttached(
         "ClosingCommand",
         typeof(ICommand),
         typeof(CloseBehavior),
         new PropertyMetadata(OnClosingCommandChanged));

      private static readonly DependencyProperty IsClosingProperty = DependencyProperty.RegisterAttached(
         "IsClosing",
         typeof(Boolean),
         typeof(CloseBehavior),
         new PropertyMetadata(false));

      private static readonly DependencyProperty IsRespondingToRequestProperty = DependencyProperty.RegisterAttached(
         "IsRespondingToRequest",
         typeof(Boolean),
         typeof(CloseBehavior),
         new PropertyMetadata(false));

      /// <summary>
      /// Holds the action that detaches the current RequestClose subscription from its window.
      /// </summary>
      private static readonly DependencyProperty ReleaseRequestCloseProperty = DependencyProperty.RegisterAttached(
         "ReleaseRequestClose",
         typeof(Action),
         typeof(CloseBehavior),
         new PropertyMetadata(null));

      /// <summary>
      /// Runs the stored release action, if there is one, and then clears it, so a second call does
      /// nothing.
      /// </summary>
      private static void ReleaseRequestClose(DependencyObject obj)
      {
         (obj.GetValue(CloseBehavior.ReleaseRequestCloseProperty) as Action)?.Invoke();
         obj.ClearValue(CloseBehavior.ReleaseRequestCloseProperty);
      }

      public static Boolean GetIsEnabled(DependencyObject obj)
      {
         return (Boolean)obj.GetValue(CloseBehavior.IsEnabledProperty);
      }

      public static void SetIsEnabled(DependencyObject obj, Boolean value)
      {
         obj.SetValue(CloseBehavior.IsEnabledProperty, value);
      }

      public static ICommand GetClosingCommand(DependencyObject obj)
      {
         return (ICommand)obj.GetValue(CloseBehavior.ClosingCommandProperty);
      }

      public static void SetClosingCommand(DependencyObject obj, ICommand value)
      {
         obj.SetValue(CloseBehavior.ClosingCommandProperty, value);
      }

      private static Boolean GetIsClosing(DependencyObject obj)
      {
         return (Boolean)obj.GetValue(CloseBehavior.IsClosingProperty);
      }

      private static void SetIsClosing(DependencyObject obj, Boolean value)
      {
         obj.SetValue(CloseBehavior.IsClosingProperty, value);
      }

      private static Boolean GetIsRespondingToRequest(DependencyObject obj)
      {
         return (Boolean)obj.GetValue(CloseBehavior.IsRespondingToRequestProperty);
      }

      private static void SetIsRespondingToRequest(DependencyObject obj, Boolean value)
      {
         obj.SetValue(CloseBehavior.IsRespondingToRequestProperty, value);
      }

      private static void OnClosingCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         // Returns early in the designer, so the Window type check below never throws there and no
         // handlers are hooked.
         if (DesignerProperties.GetIsInDesignMode(sender))
            return;

         var window = sender as Window;
         if (window == null)
            throw new InvalidOperationException("This property may only be set on Windows");

         // The command itself is read again in WindowClosing, so only whether the new value is
         // null matters here.
         if (e.NewValue != null)
         {
            window.Closing += CloseBehavior.WindowClosing;
         }
         else
         {
            window.Closing -= CloseBehavior.WindowClosing;
         }
      }

      private static void OnIsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
      {
         if (DesignerProperties.GetIsInDesignMode(sender))
            return;

         var window = sender as Window;
         if (window == null)
            throw new InvalidOperationException("This property may only be set on Windows");

         // true.Equals compares against the boxed new value, so false and null both take the
         // disable branch.
         if (true.Equals(e.NewValue))
         {
            window.Closed += CloseBehavior.WindowClosed;
            // Loaded has already been raised for a loaded window, so the subscription is made at
            // once instead of waiting for the event.
            if (window.IsLoaded)
            {
               CloseBehavior.SubscribeToRequestClose(window);
            }
            else
            {
               window.Loaded += CloseBehavior.SubscribeToRequestClose;
            }
         }
         else
         {
            // Disabling undoes each step of enabling: it unhooks Closed and any pending Loaded,
            // disarms the RequestClose handler and resets IsClosing.
            window.Closed -= CloseBehavior.WindowClosed;
            window.Loaded -= CloseBehavior.SubscribeToRequestClose;
            CloseBehavior.ReleaseRequestClose(window);
            window.SetValue(CloseBehavior.IsClosingProperty, DependencyProperty.UnsetValue);
         }
      }

      /// <summary>
      /// A one-shot Loaded handler: it removes itself before subscribing, so the work runs on the
      /// first load only.
      /// </summary>
      private static void SubscribeToRequestClose(Object sender, RoutedEventArgs e)
      {
         if (sender is Window window)
         {
            window.Loaded -= CloseBehavior.SubscribeToRequestClose;
            CloseBehavior.SubscribeToRequestClose(window);
         }
      }

      /// <summary>
      /// The DataContext is checked only when this runs, so a DataContext that is not an
      /// ICloseableViewModel at that moment gets no subscription.
      /// </summary>
      private static void SubscribeToRequestClose(Window window)
      {
         if (window.DataContext is ICloseableViewModel vm)
         {
            // A released subscription no longer holds the window and does nothing.
            CloseBehavior.ReleaseRequestClose(window);
            // The action and the handler below capture the same local window variable, so running
            // the action makes the handler return early. Releasing any earlier action first leaves
            // only the newest handler active.
            window.SetValue(CloseBehavior.ReleaseRequestCloseProperty, new Action(() => window = null));
            vm.RequestClose += (s, e) =>
            {
               if (window == null)
                  return;
               if (e.DialogResult != null)
               {
                  // the task that spawned the window may be blocking the thread
                  // so the Dialog Result has to be set by the UI thread

                  // if the parent window has closed, we can't set the Dialog Result,
                  // so we need to close instead
                  CloseBehavior.SetIsRespondingToRequest(window, true);
                  // IsRespondingToRequest was set just above, so WindowClosing skips the closing
                  // command for the close this causes. Any exception from setting DialogResult
                  // falls back to a plain Close.
                  try
                  {
                     window.DialogResult = e.DialogResult;
                  }
                  catch
                  {
                     window.Close();
                  }
               }
               else if (!CloseBehavior.GetIsClosing(window))
               {
                  // we only need to call close if the window hasn't already
                  // been closed - the call to Window.Close() causes the
                  // Closing event to be raised, so this would result in
                  // an infinite loop, or a StackOverflowException at the 
                  // very least.
                  CloseBehavior.SetIsRespondingToRequest(window, true);
                  window.Close();
               }
            };
         }
      }

      /// <summary>
      /// Decides whether a close runs the closing command. Closes started by a RequestClose
      /// response only clear the flag and go ahead. Other closes run the command with the
      /// CancelEventArgs, so it can set Cancel, but only when DialogResult is still null and
      /// CanExecute agrees.
      /// </summary>
      private static void WindowClosing(Object sender, CancelEventArgs e)
      {
         var window = sender as Window;
         if (window != null)
         {
            if (CloseBehavior.GetIsRespondingToRequest(window))
            {
               CloseBehavior.SetIsRespondingToRequest(window, false);
            }
            else
            {
               var closingCommand = CloseBehavior.GetClosingCommand(window);
               if (closingCommand != null && window.DialogResult == null
                  && closingCommand.CanExecute(e))
               {
                  // IsClosing stays true while the command runs, so a RequestClose with no
                  // DialogResult raised from inside it does not call Close again. The finally
                  // clears the flag even if Execute throws.
                  CloseBehavior.SetIsClosing(window, true);
                  try
                  {
                     closingCommand.Execute(e);
                  }
                  finally
                  {
                     CloseBehavior.SetIsClosing(window, false);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Disarms the RequestClose handler and then calls Cleanup on a DataContext that implements
      /// ICleanupable.
      /// </summary>
      private static void WindowClosed(Object sender, EventArgs e)
      {
         var window = sender as FrameworkElement;
         if (window != null)
            CloseBehavior.ReleaseRequestClose(window);
         if (window?.DataContext is Interfaces.ICleanupable cleanupable)
         {
            cleanupable.Cleanup();
         }
      }
   }
}
