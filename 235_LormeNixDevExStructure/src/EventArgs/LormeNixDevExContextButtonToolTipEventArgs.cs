using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// basically a wrapper for @ref DevExpress.Utils.ContextButtonToolTipEventArgs .
    /// This class exposes the data needed for LormeNix.DevEx.Structure image slider tooltip event args.
    /// </summary>
    public class LormeNixDevExContextButtonToolTipEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExContextButtonToolTipEventArgs"/> class.
        /// </summary>
        /// <param name="item">Context item whose tooltip is being shown.(required)</param>
        public LormeNixDevExContextButtonToolTipEventArgs(LormeNixDevExContextItem item)
        {
            // Builds new library args from the wrapped context item. The item must not be null.
            this.WrappedEventArgs = new ContextButtonToolTipEventArgs(item.WrappedContextItem);
        }
        public LormeNixDevExContextButtonToolTipEventArgs(LormeNixDevExContextItem item, object value)
        {
            this.WrappedEventArgs = new ContextButtonToolTipEventArgs(item.WrappedContextItem, value);
        }
        /// <summary>
        /// Wraps library args that already exist, so Text changes reach the tooltip that is being
        /// shown.
        /// </summary>
        public LormeNixDevExContextButtonToolTipEventArgs(ContextButtonToolTipEventArgs toolTipEventArgs) => WrappedEventArgs = toolTipEventArgs;

        /// <summary>
        /// Gets the Item that is represented by the ContextButton that is displayed in the context location.
        /// </summary>
        public LormeNixDevExContextItem Item => new LormeNixDevExContextItem(this.WrappedEventArgs.Item);


        /// <summary>
        /// Returns the value of the associated item.
        /// </summary>
        public object Value => this.WrappedEventArgs.Value;
        /// <summary>
        /// Gets or sets context button tooltip text.
        /// </summary>
        public string Text
        {
            get => this.WrappedEventArgs.Text;
            set => this.WrappedEventArgs.Text = value;
        }

        internal ContextButtonToolTipEventArgs WrappedEventArgs { get; }
    }
}
