/*
 * Code-behind for the package details selection dialog: it loads the XAML, then passes the
 * finished window to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public partial class PackageDetailsSelectionWindow : Window
   {
      public PackageDetailsSelectionWindow()
      {
         InitializeComponent();

         WindowHelper.MakeDialogWindow(this);
      }
   }
}
