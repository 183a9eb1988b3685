/*
 * An inheritable attached bool that turns off layout animation on AdvancedTabControl elements.
 * Because the metadata sets Inherits, a value set on a DockSite flows down to its descendants. The
 * change callback runs for each element whose value changes, and only AdvancedTabControl instances
 * react.
 */
using ActiproSoftware.Windows.Controls.Docking;
using System;
using System.Windows;

namespace LormeNix.Foundation.UI.Behaviors
{
   public static class DockingAdvancedTabAnimationBehavior
   {
      public static readonly DependencyProperty IsBlockedProperty =
         DependencyProperty.RegisterAttached("IsBlocked",
         typeof(bool),
         typeof(DockingAdvancedTabAnimationBehavior),
         new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnIsBlockedPropertyValueChanged));

      public static void SetIsBlocked(DockSite obj, bool value)
      {
         if (obj == null)
         {
            throw new ArgumentNullException("obj");
         }

         obj.SetValue(IsBlockedProperty, value);
      }

      public static bool GetIsBlocked(DockSite obj)
      {
         if (obj == null)
         {
            throw new ArgumentNullException("obj");
         }

         return (bool)obj.GetValue(IsBlockedProperty);
      }

      private static void OnIsBlockedPropertyValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         var advancedTabControl = d as AdvancedTabControl;
         if (advancedTabControl == null)
         {
            return;
         }

         // The flag is inverted: a value of true switches layout animation off, and false switches
         // it back on.
         advancedTabControl.IsLayoutAnimationEnabled = !(bool)e.NewValue;
      }
   }
}
