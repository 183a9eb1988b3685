using System;

namespace Daldaren.Shared.DrawingPrimitives
{
    // A group of primitives that moves over time (a cursor's animated marker), which no part
    // declares: written from part 020's DrawingViewCursor, which registers such groups of a cursor's
    // custom primitives and advances each on its own interval.
    [Serializable]
    public abstract class AnimatedGroupPrimitive : GroupPrimitive
    {
        protected AnimatedGroupPrimitive(string name, Guid id, VisibilityCheckType visibilityMode, int interval)
            : base(name, id, visibilityMode)
        {
            Interval = interval;
        }

        /// <summary>
        /// The time, in milliseconds, between two steps of the animation.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Advances the animation by the elapsed time, in seconds, since its last step.
        /// </summary>
        public abstract void Update(float elapsed);
    }
}
