/*
 * Wraps a DevExpress filter-editor ShowValueEditorEventArgs. It exposes the clause node whose
 * value editor is being shown and lets a handler supply a custom repository item for it.
 */
using DevExpress.XtraEditors.Filtering;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExShowValueEditorEventArgs
    {
        private ShowValueEditorEventArgs _wrappedShowValueEditorEventArgs;

        public LormeNixDevExShowValueEditorEventArgs(ShowValueEditorEventArgs args)
        {
            _wrappedShowValueEditorEventArgs = args;
        }

        public LormeNixDevExClauseNode CurrentNode
        {
            get { return new LormeNixDevExClauseNode(_wrappedShowValueEditorEventArgs.CurrentNode); }
        }

        public LormeNixDevExRepositoryItem CustomRepositoryItem
        {
            get
            { 
                return _wrappedShowValueEditorEventArgs.CustomRepositoryItem.ToLormeNix();
            }
            set
            {
                // The value must be non-null, because its WrappedRepositoryItem is what the
                // wrapped args receive.
                _wrappedShowValueEditorEventArgs.CustomRepositoryItem = value.WrappedRepositoryItem;
            }
        }
    }
}
