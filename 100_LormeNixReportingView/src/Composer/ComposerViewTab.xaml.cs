/*
 * Code-behind for a ribbon tab. The constructor only loads the tab's markup through
 * InitializeComponent and adds no behavior of its own.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Foundation.UI.WPF;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Resources.Language;
using Group = ActiproSoftware.Windows.Controls.Ribbon.Controls.Group;

namespace LormeNix.Reporting.View.Composer
{
   /// <summary>
   /// Interaction logic for ComposerViewTab.xaml
   /// </summary>
   public partial class ComposerViewTab : Tab
   {
      public ComposerViewTab()
      {
         InitializeComponent();
      }
   }
}
