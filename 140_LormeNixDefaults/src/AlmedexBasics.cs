/*
 * Holds the editable model of a truss as a tree of records. An abstract truss record owns one
 * detail record and a left and right end record. Each detail record owns two DetailInfo ends, and
 * each truss end owns an Overhang. Every class follows one pattern: the constructor calls the
 * virtual Initialize to set defaults, and Copy overwrites the instance in place from another,
 * reusing nested objects where both sides have one. Clone starts from MemberwiseClone and then
 * replaces the nested end and detail references with their own clones. The truss record also
 * reduces its TrussStatus and flag fields to a combined DesignStatus value.
 */
using System;
using System.Linq;
using LormeNix.Defaults.DtLoads;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Defaults.Interfaces;
using LormeNix.Defaults.Interfaces.Desinfo;

namespace LormeNix.Defaults
{
    #region AlmedexBasics object
    /// <summary>
    /// This is a base class for the truss model object.
    /// This object IS serializeable!
    /// </summary>
    [Serializable]  // IMPORTANT
    public abstract class AlmedexBasics<TDetailBasics, TDetailInfo, TTrussEndInfo> : IAlmedexBasics, IBasics, ICloneable
        where TDetailBasics : AlmedexDetailBasics<DetailInfo>
        where TDetailInfo : DetailInfo
        where TTrussEndInfo : AlmedexTrussEndInfo
    {
        #region Private members
        /// <summary>
        /// Backing field for both Quantity and ModelQuantity, so writing through either name
        /// changes the other.
        /// </summary>
        private int _quantity;
        private float _span;
        private float _topSlope;
        private float _bottomSlope;
        private float _spacing;

        private GirderLoadingMethod _girder;
        private TrussStatus _trussStatus;
        private TrussWarning _trussWarning;
        private bool _atticVersaTruss = false;

        /// <summary>
        /// Nested records owned by this truss. Copy and Clone never hand the source's instances
        /// over; they either clone them or copy into the existing ones.
        /// </summary>
        private TDetailBasics _detailBasics;
        private TTrussEndInfo _leftEnd;
        private TTrussEndInfo _rightEnd;

        private string _trussType;
        /// <summary>
        /// Ply counts are stored raw and read back floored at 1 by their properties.
        /// </summary>
        private int _maxPlies;
        private int _minPlies;
        private int _plies;

        /// <summary>
        /// These flags only affect DesignStatus when the mapped status is Designed or
        /// DesignWithWarnings.
        /// </summary>
        private bool _nonCertified;
        private bool _designInderterminte;
        private bool _connectorDesignIndeterminate;
        private bool _validationRequired;
        private bool _isReviewed;
        private bool _isDesignByOthers;

        /// <summary>
        /// Initialize does not reset this field and Copy does not transfer it; only Clone carries
        /// it over, through MemberwiseClone.
        /// </summary>
        private int _userLevel;

        #endregion

        #region Constructors

        public AlmedexBasics()
        {
            // Initialize is virtual, so an override in a derived class runs here, before that
            // derived class's constructor body.
            Initialize();
        }

        /// <summary>
        /// Initializes all of the object's properties (including the sub-properties) to their
        /// default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Quantity and the three ply counts start at 1, which matches the floor that the ply
            // setters enforce.
            Quantity = 1;
            Span = 0;
            TopSlope = 0;
            BottomSlope = 0;
            Spacing = 0;
            Girder = GirderLoadingMethod.None;
            TrussStatus = TrussStatus.DSN_UNKNOWN;
            TrussWarning = TrussWarning.WNG_NULL;
            AtticVersaTruss = false;
            TrussType = "";
            MaxPlies = 1;
            MinPlies = 1;
            Plies = 1;
            // During construction _detailBasics is still null, so the detail record is only reset
            // on later calls. This method never creates one, and LeftEnd and RightEnd keep
            // whatever they hold.
            if (DetailBasics != null)
                DetailBasics.Initialize();
            // The flags are cleared through their fields; their properties add no logic, so the
            // result is the same as setting the properties.
            _nonCertified = false;            
            _designInderterminte = false;
            _connectorDesignIndeterminate = false;
            _validationRequired = false;
            _isReviewed = false;
            _isDesignByOthers = false;
        }
        #endregion

        //--------------------------------------------------------------------------
        #region Public properties

