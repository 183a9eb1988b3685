namespace Daldaren.Entity
{
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// A roof fascia as part 024's fascia utilities see it: a structural roof member on a roof
    /// plane, with its two sides, and its ends made from the lines it is cut to.
    /// </summary>
    public interface IRoofFascia : IAddinRoofSolid, ILinearStructural
    {
        IPlane RoofPlane { get; }

        new RoofFasciaProperties Properties { get; }

        /// <summary>
        /// The reference line in 3D.
        /// </summary>
        LineSeg3D RefSegment3D { get; }

        LineSeg LeftSide { get; }

        LineSeg RightSide { get; }

        /// <summary>
        /// Makes both ends from the lines they are cut to.
        /// </summary>
        void Create(EntitySegment startSegment, EntitySegment endSegment);

        /// <summary>
        /// Makes the start end (atStart) or the end end from the line it is cut to.
        /// </summary>
        void Create(EntitySegment segment, bool atStart);

        void Rebuild();

        /// <summary>
        /// The fascia's label in the plan (part 088's outlooker framing).
        /// </summary>
        ILabel Label { get; set; }

        /// <summary>
        /// The lines the fascia's start and end are cut to.
        /// </summary>
        EntitySegment StartTrimDetail { get; }

        EntitySegment EndTrimDetail { get; }

        /// <summary>
        /// Takes the fascia back from the stretch of the line between the start and end lines (delete
        /// comes back true when none of it is left).
        /// </summary>
        void ClipToLines(LineEq fasciaLine, LineEq startLine, LineEq endLine, ref bool delete);
    }
}
