/*
 * Code-behind for the production workstation dialog: it loads the XAML, then hands the window to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public partial class ProductionWorkstationListWindow : Window
   {
      public ProductionWorkstationListWindow()
      {
         InitializeComponent();

         LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
      }
   }
}
