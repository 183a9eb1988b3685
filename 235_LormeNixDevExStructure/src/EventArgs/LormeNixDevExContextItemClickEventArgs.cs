/*
 * Wraps a DevExpress context item click event and passes every read straight to the wrapped args.
 * Setting DataItem writes into those args as well.
 */
using DevExpress.Utils;
using System.Drawing;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExContextItemClickEventArgs
    {
        internal LormeNixDevExContextItemClickEventArgs(ContextItemClickEventArgs args) => WrappedEventArgs = args;
        public ContextItem Item => WrappedEventArgs.Item;
        public object DataItem
        {
            get => WrappedEventArgs.DataItem;
            set => WrappedEventArgs.DataItem = value;
        }
        public Rectangle ScreenBounds => WrappedEventArgs.ScreenBounds;
        internal ContextItemClickEventArgs WrappedEventArgs { get; }
    }
}
