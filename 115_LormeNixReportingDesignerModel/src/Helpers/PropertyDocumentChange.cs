/*
 * Undoable change that keeps a property's old and new values as objects, together with a source
 * path and a destination path. Undo writes the old value at the destination path, and Redo writes
 * the new value at the source path. Both record the path in the result before assigning.
 */
using Simplified = LormeNix.Reporting.DesignerModel;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal class PropertyDocumentChange : BaseDocumentChange
    {
        /// <summary>
        /// Equal to SourcePath when the three-argument constructor is used; Merge can replace it
        /// with a newer change's destination.
        /// </summary>
        private string _destinationPath;
        private object _oldValue;
        private object _updateValue;

        public PropertyDocumentChange( string propertySource, object oldValue, object updateValue ) : 
            base( propertySource )
        {
            _destinationPath = SourcePath;
            _oldValue = oldValue;
            _updateValue = updateValue;
        }

        public PropertyDocumentChange( string propertySource, string propertyDest, object oldValue, object updateValue ) : 
            base( propertySource )
        {
            _destinationPath = propertyDest;
            _oldValue = oldValue;
            _updateValue = updateValue;
        }

        /// <summary>
        /// When the new value is an ObservableItem, hidden undo/redo state is copied onto it from
        /// the value currently at the path before SetNamedProperty replaces that value. Nothing is
        /// assigned if the path cannot be split into a parent and a name.
        /// </summary>
        private void SetPropertyValue( Layout.DesignReport report, string path, object value, DocumentUpdateResult result )
        {
            result.AddUpdatedPropertyPath( path );

            if (DocumentPathHelper.TryGetParentAndName( report, path, out IDocumentPathNode node, out string name ))
            {
                Simplified.ObservableItem newItem = value as Simplified.ObservableItem;
                
                if (newItem != null) // Restore hidden references.
                {
                    Simplified.ObservableItem oldItem = node.GetNamedProperty( name ) as Simplified.ObservableItem;

                    if (oldItem != null)
                    {
                        var invisiblePropsRef = oldItem.SaveUndoRedoInvisibleProperties();

                        if (invisiblePropsRef != null)
                        {
                            newItem.RestoreUndoRedoInvisibleProperties( invisiblePropsRef );
                        }
                    }
                }

                node.SetNamedProperty( name, value );
            }
        }

        public override bool CanMerge( BaseDocumentChange newerChange )
        {
            PropertyDocumentChange newChange = newerChange as PropertyDocumentChange;

            if (newChange == null)
            {
                return false;
            }
            else
            {
                // A newer change merges only when its source equals this change's current
                // destination, so edits made one after another form a chain.
                return newChange.SourcePath == _destinationPath;
            }
        }

        public override void Merge( BaseDocumentChange change )
        {
            PropertyDocumentChange newChange = change as PropertyDocumentChange;

            if (newChange != null)
            {
                // _oldValue and SourcePath stay as they were. Merging P from a to b with P from b
                // to c gives one change that undoes to a and redoes to c.
                _updateValue = newChange._updateValue;
                _destinationPath = newChange._destinationPath;
            }
        }

        public override void Undo( Layout.DesignReport report, DocumentUpdateResult result)
        {
            SetPropertyValue( report, _destinationPath, _oldValue, result );
        }

        public override void Redo( Layout.DesignReport report, DocumentUpdateResult result )
        {
            SetPropertyValue( report, SourcePath, _updateValue, result );
        }
    }
}
