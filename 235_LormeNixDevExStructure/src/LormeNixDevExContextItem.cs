using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class ContextItem, a button shown on an item of an editor.
    /// </summary>
    public class LormeNixDevExContextItem
    {
        private readonly ContextItem _wrappedContextItem;

        public LormeNixDevExContextItem(ContextItem wrapped)
        {
            _wrappedContextItem = wrapped;
        }

        internal ContextItem WrappedContextItem => _wrappedContextItem;
    }
}
