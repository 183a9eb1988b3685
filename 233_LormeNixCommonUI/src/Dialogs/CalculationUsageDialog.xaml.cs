/*
 * Code-behind for a window whose DataContext is a CalculationUsageViewModel. The container injects
 * that view model through the ViewModel property, and the XAML binds to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Common.UI.Dialogs
{
   /// <summary>
   ///    Interaction logic for CalculationUsageDialog.xaml
   /// </summary>
   public partial class CalculationUsageDialog : Window
   {
      #region Constructors

      public CalculationUsageDialog()
      {
         InitializeComponent();
      }

      #endregion

      #region Public Properties

      [Unity.Dependency]
      public CalculationUsageViewModel ViewModel
      {
         get { return DataContext as CalculationUsageViewModel; }
         set
         {
            // The setter writes DataContext only when a different instance arrives. The getter
            // returns null whenever DataContext holds another type.
            if (!ReferenceEquals(value, DataContext))
            {
               DataContext = value;
            }
         }
      }

      #endregion
   }
}
