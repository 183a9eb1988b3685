using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared
{
    public partial class VisibilityChecker
    {
        /// <summary>
        /// Whether the view shows the primitive: one of its switches is on.
        /// </summary>
        public bool IsVisible(Primitive primitive, DrawingInfo.VisibilityModifiers modifiers)
        {
            return IsVisible(primitive.Mask, false);
        }
    }
}
