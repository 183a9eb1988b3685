using System.Windows.Controls;

namespace LormeNix.Reporting.View.Composer
{
   /// <summary>
   /// Interaction logic for FloatingBlockControl.xaml
   /// </summary>
   public partial class FloatingBlockControl : ContentControl
   {
      /// <summary>
      /// Block container for one item in the floating canvas; its visual parts come from the XAML.
      /// </summary>
      public FloatingBlockControl()
      {
         InitializeComponent();
      }
   }
}
