/*
 * Plate orientation choices, mostly parallel and perpendicular pairs; None is -1, so
 * default(PlateOrientation) is ParallelToMitreLine at 0.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PlateOrientation
    {
        None = -1,
        ParallelToMitreLine,
        PerpendicularToMitreLine,
        ParallelToPlumbLine,
        PerpendicularToPlumbLine,
        ParallelToHighPitchedChord,
        PerpendicularToHighPitchedChord,
        ParallelToLowPitchedChord,
        PerpendicularToLowPitchedChord,
        ParallelToPrimaryWeb,
        PerpendicularToPrimaryWeb,
        ParallelToMainMember,
        PerpendicularToMainMember,
        /// <summary>
        /// From this member on, values 12 to 15 are single members, not pairs.
        /// </summary>
        LowerDiagonal,
        UpperDiagonal,
        ParallelTo45Degree,
        ParallelTo135Degree
    }
}
