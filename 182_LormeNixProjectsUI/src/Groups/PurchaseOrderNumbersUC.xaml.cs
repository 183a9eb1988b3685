/*
 * WPF user control whose constructor builds its layout from the companion XAML markup.
 */
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Groups
{
   public partial class PurchaseOrderNumbersUC : UserControl
   {
      public PurchaseOrderNumbersUC()
      {
         InitializeComponent();
      }
   }
}
