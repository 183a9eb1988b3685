/*
 * Wraps a tree list focused-column-changed event and exposes the new and previous focused columns
 * as LormeNixDevExTreeListColumn wrappers.
 */
using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExFocusedColumnChangedEventArgs
    {
        private readonly FocusedColumnChangedEventArgs _wrappedArgs;

        public LormeNixDevExFocusedColumnChangedEventArgs(FocusedColumnChangedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        /// <summary>
        /// The LormeNixDevExTreeListColumn wrapper of the focused column
        /// </summary>
        public LormeNixDevExTreeListColumn Column
        {
            // A new wrapper is built on every read, so two reads give two distinct objects. When
            // the wrapped column is null, this returns null instead of a wrapper around null.
            get
            {
                if (_wrappedArgs.Column != null)
                {
                    return new LormeNixDevExTreeListColumn(_wrappedArgs.Column);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The LormeNixDevExTreeListColumn wrapper of the previously focused column
        /// </summary>
        public LormeNixDevExTreeListColumn OldColumn
        {
            // Follows the same rule as Column: null when the wrapped previous column is null,
            // otherwise a fresh wrapper on each read.
            get
            {
                if (_wrappedArgs.OldColumn != null)
                {
                    return new LormeNixDevExTreeListColumn(_wrappedArgs.OldColumn);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
