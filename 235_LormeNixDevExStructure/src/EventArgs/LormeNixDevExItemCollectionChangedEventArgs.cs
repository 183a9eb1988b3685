using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx context item collection changed event args.
    /// </summary>
    public class LormeNixDevExItemCollectionChangedEventArgs
    {
        internal LormeNixDevExItemCollectionChangedEventArgs(ItemCollectionChangedEventArgs eventArgs)
        {
            WrappedEventArgs = eventArgs;
        }
        /// <summary>
        /// Index and IsRemoved are read live from these args.
        /// </summary>
        internal ItemCollectionChangedEventArgs WrappedEventArgs { get; }

        public int Index => WrappedEventArgs.Index;

        public bool IsRemoved => WrappedEventArgs.IsRemoved;
    }
}
