using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// An entity of a wall that says itself where it goes when its wall is broken in two (part 204's
    /// openings): false when it was left to the distributor.
    /// </summary>
    public interface IDistributableOnWallBreak
    {
        bool DistributeOnWallBreak(IWall source, IWall other, WallBreakData breakData);
    }

    /// <summary>
    /// An entity of a wall that says itself where it goes when its wall is merged into another
    /// (part 204's openings): false when it was left where it was.
    /// </summary>
    public interface IDistributableOnWallMerge
    {
        bool DistributeOnWallMerge(IWall destination, IWall source, WallMergeData mergeData, bool reversed);
    }

    /// <summary>
    /// One of the walls of a merge, with the reference segment it had before the merge.
    /// </summary>
    public class MergeRefSegData
    {
        public MergeRefSegData(IWall wall, LineSeg refSeg)
        {
            Wall = wall;
            RefSeg = refSeg;
        }

        public IWall Wall { get; }

        public LineSeg RefSeg { get; }
    }

    /// <summary>
    /// How a wall's components go into the walls a break or a merge makes of it: the common
    /// wall's distributors, which each kind of wall extends with the rules of its own components.
    /// </summary>
    public abstract partial class CommonWall
    {
        /// <summary>The distributor that carries the merged walls' entities into this one.</summary>
        protected abstract CommonWallMergeDistributor MergeDistributor { get; }

        /// <summary>
        /// Hands each entity of a broken wall to the rules that say where it goes; the entities
        /// themselves add what moves, what is deleted and what is added back to the
        /// <see cref="WallBreakData"/> lists.
        /// </summary>
        public class CommonWallBreakDistributor
        {
            /// <summary>The openings that share a header, by opening: the extents along the wall
            /// of the header's whole group, which a break keeps together.</summary>
            private static readonly Dictionary<IOpeningInformation, float[]> sharedHeaderExtents =
                new Dictionary<IOpeningInformation, float[]>();

            /// <summary>
            /// Notes, for each opening of the wall that holds a header shared with other openings,
            /// the extents of the holder and the openings that depend on it, so that a break sends
            /// them all to the same wall.
            /// </summary>
            protected void CreateSharedHeaderTable(IWall source)
            {
                sharedHeaderExtents.Clear();
                foreach (IEntity entity in ((IEntityContainer)source).InternalEntities)
                {
                    IOpeningInformation holder = entity as IOpeningInformation;
                    if (holder == null || !holder.ContainSharedHeader)
                        continue;

                    List<IOpeningInformation> group = new List<IOpeningInformation> { holder };
                    foreach (IEntity dependent in holder.DependentOpenings)
                    {
                        if (dependent is IOpeningInformation opening && !group.Contains(opening))
                            group.Add(opening);
                    }

                    float groupStart = float.MaxValue;
                    float groupEnd = float.MinValue;
                    foreach (IOpeningInformation opening in group)
                    {
                        float start, end, top, bottom;
                        opening.GetOpeningExtents(out start, out end, out top, out bottom);
                        groupStart = Math.Min(groupStart, Math.Min(start, end));
                        groupEnd = Math.Max(groupEnd, Math.Max(start, end));
                    }

                    foreach (IOpeningInformation opening in group)
                        sharedHeaderExtents[opening] = new[] { groupStart, groupEnd };
                }
            }

            /// <summary>Forgets the shared header groups once a break is done.</summary>
            protected void ClearSharedHeaderTables()
            {
                sharedHeaderExtents.Clear();
            }

            /// <summary>
            /// The common rule for an entity whose own wall kind did not place it: an entity that
            /// says where it goes is asked; any other stays with the broken wall.
            /// </summary>
            public virtual void DistributeEntityOnBreak(IEntity entity, IWall source, IWall destination, WallBreakData breakData)
            {
                IDistributableOnWallBreak distributable = entity as IDistributableOnWallBreak;
                if (distributable != null)
                    distributable.DistributeOnWallBreak(source, destination, breakData);
            }

            /// <summary>
            /// An opening, with the other openings of its shared header, moves to the new wall when
            /// it lies at or past the break (the broken wall's length), and is shifted by the
            /// break's offset; one across the break stays in the broken wall.
            /// </summary>
            public static bool DistributeOpeningOnBreak(IOpeningInformation opening, IWall source, IWall other, WallBreakData breakData)
            {
                float start, end;
                float[] groupExtents;
                if (sharedHeaderExtents.TryGetValue(opening, out groupExtents))
                {
                    start = groupExtents[0];
                    end = groupExtents[1];
                }
                else
                {
                    float top, bottom;
                    opening.GetOpeningExtents(out start, out end, out top, out bottom);
                }

                float wallLength = source.RefSegment.Length();
                if (Math.Min(start, end).IsGreaterThanOrEqual(wallLength, Units.ToleranceDistance))
                {
                    breakData.EntitiesToMove.Add((IEntity)opening);
                    opening.TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Carries the entities of the merged walls into the wall they make, each shifted (or
        /// mirrored, when its wall ran the other way) to its place along the new reference segment.
        /// </summary>
        public class CommonWallMergeDistributor
        {
            /// <summary>
            /// Hands each entity of each merged wall to the merge rules, with that wall's place
            /// along the merged wall's new reference segment (<paramref name="mergeData"/>'s
            /// <c>newRefSeg</c>; whether the merged wall replaces them is its <c>isReplacing</c>).
            /// </summary>
            public virtual void DistributeEntitiesOnMerge(IWall destination, ICollection<MergeRefSegData> others, WallMergeData mergeData)
            {
                foreach (MergeRefSegData other in others)
                {
                    bool reversed;
                    float offset = OffsetAlong(mergeData.newRefSeg, other.RefSeg, out reversed);
                    WallMergeData wallData = new WallMergeData(offset, other.RefSeg, mergeData.newRefSeg, mergeData.isReplacing);

                    List<IEntity> entities = new List<IEntity>();
                    foreach (IEntity entity in ((IEntityContainer)other.Wall).InternalEntities)
                        entities.Add(entity);
                    foreach (IEntity entity in entities)
                        DistributeEntityOnMerge(entity, destination, other.Wall, wallData, reversed);
                }
            }

            /// <summary>
            /// The common rule for an entity of a merged wall: an entity that says where it goes
            /// is asked; any other is left with its wall.
            /// </summary>
            protected virtual void DistributeEntityOnMerge(IEntity entity, IWall destination, IWall source, WallMergeData mergeData, bool reversed)
            {
                IDistributableOnWallMerge distributable = entity as IDistributableOnWallMerge;
                if (distributable != null)
                    distributable.DistributeOnWallMerge(destination, source, mergeData, reversed);
            }

            /// <summary>
            /// Moves a component from its wall into the merged one (when they differ) and shifts it
            /// to its place there: x + offset, or offset - x when its wall ran the other way.
            /// </summary>
            public static void DistributeComponentOnMerge(IWallComponent component, IWall destination, IWall source, WallMergeData mergeData, bool reversed)
            {
                MoveInto((IEntity)component, destination, source);
                component.TranslatePositionIntoNewWall(mergeData.offsetAdjustment, reversed);
            }

            /// <summary>
            /// Moves an opening from its wall into the merged one (when they differ) and shifts it
            /// to its place there, as a component is.
            /// </summary>
            public static void DistributeOpeningOnMerge(IOpeningInformation opening, IWall destination, IWall source, WallMergeData mergeData, bool reversed)
            {
                MoveInto((IEntity)opening, destination, source);
                opening.TranslatePositionIntoNewWall(mergeData.offsetAdjustment, reversed);
            }

            private static void MoveInto(IEntity entity, IWall destination, IWall source)
            {
                if (source == destination)
                    return;
                ((IEntityContainer)source).RemoveEntity(entity);
                ((IEntityContainer)destination).AddEntity(entity);
            }

            /// <summary>
            /// Where an old reference segment's start lies along a new one (its distance from the
            /// new start, along the new direction), and whether the old one runs the other way.
            /// </summary>
            private static float OffsetAlong(LineSeg newRefSeg, LineSeg oldRefSeg, out bool reversed)
            {
                float length = newRefSeg.Length();
                float dirX = (newRefSeg[1].X - newRefSeg[0].X) / length;
                float dirY = (newRefSeg[1].Y - newRefSeg[0].Y) / length;
                reversed = (oldRefSeg[1].X - oldRefSeg[0].X) * dirX + (oldRefSeg[1].Y - oldRefSeg[0].Y) * dirY < 0;
                return (oldRefSeg[0].X - newRefSeg[0].X) * dirX + (oldRefSeg[0].Y - newRefSeg[0].Y) * dirY;
            }
        }
    }
}
