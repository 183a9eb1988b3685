using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class ContextItemCollection, the context buttons of an editor.
    /// </summary>
    public class LormeNixDevExContextItemCollection
    {
        private readonly ContextItemCollection _wrappedContextItemCollection;

        public LormeNixDevExContextItemCollection(ContextItemCollection wrapped)
        {
            _wrappedContextItemCollection = wrapped;
        }

        internal ContextItemCollection WrappedContextItemCollection => _wrappedContextItemCollection;
    }
}
