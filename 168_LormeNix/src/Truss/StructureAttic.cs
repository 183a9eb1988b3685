/*
 * Holds a snapshot of attic geometry (floor, wall and collar-tie profiles) and four attic loads,
 * copied element by element from an IAtticInfo, and groups such snapshots in StructureAttics.
 * Comparison is split in two: profile equality uses small geometric tolerances, while load
 * equality uses exact float comparison. StructureAttics compares whole collections by finding, for
 * each of its own attics, some matching attic in the other list. It also copies collections by
 * building fresh StructureAttic objects. Before serialization, an empty attic list is replaced by
 * null, and GetAttics recreates it on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;

namespace LormeNix.Truss
{
    /// <summary>
    /// A value holder that the rest of the program fills either through the IAtticInfo constructor
    /// or through the property setters and Copy; any profile array may be null.
    /// </summary>
    [Serializable]
    public class StructureAttic
    {
        // these names match the atttic datums.
        private FloorType floorMemberType;
        private Point2D[] floorProfile;
        private Point2D[] leftWallProfile;
        private Point2D[] rightWallProfile;
        private Line2D[] collarTieProfile;
        /// <summary>
        /// The parameterless constructor keeps this 0.25 default, while the IAtticInfo constructor
        /// always replaces it with the source's value.
        /// </summary>
        private float collarTieButtCut = 0.25f;
        private float floorLiveLoad;
        private float floorDeadLoad;
        private float ceilingDeadLoad;
        private float wallDeadLoad;

        public StructureAttic()
        {
        }

        /// <summary>
        /// Each point array and each line is cloned through its copy constructor, so later edits to
        /// the IAtticInfo's arrays do not reach this object.
        /// </summary>
        public StructureAttic(IAtticInfo atticInfo, FloorType atticFloorMember)
        {
            floorMemberType = atticFloorMember;
            Point2D[] points = atticInfo.FloorProfile;

            // A null source profile leaves the field null rather than an empty array, and areSame
            // treats null and empty as different.
            if (points != null)
            {
                int numPoints = points.Length;
                floorProfile = new Point2D[numPoints];
                for (int i = 0; i < numPoints; i++)
                {
                    floorProfile[i] = new Point2D(points[i]);
                }
            }

            points = atticInfo.LeftWallProfile;

            if (points != null)
            {
                int numPoints = points.Length;
                leftWallProfile = new Point2D[numPoints];
                for (int i = 0; i < numPoints; i++)
                {
                    leftWallProfile[i] = new Point2D(points[i]);
                }
            }

            points = atticInfo.RightWallProfile;

            if (points != null)
            {
                int numPoints = points.Length;
                rightWallProfile = new Point2D[numPoints];
                for (int i = 0; i < numPoints; i++)
                {
                    rightWallProfile[i] = new Point2D(points[i]);
                }
            }

            // The loop variable is named numPoints but counts Line2D entries, one new Line2D per
            // source line.
            Line2D[] lines = atticInfo.CollarTieProfile;

            if (lines != null)
            {
                int numPoints = lines.Length;
                collarTieProfile = new Line2D[numPoints];
                for (int i = 0; i < numPoints; i++)
                {
                    collarTieProfile[i] = new Line2D(lines[i]);
                }
            }

            CollarTieButtCut = atticInfo.CollarTieButtCut;

            // SimpleAtticLoadingInformation is dereferenced four times without a null check, so
            // the source must supply it.
            floorLiveLoad = atticInfo.SimpleAtticLoadingInformation.FloorLiveLoad;
            floorDeadLoad = atticInfo.SimpleAtticLoadingInformation.FloorDeadLoad;
            ceilingDeadLoad = atticInfo.SimpleAtticLoadingInformation.CeilingDeadLoad;
            wallDeadLoad = atticInfo.SimpleAtticLoadingInformation.WallDeadLoad;
        }

        public void Initialize()
        {

        }

        #region Properties

        public FloorType FloorMemberType
        {
            get
            {
                return floorMemberType;
            }
            set
            {
                floorMemberType = value;
            }
        }

        public Point2D[] FloorProfile
        {
            get
            {
                return floorProfile;
            }
            set
            {
                floorProfile = value;
            }
        }

        public Point2D[] LeftWallProfile
        {
            get
            {
                return leftWallProfile;
            }
            set
            {
                leftWallProfile = value;
            }
        }

        public Point2D[] RightWallProfile
        {
            get
            {
                return rightWallProfile;
            }
            set
            {
                rightWallProfile = value;
            }
        }

        public Line2D[] CollarTieProfile
        {
            get
            {
                return collarTieProfile;
            }
            set
            {
                collarTieProfile = value;
            }
        }

        public float CollarTieButtCut
        {
            get
            {
                return collarTieButtCut;
            }
            set
            {
                collarTieButtCut = value;
            }
        }

        public float FloorLiveLoad
        {
            get
            {
                return floorLiveLoad;
            }
            set
            {
                floorLiveLoad = value;
            }
        }

        public float FloorDeadLoad
        {
            get
            {
                return floorDeadLoad;
            }
            set
            {
                floorDeadLoad = value;
            }
        }

        public float CeilingDeadLoad
        {
            get
            {
                return ceilingDeadLoad;
            }
            set
            {
                ceilingDeadLoad = value;
            }
        }

        public float WallDeadLoad
        {
            get
            {
                return wallDeadLoad;
            }

            set
            {
                wallDeadLoad = value;
            }
        }

        #endregion


        /// <summary>
        /// Loads are ignored here; AreSameAtticLoads checks them separately. The floor member type
        /// must match exactly, and each profile must match through areSame.
        /// </summary>
        public bool AreSameProfile(StructureAttic other)
        {
            if (floorMemberType != other.floorMemberType) return false;
            if (!areSame(floorProfile, other.floorProfile)) return false;
            if (!areSame(leftWallProfile, other.leftWallProfile)) return false;
            if (!areSame(rightWallProfile, other.rightWallProfile)) return false;
            if (!areSame(collarTieProfile, other.collarTieProfile)) return false;
            // A differing butt cut only fails the match when the other attic's value is positive,
            // e.g. 0.25 vs 0 counts as same, 0.25 vs 0.5 does not.
            if ((collarTieButtCut != other.collarTieButtCut) && (0 < other.collarTieButtCut)) return false;
            return true;
        }

        /// <summary>
        /// Uses exact float inequality with no tolerance, so 10.0 and 10.000001 are treated as
        /// different loads.
        /// </summary>
        public bool AreSameAtticLoads(StructureAttic other)
        {
            if (floorDeadLoad != other.floorDeadLoad) return false;
            if (floorLiveLoad != other.floorLiveLoad) return false;
            if (wallDeadLoad != other.wallDeadLoad) return false;
            if (ceilingDeadLoad != other.ceilingDeadLoad) return false;
            return true;
        }

        /// <summary>
        /// Two nulls match; one null does not. Arrays must have equal length and are compared index
        /// by index, so the same points in a different order fail.
        /// </summary>
        private static bool areSame(Point2D[] first, Point2D[] second)
        {
            if (first == null)
            {
                if (second != null) return false;
            }
            else
            {
                if (second == null) return false;
                int numPoints = first.Length;
                if (numPoints != second.Length) return false;
                for (int i = 0; i < numPoints; i++)
                {
                    // Any pair whose Point2DUtils.GetDistPointPoint2 value exceeds 0.01 fails the
                    // whole profile.
                    if (0.01f < Point2DUtils.GetDistPointPoint2(first[i], second[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Lines match when their anchor points are within the same 0.01 threshold and
        /// Vector2DUtils.AreNotEqual reports their direction vectors equal, compared pairwise in
        /// order.
        /// </summary>
        private static bool areSame(Line2D[] first, Line2D[] second)
        {
            if (first == null)
            {
                if (second != null) return false;
            }
            else
            {
                if (second == null) return false;
                int numLines = first.Length;
                if (numLines != second.Length) return false;
                for (int i = 0; i < numLines; i++)
                {
                    if (0.01f < Point2DUtils.GetDistPointPoint2(first[i].Point, second[i].Point))
                    {
                        return false;
                    }
                    if (Vector2DUtils.AreNotEqual(first[i].DirectionVector, second[i].DirectionVector))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Self-copy and null are ignored; profiles are copied through the static copy helpers and
        /// the scalars are assigned directly.
        /// </summary>
        public void Copy(StructureAttic from)
        {
            if (from == null || this == from)
            {
                return;
            }

            floorMemberType = from.FloorMemberType;
            copy(ref floorProfile, from.floorProfile);
            copy(ref leftWallProfile, from.leftWallProfile);
            copy(ref rightWallProfile, from.rightWallProfile);
            copy(ref collarTieProfile, from.collarTieProfile);
            collarTieButtCut = from.collarTieButtCut;

            floorDeadLoad = from.floorDeadLoad;
            floorLiveLoad = from.floorLiveLoad;
            ceilingDeadLoad = from.ceilingDeadLoad;
            wallDeadLoad = from.wallDeadLoad;
        }

        /// <summary>
        /// Replaces the target array with a new array of the source's length, or with null when the
        /// source is null.
        /// </summary>
        public static void copy(ref Point2D[] to, Point2D[] from)
        {
            // When both references already point to the same array, nothing is copied, so the two
            // objects keep sharing that array.
            if (to == from)
            {
                return; // assume the are the same - for speed
            }
            if (from == null)
            {
                to = null;
                return;
            }
            int numPoints = from.Length;
            to = new Point2D[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                to[i].Copy(from[i]);
            }
        }
        /// <summary>
        /// Same pattern as the point version, but each element is built with the Line2D copy
        /// constructor.
        /// </summary>
        public static void copy(ref Line2D[] to, Line2D[] from)
        {
            if (to == from)
            {
                return; // assume the are the same - for speed
            }
            if (from == null)
            {
                to = null;
                return;
            }
            int numLines = from.Length;
            to = new Line2D[numLines];
            for (int i = 0; i < numLines; i++)
            {
                to[i] = new Line2D(from[i]);
            }
        }
    }

    /// <summary>
    /// A list of StructureAttic snapshots with order-insensitive comparison and element-wise
    /// copying.
    /// </summary>
    [Serializable]
    public class StructureAttics : ISerializable
    {
        /// <summary>
        /// Can become null after GetObjectData runs on an empty list; GetAttics and Count both
        /// handle that case.
        /// </summary>
        private List<StructureAttic> attics = new List<StructureAttic>();

        public StructureAttics()
        {
        }

        #region ISerializable Members
        public StructureAttics(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Creates the list on demand, so callers always get a non-null list that they can add to
        /// directly.
        /// </summary>
        public List<StructureAttic> GetAttics
        {
            get
            {
                if (attics == null)
                {
                    attics = new List<StructureAttic>();
                }
                return attics;
            }
        }

        public int Count
        {
            get
            {
                if (attics != null)
                {
                    return attics.Count;
                }
                return 0;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs the profile pass first and skips the load pass when it fails; the two passes may
        /// pair attics differently.
        /// </summary>
        public bool AreSame(StructureAttics structureAttics)
        {
            return AreSameProfile(structureAttics) && AreSameAtticLoads(structureAttics);
        }

        /// <summary>
        /// Each attic here only needs some profile match in the other list, and matches are not
        /// consumed, so with equal counts [A, A] compared against [A, B] returns true.
        /// </summary>
        public bool AreSameProfile(StructureAttics structureAttics)
        {
            if (GetAttics.Count != structureAttics.GetAttics.Count)
            {
                return false;
            }
            foreach (StructureAttic first in GetAttics)
            {
                bool found = false;
                foreach (StructureAttic second in structureAttics.GetAttics)
                {
                    if (first.AreSameProfile(second))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        public bool AreSameAtticLoads(StructureAttics structureAttics)
        {
            if (GetAttics.Count != structureAttics.GetAttics.Count)
            {
                return false;
            }
            foreach (StructureAttic first in GetAttics)
            {
                bool found = false;
                foreach (StructureAttic second in structureAttics.GetAttics)
                {
                    if (first.AreSameAtticLoads(second))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Public Enumerators
        /// <summary>
        /// Reading GetAttics.Count first ensures the backing list exists before it is indexed.
        /// </summary>
        public IEnumerable Attics()
        {
            for (int i = 0; i < GetAttics.Count; ++i)
            {
                yield return attics[i];
            }
            yield break;
        }
        #endregion

        /// <summary>
        /// Clears this list, then adds a new StructureAttic copied from each source attic, so the
        /// two collections share no StructureAttic instances.
        /// </summary>
        public void Copy(StructureAttics from)
        {
            // The self check matters because clearing the list would otherwise empty the source
            // too.
            if (from == null || this == from)
            {
                return;
            }

            if (attics == null)
            {
                attics = new List<StructureAttic>();
            }
            else
            {
                attics.Clear();
            }

            foreach (StructureAttic attic in from.Attics())
            {
                StructureAttic copy = new StructureAttic();
                copy.Copy(attic);
                attics.Add(copy);
            }
        }

        /// <summary>
        /// An empty list is written as null, which changes this object's field too; GetAttics later
        /// restores an empty list.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (attics != null && attics.Count == 0)
            {
                attics = null;
            }
            SerializationHelper.GetFieldData(this, info, context);
        }

    }
}
