/*
 * Binds a ReportGroupList to its dialog and supplies OkCommand, which passes true to the base
 * OnRequestClose. The list is the caller's instance, so edits made through the view reach it.
 */
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
   public class ReportGroupListViewModel : EmptyViewModel
   {
      private ReportGroupList _reportGroupList;
      private DelegateCommand _okCommand;

      public ReportGroupList ReportGroupList
      {
         get { return _reportGroupList; }
      }

      public ICommand OkCommand
      {
         get { return _okCommand; }
      }

      public ReportGroupListViewModel(ReportGroupList reportGroupList)
      {
         _reportGroupList = reportGroupList;

         _okCommand = new DelegateCommand(OnOK);
      }

      private void OnOK()
      {
         OnRequestClose(true);
      }
   }
}
