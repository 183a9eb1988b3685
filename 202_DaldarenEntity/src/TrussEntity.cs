using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

// The base of the suite's truss entities, which no part holds: written from its roof truss
// (RoofTrussEntity, this part) and the callers of parts 088, 186 and 207, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A truss placed in the model: its three plan lines, its chord planes and ends, and its hoist zones.
    /// </summary>
    [Serializable]
    public abstract partial class TrussEntity : EntityBase, IOptionBase, ISerializable
    {
        private readonly List<IHoistZoneTrussData> hoistZones = new List<IHoistZoneTrussData>();

        /// <summary>
        /// Set while the truss is to be built again.
        /// </summary>
        protected bool rebuild;

        /// <summary>
        /// Why the last truss build failed, if it did.
        /// </summary>
        public static TrussBuildInformation MostRecentTrussBuildInformation { get; } = new TrussBuildInformation();

        /// <summary>
        /// The top chord's outline points, left to right.
        /// </summary>
        public Point3DArray TCPoints { get; } = new Point3DArray();

        /// <summary>
        /// The bottom chord's outline points, left to right.
        /// </summary>
        public Point3DArray BCPoints { get; } = new Point3DArray();

        /// <summary>
        /// The bottom chord's outline points in the truss's profile (x along the truss, y up), in the
        /// order of BCPoints.
        /// </summary>
        public FPointArray BottomProfilePoints
        {
            get { return ToProfilePoints(BCPoints); }
        }

        /// <summary>
        /// Model points in the truss's profile: the member problem's local frame (x along the member
        /// from its conversion point, y up from it); with no member problem yet, the distance along
        /// the truss's first plan line from its start, and the height.
        /// </summary>
        protected FPointArray ToProfilePoints(Point3DArray modelPoints)
        {
            FPointArray points = new FPointArray();
            IMemberProblem memberProblem = MemberProblem;
            LineSeg line = tLineA;
            foreach (Point3D point in modelPoints)
            {
                if (memberProblem != null)
                {
                    points.Add(memberProblem.TransformToLocal(point));
                }
                else if (line != null)
                {
                    points.Add(new FPoint((point.Point2D() - line.StartPoint).VectorDotProduct(line.LineDirection), point.Z));
                }
                else
                {
                    points.Add(point.Point2D());
                }
            }
            return points;
        }

        public TrussPlaneCollection TCPlanes { get; set; } = new TrussPlaneCollection();

        public TrussPlaneCollection BCPlanes { get; set; } = new TrussPlaneCollection();

        /// <summary>
        /// The second (alternate) top chord's planes.
        /// </summary>
        public TrussPlaneCollection AltTCPlanes { get; set; } = new TrussPlaneCollection();

        /// <summary>
        /// The second (alternate) bottom chord's planes.
        /// </summary>
        public TrussPlaneCollection AltBCPlanes { get; set; } = new TrussPlaneCollection();

        public ITrussPlaneCollection TopChordPlanes
        {
            get { return TCPlanes; }
        }

        public ITrussPlaneCollection BottomChordPlanes
        {
            get { return BCPlanes; }
        }

        /// <summary>
        /// The profile the truss was last built to.
        /// </summary>
        public TrussProfile Profile { get; set; }

        /// <summary>
        /// The truss's outline in elevation as it stands: each chord point's signed distance along the
        /// centre line from its start, and its height; the attic room stays as the last built profile has it.
        /// </summary>
        public TrussProfile TrussProfile
        {
            get
            {
                TrussProfile profile = new TrussProfile(ToElevation(TCPoints), ToElevation(BCPoints));
                profile.AtticProfile = Profile?.AtticProfile;
                return profile;
            }
        }

        private FPointArray ToElevation(Point3DArray points)
        {
            FPointArray profile = new FPointArray();
            FPoint start = tLineC.StartPoint;
            float length = tLineC.Length();
            float dirX = (tLineC.EndPoint.X - start.X) / length;
            float dirY = (tLineC.EndPoint.Y - start.Y) / length;
            foreach (Point3D point in points)
            {
                profile.Add(new FPoint((point.X - start.X) * dirX + (point.Y - start.Y) * dirY, point.Z));
            }
            return profile;
        }

        /// <summary>
        /// What cuts the chords at their ends.
        /// </summary>
        public TrussEndGroup Ends { get; set; } = new TrussEndGroup();

        public override string EntityName
        {
            get { return Strings.Text(Strings.ID.MM_Text_Truss); }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MM_Text_Truss); }
        }

        /// <summary>
        /// The truss's first line in plan (the reference line its chords are built from).
        /// </summary>
        public LineSeg tLineA { get; protected set; }

        /// <summary>
        /// The truss's second line in plan, parallel to the first, at the far face of its plies.
        /// </summary>
        public LineSeg tLineB { get; protected set; }

        /// <summary>
        /// The truss's centre line in plan.
        /// </summary>
        protected LineSeg tlinec;

        public LineSeg tLineC
        {
            get { return tlinec; }
            protected set { tlinec = value; }
        }

        /// <summary>
        /// The heel points: where the top and bottom chords end at the truss's left and right.
        /// </summary>
        public Point3D TopLeftHeel { get; set; }

        public Point3D TopRightHeel { get; set; }

        public Point3D BottomLeftHeel { get; set; }

        public Point3D BottomRightHeel { get; set; }

        public eHeelType LeftHeelType { get; set; }

        public eHeelType RightHeelType { get; set; }

        public StrutType LeftStrutType { get; set; }

        public StrutType RightStrutType { get; set; }

        /// <summary>
        /// Whether the truss stands as blocking between others.
        /// </summary>
        public bool IsUsedAsBlocking { get; set; }

        /// <summary>
        /// The piggyback truss that goes with this one, or null.
        /// </summary>
        public ITruss AssociatedPiggy { get; set; }

        /// <summary>
        /// The bottom height of the level the truss was last placed on.
        /// </summary>
        public float LastLevelBottomHeight { get; set; }

        /// <summary>
        /// The cap truss that sits on this one in its piggyback set, or null.
        /// </summary>
        public ITruss GetPiggybackCapInSet { get; set; }

        /// <summary>
        /// Whether the truss carries a piggyback cap in its set.
        /// </summary>
        public bool IsPiggybackInSet
        {
            get { return GetPiggybackCapInSet != null; }
        }

        public ITrussDesignDataCache DesignDataCache { get; protected set; }

        /// <summary>
        /// The truss as the analysis sees it, or null before one is made for it.
        /// </summary>
        public IMemberProblem MemberProblem { get; set; }

        public bool HasMemberProblem
        {
            get { return MemberProblem != null; }
        }

        /// <summary>
        /// The member problem as a truss's, or null.
        /// </summary>
        public IMemberProblemTruss MemberProblemTruss
        {
            get { return MemberProblem as IMemberProblemTruss; }
        }

        /// <summary>
        /// The truss's label, or null before one is made.
        /// </summary>
        public ILabel Label { get; set; }

        public string ChangedInOption { get; set; }

        public OptionChangeType ChangeTypeInOption { get; set; }

        /// <summary>
        /// The hoist zones the truss lies in.
        /// </summary>
        public IEnumerable<IHoistZoneTrussData> HoistZones
        {
            get { return hoistZones; }
        }

        /// <summary>
        /// Builds the truss again from its lines, planes and ends; false when it cannot be built.
        /// </summary>
        public abstract bool ReBuildTruss();

        /// <summary>
        /// The lumber of the truss's members as the analyzer names it.
        /// </summary>
        public abstract List<string> GetAnalyzerLumberStrings();

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", ID);
            info.AddValue("tLineA", tLineA);
            info.AddValue("tLineB", tLineB);
            info.AddValue("tLineC", tLineC);
        }
    }
}
