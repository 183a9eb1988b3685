/*
 * Represents a structure node in the material tree, a level whose name can never be edited. It
 * holds sets and material items directly. Its queries and its recursive cloning follow the same
 * pattern as the set node, and expanding or collapsing passes down through its sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
   public class MultipleStructureMaterialStructureDisplayModel : MultipleStructureMaterialDisplayModel
   {
      private readonly ObservableCollection<MultipleStructureMaterialSetDisplayModel> _sets = new ObservableCollection<MultipleStructureMaterialSetDisplayModel>();
      private readonly ObservableCollection<MultipleStructureMaterialItemDisplayModel> _items = new ObservableCollection<MultipleStructureMaterialItemDisplayModel>();

      public MultipleStructureMaterialStructureDisplayModel(MultipleStructureMaterialDisplayModel parent, Guid structureId, string name) : base(parent, structureId, name, false)
      {
      }

      public ObservableCollection<MultipleStructureMaterialSetDisplayModel> Sets
      {
         get { return _sets; }
      }

      public ObservableCollection<MultipleStructureMaterialItemDisplayModel> Items
      {
         get { return _items; }
      }

      public override bool HasAnyItems
      {
         // A structure counts as having items if it holds one directly or if any nested set holds
         // one at any depth.
         get { return _sets.Any(s => s.HasAnyItems) || _items.Any(); }
      }

      public override bool HasChildren
      {
         get { return _sets.Any() || _items.Any(); }
      }

      public override bool HasAnyChildrenSelected
      {
         // Only the structure's own selection and selection anywhere in its set subtree count;
         // items are not consulted.
         get { return IsSelected || _sets.Any(s => s.HasAnyChildrenSelected); }
      }

      public MultipleStructureMaterialStructureDisplayModel CreateClone(MultipleStructureMaterialDisplayModel parent)
      {
         // Unlike the set clone, IsCreatedNew is not copied here. Each child set and item is
         // cloned with this new structure as its parent.
         var clone = new MultipleStructureMaterialStructureDisplayModel(parent, EntityId, Name);
         foreach (var set in _sets)
         {
            clone._sets.Add(set.CreateClone(clone));
         }

         foreach (var item in _items)
         {
            clone._items.Add(item.CreateClone(clone));
         }

         return clone;
      }

      public override void ExpandOrCollapseAllNodes(bool isExpanding)
      {
         IsExpanded = isExpanding;
         foreach (var child in _sets)
         {
            child.ExpandOrCollapseAllNodes(isExpanding);
         }
      }
   }
}
