/*
 * Code-behind for a tab item that loads its XAML and exposes its view model as the DataContext,
 * with Unity supplying it through property injection.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;
using LormeNix.Foundation.UI.Attributes;
namespace LormeNix.Admin.UI.FacilityConfig
{
[FusionInjection("FacilityOverview", 2)]
public partial class FacilityImportTemplatesView : TabItem
{
   public FacilityImportTemplatesView()
   {
      InitializeComponent();
   }
   [Dependency]
   public FacilityImportTemplatesViewModel ViewModel
   {
      get => DataContext as FacilityImportTemplatesViewModel;
      set
      {
         // Assigning the same instance does not reset DataContext.
         if (DataContext != value)
            DataContext = value;
      }
   }
}
}
