/*
 * Represents the root of one material tree: it is created with no parent and holds only
 * structures. Its item, child and selection queries all delegate to those structures. CreateClone
 * produces a copy of the whole tree below it, so changes made to the copy do not reach the source
 * collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
   public class MultipleStructureMaterialTransactionDisplayModel : MultipleStructureMaterialDisplayModel
   {
      private readonly ObservableCollection<MultipleStructureMaterialStructureDisplayModel> _structures = new ObservableCollection<MultipleStructureMaterialStructureDisplayModel>();

      public MultipleStructureMaterialTransactionDisplayModel(Guid otId, string name) : base(null, otId, name, false)
      {
      }

      public ObservableCollection<MultipleStructureMaterialStructureDisplayModel> Structures
      {
         get { return _structures; }
      }

      public override bool HasAnyItems
      {
         get { return _structures.Any(s => s.HasAnyItems); }
      }

      public override bool HasChildren
      {
         get { return _structures.Any(); }
      }

      public override bool HasAnyChildrenSelected
      {
         // The transaction's own IsSelected is never checked; only selection within its structures
         // counts.
         get { return _structures.Any(s => s.HasAnyChildrenSelected); }
      }

      public MultipleStructureMaterialTransactionDisplayModel CreateClone()
      {
         // No parent is passed because this node is a root; each structure is cloned with the copy
         // as its parent.
         var clone = new MultipleStructureMaterialTransactionDisplayModel(EntityId, Name);
         foreach (var structure in _structures)
         {
            clone._structures.Add(structure.CreateClone(clone));
         }

         return clone;
      }

      public override void ExpandOrCollapseAllNodes(bool isExpanding)
      {
         IsExpanded = isExpanding;
         foreach (var child in _structures)
         {
            child.ExpandOrCollapseAllNodes(isExpanding);
         }
      }
   }
}
