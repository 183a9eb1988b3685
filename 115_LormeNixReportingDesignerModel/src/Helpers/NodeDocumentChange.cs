/*
 * Undoable change that stores one node's before and after states as XML, keyed by the node's path
 * in the report. Undo and Redo rebuild the node from the matching side. Expression and size nodes
 * only have their text value rewritten in place. Items inside a report item collection are deleted
 * and reinserted at the same index. Any other node is rebuilt and assigned to its parent's named
 * property. In the last two cases, hidden undo/redo state is carried from the old object to its
 * replacement, and the result object is flagged with the kind of content that changed.
 */
using System;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal class NodeDocumentChange : BaseDocumentChange
    {
        private Type _sourceType;
        /// <summary>
        /// Equal to the base path; CanMerge compares it and SetProperty resolves it.
        /// </summary>
        private string _source;
        private string _originalValue;
        private string _updatedValue;

        public NodeDocumentChange( Type sourceType, string location, string originalXml, string updatedXml )
            : base( location )
        {
            _sourceType = sourceType;
            _source = location;
            _originalValue = originalXml;
            _updatedValue = updatedXml;
        }

        private void SetProperty( Layout.DesignReport report, string valueXml, DocumentUpdateResult result )
        {
            // Recorded before the node is looked up, so the path is reported even if the lookup
            // fails.
            result.AddUpdatedPropertyPath( _source );

            // These nodes are kept and only their text is replaced. A deserialized value that is
            // not a string becomes null.
            if (_sourceType == typeof( DesignExpression ))
            {
                if (DocumentPathHelper.TryGetNode( report, _source, out IDocumentPathNode valNode ))
                {
                    if (valNode is DesignExpression valConvert)
                    {
                        string stringVal = RdlPersistenceHelper.DeserializeNode( valConvert.DesignParent, _sourceType, valueXml ) as string;
                        valConvert.Expression = stringVal;
                    }
                }
            }
            else if (_sourceType == typeof( DesignRSize ))
            {
                if (DocumentPathHelper.TryGetNode( report, _source, out IDocumentPathNode valNode ))
                {
                    if (valNode is DesignRSize valConvert)
                    {
                        string stringVal = RdlPersistenceHelper.DeserializeNode( valConvert.DesignParent, _sourceType, valueXml ) as string;
                        valConvert.Original = stringVal;
                    }
                }
            }
            else if (DocumentPathHelper.TryGetParentAndName( report, _source, out IDocumentPathNode parentItemNode, out string name ))
            {
                BaseDesignItem designParent = null;
                
                // Starts at the parent itself and climbs to the nearest BaseDesignItem to give the
                // deserializer its context. The result stays null if no node on the way up
                // qualifies.
                for (IDocumentPathNode node = parentItemNode; node != null; node = node.PathNodeParent)
                {
                    designParent = node as BaseDesignItem;
                    
                    if (designParent != null)
                    {
                        break;
                    }
                }

                DesignItems items = parentItemNode as DesignItems; // The parent is the report's item collection
                
                if (items == null)
                {
                    object newNodeVal = RdlPersistenceHelper.DeserializeNode( designParent, _sourceType, valueXml );

                    if (newNodeVal is ObservableItem designItem)
                    {
                        // Hidden state is read from the value still held by the property and
                        // copied onto the new object before SetNamedProperty, because after that
                        // call the old object is no longer reachable there.
                        ObservableItem oldItem = parentItemNode.GetNamedProperty( name ) as ObservableItem;

                        if (oldItem != null)
                        {
                            var invisiblePropsRef = oldItem.SaveUndoRedoInvisibleProperties();

                            if (invisiblePropsRef != null)
                            {
                                designItem.RestoreUndoRedoInvisibleProperties( invisiblePropsRef );
                            }
                        }
                    }
                    
                    parentItemNode.SetNamedProperty( name, newNodeVal );
                    
                    // Only the first matching type sets a flag; other values add nothing beyond
                    // the recorded path.
                    if (newNodeVal is DesignDataSourceDefn)
                    {
                        result.DataSourcesChanged = true;
                    }
                    else if (newNodeVal is DesignDataSetDefn)
                    {
                        result.DataSetsChanged = true;
                    }
                    else if (newNodeVal is DesignGrouping)
                    {
                        result.PropertyTargetsUpdated = true;
                    }
                }
                else
                {
                    // Deleting and reinserting at the saved index keeps the item's place among its
                    // siblings. The hidden properties are saved before Delete, so they come from
                    // the live item.
                    int itemIndex = items.IndexOfNamed( name );

                    // Save the invisible references
                    var invisiblePropsRef = items[ itemIndex ].SaveUndoRedoInvisibleProperties();

                    items[ itemIndex ].Delete();
                    
                    // (Re)insert the item
                    LayoutDesignItem newLayoutItem = RdlPersistenceHelper.DeserializeNode( designParent, _sourceType, valueXml ) as LayoutDesignItem;

                    // Restore the invisible references
                    if (invisiblePropsRef != null)
                    {
                        newLayoutItem.RestoreUndoRedoInvisibleProperties( invisiblePropsRef );
                    }

                    items.Insert( itemIndex, newLayoutItem );

                    // Notify that the visual children have changed (for total redraw)
                    items.DesignParent.OnNonDesignPropertyChanged( "VisualChildren" );

                    result.ReportItemsChanged = true;
                }
            }
        }
        
        public override bool CanMerge( BaseDocumentChange change )
        {
            NodeDocumentChange newChange = change as NodeDocumentChange;
            // Merges only with another node change at the same path.
            return (newChange != null) && (_source == newChange._source);
        }

        public override void Merge( BaseDocumentChange change )
        {
            NodeDocumentChange newChange = change as NodeDocumentChange;

            if (newChange != null)
            {
                // Keeps this change's original value and takes the newer one's updated value.
                // Changes at X from a to b and then from b to c merge into one that undoes to a
                // and redoes to c.
                _updatedValue = newChange._updatedValue;
            }
        }

        public override void Undo( Layout.DesignReport report, DocumentUpdateResult result )
        {
            SetProperty( report, _originalValue, result );
        }

        public override void Redo( Layout.DesignReport report, DocumentUpdateResult result )
        {
            SetProperty( report, _updatedValue, result );
        }

        public override string ToString()
        {
            return string.Format( "{0}: {1}", _sourceType.Name, _source );
        }
    }
}
