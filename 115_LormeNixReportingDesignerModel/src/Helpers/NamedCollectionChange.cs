/*
 * Records the difference between two name-ordered lists of document nodes as an undoable change to
 * a named collection, and replays it. CreateChange walks the original and updated lists side by
 * side. It turns each step into a replacement, a deletion or an insertion record, and anchors each
 * record on the name that precedes it. Undo and Redo look up the collection again by its path in
 * the report and run every record in turn. They then tell the visual parent chosen by
 * GetVisualParentPath which visual items were added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal class NamedCollectionChange : BaseDocumentChange
    {
        /// <summary>
        /// Built by CreateChange and only read afterwards; each record is stored as XML, so the
        /// list holds no live nodes.
        /// </summary>
        private IList<CollectionChangeItem> _collectionChanges;
        /// <summary>
        /// Path of the item notified after Apply, or null when the collection's parent is neither
        /// cell-like nor a VisualDesignItem.
        /// </summary>
        private string _visualParentPath;

        /// <summary>
        /// Private, so instances come only from CreateChange, which passes a non-empty record list.
        /// </summary>
        private NamedCollectionChange( string collectionPath, string visualParentPath, IList<CollectionChangeItem> collectionChanges )
            : base( collectionPath )
        {
            _collectionChanges = collectionChanges;
            _visualParentPath = visualParentPath;
        }

        /// <summary>
        /// Returns null when either list is null or when the lists yield no records, so callers
        /// must check before keeping the change. idToOriginalXml must hold XML for every original
        /// name that ends up replaced or deleted; a missing name throws from the dictionary
        /// indexer.
        /// </summary>
        internal static NamedCollectionChange CreateChange( IDocumentNamedCollection collection, IList<IDocumentPathNode> original,
            IList<IDocumentPathNode> update, Dictionary<string, string> idToOriginalXml )
        {
            NamedCollectionChange result = null;

            if ((original != null) && (update != null))
            {
                // An updated name found in this set belongs to an item that is still in the
                // original list. The original item under the cursor is then treated as removed,
                // rather than the updated item being treated as new.
                HashSet<string> oldNameSet = new HashSet<string>();

                foreach (IDocumentPathNode item in original)
                {
                    oldNameSet.Add( item.DocumentNodeName );
                }

                List<CollectionChangeItem> changes = new List<CollectionChangeItem>();
                // Anchors hold the last original name kept or deleted, used to place items on
                // undo, and the last updated name kept or inserted, used on redo. Both start null,
                // so a record made at the very first position has a null anchor.
                string undoLastDeletedItemID = null;
                string redoLastInsertedItemID = null;
                int oldIndex = 0;
                int newIndex = 0;

                // Example: original [A,B] and update [A,C,B], with A and B the same objects in
                // both. A matches and writes no record. C is not an original name, so it becomes
                // one insertion after A. B then matches. Undo removes C, and redo puts C back
                // after A.
                while ((oldIndex < original.Count) && (newIndex < update.Count))
                {
                    IDocumentPathNode origItem = original[ oldIndex ];
                    IDocumentPathNode updateItem = update[ newIndex ];
                    string origItemName = origItem.DocumentNodeName;
                    string updateItemName = updateItem.DocumentNodeName;

                    if (origItemName == updateItemName)
                    {
                        // The same name and the same object means no change and no record. A
                        // different object with the same name becomes a replacement that holds the
                        // original XML and the new node's serialization.
                        if (!ReferenceEquals( origItem, updateItem ))
                        {
                            changes.Add( CollectionChangeItem.CreateReplaceChange( undoLastDeletedItemID,
                                redoLastInsertedItemID, updateItem, idToOriginalXml[ origItemName ] ) );
                        }
                        // A matched item advances both anchors even when no record was written.
                        undoLastDeletedItemID = origItemName;
                        redoLastInsertedItemID = updateItemName;
                        oldIndex ++;
                        newIndex ++;
                    }
                    else if (oldNameSet.Contains( updateItemName ))
                    {
                        // The updated name still appears in the original list, so the original
                        // item here is missing from the new order. Example: original [A,B,C] and
                        // update [A,C]. At B versus C, C is an original name, so B is recorded as
                        // deleted with anchor A, and undo reinserts B after A.
                        changes.Add( CollectionChangeItem.CreateDeletionChange(
                            undoLastDeletedItemID, origItem, idToOriginalXml[ origItemName ] ) );
                        undoLastDeletedItemID = origItemName;
                        oldIndex ++;
                    }
                    else
                    {
                        // The updated name is not in the original list at all, so the item is new.
                        // Only the redo anchor moves, because undoing this record just removes the
                        // item.
                        changes.Add( CollectionChangeItem.CreateInsertionChange( redoLastInsertedItemID, updateItem ) );
                        redoLastInsertedItemID = updateItemName;
                        newIndex ++;
                    }
                }

                // Originals left over after the walk are recorded as deletions, chained so that on
                // undo each one reinserts after the one before it.
                while (oldIndex < original.Count)
                {
                    IDocumentPathNode origItem = original[ oldIndex ];

                    changes.Add( CollectionChangeItem.CreateDeletionChange(
                        undoLastDeletedItemID, origItem, idToOriginalXml[ origItem.DocumentNodeName ] ) );
                    undoLastDeletedItemID = origItem.DocumentNodeName;
                    oldIndex ++;
                }

                // Updated names already in the original list were moved. They were recorded as
                // deleted above, so they are inserted here again. They also become the anchor for
                // the items that follow them.
                while (newIndex < update.Count)
                {
                    IDocumentPathNode updateItem = update[ newIndex ];
                    string updateItemName = updateItem.DocumentNodeName;

                    changes.Add( CollectionChangeItem.CreateInsertionChange(
                        redoLastInsertedItemID, updateItem ) );
                    redoLastInsertedItemID = updateItemName;
                    newIndex ++;
                }

                if (changes.Count > 0)
                {
                    // The cast requires the collection to also be a path node, or it throws.
                    string colPath = DocumentPathHelper.GetNodePath( (IDocumentPathNode)collection );
                    string visualParent = GetVisualParentPath( collection );

                    result = new NamedCollectionChange( colPath, visualParent, changes );
                    result.IsLongDuration = collection is DesignItems;
                }
            }

            return result;
        }

        /// <summary>
        /// For parents that are table or matrix cells, corners, or static or dynamic column and row
        /// nodes, this returns the path one level above that parent. A VisualDesignItem parent is
        /// used directly. Any other parent, or a null collection, gives null.
        /// </summary>
        private static string GetVisualParentPath( IDocumentNamedCollection collection )
        {
            if (collection != null)
            {
                IDocumentPathNode parent = collection.PathNodeParent;

                if ((parent is Layout.DesignTableCell) ||
                    (parent is Layout.DesignMatrixCell) ||
                    (parent is DesignCorner) ||
                    (parent is DesignStaticColumn) ||
                    (parent is DesignStaticRow) ||
                    (parent is DesignDynamicColumns) ||
                    (parent is DesignDynamicRows))
                {
                    parent = parent.PathNodeParent;
                    return DocumentPathHelper.GetNodePath( parent );
                }
                else if (parent is VisualDesignItem)
                {
                    return DocumentPathHelper.GetNodePath( parent );
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the collection from SourcePath on each call rather than holding a node. If the
        /// path no longer leads to a named collection, nothing is applied.
        /// </summary>
        private void Apply( bool isUndo, Layout.DesignReport report )
        {
            IDocumentPathNode node;

            if (DocumentPathHelper.TryGetNode( report, SourcePath, out node ) && (node is IDocumentNamedCollection))
            {
                IDocumentNamedCollection collection = node as IDocumentNamedCollection;
                // Gathers every visual item the records create, nested children included, for one
                // notification at the end.
                List<VisualDesignItem> added = new List<VisualDesignItem>( _collectionChanges.Count );

                // Undo and redo both run the records in recorded order. A record anchored on a
                // name can then find that name already in place.
                if (isUndo)
                {
                    foreach (CollectionChangeItem item in _collectionChanges)
                    {
                        item.Apply( isUndo, report, collection, added );
                    }
                }
                else
                {
                    for (int i = 0; i < _collectionChanges.Count; i ++)
                    {
                        _collectionChanges[ i ].Apply( false, report, collection, added );
                    }
                }

                // Runs after all records, so the parent sees the finished collection.
                // VisualChildren is raised even when nothing was added, for example after
                // deletions only.
                if (DocumentPathHelper.TryGetNode( report, _visualParentPath, out node ))
                {
                    VisualDesignItem parent = node as VisualDesignItem;

                    if (parent != null)
                    {
                        if (added.Count > 0)
                        {
                            parent.OnVisualItemsAdded( added );
                        }

                        parent.OnNonDesignPropertyChanged( "VisualChildren" );
                    }
                }
            }
        }

        public override void Undo( Layout.DesignReport report, DocumentUpdateResult result )
        {
            Apply( true, report );
            // Set even when the collection path could not be resolved and nothing was applied.
            result.ReportItemsChanged = true;
        }

        public override void Redo( Layout.DesignReport report, DocumentUpdateResult result )
        {
            Apply( false, report );
            result.ReportItemsChanged = true;
        }

        /// <summary>
        /// Names what a record does on undo. Redo does the reverse, and Replace swaps the item in
        /// both directions.
        /// </summary>
        private enum ChangeOperation
        {
            Delete,
            Insert,
            Replace,
        }

        /// <summary>
        /// One step of the diff, kept as XML plus the node type so that each undo or redo builds
        /// fresh nodes.
        /// </summary>
        private class CollectionChangeItem
        {
            /// <summary>
            /// An insertion record holds Delete here and a deletion record holds Insert.
            /// </summary>
            private ChangeOperation _actionOnUndo;
            private string _id;
            /// <summary>
            /// Anchor for the insert this record performs: the undo anchor for replacements and
            /// deletions, the redo anchor for insertions.
            /// </summary>
            private string _idAfter;
            private string _idReplaceAfter;
            /// <summary>
            /// Original XML for replacements and deletions; for insertions, the new node serialized
            /// when the record was built.
            /// </summary>
            private string _itemData;
            private string _replacementData;
            private Type _itemType;

            private CollectionChangeItem( string idUndoAfter, string idRedoAfter, IDocumentPathNode updateNode, string originalXml )
            {
                _actionOnUndo = ChangeOperation.Replace;
                _id = updateNode.DocumentNodeName;
                _idAfter = idUndoAfter;
                _idReplaceAfter = idRedoAfter;
                _itemData = originalXml;
                // Captured as text at construction; redo rebuilds from this string, not from the
                // node object.
                _replacementData = RdlPersistenceHelper.SerializeNode( (ObservableItem)updateNode );
                _itemType = updateNode.GetType();
            }

            private CollectionChangeItem( string insertAfter, IDocumentPathNode node )
            {
                _actionOnUndo = ChangeOperation.Delete;
                _id = node.DocumentNodeName;
                _idAfter = insertAfter;
                _itemData = RdlPersistenceHelper.SerializeNode( node as ObservableItem );
                _itemType = node.GetType();
            }

            private CollectionChangeItem( string insertAfter, IDocumentPathNode node, string originalXml )
            {
                _actionOnUndo = ChangeOperation.Insert;
                _id = node.DocumentNodeName;
                _idAfter = insertAfter;
                _itemData = originalXml;
                _itemType = node.GetType();
            }

            public static CollectionChangeItem CreateInsertionChange( string insertAfter, IDocumentPathNode node )
            {
                // The two-argument constructor sets the undo action to Delete, which makes this
                // record an insertion.
                return new CollectionChangeItem( insertAfter, node );
            }

            public static CollectionChangeItem CreateReplaceChange( string idUndoAfter, string idRedoAfter,
                IDocumentPathNode updateNode, string originalXml )
            {
                return new CollectionChangeItem( idUndoAfter, idRedoAfter, updateNode, originalXml );
            }

            public static CollectionChangeItem CreateDeletionChange( string insertAfter, IDocumentPathNode node, string originalXml )
            {
                // A deletion record keeps the XML supplied by the caller instead of serializing
                // the node, and sets the undo action to Insert.
                return new CollectionChangeItem( insertAfter, node, originalXml );
            }

            /// <summary>
            /// A replacement always removes by name first, then inserts the original or the
            /// replacement XML depending on isUndo. Other records remove the item when undoing an
            /// insertion or redoing a deletion. In the remaining two cases they insert _itemData
            /// after _idAfter.
            /// </summary>
            public void Apply( bool isUndo, Layout.DesignReport report, IDocumentNamedCollection collection, List<VisualDesignItem> addedVisualItems )
            {
                if (_actionOnUndo == ChangeOperation.Replace)
                {
                    collection.RemoveNamed( _id );

                    if (isUndo)
                    {
                        InsertNewItem( collection, _itemData, _idAfter, addedVisualItems );
                    }
                    else
                    {
                        InsertNewItem( collection, _replacementData, _idReplaceAfter, addedVisualItems );
                    }
                }
                else if (isUndo == (_actionOnUndo == ChangeOperation.Delete))
                {
                    collection.RemoveNamed( _id );
                }
                else
                {
                    InsertNewItem( collection, _itemData, _idAfter, addedVisualItems );
                }
            }

            /// <summary>
            /// Labels describe the redo direction, so a record whose undo action is Delete reads as
            /// Insert.
            /// </summary>
            public override string ToString()
            {
                switch (_actionOnUndo)
                {
                    case ChangeOperation.Delete:
                        return "Insert " + _id;
                    case ChangeOperation.Insert:
                        return "Delete " + _id;
                    case ChangeOperation.Replace:
                    default:
                        return "Replace " + _id;
                }
            }

            /// <summary>
            /// A node is built only when the collection is DesignItems, using its DesignParent as
            /// the deserialization context. For any other collection changeNode stays null and
            /// nothing is inserted.
            /// </summary>
            private void InsertNewItem( IDocumentNamedCollection collection, string itemXml, string afterId, List<VisualDesignItem> addedVisualItems )
            {
                IDocumentPathNode changeNode = null;
                
                if (collection is DesignItems parent)
                {
                    changeNode = RdlPersistenceHelper.DeserializeNode( parent.DesignParent, _itemType, itemXml ) as IDocumentPathNode;

                    if (changeNode is VisualDesignItem visChangeNode)
                    {
                        EnumerateAddedVisualItems( visChangeNode, addedVisualItems );
                    }
                }

                if (changeNode != null)
                {
                    collection.InsertNamed( afterId, changeNode );
                }
            }

            /// <summary>
            /// Depth-first with the parent before its children. For P with children X and Y, where
            /// X has a child Z, the list gains P, X, Z, Y.
            /// </summary>
            private static void EnumerateAddedVisualItems( VisualDesignItem parent, List<VisualDesignItem> itemsAdded )
            {
                itemsAdded.Add( parent );

                foreach (VisualDesignItem child in parent.VisualChildren)
                {
                    EnumerateAddedVisualItems( child, itemsAdded );
                }
            }
        }
    }
}
