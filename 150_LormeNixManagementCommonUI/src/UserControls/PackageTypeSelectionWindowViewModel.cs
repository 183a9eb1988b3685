/*
 * Lets the user pick package types from copies of a group node's ImportGroupNode children and
 * writes the picks back only when OK runs, then asks to close with true. The constructor makes the
 * copies. SelectAllCommand changes only the copies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.UserControls
{
   public class PackageTypeSelectionWindowViewModel : EmptyViewModel
   {
      private readonly List<ImportGroupNode> _packageTypeNodes = new List<ImportGroupNode>();
      private readonly DelegateCommand _okCommand;
      private readonly ImportGroupNode _packageGroupNode;
      private readonly DelegateCommand<bool?> _selectAllCommand;

      public PackageTypeSelectionWindowViewModel(ImportGroupNode packageGroupNode)
      {
         _packageGroupNode = packageGroupNode;

         _okCommand = new DelegateCommand(OnOK);
         _selectAllCommand = new DelegateCommand<bool?>(SelectAll);

         foreach (ImportGroupNode childTemplateNode in _packageGroupNode.ChildImportTemplateNodes.OfType<ImportGroupNode>())
         {
            // The copy holds only Name and IsSelected, so ticking items changes nothing on the
            // real children until OnOK; closing any other way discards the picks.
            _packageTypeNodes.Add(new ImportGroupNode { Name = childTemplateNode.Name, IsSelected = childTemplateNode.IsSelected });
         }
      }

      public IEnumerable<ImportGroupNode> PackageTypeNodes => _packageTypeNodes;

      public ICommand OKCommand => _okCommand;

      public ICommand SelectAllCommand => _selectAllCommand;

      private void OnOK()
      {
         // Writes back by position: copy i is applied to the i-th ImportGroupNode child.
         List<ImportGroupNode> groupNodes = _packageGroupNode.ChildImportTemplateNodes.OfType<ImportGroupNode>().ToList();
         for (var index = 0; index < _packageTypeNodes.Count; index++)
         {
            // Copies were built in the same OfType order, so with three children, copy 2 goes back
            // to child 2, as long as the children are unchanged.
            groupNodes[index].IsSelected = _packageTypeNodes[index].IsSelected;
         }
         base.OnRequestClose(true);
      }

      private void SelectAll(bool? isSelectAll)
      {
         // A null argument leaves every selection as it is; true or false is applied to all
         // copies.
         if (isSelectAll.HasValue)
         {
            foreach (ImportGroupNode node in PackageTypeNodes)
            {
               node.IsSelected = isSelectAll.Value;
            }
         }
      }
   }
}
