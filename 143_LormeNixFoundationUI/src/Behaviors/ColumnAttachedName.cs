/*
 * Registers an attached string property called Name for any DependencyObject; GetName is an
 * extension method, so element.GetName() also works.
 */
using System;
using System.Windows;

namespace LormeNix.Foundation.UI.Behaviors
{
   public static class ColumnAttachedName
   {
      public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached(
         "Name", typeof(String), typeof(ColumnAttachedName));

      public static String GetName(this DependencyObject obj)
      {
         return (String)obj.GetValue(NameProperty);
      }

      public static void SetName(DependencyObject obj, String value)
      {
         obj.SetValue(NameProperty, value);
      }

   }
}
