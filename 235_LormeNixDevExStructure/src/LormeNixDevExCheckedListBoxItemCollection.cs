using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class CheckedListBoxItemCollection, the items of a checked list.
    /// </summary>
    public class LormeNixDevExCheckedListBoxItemCollection
    {
        private readonly CheckedListBoxItemCollection _wrappedCheckedListBoxItemCollection;

        public LormeNixDevExCheckedListBoxItemCollection(CheckedListBoxItemCollection wrapped)
        {
            _wrappedCheckedListBoxItemCollection = wrapped;
        }

        internal CheckedListBoxItemCollection WrappedCheckedListBoxItemCollection => _wrappedCheckedListBoxItemCollection;
    }
}
