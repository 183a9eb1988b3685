using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
    /// <summary>
    /// A data object to hold the general information
    /// about a framing truss (single ply or multi ply).
    /// </summary>
    [Serializable]
    public class FramingTruss : ICloneable
    {
        #region Class Member Variables

        /// <summary>A unique identifier for the framing truss to run the analysis.</summary>
        private Guid _id = Guid.Empty;
        /// <summary>A unique identifier for the source modeled truss.</summary>
        private Guid _modeledTrussID = Guid.Empty;
        private string _name;
        /// <summary>
        /// The entity type of the building object that is imported.
        /// </summary>
        private Guid _entityTypeID;
        /// <summary>
        /// The human friendly representation for the framingTruss. For advanced modeling this will be the same as the Modeled Truss label.  ex "C19"
        /// </summary>
        private string _memberLabel;
        /// <summary>
        /// The species identifier for the framingTruss.
        /// Since a framingTruss can be , the group is the most easily identifiable way
        /// to describe the grade.  ex "Spruce" or "SYP" or "DF"
        /// </summary>
        private string _species;
        /// <summary>
        /// A flag to determine if the framingTruss is skewed somewhere along its length (>20&#176;).
        /// if either "isSkewedLeft" or "isSkewedRight" is true.
        /// </summary>
        private bool _isSkewed;
        /// <summary>
        /// A flag to determine if the framingTruss is slopped somewhere along its length
        /// indicated by either "isSlopedLeft" or "isSlopedRight" is true.
        /// </summary>
        private bool _isSloped;
        /// <summary>
        /// A flag to determine if the framingTruss heel is to be calculated and reported by
        /// the RoofTruss object (true) or is an input parameter (false).
        /// </summary>
        private bool _isCalcHeel;
        /// <summary>
        /// A flag to determine if the framingTruss is parallel to the wall.
        /// </summary>
        private bool _isWall;
        /// <summary>
        /// A flag to determine if the framingTruss has a holddown/anchor.
        /// </summary>
        private bool _isHoldDown;
        /// <summary>
        /// Flag to use the bearing location's joint group when analyzing the bearing joint.  If false then a new joint group will be created from the continuous chord.
        /// </summary>
        private bool _isUseActualJointGroup;
        /// <summary>
        /// A flag to determine if the framingTruss is to be analyzed as an outrigger off the main truss.  If true then plate failures will not be reported and blocking points will be generated.
        /// </summary>
        private bool _isMainTrussOutrigger;
        /// <summary>
        /// Flag to determine if the framing truss is to be analyzed as an infill.  If true blocking points will be generated.
        /// </summary>
        private bool _isInFill;
        /// <summary>
        /// The number of framingTrusses of this configuration.
        /// </summary>
        private int _quantity;
        /// <summary>
        /// The number of plys for this framingTruss.
        /// value to be used in analysis.  .1 - 500mm; .2 - 50; .3/4 - 63.5; .5/7 - 65; > 10 - 89
        /// </summary>
        private int _plies;
        /// <summary>
        /// A flag controlling internal diagonal failure checks to be performed by the RoofTruss object.
        /// </summary>
        private int _failType;
        /// <summary>
        /// The index point used to locate the framingTruss for analysis.
        /// </summary>
        private int _bearingIndex;
        /// <summary>
        /// The wood group to bearing wall
        /// </summary>
        private long _wallWoodGroup;
        /// <summary>
        /// A reference identifier to track the inventory item
        /// </summary>
        private uint _matInvID;
        /// <summary>
        /// The span between the two end supports of the framingTruss.  In the case
        /// of a single ended cantilever, the two points will be the end support and the
        /// cantilever end.  The span is used for calculating the TCLL load.
        /// </summary>
        private float _supportSpan;
        /// <summary>
        /// The angle (rad) of skew for the framingTruss if any.  The delta-x and delta-y
        /// for the location points are a result of this skew angle and the framingTruss angle.
        /// </summary>
        private float _skewAngle;
        /// <summary>
        /// The angle at which the framingTruss is relative to the Roof truss(es). Each framingTruss
        /// will have to have its own orientation so if the roof truss is rotated at 45&#176;, this
        /// framingTruss should still be perpendicular (90&#176;) to the roof trusses.
        /// </summary>
        private float _angle;
        /// <summary>
        /// The angle at which the framingTruss is sloped (vertically).
        /// </summary>
        private float _verticalAngle;
        /// <summary>
        /// The depth (heigth) of the framingTruss.  This is used to draw the piece.
        /// </summary>
        private float _depth;
        /// <summary>
        /// The thickness of the framingTruss used for the model environment.
        /// </summary>
        private float _thickness;
        /// <summary>
        /// The amount that the main member heel is to be offset.  This is usually the setback required on a Main Truss
        /// with an outrigger member to account for the fascia.  This is intended to be used when the member is rotated
        /// more than 20 degrees.
        /// </summary>
        private float _bearingMbrHeelOff;
        /// <summary>
        /// The Framing Trusses location point on the roof. This is not persisted as it is regenerated each time the truss is imported.
        /// </summary>
        private Point2D _trussLoc;
        /// <summary>
        /// The point where the framing truss attaches to its bearing wall.
        /// </summary>
        private Point2D _bearingLoc;
        /// <summary>
        /// The point where the framing truss attaches to its main truss.
        /// </summary>
        private Point2D _mainTrussLoc;
        /// <summary>
        /// Describes the way in which the joint is skewed in degrees at a connection to another truss.
        /// </summary>
        private TrussSkew _skew;
        /// <summary>
        /// Describes the horizontal direction in which the joint is skewed.
        /// </summary>
        private TrussHorzDir _horzDir;
        /// <summary>
        /// Describes the vertical direction in which the joint is skewed.
        /// </summary>
        private TrussVertDir _vertDir;
        /// <summary>
        /// Describes the method in which the truss bears onto its supports.
        /// </summary>
        private TrussPosition _trussPos;
        /// <summary>
        /// The chord type of the wall bearing.
        /// </summary>
        private ChordType _chordType;
        /// <summary>
        /// The chord type of the main (or spanning) girder truss bearing.
        /// </summary>
        private ChordType _girderChordType;
        /// <summary>
        /// A list of polygons describing each chord/web involved in the TCLL load
        /// calculation for the framingTruss.
        /// </summary>
        private MemberPolyCollection _memberPolyCollection;
        /// <summary>
        /// Generic loads that can be placed on Roof Trusses.
        /// </summary>
        private ExternalConnectionLoadCaseList _loadCaseList;
        /// <summary>
        /// The MaterialManager lumber (or other material) which is represented by 
        /// this RoofTruss instance.
        /// </summary>
        private IMemberMaterial _material;
        /// <summary>
        /// The group number for this framingTruss (framingTruss grouping routine calculated at design).
        /// This is what is influenced by the strength multipliers (DOL, QC) for analysis.
        /// </summary>
        private int _timberGroup;
        /// <summary>
        /// The list of minimum side nailing values calculated based on the framing truss. 
        /// </summary>
        private List<MinimumSideNailingValue> _minimumSideNailingRequirements;

        #endregion Class Member Variables

        #region Construction

        /// <summary>
        /// Parameterless construction always ends with a fresh non-empty ID, because Initialize
        /// assigns a new Guid while the ID is still empty.
        /// </summary>
        public FramingTruss()
        {
            Initialize();
        }
        /// <summary>
        /// The given ID is assigned after Initialize, so it replaces the generated one; passing
        /// Guid.Empty leaves the truss with an empty ID rather than a generated one.
        /// </summary>
        public FramingTruss(Guid id)
        {
            Initialize();
            _id = id;
        }
        /// <summary>
        /// Chains to the ID constructor first, so the modeled truss ID set here survives the reset
        /// of that field inside Initialize.
        /// </summary>
        public FramingTruss(Guid id, Guid modeledTrussID) : this(id)
        {
            _modeledTrussID = modeledTrussID;
        }
        /// <summary>
        /// Initializes the variables and collections to default values.
        /// </summary>
        public virtual void Initialize()
        {
            // The ID is regenerated only when empty, so calling Initialize again on a live
            // instance keeps its identity while every other field returns to its default.
            if (_id == Guid.Empty)
            {
                _id = Guid.NewGuid();
            }

            // Resetting this to empty makes ModeledTrussID fall back to the truss's own ID until a
            // source truss is assigned.
            _modeledTrussID = Guid.Empty;
            _name = String.Empty;
            _entityTypeID = Guid.Empty;
            _memberLabel = String.Empty;
            _species = String.Empty;
            _isSkewed = false;
            _isSloped = false;
            // Heel calculation is on by default; a new truss has its heel computed rather than
            // taken as input.
            _isCalcHeel = true;
            _isWall = false;
            _isHoldDown = false;
            _isUseActualJointGroup = false;
            _isMainTrussOutrigger = false;
            _isInFill = false;
            _quantity = 0;
            // One ply is the default, matching the Plies documentation; zero plies never comes
            // from initialization.
            _plies = 1;
            _failType = 0;
            _bearingIndex = 0;
            _wallWoodGroup = 0;
            _matInvID = 0;
            _supportSpan = 0.0f;
            _skewAngle = 0.0f;
            // Defaults to 90 so a new framing truss lies perpendicular to the roof trusses.
            _angle = 90.0f;
            _verticalAngle = 0.0f;
            // Default section is 70 deep by 35 thick, in the same units the rest of the model uses
            // for size.
            _depth = 70.0f;
            _thickness = 35.0f;
            _bearingMbrHeelOff = 0.0f;
            _trussLoc = new Point2D();
            _bearingLoc = new Point2D();
            _mainTrussLoc = new Point2D();
            _skew = TrussSkew.Left;
            _horzDir = TrussHorzDir.Front;
            _vertDir = TrussVertDir.Up;
            _trussPos = TrussPosition.None;
            _chordType = ChordType.CT_NULL_CHORD;
            _girderChordType = ChordType.CT_NULL_CHORD;
            _material = null;
            _timberGroup = 0;
            
            // Existing collections are cleared rather than replaced, so any outside holder of the
            // same collection instance sees it emptied too.
            if (_memberPolyCollection == null)
            {
                _memberPolyCollection = new MemberPolyCollection();
            }
            else
            {
                _memberPolyCollection.Clear();
            }

            if (_loadCaseList == null)
            {
                _loadCaseList = new ExternalConnectionLoadCaseList();
            }
            else
            {
                _loadCaseList.Clear();
            }

            // Left null on purpose; the MinimumSideNailingRequirements getter creates the list
            // lazily on first access.
            _minimumSideNailingRequirements = null;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the unique identifier for the framing truss to run the analysis.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
        }
        /// <summary>
        /// Gets and sets the unique identifier for the modeled truss.
        /// </summary>
        public Guid ModeledTrussID
        {
            // An empty modeled truss ID falls back to this truss's own ID, so callers always
            // receive a non-empty value when the truss ID is set.
            get
            {
                if (_modeledTrussID == Guid.Empty)
                {
                    return _id;
                }
                return _modeledTrussID;
            }
            set { _modeledTrussID = value; }
        }
        /// <summary>
        /// Sets and retrieves the value for the name of the framingTruss.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public Guid EntityTypeID
        {
            get { return _entityTypeID; }
            set { _entityTypeID = value; }
        }
        /// <summary>
        /// Sets and retrieve the value for the label of the framingTruss.
        /// </summary>
        public string MemberLabel
        {
            get { return _memberLabel; }
            set { _memberLabel = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the species of the framingTruss.
        /// </summary>
        public string Species
        {
            get { return _species; }
            set { _species = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the IsSkewed flag for the framingTruss.
        /// </summary>
        public bool IsSkewed
        {
            get { return _isSkewed; }
            set { _isSkewed = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the IsSloped flag for the framingTruss.
        /// </summary>
        public bool IsSloped
        {
            get { return _isSloped; }
            set { _isSloped = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the IsCalcHeel flag for the framingTruss.
        /// </summary>
        public bool IsCalcHeel
        {
            get { return _isCalcHeel; }
            set { _isCalcHeel = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the IsWall flag for the framingTruss.
        /// </summary>
        public bool IsWall
        {
            get { return _isWall; }
            set { _isWall = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the IsHoldDown flag for the framingTruss.
        /// </summary>
        public bool IsHoldDown
        {
            get { return _isHoldDown; }
            set { _isHoldDown = value; }
        }
        /// <summary>
        /// Sets or retrieves whether to use the bearing location's joint group when analizing the bearing joint.  
        /// </summary>
        public bool IsUseActualJointGroup
        {
            get { return _isUseActualJointGroup; }
            set { _isUseActualJointGroup = value; }
        }
        /// <summary>
        /// Sets or retrieves whether the framing truss is to be analyzed as an outrigger off the main truss, it true then plate failures will not be reported and blocking points will be generated.
        /// </summary>
        public bool IsMainTrussOutrigger
        {
            get { return _isMainTrussOutrigger; }
            set { _isMainTrussOutrigger = value; }
        }
        /// <summary>
        /// Gets or sets a flag to determine whether the framing truss is to be analyzed as an infill.  If true blocking points will be generated.
        /// </summary>
        public bool IsInFill
        {
            get { return _isInFill; }
            set { _isInFill = value; }
        }
        /// <summary>
        /// Sets and retrieves the quantity of the framingTruss.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        /// <summary>
        /// Sets and retrieves the number of plies for this framingTruss.  Default is 1.
        /// </summary>
        public int Plies
        {
            get { return _plies; }
            set { _plies = value; }
        }
        /// <summary>
        /// Sets and retrieves the index value for the chord/web for which to report failures.
        /// </summary>
        public int FailType
        {
            get { return _failType; }
            set { _failType = value; }
        }
        /// <summary>
        /// Sets and retrieves the bearing index value for the system location for the support wall.
        /// Defaults is zero (left side, 1 - right, 2 - both sides, 3 - skew, 4 - multiple seats).
        /// </summary>
        public int BearingIndex
        {
            get { return _bearingIndex; }
            set { _bearingIndex = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the wood group for the main roof truss.
        /// </summary>
        public long WallWoodGroup
        {
            get { return _wallWoodGroup; }
            set { _wallWoodGroup = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the material inventory identifier for the framingTruss.
        /// </summary>
        public uint MatInvID
        {
            get { return _matInvID; }
            set { _matInvID = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the supported span for the framingTruss.
        /// </summary>
        public float SupportSpan
        {
            get { return _supportSpan; }
            set { _supportSpan = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the skew angle for the framingTruss.
        /// </summary>
        public float SkewAngle
        {
            get { return _skewAngle; }
            set { _skewAngle = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the angle for the framingTruss.
        /// </summary>
        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the vertical angle (slope) for the framingTruss.
        /// </summary>
        public float VerticalAngle
        {
            get { return _verticalAngle; }
            set { _verticalAngle = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the depth (height) for the framingTruss.
        /// </summary>
        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the thickness for the framingTruss.
        /// </summary>
        public float Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }
        /// <summary>
        /// Sets and retrieves the value of the supported web heel offset for the framingTruss.
        /// </summary>
        public float BearingMbrHeelOff
        {
            get { return _bearingMbrHeelOff; }
            set { _bearingMbrHeelOff = value; }
        }
        /// <summary>
        /// Sets and retrieves the location of the framingTruss on the loaded surface.
        /// </summary>
        public Point2D TrussLoc
        {
            get { return _trussLoc; }
            set { _trussLoc = value; }
        }
        /// <summary>
        /// Sets and retrieves the location of the framingTruss.
        /// </summary>
        public Point2D BearingLoc
        {
            get { return _bearingLoc; }
            set { _bearingLoc = value; }
        }
        /// <summary>
        /// Sets and retrieves the main truss location for the framingTruss.
        /// </summary>
        public Point2D MainTrussLoc
        {
            get { return _mainTrussLoc; }
            set { _mainTrussLoc = value; }
        }
        /// <summary>
        /// Outlines how the framing truss can be skewed.
        /// </summary>
        public TrussSkew Skew
        {
            get { return _skew; }
            set { _skew = value; }
        }
        /// <summary>
        /// Outlines which direction the framing truss is allowed to lean horizontally.
        /// </summary>
        public TrussHorzDir HorzDir
        {
            get { return _horzDir; }
            set { _horzDir = value; }
        }
        /// <summary>
        /// Outlines which direction the framing truss is allowed to lean vertically.
        /// </summary>
        public TrussVertDir VertDir
        {
            get { return _vertDir; }
            set { _vertDir = value; }
        }
        /// <summary>
        /// Sets and retrieves the position of the framingTruss which outlines its bearing position
        /// on the supporting truss and determines the location of the framing truss points.
        /// </summary>
        /// <remarks>
        /// This property is no longer used in the Analysis Model, it is kept for backwards compatibility with QV 5.3.
        /// </remarks>
        public TrussPosition TrussPos
        {
            get { return _trussPos; }
            set { _trussPos = value; }
        }
        /// <summary>
        /// Sets and retrieves the chord type of the wall bearing.
        /// </summary>
        public ChordType ChordType
        {
            get { return _chordType; }
            set { _chordType = value; }
        }
        /// <summary>
        /// Sets and retrieves the chord type of the main (or spanning) truss bearing.
        /// </summary>
        public ChordType GirderChordType
        {
            get { return _girderChordType; }
            set { _girderChordType = value; }
        }
        /// <summary>
        /// An array of polygons describing the locations where the
        /// TCLL load is to be applied on the piece.
        /// </summary>
        public MemberPolyCollection MemberPolyCollection
        {
            get { return _memberPolyCollection; }
            set { _memberPolyCollection = value; }
        }
        /// <summary>
        /// Generic loads that can be posted by the manufacturer.
        /// </summary>
        public ExternalConnectionLoadCaseList LoadCaseList
        {
            get { return _loadCaseList; }
            set { _loadCaseList = value; }
        }
        /// <summary>
        /// Sets and retrieves the material for this RoofTruss instance.
        /// </summary>
        public IMemberMaterial MemberMaterial
        {
            get { return _material; }
            set { _material = value; }
        }
        /// <summary>
        /// Sets and retrieves the timber group for this framingTruss.
        /// This is used for grouping piece which can be analyzed with
        /// the same strength multipliers - DOL, QC and PS
        /// </summary>
        public int TimberGroup
        {
            get { return _timberGroup; }
            set { _timberGroup = value; }
        }

        /// <summary>
        /// Gets the minimum side nailing requirements.
        /// </summary>
        /// <value>
        /// The minimum side nailing requirements.
        /// </value>
        public List<MinimumSideNailingValue> MinimumSideNailingRequirements
        {
            // Lazily creates the list so callers can add to it directly and never see null, even
            // after Initialize or deserialization left it null.
            get
            {
                if (_minimumSideNailingRequirements == null)
                {
                    _minimumSideNailingRequirements = new List<MinimumSideNailingValue>();
                }
                return _minimumSideNailingRequirements;
            }
        }

        /// <summary>
        /// Gets the minimum side nailing capacity based on the overall seat length.
        /// </summary>
        /// <param name="seatLength">Length of the seat.</param>
        /// <returns></returns>
        public float GetMinimumSideNailing(float seatLength)
        {
            float result = 0.0f;
            MinimumSideNailingValue minimumSideNailingValue = null;
            foreach (var nailingRequirement in MinimumSideNailingRequirements)
            {
                if (nailingRequirement.ContactLength <= seatLength)
                {
                    // With two entries of equal contact length, the first one in the list wins
                    // because the comparison is strict.
                    if (minimumSideNailingValue == null || minimumSideNailingValue.ContactLength < nailingRequirement.ContactLength)
                    {
                        minimumSideNailingValue = nailingRequirement;
                    }
                }
            }

            if (minimumSideNailingValue != null)
            {
                // Math.Max against 0 clamps a negative configured capacity to 0.
                result = Math.Max(minimumSideNailingValue.MinimumSideNailingCapacity, result);
            }

            return result;
        }
        #endregion Properties

        #region ICloneable Members

        /// <summary>
        /// Copies every field except _id and _modeledTrussID, so the target keeps its own identity.
        /// Point2D values and the material are assigned, not duplicated.
        /// </summary>
        public virtual void Copy(FramingTruss from)
        {
            if (from == null || this == from)
            {
                return;
            }

            // Make a clone of the from.
            _name = from.Name;
            _entityTypeID = from.EntityTypeID;
            _memberLabel = from.MemberLabel;
            _species = from.Species;
            _isSkewed = from.IsSkewed;
            _isSloped = from.IsSloped;
            _isCalcHeel = from.IsCalcHeel;
            _isWall = from.IsWall;
            _isHoldDown = from.IsHoldDown;
            _isUseActualJointGroup = from.IsUseActualJointGroup;
            _isMainTrussOutrigger = from.IsMainTrussOutrigger;
            _isInFill = from.IsInFill;
            _quantity = from.Quantity;
            _plies = from.Plies;
            _failType = from.FailType;
            _bearingIndex = from.BearingIndex;
            _wallWoodGroup = from.WallWoodGroup;
            _matInvID = from.MatInvID;
            _supportSpan = from.SupportSpan;
            _skewAngle = from.SkewAngle;
            _angle = from.Angle;
            _verticalAngle = from.VerticalAngle;
            _depth = from.Depth;
            _thickness = from.Thickness;
            _bearingMbrHeelOff = from.BearingMbrHeelOff;
            _trussLoc = from.TrussLoc;
            _bearingLoc = from.BearingLoc;
            _mainTrussLoc = from.MainTrussLoc;
            _skew = from.Skew;
            _horzDir = from.HorzDir;
            _vertDir = from.VertDir;
            _trussPos = from.TrussPos;
            _chordType = from.ChordType;
            _girderChordType= from.GirderChordType;
            _material = from.MemberMaterial;
            _timberGroup = from.TimberGroup;
            // Fills the existing collections in place, so these references must be non-null, as
            // Initialize guarantees.
            _memberPolyCollection.Copy(from.MemberPolyCollection);
            _loadCaseList.Copy(from.LoadCaseList);
            // Existing requirements are cleared first, so the target ends with exactly the source
            // entries. The values are shared instances, which is harmless
            // because MinimumSideNailingValue is immutable.
            MinimumSideNailingRequirements.Clear();
            foreach(var minimumSideNailing in from.MinimumSideNailingRequirements)
            {
                MinimumSideNailingRequirements.Add(minimumSideNailing);
            }
        }
        /// <summary>
        /// Shallow clone.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // MemberwiseClone shares reference fields with the original, so the two collections
            // and the nailing list are replaced below to keep the clone from aliasing them.
            FramingTruss clone = (FramingTruss)MemberwiseClone();
            clone.LoadCaseList = (ExternalConnectionLoadCaseList)this.LoadCaseList.Clone();
            clone.MemberPolyCollection = (MemberPolyCollection)this.MemberPolyCollection.Clone();
            // A new list is created here because the memberwise copy would otherwise share the
            // source list. The immutable values themselves can be shared.
            clone._minimumSideNailingRequirements = new List<MinimumSideNailingValue>();
            foreach (var minimumSideNailing in MinimumSideNailingRequirements)
            {
                clone.MinimumSideNailingRequirements.Add(minimumSideNailing);
            }
            return clone;
        }

        #endregion
    }
}
