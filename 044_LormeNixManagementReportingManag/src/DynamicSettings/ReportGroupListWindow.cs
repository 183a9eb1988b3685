/*
 * Code-behind for the report group dialog: it loads the XAML, then hands the window to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public partial class ReportGroupListWindow : Window
   {
      public ReportGroupListWindow()
      {
         InitializeComponent();

         LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
      }
   }
}
