using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Truss;
using LormeNix.ModeledTruss;

// The roof truss's members of ITruss that part 088's fill-gap, gable and fascia framing read and no file
// holds: written from those callers, with only the members called.
namespace Daldaren.Entity
{
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// The top chord's line at the left (right) end as it was before a fascia there reshaped it, or null.
        /// </summary>
        public LineSeg3D OriginalLeftTopChord { get; set; }

        public LineSeg3D OriginalRightTopChord { get; set; }

        /// <summary>
        /// The entities drawn from the truss's design: those its design data cache holds.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IEntity> TrussDesignEntities
        {
            get { return DesignDataCache?.DesignEntities ?? Enumerable.Empty<IEntity>(); }
        }

        /// <summary>
        /// The truss's gable, as its properties hold it.
        /// </summary>
        public GableType GableStatus
        {
            get { return Properties.GableStatus; }
            set { Properties.GableStatus = value; }
        }

        /// <summary>
        /// Whether the top chord is one slope: a single top chord plane.
        /// </summary>
        public bool IsMonoPitched
        {
            get { return TCPlanes.Count == 1; }
        }

        /// <summary>
        /// The height of the bottom chord (as it sits by default).
        /// </summary>
        public float BottomHeight
        {
            get { return DefaultBCHeight; }
        }

        /// <summary>
        /// Turns the truss end for end: each plan line runs the other way (the second line, reversed, becomes
        /// the first, so the plies stay where they are), left and right chord ends, end settings and the
        /// planes' order are swapped.
        /// </summary>
        public void SwapEnds()
        {
            LineSeg lineA = tLineA;
            LineSeg lineB = tLineB;
            SetPlanLines(new LineSeg(lineB.EndPoint, lineB.StartPoint), new LineSeg(lineA.EndPoint, lineA.StartPoint));
            Ends.SwapEnds();
            Properties.SwapEnds();
            TCPlanes.Reverse();
            BCPlanes.Reverse();
            AltTCPlanes.Reverse();
            AltBCPlanes.Reverse();
            LineSeg3D left = OriginalLeftTopChord;
            OriginalLeftTopChord = OriginalRightTopChord;
            OriginalRightTopChord = left;
        }

        /// <summary>
        /// Whether the truss runs parallel to the other in plan.
        /// </summary>
        public bool IsParallel(ITruss truss)
        {
            return truss != null && tLineA.IsParallel(truss.tLineA);
        }

        /// <summary>
        /// Whether the truss is a jack: of the jack kind, or with a top chord end cut along another truss.
        /// </summary>
        public bool HasJackCharacteristics()
        {
            return Type == TrussType.Jack
                || Ends.TCLeft.definingEntity?.SelectedEntity is ITruss
                || Ends.TCRight.definingEntity?.SelectedEntity is ITruss;
        }

        /// <summary>
        /// A copy of the truss, made as the truss manager makes one (properties, kind, plan lines, a design
        /// cache of its own, copies of the planes and ends) and built; held by no level.
        /// </summary>
        public ITruss CreateCopy()
        {
            RoofTrussEntity copy = new RoofTrussEntity();
            copy.Properties = (TrussProperties)Properties.Clone();
            copy.Type = Type;
            copy.BuildType = BuildType;
            copy.LastLevelBottomHeight = LastLevelBottomHeight;
            copy.SetPlanLines(tLineA, tLineB);
            copy.SetDesignDataCache(new TrussDesignDataCache());
            copy.TCPlanes = TCPlanes.Copy();
            copy.BCPlanes = BCPlanes.Copy();
            copy.AltTCPlanes = AltTCPlanes.Copy();
            copy.AltBCPlanes = AltBCPlanes.Copy();
            copy.Ends = new TrussEndGroup(Ends);
            copy.OriginalLeftTopChord = OriginalLeftTopChord;
            copy.OriginalRightTopChord = OriginalRightTopChord;
            copy.ReBuildTruss();
            return copy;
        }

        /// <summary>
        /// Takes the truss out of the container (or level) that holds it.
        /// </summary>
        public void Delete()
        {
            RemoveFromParentContainer();
        }
    }
}
