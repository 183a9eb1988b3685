using System;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A load on a member problem.
    /// </summary>
    public partial interface IDistLoad
    {
        Point3D StartLocation { get; }

        Point3D EndLocation { get; }

        Guid LoadSourceID { get; }

        bool IsPointLoad { get; }

        /// <summary>
        /// Moves the load to lie from start to end.
        /// </summary>
        void ResetPosition(Point3D start, Point3D end);

        /// <summary>
        /// Sets the height (local y) of the load's start, or of its end, keeping where it lies
        /// along the member (part 004 sets them to the outlooker's top there).
        /// </summary>
        void LocalStartHeightReset(float height);

        void LocalEndHeightReset(float height);
    }

    /// <summary>
    /// A load on a member problem in member-local coordinates (x along the member): a line load
    /// from StartLocation to EndLocation with a value per length at each end, or a point load
    /// where the two places are the same. A point load's values are spread over
    /// LoadEquivalences.PointLoadToLineLoadLength, the length its total is shared on.
    /// </summary>
    public partial class DistLoad : IDistLoad
    {
        public DistLoad(float begMagnitude, float endMagnitude, Point3D startLocation, Point3D endLocation, LoadCaseComponent typeOfLoad, LoadOrigin origin)
            : this(begMagnitude, endMagnitude, startLocation, endLocation, typeOfLoad, origin, ChordTypes.top, string.Empty, false, Guid.Empty)
        {
        }

        public DistLoad(float begMagnitude, float endMagnitude, Point3D startLocation, Point3D endLocation, LoadCaseComponent typeOfLoad, LoadOrigin origin,
            ChordTypes chordType, string loadSource, bool fromAbove, Guid loadSourceID)
        {
            BegMagnitude = begMagnitude;
            EndMagnitude = endMagnitude;
            StartLocation = startLocation;
            EndLocation = endLocation;
            TypeOfLoad = typeOfLoad;
            Origin = origin;
            ChordType = chordType;
            LoadSource = loadSource;
            FromAbove = fromAbove;
            LoadSourceID = loadSourceID;
            Direction = LoadDirection.Vertical;
            PlaneDir = new Vector3D(0, 0, 1);
        }

        /// <summary>
        /// A load a user or the company put on the member, with its label, direction and the face
        /// it acts on.
        /// </summary>
        public DistLoad(float begMagnitude, float endMagnitude, Point3D startLocation, Point3D endLocation, LoadCaseComponent typeOfLoad, LoadOrigin origin,
            ChordTypes chordType, string loadSource, Guid loadSourceID, string loadLabel, LoadDirection direction, LormeNix.ModeledTruss.LoadFaces loadFace)
            : this(begMagnitude, endMagnitude, startLocation, endLocation, typeOfLoad, origin, chordType, loadSource, false, loadSourceID)
        {
            LoadLabel = loadLabel;
            Direction = direction;
            LoadFace = loadFace;
        }

        /// <summary>
        /// A copy of another load.
        /// </summary>
        public DistLoad(DistLoad other)
            : this(other.BegMagnitude, other.EndMagnitude, other.StartLocation, other.EndLocation, other.TypeOfLoad, other.Origin,
                other.ChordType, other.LoadSource, other.FromAbove, other.LoadSourceID)
        {
            Direction = other.Direction;
            PlaneDir = other.PlaneDir;
        }

        public float BegMagnitude { get; }

        public float EndMagnitude { get; }

        public Point3D StartLocation { get; private set; }

        public Point3D EndLocation { get; private set; }

        public string LoadLabel { get; }

        public LormeNix.ModeledTruss.LoadFaces LoadFace { get; }

        public void ResetPosition(Point3D start, Point3D end)
        {
            StartLocation = start;
            EndLocation = end;
        }

        public void LocalStartHeightReset(float height)
        {
            StartLocation = new Point3D(StartLocation.X, height, StartLocation.Z);
        }

        public void LocalEndHeightReset(float height)
        {
            EndLocation = new Point3D(EndLocation.X, height, EndLocation.Z);
        }

        public LoadCaseComponent TypeOfLoad { get; }

        public LoadOrigin Origin { get; }

        public ChordTypes ChordType { get; }

        public string LoadSource { get; }

        public bool FromAbove { get; }

        public Guid LoadSourceID { get; }

        /// <summary>
        /// Vertical, or Normal to the plane whose direction PlaneDir gives.
        /// </summary>
        public LoadDirection Direction { get; set; }

        public Vector3D PlaneDir { get; set; }

        public bool IsPointLoad
        {
            get { return StartLocation.Distance(EndLocation) < Units.ToleranceDistance; }
        }

        /// <summary>
        /// Where a point load sits along the member.
        /// </summary>
        public float GetPointLoadLocation()
        {
            return StartLocation.X;
        }

        /// <summary>
        /// The load's total: its mean value times its length, or, for a point load, times the
        /// length its value is spread on. For example, 10 and 30 over 2 give 40.
        /// </summary>
        public float PointLoadValue
        {
            get
            {
                float length = IsPointLoad ? DefaultConstants.LoadEquivalences.PointLoadToLineLoadLength : StartLocation.Distance(EndLocation);
                return 0.5f * (BegMagnitude + EndMagnitude) * length;
            }
        }
    }
}
