using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// Holds a set of context parts and the undirected associations between them, with parts and
   /// pairs kept free of duplicates by SameDataAs.
   /// </summary>
   public class DataContextDefinition
   {
      #region Private members

      private List<DataContextPart> _items;
      private List<DataAssociation> _associations;
      private DataContextPart _principalItem;
      private DataContextType _baseSelectedType;
      private List<object> _processedItems;
      private List<object> _excludedItems;

      #endregion

      #region Properties

      /// <summary>
      /// Each call hands back a read-only wrapper over the live list, so later changes show through
      /// it.
      /// </summary>
      public ReadOnlyCollection<DataContextPart> Items                  { get { return _items.AsReadOnly(); } }
      public ReadOnlyCollection<DataAssociation> Associations           { get { return _associations.AsReadOnly(); } }
      public DataContextPart PrincipalItem
      {
         get { return _principalItem; }
         set { _principalItem = value; }
      }
      public ReadOnlyCollection<object> ProcessedItems                  { get { return _processedItems.AsReadOnly(); } }
      public ReadOnlyCollection<object> ExcludedItems                   { get { return _excludedItems.AsReadOnly(); } }

      /// <summary>
      /// The type at selected at the base of this context (must be a type that represents data or it will be none)
      /// </summary>
      public DataContextType BaseSelectedType
      {
         get { return _baseSelectedType; }
         set { _baseSelectedType = value; }
      }

      /// <summary>
      /// The full name of the context manager type
      /// </summary>
      public string ContextManagerTypeFullName
      {
         get
         {
            if (PrincipalItem != null)
            {
               return PrincipalItem.ContextManagerTypeName;
            }
            return string.Empty;
         }
      }

      #endregion

      #region Constructors

      public DataContextDefinition()
      {
         _items = new List<DataContextPart>();
         _associations = new List<DataAssociation>();
         _processedItems = new List<object>();
         _excludedItems = new List<object>();
         _baseSelectedType = DataContextType.None;
      }

      /// <summary>
      /// Build a link context that is a subset of a 'master' data context, where the subset is built from
      /// a single item (and its 1 to 2 associations) as an initial part and then adding all items associated 
      /// to that part in the input context  by any of the passed in traversal paths
      /// </summary>
      public static DataContextDefinition ExtractContextSubsetRelatedToDataContextPart(DataContextDefinition inputContext,
                                                                                       DataContextPart part, 
                                                                                       List<DataTraversalPath> traversalPaths)
      {
         // Arguments are checked first; after that the result always contains at least the given
         // part.
         if (inputContext == null)
         {
            throw new ArgumentNullException(nameof(inputContext));
         }

         if (part == null)
         {
            throw new ArgumentNullException(nameof(part));
         }

         if (traversalPaths == null)
         {
            throw new ArgumentNullException(nameof(traversalPaths));
         }

         // Create the link context to return
         DataContextDefinition linkDataContext = new DataContextDefinition();
         linkDataContext.AddItem(part);

         DataContextType partType = part.ContextType;

         // Build a queue of all the type associations to process by finding those in the traversal paths
         Queue<TypeAssociation> assocQueue = new Queue<TypeAssociation>();
         // Every path that contains the part's type adds its associations from that type to the
         // end, and an association already queued by an earlier path is not queued again.
         foreach (DataTraversalPath path in traversalPaths)
         {
            if (path.Contains(partType))
            {
               AddAssociationsToQueue(assocQueue, path.GetAssociationsFromTypeToEnd(partType));
            }
         }

         // Process the queue of type associations trying to find associations from the instances in the input
         // context and adding them to the link context
         while (assocQueue.Count > 0)
         {
            TypeAssociation assoc = assocQueue.Dequeue();
            List<DataContextPart> end1Parts = linkDataContext.GetItemsOfType(assoc.End1);
            foreach (DataContextPart end1Part in end1Parts)
            {
               List<DataContextPart> end2Parts = inputContext.FindAssociatedItemsOfType(end1Part, assoc.End2);
               foreach (DataContextPart end2Part in end2Parts)
               {
                  linkDataContext.AddAssociation(end1Part, end2Part);
               }
            }
         }

         return linkDataContext;
      }

      /// <summary>
      /// Given a primary context part, and zero or more child context parts, build a fully connected data context that
      /// contains all the parts given and treats the given primary part as the principal part.  This routine is responsible
      /// for filling in all the parts that are between the secondary part and its corresponding primary part (if there are any
      /// 'holes' in the context that need to be inferred).
      /// </summary>
      public static DataContextDefinition BuildDataContext(DataContextPart primaryContext, 
                                                           ReadOnlyCollection<DataContextPart> secondaryContexts)
      {
         // A null primary gives an empty definition with no principal item and a base type of
         // None.
         if (primaryContext == null)
         {
            return new DataContextDefinition();
         }

         DataContextDefinition dataContext = new DataContextDefinition();

         dataContext.BaseSelectedType = primaryContext.ContextType;
         dataContext.PrincipalItem = primaryContext;
         dataContext.AddItem(primaryContext);
         if (secondaryContexts != null)
         {
            foreach (DataContextPart child in secondaryContexts)
            {
               DataContextPart parent = child.Parent;
               DataContextPart previous = child;
               // Add in the chain from the child to its ancestor parent.  At the end of this loop
               // the parent part variable will contain the last link in the chain from its
               // ancestor 'parent' part back to the given child part.  If there are no parts between
               // the child and its parent, then the parent part variable will be null.
               while (parent != null)
               {
                  dataContext.AddAssociation(parent, previous);
                  previous = parent;
                  parent = previous.Parent;
               }

               // Only link the ancestor parent to the primary if there is not already a link present.
               // A 'hole' will be evident if the primary and child are not of the same type and there were no parts 
               // between the parent and child.
               if (child.Parent != null && parent == null && primaryContext.ContextType != previous.ContextType)
               {
                  dataContext.AddAssociation(primaryContext, previous);
               }

               // Last, formally add the association between the given primary and secondary

               dataContext.AddAssociation(primaryContext, child);
            }
         }

         return dataContext;
      }

      public static bool AreEqual(DataContextType? lhs, DataContextType? rhs)
      {
         // A null on either side is read as Error, so two nulls compare equal, and so do a null
         // and an explicit Error.
         return lhs.GetValueOrDefault(DataContextType.Error) == rhs.GetValueOrDefault(DataContextType.Error);
      }
      #endregion

      #region Processed/Excluded Operations

      /// <summary>
      /// These return the live lists, not copies, so callers can change the definition's state
      /// through them.
      /// </summary>
      public List<object> GetEditableExcludedItems()
      {
         return _excludedItems;
      }

      public List<object> GetEditableProcessedItems()
      {
         return _processedItems;
      }

      #endregion

      #region Item Operations

      public void AddItem(DataContextPart item)
      {
         // Duplicates are judged by SameDataAs, so a second part holding the same data is dropped
         // and the first instance is kept.
         if (!_items.Contains(item, new DataContextPartComparer()))
         {
            _items.Add(item);
         }
      }

      #endregion

      #region Association Operations

      public void AddAssociation(DataContextPart itemA, DataContextPart itemB)
      {
         // Both ends are added as items first, so every association's ends are always present in
         // Items.
         AddItem(itemA);
         AddItem(itemB);

         var association = new DataAssociation(itemA, itemB);
         // Pairs are compared in either end order, so (A,B) and (B,A) count as the same entry.
         if (!_associations.Contains(association, new DataAssociationComparer()))
         {
            _associations.Add(association);
         }
      }

      /// <summary>
      /// Return associations between the passed in data part and other data parts that that the calling data
      /// part context object is associated with
      /// </summary>
      public List<DataAssociation> FindItemAssociations(DataContextPart part)
      {
         List<DataAssociation> itemAssociations = new List<DataAssociation>();
         foreach (DataAssociation association in _associations)
         {
            //  make sure that the result always has the part that the used asked for as the first part
            if (association.End1.SameDataAs(part))
            {
               itemAssociations.Add(association);
            }
            else if (association.End2.SameDataAs(part))
            {
               // The pair is flipped so the requested part is always End1; the result is a new
               // object, not the stored association.
               itemAssociations.Add(new DataAssociation(part, association.End1));
            }
         }
         return itemAssociations;
      }

      /// <summary>
      /// Return all the data context parts that are associated with the passed in
      /// part and have the passed in data type
      /// </summary>
      public List<DataContextPart> FindAssociatedItemsOfType(DataContextPart part, DataContextType type)
      {
         List<DataContextPart> associatedParts = new List<DataContextPart>();
         foreach (DataAssociation association in _associations)
         {
            // Looks in both directions; an association that matches both ways is counted only
            // once, through its End1 side.
            if (association.End1.SameDataAs(part) && association.End2.ContextType == type)
            {
               associatedParts.Add(association.End2);
            }
            else if (association.End2.SameDataAs(part) && association.End1.ContextType == type)
            {
               associatedParts.Add(association.End1);
            }
         }

         return associatedParts;
      }

      #endregion

      #region Lookup Operations

      /// <summary>
      /// Determine if any items of the given type are present in the context
      /// </summary>
      public bool ContainsItemsOfType(DataContextType type)
      {
         foreach (DataContextPart dataItem in _items)
         {
            if (dataItem.ContextType == type)
            {
               return true;
            }
         }

         return false;
      }

      public List<DataContextPart> GetItemsOfType(DataContextType type)
      {
         List<DataContextPart> itemList = new List<DataContextPart>();

         foreach (DataContextPart dataItem in _items)
         {
            if (dataItem.ContextType == type)
            {
               itemList.Add(dataItem);
            }
         }

         return itemList;
      }

      /// <summary>
      /// Return a list of the context types of the data items.
      /// </summary>
      public List<DataContextType> GetAllTypesPresent()
      {
         List<DataContextType> types = new List<DataContextType>();

         foreach (DataContextPart dataItem in _items)
         {
            if (!types.Contains(dataItem.ContextType))
            {
               types.Add(dataItem.ContextType);
            }
         }

         return types;
      }

      #endregion

      #region Cloning

      public DataContextDefinition Clone()
      {
         DataContextDefinition clone = new DataContextDefinition();

         // Shallow: the lists are new, but the parts and associations in them are shared with the
         // original.
         clone._associations.AddRange(_associations);
         clone._items.AddRange(_items);
         clone._principalItem = _principalItem;
         clone._baseSelectedType = _baseSelectedType;
         clone._processedItems.AddRange(_processedItems);
         clone._excludedItems.AddRange(_excludedItems);

         return clone;
      }

      #endregion

      #region Utilities

      private static void AddAssociationsToQueue(Queue<TypeAssociation> typeAssocs, List<TypeAssociation> assocsToX)
      {
         if (assocsToX == null)
         {
            return;
         }

         foreach (TypeAssociation assoc in assocsToX)
         {
            if (!typeAssocs.Contains(assoc))
            {
               typeAssocs.Enqueue(assoc);
            }
         }
      }

      #endregion

      #region Comparing

      /// <summary>
      /// Simple equality comparer for data context part
      /// </summary>
      private class DataContextPartComparer : IEqualityComparer<DataContextPart>
      {
         bool IEqualityComparer<DataContextPart>.Equals(DataContextPart part1, DataContextPart part2)
         {
            if ((part1 != null) && (part2 != null))
            {
               return part1.SameDataAs(part2);
            }
            return (part1 == null) && (part2 == null);
         }
         int IEqualityComparer<DataContextPart>.GetHashCode(DataContextPart part)
         {
            // The hash uses the part's own GetHashCode, not SameDataAs, so two parts that compare
            // equal could hash differently in a hashed collection.
            return part?.GetHashCode() ?? 0;
         }
      }

      /// <summary>
      /// Simple equality comparer for data association
      /// </summary>
      private class DataAssociationComparer : IEqualityComparer<DataAssociation>
      {
         bool IEqualityComparer<DataAssociation>.Equals(DataAssociation associationX, DataAssociation associationY)
         {
            if ((associationX != null) && (associationY != null))
               return (associationX.End1.SameDataAs(associationY.End1) && associationX.End2.SameDataAs(associationY.End2)) ||
                      (associationX.End1.SameDataAs(associationY.End2) && associationX.End2.SameDataAs(associationY.End1));
            return (associationX == null) && (associationY == null);
         }

         int IEqualityComparer<DataAssociation>.GetHashCode(DataAssociation association)
         {
            return association?.GetHashCode() ?? 0;
         }
      }

      #endregion
   }
}
