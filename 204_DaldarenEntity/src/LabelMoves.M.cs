using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>The label moves the wood wall asks of its labels.</summary>
    public static class LabelMoves
    {
        /// <summary>
        /// Moves the label (its text, anchor and leader) by the move from the old point to the new
        /// one: a pinned label follows its member's moved label point so.
        /// </summary>
        public static void MoveLocation(this ILabel label, FPoint oldPoint, FPoint newPoint)
        {
            label.TranslateLocation(oldPoint, oldPoint, newPoint, newPoint);
        }
    }
}
