/*
 * Binds a ProductionWorkstationList to its dialog and supplies OkCommand, which passes true to the
 * base OnRequestClose. The list is the caller's own instance, so selection changes made through
 * the view land there.
 */
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ProductionWorkstationListViewModel : EmptyViewModel
   {
      private ProductionWorkstationList _productionWorkstationList;
      private DelegateCommand _okCommand;

      public ProductionWorkstationList ProductionWorkstationList
      {
         get { return _productionWorkstationList; }
      }

      public ICommand OkCommand
      {
         get { return _okCommand; }
      }

      public ProductionWorkstationListViewModel(ProductionWorkstationList productionWorkstationList)
      {
         _productionWorkstationList = productionWorkstationList;

         _okCommand = new DelegateCommand(OnOK);
      }

      private void OnOK()
      {
         OnRequestClose(true);
      }
   }
}
