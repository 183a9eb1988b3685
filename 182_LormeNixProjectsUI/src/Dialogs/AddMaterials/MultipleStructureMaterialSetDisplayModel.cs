/*
 * Represents a set node in the material tree. A set can hold nested sets and material items, and
 * it answers recursive questions about items, selection and children. CreateClone deep-copies the
 * whole subtree, so the copy shares no collections with the source.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
   public class MultipleStructureMaterialSetDisplayModel : MultipleStructureMaterialDisplayModel
   {
      private readonly ObservableCollection<MultipleStructureMaterialSetDisplayModel> _sets = new ObservableCollection<MultipleStructureMaterialSetDisplayModel>();
      private readonly ObservableCollection<MultipleStructureMaterialItemDisplayModel> _items = new ObservableCollection<MultipleStructureMaterialItemDisplayModel>();

      public MultipleStructureMaterialSetDisplayModel(MultipleStructureMaterialDisplayModel parent, Guid setId, string name, bool canEditName) : base(parent, setId, name, canEditName)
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
         // True when this set holds an item directly or any nested set holds one at any depth. A
         // set whose only descendants are empty sets reports false.
         get { return _sets.Any(s => s.HasAnyItems) || _items.Any(); }
      }

      public override bool HasChildren
      {
         get { return _sets.Any() || _items.Any(); }
      }

      public override bool HasAnyChildrenSelected
      {
         // Only this set's own selection and that of its nested sets count; items in Items are not
         // consulted.
         get { return IsSelected || _sets.Any(s => s.HasAnyChildrenSelected); }
      }

      public MultipleStructureMaterialSetDisplayModel CreateClone(MultipleStructureMaterialDisplayModel parent)
      {
         // IsCreatedNew is carried over, so a set added during the dialog still passes the removal
         // check on the copy. Children are cloned with the copy as their parent, which keeps every
         // Parent link inside the new tree.
         var clone = new MultipleStructureMaterialSetDisplayModel(parent, EntityId, Name, CanEditName) {IsCreatedNew = IsCreatedNew};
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

      /// <summary>
      /// Recursion goes through Sets only; items in Items are not expanded or collapsed here.
      /// </summary>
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
