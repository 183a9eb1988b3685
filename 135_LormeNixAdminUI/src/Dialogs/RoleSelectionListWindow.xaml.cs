using LormeNix.Common.Resources;
using LormeNix.Infrastructure.UI;
using System.Runtime.CompilerServices;
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
   /// <summary>
   /// Interaction logic for RoleSelectionListWindow.xaml
   /// </summary>
   public partial class RoleSelectionListWindow : Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="RoleSelectionListWindow"/> class.
      /// </summary>
      public RoleSelectionListWindow()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Gets or sets the ViewModel for this window
      /// </summary>
      [Unity.Dependency]
      public RoleSelectionListViewModel ViewModel
      {
         get
         {
            // Throws InvalidCastException if DataContext holds another type; returns null when it
            // is unset.
            return (RoleSelectionListViewModel)DataContext;
         }
         set
         {
            // Unity injects the view model through this property; the DataContext is replaced only
            // when the value differs.
            if (DataContext != value)
            {
               DataContext = value;
            }
         }
      }
   }
}
