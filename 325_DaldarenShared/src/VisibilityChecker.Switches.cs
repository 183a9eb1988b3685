using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared
{
    // The view's switches and single entities that the exporters (parts 266, 293) build a checker from.
    public partial class VisibilityChecker
    {
        public VisibilityChecker(SwitchInfoCollection switches, EntityVisibilitySwitches entityVisibilitySwitches)
            : this(switches.OverallMask)
        {
            EntityVisibilitySwitches = entityVisibilitySwitches;
        }

        public EntityVisibilitySwitches EntityVisibilitySwitches { get; }

        /// <summary>
        /// Whether one of the view's switches shows the mask.
        /// </summary>
        public bool IsVisible(Mask mask)
        {
            return IsVisible(mask, false);
        }

        /// <summary>
        /// Whether the view shows the primitive: its mask is switched on and, for an entity's group,
        /// the entity is not hidden.
        /// </summary>
        public bool IsVisible(Primitive primitive, DrawingInfo.VisibilityModifiers modifiers)
        {
            if (primitive is GroupPrimitive group
                && (HiddenEntities.Contains(group.ID) || EntityVisibilitySwitches?.IsVisible(group.ID) == false
                    || UserDefinedEntityVisibilityOverrides.GetVisibility(group.ID) == false))
                return false;
            return IsVisible(primitive.Mask);
        }
    }
}
