/*
 * Records the node insertions and deletions that turn one collection state into another, for undo
 * and redo. CreateChange walks the original and updated lists side by side, comparing nodes by
 * reference, and emits a CollectionChangeItem for each difference. Nodes that will need to be
 * re-inserted are kept as serialized text. Undo and Redo resolve the collection from the source
 * path and replay every item in list order in the chosen direction. They then flag the parts of
 * the update result that depend on the kind of collection changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    // IndexedCollectionChange contains the changes needed to convert
    // one document collection state into another. The process is not
    // very efficient, as multiple items in a list may be converted to a
    // delete then an insert rather than a move.
    internal class IndexedCollectionChange : BaseDocumentChange
    {
        private class CollectionChangeItem
        {
            /// <summary>
            /// True for insertion items, so undo removes the node. False for deletion items, so
            /// undo re-inserts it.
            /// </summary>
            private bool _deleteOnUndo;
            private int _insertAt;
            private int _deleteAt;

            private string _itemData;
            private Type _itemType;

            private CollectionChangeItem(int insertAt, int deleteAt, IDocumentPathNode node)
            {
                _deleteOnUndo = true;
                _insertAt = insertAt;
                _deleteAt = deleteAt;
                _itemType = node.GetType();

                var observable = node as ObservableItem;
                if (observable != null)
                {
                    // The node is serialized when the change is created, so redo can re-create it.
                    // A node that is not an ObservableItem leaves _itemData null.
                    _itemData = RdlPersistenceHelper.SerializeNode(observable);
                }
            }

            private CollectionChangeItem(int insertAt, int deleteAt, IDocumentPathNode node, string originalXml)
            {
                _deleteOnUndo = false;
                _insertAt = insertAt;
                _deleteAt = deleteAt;
                _itemType = node.GetType();

                _itemData = originalXml;
            }

            public static CollectionChangeItem CreateInsertionItem(int insertAt, int deleteAt, IDocumentPathNode node)
            {
                return new CollectionChangeItem(insertAt, deleteAt, node);
            }

            public static CollectionChangeItem CreateDeletionItem(int insertAt, int deleteAt, IDocumentPathNode node, string originalXml)
            {
                return new CollectionChangeItem(insertAt, deleteAt, node, originalXml);
            }


            /// <summary>
            /// Removes the node at _deleteAt when the direction calls for removal. Otherwise it
            /// rebuilds the node from its stored text and inserts it at _insertAt.
            /// </summary>
            public void Apply(bool isUndo, IDocumentNodeCollection collection)
            {
                if (isUndo == _deleteOnUndo)
                {
                    collection.RemoveNodeAt(_deleteAt);
                }
                else
                {
                    var parentNode = collection.DocumentParent;

                    BaseDesignItem parentDesignItem = null;
                    // The loop moves up through PathNodeParent until it reaches a
                    // BaseDesignItem or runs out of parents.
                    while (parentNode != null)
                    {
                        parentDesignItem = parentNode as BaseDesignItem;
                        if (parentDesignItem != null)
                        {
                            break;
                        }

                        parentNode = parentNode.PathNodeParent;
                    }

                    // The nearest BaseDesignItem ancestor, or null if there is none, is passed to
                    // deserialization. If the result is null or not a path node, nothing is
                    // inserted.
                    var node = RdlPersistenceHelper.DeserializeNode(parentDesignItem, _itemType, _itemData) as IDocumentPathNode;
                    if (node != null)
                    {
                        collection.InsertNodeAt(_insertAt, node);
                    }
                }
            }

            /// <summary>
            /// Describes the item in its redo direction.
            /// </summary>
            public override string ToString()
            {
                if (_deleteOnUndo)
                {
                    return string.Format("Insert at {0}", _insertAt);
                }
                else
                {
                    return string.Format("Delete at {0}", _deleteAt);
                }
            }
        }

        private IList<CollectionChangeItem> _changes;

        private IndexedCollectionChange(string sourcePath, IList<CollectionChangeItem> changes)
            : base(sourcePath)
        {
            _changes = changes;
        }

        /// <summary>
        /// Returns null when either list is null or when the lists match. serializedOriginals must
        /// be index-aligned with original. Trace for [A,B,C] → [A,C,D]: A matches; B differs and C
        /// appears later in original, so B is recorded as a deletion with insertAt 1 and deleteAt
        /// 1; C matches; D is left over, so it is recorded as an insertion with insertAt 2 and
        /// deleteAt 3.
        /// </summary>
        public static IndexedCollectionChange CreateChange(string sourcePath, IList<IDocumentPathNode> original, IList<IDocumentPathNode> updated, IList<string> serializedOriginals)
        {
            IndexedCollectionChange change = null;

            if (original != null && updated != null)
            {
                var changes = new List<CollectionChangeItem>();

                int index = 0;
                int offset = 0;

                while (index < original.Count && offset < updated.Count)
                {
                    var originalStep = original[index];
                    var updatedStep = updated[offset];

                    if (originalStep == updatedStep)
                    {
                        index++;
                        offset++;

                        continue;
                    }

                    // If the updated node appears further on in the original, the current original
                    // node is treated as removed. Otherwise the updated node is treated as new.
                    // Only the remainder of the original, from index + 1, is searched.
                    if (Contains(original, updatedStep, index + 1))
                    {
                        changes.Add(CollectionChangeItem.CreateDeletionItem(index, offset, originalStep, serializedOriginals[index]));
                        index++;
                    }
                    else
                    {
                        changes.Add(CollectionChangeItem.CreateInsertionItem(offset, index, updatedStep));
                        offset++;
                    }
                }

                while (index < original.Count)
                {
                    var removed = original[index];

                    // For these trailing deletions the index and offset arguments are passed in
                    // the same order as the deletion in the loop above.
                    changes.Add(CollectionChangeItem.CreateDeletionItem(index, offset, removed, serializedOriginals[index]));
                    ++index;
                }

                // Updated nodes left over after the original list is exhausted become insertions.
                while (offset < updated.Count)
                {
                    var inserted = updated[offset];

                    changes.Add(CollectionChangeItem.CreateInsertionItem(offset, index, inserted));
                    ++offset;
                }

                if (changes.Count > 0)
                {
                    change = new IndexedCollectionChange(sourcePath, changes);
                }
            }

            return change;
        }

        /// <summary>
        /// Uses reference equality. A negative searchStart is raised to 0.
        /// </summary>
        private static bool Contains(IList<IDocumentPathNode> nodes, IDocumentPathNode node, int searchStart)
        {
            for (int i = Math.Max(searchStart, 0); i < nodes.Count; ++i)
            {
                if (nodes[i] == node)
                {
                    return true;
                }
            }

            return false;
        }

        public override void Undo(DesignReport report, DocumentUpdateResult result)
        {
            Apply(report, result, true);
        }

        public override void Redo(DesignReport report, DocumentUpdateResult result)
        {
            Apply(report, result, false);
        }

        private void Apply(DesignReport report, DocumentUpdateResult result, bool isUndo)
        {
            IDocumentPathNode parent;
            string propertyName;
            // If the path no longer resolves, nothing is applied and no result flags are set.
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out parent, out propertyName))
            {
                var collection = parent.GetNamedProperty(propertyName) as IDocumentNodeCollection;
                if (collection != null)
                {
                    foreach (var change in _changes)
                    {
                        change.Apply(isUndo, collection);
                    }

                    result.AddUpdatedPropertyPath(SourcePath);
                }

                // The flags depend only on the collection's type, not on how many items changed.
                if (collection is DesignDataSourceDefinitions)
                {
                    result.DataSourcesChanged = true;
                }
                else if (collection is DesignDataSetDefinitions)
                {
                    result.DataSetsChanged = true;
                }
                else if (collection is DesignCustomColours)
                {
                    result.PropertyTargetsUpdated = true;
                    result.UpdateVisualsRequired = true;
                }
            }
        }
    }
}