        public virtual int Quantity
        {
            // Virtual, so Copy and Initialize, which write through this property, pick up any
            // override.
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// Model file quantity.
        /// </summary>
        public int ModelQuantity
        {
            // Reads and writes _quantity directly, so it bypasses any override of the virtual
            // Quantity.
            get { return _quantity; }
            set { _quantity = value; }
        }

        public float Span
        {
            get { return _span; }
            set { _span = value; }
        }

        public float TopSlope
        {
            get { return _topSlope; }
            set { _topSlope = value; }
        }

        public float BottomSlope
        {
            get { return _bottomSlope; }
            set { _bottomSlope = value; }
        }

        public float Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        public GirderLoadingMethod Girder
        {
            get { return _girder; }
            set { _girder = value; }
        }

        public virtual TrussStatus TrussStatus
        {
            get { return _trussStatus; }
            set { _trussStatus = value; }
        }

        public TrussWarning TrussWarning
        {
            get { return _trussWarning; }
            set { _trussWarning = value; }
        }

        public bool AtticVersaTruss
        {
            get { return _atticVersaTruss; }
            set { _atticVersaTruss = value; }
        }

        public TDetailBasics DetailBasics
        {
            get { return _detailBasics; }
            // The reference is stored as given. A caller that keeps it will see later Copy calls
            // change that same instance in place.
            set 
            { 
                _detailBasics = value; 
            }
        }
       
        IAlmedexDetailBasics IAlmedexBasics.DetailBasics
        {
            // Returns the typed detail record through the interface. The generic constraint makes
            // TDetailBasics an IAlmedexDetailBasics, so no cast is needed.
            get { return DetailBasics; }
        }

        public TTrussEndInfo LeftEnd
        {
            // Not created by Initialize: it stays null until it is assigned or filled by Copy, and
            // Copy from a source with a null end sets it back to null.
            get { return _leftEnd; }
            set { _leftEnd = value; }
        }

        public TTrussEndInfo RightEnd
        {
            get { return _rightEnd; }
            set { _rightEnd = value; }
        }

        public string TrussType
        {
            get { return _trussType; }
            set { _trussType = value; }
        }

        public int MaxPlies
        {
            get
            {
                // Both the getter and the setter floor the value at 1. Setting 0 or -3 stores 1,
                // and setting 4 stores 4. The getter check covers a field filled without the
                // setter, for example by serialization, which would otherwise read as 0. Nothing
                // here enforces MinPlies <= Plies <= MaxPlies.
                if (_maxPlies <= 0)
                    return 1;
                else
                    return _maxPlies;
            }
            set { _maxPlies = (value > 0) ? value : 1; }
        }

        public int MinPlies
        {
            get
            {
                // Same floor of 1 as MaxPlies, applied on both read and write.
                if (_minPlies <= 0)
                    return 1;
                else
                    return _minPlies;
            }
            set { _minPlies = (value > 0) ? value : 1; }
        }

        public int Plies
        {
            get
            {
                // Same floor of 1 as MaxPlies. A Plies value above MaxPlies is accepted unchanged.
                if (_plies <= 0)
                    return 1;
                else
                    return _plies;
            }
            set { _plies = (value > 0) ? value : 1; }
        }

        public bool NonCertified
        {
            get { return _nonCertified; }
            set { _nonCertified = value; }
        }

        public bool DesignIndeterminate
        {
            get { return _designInderterminte; }
            set { _designInderterminte = value; }
        }

        public bool ConnectorDesignIndeterminate
        {
            get { return _connectorDesignIndeterminate; }
            set { _connectorDesignIndeterminate = value; }
        }

        public bool ValidationRequired
        {
            get { return _validationRequired; }
            set { _validationRequired = value; }
        }

        public bool IsReviewed
        {
            get { return _isReviewed; }
            set { _isReviewed = value; }
        }

        public bool IsDesignByOthers
        {
            get { return _isDesignByOthers; }
            set { _isDesignByOthers = value; }
        }

        public virtual int UserLevel
        {
            // Virtual, but kept apart from Initialize and Copy, so its value survives both.
            get { return _userLevel; }
            set { _userLevel = value; }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region Copy, Clone, Store..Methods
        /// <summary>
        /// Copies properties of the 'from' object into this object
        /// </summary>
        /// <param name="from">Source properties</param>
        public virtual void Copy(AlmedexBasics<TDetailBasics, TDetailInfo, TTrussEndInfo> from)
        {
            // A null source or a copy onto itself leaves this object unchanged.
            if (from == null || this == from)
                return;

            // Scalars go through the properties, so overrides of Quantity and TrussStatus run. The
            // ply values arrive already floored at 1 by the source's getters. UserLevel is not
            // copied.
            Quantity        = from.Quantity;
            Span            = from.Span;
            TopSlope        = from.TopSlope;
            BottomSlope     = from.BottomSlope;
            Spacing         = from.Spacing;
            Girder          = from.Girder;
            TrussStatus     = from.TrussStatus;
            TrussWarning    = from.TrussWarning;
            AtticVersaTruss = from.AtticVersaTruss;
            MaxPlies        = from.MaxPlies;
            MinPlies        = from.MinPlies;
            Plies           = from.Plies;
            TrussType       = from.TrussType;
            NonCertified    = from.NonCertified;
            DesignIndeterminate = from.DesignIndeterminate;
            ConnectorDesignIndeterminate = from.ConnectorDesignIndeterminate;
            ValidationRequired = from.ValidationRequired;
            IsReviewed = from.IsReviewed;
            IsDesignByOthers = from.IsDesignByOthers;

            // Each nested record is handled in one of three cases. A null source record clears
            // ours; a missing target gets a clone of the source's; otherwise the existing instance
            // is overwritten in place, so outside references to it stay valid.
            if (from.DetailBasics == null)
                DetailBasics = null;
            else if (DetailBasics == null)
                DetailBasics = ((TDetailBasics)from.DetailBasics.Clone());
            else
                DetailBasics.Copy(from.DetailBasics);

            if (from.LeftEnd == null)
                LeftEnd = null;
            else if (LeftEnd == null)
                LeftEnd = ((TTrussEndInfo)from.LeftEnd.Clone());
            else
                LeftEnd.Copy(from.LeftEnd);

            if (from.RightEnd == null)
                RightEnd = null;
            else if (RightEnd == null)
                RightEnd = ((TTrussEndInfo)from.RightEnd.Clone());
            else
                RightEnd.Copy(from.RightEnd);
        }

        /// <summary>
        /// Get a copy of this object
        /// </summary>
        /// <returns>A copy of this object</returns>
        public virtual object Clone()
        {
            // MemberwiseClone copies every field, including UserLevel, which Copy skips. It also
            // copies the nested references, which the next lines replace so that the clone has its
            // own records.
            AlmedexBasics<TDetailBasics, TDetailInfo, TTrussEndInfo> clonedObj = (AlmedexBasics<TDetailBasics, TDetailInfo, TTrussEndInfo>)this.MemberwiseClone();
            // The fields are read directly, so a null record stays null in the clone instead of
            // being created.
            clonedObj.DetailBasics = (_detailBasics != null) ? (TDetailBasics)_detailBasics.Clone() : null;
            clonedObj.LeftEnd      = (_leftEnd != null) ? (TTrussEndInfo)_leftEnd.Clone() : null;
            clonedObj.RightEnd     = (_rightEnd != null) ? (TTrussEndInfo)_rightEnd.Clone() : null;

            return clonedObj;
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ITrussEndInformationReadOnly Members

        ITrussEndInformation IBasics.LeftEnd
        {
            // Exposes the typed end through the interface; the result is null if no end has been
            // set.
            get { return this.LeftEnd; }
        }

        ITrussEndInformation IBasics.RightEnd
        {
            get { return this.RightEnd; }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region IBasics Members


        public DesignStatus DesignStatus
        {
            get
            {
                // Maps the detailed TrussStatus onto a coarse DesignStatus. Any value not listed,
                // including DSN_UNKNOWN, counts as NotDesigned.
                DesignStatus status = DesignStatus.NotDesigned;
                switch (this.TrussStatus)
                {
                    case TrussStatus.DSN_FAIL:
                    case TrussStatus.DSN_FAIL_UNTIL_RECYCLE:
                        status = DesignStatus.Failed;
                        break;
                    case TrussStatus.DSN_OK:
                    case TrussStatus.DSN_NOTE:
                    case TrussStatus.DSN_NOTE_UNTIL_RECYCLE:
                        status = DesignStatus.Designed;
                        break;
                    case TrussStatus.DSN_DETAILONLY:
                        status = DesignStatus.NonStructural;
                        break;
                    case TrussStatus.DSN_WARNING:
                    case TrussStatus.DSN_WARNING_UNTIL_RECYCLE:
                    case TrussStatus.DSN_WARNING_DESIGN:
                    case TrussStatus.DSN_WARNING_MANUFACTURE:
                        status = DesignStatus.DesignWithWarnings;
                        break;
                    case TrussStatus.DSN_UNKNOWN:
                    default:
                        status = DesignStatus.NotDesigned;
                        break;
                }

                // Flag bits are added only to Designed or DesignWithWarnings results. Failed,
                // NotDesigned and NonStructural are returned without flags, even when warnings or
                // indeterminate states are set. For example, DSN_OK with a truss warning and
                // NonCertified gives Designed | Warnings | NonCertified.
                if (status != DesignStatus.Failed && status != DesignStatus.NotDesigned && status != DesignStatus.NonStructural)
                {
                    if (TrussWarning != TrussWarning.WNG_NULL)
                        status |= DesignStatus.Warnings;
                    if (NonCertified)
                        status |= DesignStatus.NonCertified;
                    if (_designInderterminte)
                        status |= DesignStatus.DesignIndeterminate;
                    if (_connectorDesignIndeterminate)
                        status |= DesignStatus.ConnectorDesignIndeterminate;
                    if (_validationRequired)
                        status |= DesignStatus.ValidationRequired;
                }

                return status;
            }
        }


        public SimpleDesignStatus SimpleDesignStatus
        {
            // Recomputed from DesignStatus on each read, so it follows any change to TrussStatus
            // or to the flags.
            get { return DesignUtilities.GetSimpleDesignStatus(DesignStatus); }
        }

        IDetailBasics IBasics.DetailBasics
        {
            // Same instance as DetailBasics, typed as IDetailBasics.
            get { return this.DetailBasics; }
        }
        #endregion
    }

    #endregion
    
    #region DetailBasics object
    /// <summary>
    /// This is a base class for the details model object.
    /// This object IS serializeable!
    /// </summary>
    /// <typeparam name="TDetailInfo"></typeparam>
    [Serializable]
    public abstract class AlmedexDetailBasics<TDetailInfo> : IAlmedexDetailBasics, IDetailBasics, ICloneable
        where TDetailInfo : DetailInfo, new()
    {
        #region Private members

        /// <summary>
        /// Created by Initialize through the new() constraint, so both ends are non-null after
        /// construction unless a caller later assigns null.
        /// </summary>
        private TDetailInfo _leftEnd;
        private TDetailInfo _rightEnd;
        private int _numTopChords;
        private int _numBotChords;
        private float _depth;
        /// <summary>
        /// This reference is passed on as-is by both Copy and Clone, so the original and the copy
        /// point at the same IMetalWeb object.
        /// </summary>
        private IMetalWeb _posiMaterial;
        private WebMethod _webMethod;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// Sets all of the object's properties (including the sub-properties) to their default values.
        /// </summary>
        public AlmedexDetailBasics()
        {
            // Initialize is virtual, so a derived override runs here before the derived
            // constructor body.
            Initialize();
        }

        /// <summary>
        /// Initializes all of the object's properties (including the sub-properties) to their
        /// default values.
        /// </summary>
        public virtual void Initialize()
        {
            // An end that already exists is reset in place rather than replaced, so outside
            // references to it keep working. The constructor's first call finds null fields and
            // creates both ends.
            if (LeftEnd == null)
                LeftEnd = new TDetailInfo();
            else
                LeftEnd.Initialize();

            if (RightEnd == null)
                RightEnd = new TDetailInfo();
            else
                RightEnd.Initialize();


            NumberOfTopChords = 1;
            NumberOfBottomChords = 1;
            Depth = 0.0f;
            // Clears the material reference. The detail record owns no IMetalWeb of its own.
            PosiMaterial = null;
            // Set through the field; the WebbingMethod property adds no logic.
            _webMethod = WebMethod.None;
        }
        #endregion

        //--------------------------------------------------------------------------
        #region Public properties

        public TDetailInfo LeftEnd
        {
            get { return _leftEnd; }
            // Accepts null, but Copy then fails when it calls Copy on that end. Clone handles a
            // null end.
            set { _leftEnd = value; }
        }

        public TDetailInfo RightEnd
        {
            get { return _rightEnd; }
            set { _rightEnd = value; }
        }

        public int NumberOfTopChords
        {
            get { return _numTopChords; }
            set { _numTopChords = value; }
        }

        public int NumberOfBottomChords
        {
            get { return _numBotChords; }
            set { _numBotChords = value; }
        }

        public float Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }


        public WebMethod WebbingMethod
        {
            get { return _webMethod; }
            set { _webMethod = value; }
        }

        public IMetalWeb PosiMaterial
        {
            get { return _posiMaterial; }
            set { _posiMaterial = value; }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region Methods

        public virtual void Copy(AlmedexDetailBasics<TDetailInfo> from)
        {
            // A null source or a copy onto itself leaves this object unchanged.
            if (from == null || this == from)
                return;

            NumberOfTopChords = from.NumberOfTopChords;
            NumberOfBottomChords = from.NumberOfBottomChords;
            Depth = from.Depth;
            // Only the reference is copied, so both records then share one IMetalWeb object.
            PosiMaterial = from.PosiMaterial;
            WebbingMethod = from.WebbingMethod;

            // These calls need this record's own ends to be non-null, which Initialize provides. A
            // null source end is ignored by DetailInfo.Copy's own guard.
            LeftEnd.Copy(from.LeftEnd);
            RightEnd.Copy(from.RightEnd);
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ICloneable Members

        /// <summary>
        /// Used to get a copy of this object's information.
        /// </summary>
        /// <returns>A copy of this object</returns>
        public virtual object Clone()
        {
            // PosiMaterial stays shared with the original because MemberwiseClone copies the
            // reference; only the two ends are duplicated.
            AlmedexDetailBasics<TDetailInfo> clonedObject = (AlmedexDetailBasics<TDetailInfo>)this.MemberwiseClone();
            // The cast holds because DetailInfo.Clone uses MemberwiseClone, which keeps the
            // runtime type.
            clonedObject.LeftEnd = (_leftEnd != null) ? (TDetailInfo)_leftEnd.Clone() : null;
            clonedObject.RightEnd = (_rightEnd != null) ? (TDetailInfo)_rightEnd.Clone() : null;
            return clonedObject;
        }

        #endregion

        //--------------------------------------------------------------------------
        #region IDetailBasics Members

        IDetailInfo IDetailBasics.LeftEnd
        {
            get { return LeftEnd; }
        }

        IDetailInfo IDetailBasics.RightEnd
        {
            get { return RightEnd; }
        }

        #endregion
    }
    #endregion


    #region AlmedexTrussEndInfo object
    /// <summary>
    /// This object contains the end information relating to the truss like: heelReductionType, bearingSize, heelMatch etc.
    /// This object IS serializeable!
    /// </summary>
    [Serializable]  // IMPORTANT
    public abstract class AlmedexTrussEndInfo : ITrussEndInformation, ICloneable
    {
        #region Private members

        private Overhang _overhang;
        private float _seatCut;
        private float _buttCut;
        private HeelReductionMethod _heelReductionType;
        private float _bearingSize;

        private float _heelMatch;			    // the actual height of the heel at the end
        private float _heelHeight;			    // the nominal height of the heel at the end
        #endregion

        //--------------------------------------------------------------------------
        #region Abstract properties
        public abstract double Cantilever { get; set; }
        /// <summary>
        /// Derived classes supply the storage for both abstract properties. Copy here does not
        /// transfer them, while Clone's MemberwiseClone copies whatever fields back them.
        /// </summary>
        public abstract byte EndCondition { get; set; }
        #endregion

        //--------------------------------------------------------------------------
        #region Constructor
        /// <summary>
        /// Default constructor.
        /// Sets all of the object's properties (including the sub-properties) to their default values.
        /// </summary>
        public AlmedexTrussEndInfo()
        {
            // Virtual Initialize runs here before any derived constructor body.
            Initialize();
        }

        /// <summary>
        /// Initializes all of the object's properties (including the sub-properties) to their
        /// default values.
        /// </summary>
        public virtual void Initialize()
        {
            // The Overhang is always replaced with a new instance here, unlike the detail record,
            // which reuses its ends. An Overhang reference held elsewhere is therefore no longer
            // this end's.
            Overhang = new Overhang();
            SeatCut = 0.0f;
            ButtCut = 0.0f;
            HeelReductionType = HeelReductionMethod.None;
            BearingSize = 0.0f;
            HeelMatch = 0.0f;				// the actual height of the heel at the end
            HeelHeight = 0.0f;				// the nominal height of the heel at the end
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Public properties

        /// <summary>
        /// Value of the overhang at the end of the truss
        /// </summary>
        public Overhang Overhang
        {
            get { return _overhang; }
            // Accepts null, but Copy and Clone then fail because both call methods on the current
            // Overhang.
            set { _overhang = value; }
        }

        public float SeatCut
        {
            get { return _seatCut; }
            set { _seatCut = value; }
        }

        /// <summary>
        /// Value of the top chord butt cut length at the end of the truss.
        /// If 0 - then end is not cut (so when user selects 'true' separate description control should come up)
        /// </summary>
        public float ButtCut
        {
            get { return _buttCut; }
            set { _buttCut = value; }
        }

        public HeelReductionMethod HeelReductionType
        {
            get { return _heelReductionType; }
            set { _heelReductionType = value; }
        }

        public float BearingSize
        {
            get { return _bearingSize; }
            set { _bearingSize = value; }
        }

        public float HeelMatch
        {
            get { return _heelMatch; }
            set { _heelMatch = value; }
        }

        public float HeelHeight
        {
            get { return _heelHeight; }
            set { _heelHeight = value; }
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Methods
        public virtual void Copy(AlmedexTrussEndInfo from)
        {
            // A null source or a copy onto itself leaves this object unchanged.
            if (from == null || this == from)
                return;

            SeatCut = from.SeatCut;
            ButtCut = from.ButtCut;
            HeelReductionType = from.HeelReductionType;
            BearingSize = from.BearingSize;
            HeelMatch = from.HeelMatch;
            HeelHeight = from.HeelHeight;

            // The source's values are copied into the existing Overhang, which must be non-null. A
            // null source Overhang is ignored by Overhang.Copy.
            this.Overhang.Copy(from.Overhang);
        }
        #endregion

        //--------------------------------------------------------------------------
        #region ITrussEndInformationReadOnly Members

        IOverhang ITrussEndInformation.Overhang
        {
            get { return this.Overhang; }
        }
        #endregion

        public virtual object Clone()
        {
            AlmedexTrussEndInfo clonedObject = (AlmedexTrussEndInfo)this.MemberwiseClone();
            // Gives the clone its own Overhang. The cast holds because Overhang.Clone returns a
            // MemberwiseClone of an Overhang.
            clonedObject.Overhang = (Overhang)this.Overhang.Clone();
            return clonedObject;
        }
    }
    #endregion

    #region Overhang object
    /// <summary>
    /// This class describes the desired overhang of the overhang.
    /// This object IS serializeable!
    /// </summary>
    [Serializable]  // IMPORTANT
    public class Overhang : IOverhang, ICloneable
    {

        #region Private members

        /// <summary>
        /// Every field is a value type, so the MemberwiseClone in Clone already yields a fully
        /// independent copy.
        /// </summary>
        private float _overhangLength;
        private OverhangTypes _overhangType;
        private bool _topChordOverhang;
        private float _overhangHeight;
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// Sets all of the object's properties (including the sub-properties) to their default values.
        /// </summary>
        public Overhang()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes all of the object's properties (including the sub-properties) to their
        /// default values.
        /// </summary>
        public virtual void Initialize()
        {
            // Unlike the zeroed end values elsewhere in this file, a new Overhang starts with a
            // non-zero length and height.
            OverhangLength = 24.0f;
            OverhangType = OverhangTypes.Ladder;
            TopChordOverhang = true;
            OverhangHeight = 3.5f;
        }

        #endregion

        //--------------------------------------------------------------------------
        #region Public properties


        /// <summary>
        /// Length of the overhang
        /// </summary>
        public float OverhangLength
        {
            get { return _overhangLength; }
            set { _overhangLength = value; }
        }

        /// <summary>
        /// Type of the overhang
        /// </summary>
        public OverhangTypes OverhangType
        {
            get { return _overhangType; }
            set { _overhangType = value; }
        }

        /// <summary>
        /// Is the overhang on the top chord of the truss
        /// </summary>
        public bool TopChordOverhang
        {
            get { return _topChordOverhang; }
            set { _topChordOverhang = value; }
        }
        
        /// <summary>
        /// Height of flat overhang
        /// </summary>
        public float OverhangHeight
        {
            get { return _overhangHeight; }
            set { _overhangHeight = value; }
        }
        #endregion

        //--------------------------------------------------------------------------
        #region Methods

        public virtual void Copy(Overhang from)
        {
            // A null source or a copy onto itself leaves this object unchanged. Otherwise all four
            // fields are transferred.
            if (from == null || this == from)
                return;

            OverhangLength = from.OverhangLength;
            OverhangType = from.OverhangType;
            TopChordOverhang = from.TopChordOverhang;
            OverhangHeight = from.OverhangHeight;
        }
        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
    #endregion
}
