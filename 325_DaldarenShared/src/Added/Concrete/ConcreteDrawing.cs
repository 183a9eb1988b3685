namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// One shared empty buffer, for entities that draw nothing in a view (part 195); callers add
        /// nothing to it.
        /// </summary>
        public static readonly DrawingBuffer ReadonlySingleton = new DrawingBuffer();
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    public abstract partial class DisplayLabelSettingsBase
    {
        /// <summary>
        /// The label template in its internal form (the tokens the label manager parses).
        /// </summary>
        public string InternalTemplate
        {
            get { return ContainedProps.Template; }
        }
    }
}
