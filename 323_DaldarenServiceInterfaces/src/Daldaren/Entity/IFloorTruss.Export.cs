// What part 170's floor panel CDT output reads of a floor truss: its label and its width.
// Part 006's floor truss holds both (its Label, and its properties' FloorTrussWidth, the whole
// width across its plies: one ply is FloorTrussWidth / Ply wide there, as in part 170).
namespace Daldaren.Entity
{
    public partial interface IFloorTruss
    {
        /// <summary>
        /// The truss's label, or null before one is made.
        /// </summary>
        ILabel Label { get; }

        /// <summary>
        /// The truss's width across all its plies.
        /// </summary>
        float TrussWidth { get; }
    }
}
