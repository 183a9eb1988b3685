using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class GroupPrimitive
    {
        /// <summary>
        /// The picture that stands for the group's entity (its icon from the image archive), for
        /// a view that shows the group as a picture, e.g. when it is drawn too small to read.
        /// Null when the group has none.
        /// </summary>
        public Image Image { get; set; }
    }
}
