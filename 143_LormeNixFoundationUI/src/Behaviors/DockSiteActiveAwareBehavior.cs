/*
 * Keeps Prism's IActiveAware flag in step with the DockSite's primary document. When the primary
 * document changes, the previous window and its DataContext are marked inactive, and the new
 * window and its DataContext are marked active.
 */
using ActiproSoftware.Windows.Controls.Docking;
using Prism;
using System.Windows;
using System.Windows.Interactivity;

namespace LormeNix.Foundation.UI.Behaviors
{
   public class DockSiteActiveAwareBehavior : Behavior<DockSite>
   {
      /// <summary>
      /// The previous primary document, kept so it can be deactivated on the next change; it is
      /// null until the first change.
      /// </summary>
      private DockingWindow _lastActiveWindow;

      protected override void OnAttached()
      {
         this.AssociatedObject.PrimaryDocumentChanged += AssociatedObject_PrimaryDocumentChanged;
      }

      protected override void OnDetaching()
      {
         this.AssociatedObject.PrimaryDocumentChanged -= AssociatedObject_PrimaryDocumentChanged;
      }

      private void AssociatedObject_PrimaryDocumentChanged(object sender, DockingWindowEventArgs e)
      {
         UpdateIsActive(_lastActiveWindow, false);
         UpdateIsActive(e.Window, true);
         _lastActiveWindow = e.Window;
      }

      private static void UpdateIsActive(DockingWindow window, bool isActive)
      {
         if (window != null)
         {
            UpdateIsActive(window as IActiveAware, isActive);
            // The window and its DataContext are checked separately, so either one, or both, may
            // implement IActiveAware.
            UpdateIsActive((window as FrameworkElement)?.DataContext as IActiveAware, isActive);
         }
      }

      private static void UpdateIsActive(IActiveAware activeAware, bool isActive)
      {
         if (activeAware != null)
         {
            activeAware.IsActive = isActive;
         }
      }
   }
}
