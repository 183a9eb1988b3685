using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units;

    /// <summary>
    /// The truss manager: owns the job's trusses and places the trusses other managers ask for
    /// (AutoCreateTruss: the auto-frame runs, fill-gap, gable and outlooker framing of part 088). Written
    /// from those callers, with only the members they call; its input commands are in no part.
    /// </summary>
    public partial class TrussManager : EntityManagerBase, ITrussManager
    {
        public TrussManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        public override bool IsMyEntity(IEntity entity)
        {
            return entity is TrussEntity;
        }

        /// <summary>
        /// The job's truss settings, which a new truss starts from.
        /// </summary>
        public TrussProperties GetJobTrussProperties()
        {
            return JobPortal.Job.CreatePropertiesType<DisplayTrussProperties>().Properties;
        }

        /// <summary>
        /// Places a truss as the container describes, on the current level: its plan lines from the
        /// reference segment, justification and plies (trimmed back to the girders made before it where
        /// asked), its chord planes and ends, and the job's truss settings with the container's; then
        /// builds it. Null when it cannot be built.
        /// </summary>
        public ITruss AutoCreateTruss(TrussCreationDataContainer container)
        {
            if (container?.ReferenceSegment == null || container.TopChordsPlanes.Count == 0)
            {
                return null;
            }
            TrussProperties jobProperties = GetJobTrussProperties();
            TrussProperties properties = container.MaterialProperties != null
                ? new TrussProperties(container.MaterialProperties)
                : new TrussProperties(jobProperties);
            int plies = Math.Max(1, container.Plies);
            properties.Ply = plies;
            properties.IsGirder = container.IsGirder;
            properties.IsGirderStatusUserModified = container.ForceGirderFlag;
            if (container.BottomChordTributaryWidth > 0)
            {
                properties.BottomChordTributaryWidth = container.BottomChordTributaryWidth;
            }
            if (container.TrussDepth > 0)
            {
                properties.TrussDepth = container.TrussDepth;
            }
            properties.RespectPiggyBackPlane = container.RespectPiggyBackPlane;
            properties.RafterType = container.RafterType;
            properties.TCLeftSpanType = container.TCLeftEndCut;
            properties.TCRightSpanType = container.TCRightEndCut;
            properties.BCLeftSpanType = container.BCLeftEndCut;
            properties.BCRightSpanType = container.BCRightEndCut;
            properties.Edge = container.Justification == TrussEdge.MiddleOfLine ? TrussEdgeDefinition.Center : TrussEdgeDefinition.None;

            LineSeg reference = container.IsTrimmed ? Trim(container) : container.ReferenceSegment;
            if (reference == null)
            {
                return null;
            }
            float width = properties.TopChordWidth * plies;
            LineSeg lineA;
            LineSeg lineB;
            switch (container.Justification)
            {
                case TrussEdge.Left:
                    lineA = reference;
                    lineB = reference.ParallelDis(width);
                    break;
                case TrussEdge.Right:
                    lineA = reference;
                    lineB = reference.ParallelDis(-width);
                    break;
                default:
                    lineA = reference.ParallelDis(width / 2);
                    lineB = reference.ParallelDis(-width / 2);
                    break;
            }

            RoofTrussEntity truss = new RoofTrussEntity();
            truss.Properties = properties;
            truss.Type = ToTrussType(container.Type);
            truss.SetPlanLines(lineA, lineB);
            truss.SetDesignDataCache(new TrussDesignDataCache());
            truss.TCPlanes = Copy(container.TopChordsPlanes);
            truss.AltTCPlanes = Copy(container.AltTopChordsPlanes);
            truss.AltBCPlanes = Copy(container.AltBottomChordsPlanes);
            truss.BCPlanes = Copy(container.BottomChordsPlanes);
            if (truss.BCPlanes.Count == 0)
            {
                // A level bottom chord at the given height.
                truss.BCPlanes.Add(new TrussPlane(new Plane3D(0f, 0f, 1f, -container.BottomHeight)));
            }
            TrussEndGroup ends = new TrussEndGroup(container.TrussEnds);
            ends.TopChordLeft.EndType = container.TCLeftEndCut;
            ends.TopChordRight.EndType = container.TCRightEndCut;
            ends.BottomChordLeft.EndType = container.BCLeftEndCut;
            ends.BottomChordRight.EndType = container.BCRightEndCut;
            truss.Ends = ends;
            if (!truss.ReBuildTruss())
            {
                return null;
            }
            JobPortal.Job.CurrentLevel?.AddEntity(truss);
            return truss;
        }

        /// <summary>
        /// Whether the truss is too short to stand: it has no top chord, or its top chord runs shorter in
        /// plan than the depth of its heel (top and bottom chord).
        /// </summary>
        public bool CheckUnderSize(ITruss truss)
        {
            TrussEntity entity = truss as TrussEntity;
            if (entity == null || entity.TCPoints.Count < 2)
            {
                return true;
            }
            Point3D first = entity.TCPoints[0];
            Point3D last = entity.TCPoints[entity.TCPoints.Count - 1];
            float length = new LineSeg(first.Point2D(), last.Point2D()).Length();
            TrussProperties properties = (entity as RoofTrussEntity)?.Properties;
            float heel = properties == null ? 0f : properties.TopChordDepth + properties.BottomChordDepth;
            return length < Math.Max(heel, Units.ToleranceDistance);
        }

        /// <summary>
        /// The reference segment cut back at each end asked for to the far face of the nearest girder made
        /// before it that it runs into (any truss, where trimmed to non-girders too); null when nothing is left.
        /// </summary>
        private static LineSeg Trim(TrussCreationDataContainer container)
        {
            LineSeg reference = container.ReferenceSegment;
            float length = reference.Length();
            if (container.EntitiesAlreadyCreated == null || length <= Units.ToleranceDistance)
            {
                return reference;
            }
            FPoint start = reference.StartPoint;
            FPoint direction = (reference.EndPoint - start) / length;
            float from = 0f;
            float to = length;
            foreach (IEntity entity in container.EntitiesAlreadyCreated)
            {
                RoofTrussEntity other = entity as RoofTrussEntity;
                if (other == null || other.tLineA == null || (!container.IsTrimmedToNonGirder && !other.IsGirder) || other.tLineA.IsParallel(reference))
                {
                    continue;
                }
                List<float> faces = new List<float>();
                foreach (LineSeg face in new[] { other.tLineA, other.tLineB })
                {
                    FPoint crossing;
                    if (face != null && new LineEq(face).Intersect(new LineEq(reference), out crossing) && face.PointOn(crossing, Units.ToleranceDistance))
                    {
                        FPoint offset = crossing - start;
                        faces.Add(offset.X * direction.X + offset.Y * direction.Y);
                    }
                }
                if (faces.Count == 0)
                {
                    continue;
                }
                float near = Math.Min(faces[0], faces[faces.Count - 1]);
                float far = Math.Max(faces[0], faces[faces.Count - 1]);
                if (container.IsStartTrimmed && far > from && near < length / 2)
                {
                    from = far;
                }
                if (container.IsEndTrimmed && near < to && far > length / 2)
                {
                    to = near;
                }
            }
            if (to - from <= Units.ToleranceDistance)
            {
                return null;
            }
            return new LineSeg(start + direction * from, start + direction * to);
        }

        private static TrussPlaneCollection Copy(TrussPlaneCollection planes)
        {
            TrussPlaneCollection copy = new TrussPlaneCollection();
            foreach (TrussPlane plane in planes)
            {
                copy.Add(new TrussPlane(plane));
            }
            return copy;
        }

        /// <summary>
        /// The truss's kind for the kind asked for in input (a roof truss where the input kind is no
        /// separate kind of truss).
        /// </summary>
        private static TrussType ToTrussType(UserInputTrussType type)
        {
            switch (type)
            {
                case UserInputTrussType.Rafter:
                    return TrussType.RoofRafter;
                case UserInputTrussType.ValleyRafter:
                    return TrussType.ValleyRafter;
                case UserInputTrussType.CeilingJoist:
                    return TrussType.CeilingJoist;
                case UserInputTrussType.HangingBeam:
                    return TrussType.HangingBeam;
                case UserInputTrussType.PosiStrutRoof:
                    return TrussType.PosiStrutRoof;
                case UserInputTrussType.AutoType:
                    return TrussType.AutoType;
                default:
                    return TrussType.RoofTruss;
            }
        }
    }
}
