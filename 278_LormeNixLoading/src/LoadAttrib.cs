using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Loading
{
    #region LoadAttrib

    [Serializable]//unnecessary but added to make it explicit
    public class LoadAttrib : ICloneable, ISerializable, IDeserializationCallback, ISpecializedUndoRedoMemento
    {
        #region Fields

        private int combLoadID;
        private int lcID;
        private Guid loadID;
        private LoadSetEnum loadSet;
        private LoadSubSetEnum loadSubSet;
        private Location leftOrRight;
        private IncomingTrussMode dlgBox;
        private LoadDistribEnum distrib;
        private ChordType chordName;
        private int chordNo;
        private long panelName;
        private int panelNo;
        private double begin;
        private double end;
        private PosDirecEnum posDir;
        private DirectionEnum dir;
        private double val1;
        private double val2;
        private bool projected;
        private double combFact;
        private LoadAttribOriginEnum origin;
        private LoadAttribApplyEnum apply;
        private string label;
        private LoadAttribTypeEnum loadType;
        private bool flipped;
        private string layoutFileName;
        private string sourceEntity;
        private double tributaryWidth;
        private const double thousandthPound = 0.001;
        private const double thirtySecondInch = 0.03125;
        private short serializationVersion;

        #endregion

        #region statics

        private static readonly short currentSerializationVersion = 1;
        #endregion

        #region constructor
        public LoadAttrib()
        {
            // Initialize is virtual, so an override in a subclass runs before that subclass's own
            // constructor body.
            this.Initialize();
            this.serializationVersion = LoadAttrib.currentSerializationVersion;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Default values.
        /// </summary>
        public virtual void Initialize()
        {
            this.CombLoadID = 0;
            this.LCID = 0;
            // Each new load gets a fresh LoadID, while Copy and the memento keep an existing one.
            this.LoadID = Guid.NewGuid();
            this.LoadSet = LoadSetEnum.DEAD;
            this.LoadSubSet = LoadSubSetEnum.LSS_UNDEFINED;
            this.LeftOrRight = Location.None;
            this.DlgBox = IncomingTrussMode.NONE_LOAD;
            this.Distrib = LoadDistribEnum.UNIFORM;
            this.ChordName = ChordType.CT_BOT_CHORD;
            this.ChordNo = -1;
            // A PanelName of 1 has only bit 0 set, which decodes to a None entry in
            // GetPanelLoadingTypeCollection.
            this.PanelName = 1;
            this.PanelNo = -1;
            this.Begin = 0.0;
            this.End = 0.0;
            this.PosDir = PosDirecEnum.NULL_POSITION;
            this.Dir = DirectionEnum.G_DOWN;
            this.Val1 = 0.0;
            this.Val2 = 0.0;
            this.Projected = true;
            this.CombFact = 1.0;
            this.Origin = LoadAttribOriginEnum.AUTO;
            this.Apply = LoadAttribApplyEnum.OnTheTop;
            this.Label = "NONAME";
            this.LoadType = LoadAttribTypeEnum.LOAD_TYPE_UNDEFINED;
            this.Flipped = false;
            this.LayoutFileName = string.Empty;
            this.SourceEntity = string.Empty;
            this.TributaryWidth = 0.0;
        }

        #region Property Definitions

        /// <summary>
        /// Load ID.
        /// When combination or events happens, this fields is used to denote that.
        /// </summary>
        public int CombLoadID
        {
            get { return this.combLoadID; }
            set { this.combLoadID = value; }
        }

        /// <summary>
        /// Load Combination ID.
        /// </summary>
        public int LCID
        {
            get { return this.lcID; }
            set { this.lcID = value; }
        }

        /// <summary>
        /// Unique ID.
        /// </summary>
        public Guid LoadID
        {
            get { return this.loadID; }
            set { this.loadID = value; }
        }

        /// <summary>
        /// Load Set Enum
        /// </summary>
        public LoadSetEnum LoadSet
        {
            get { return this.loadSet; }
            set { this.loadSet = value; }
        }

        /// <summary>
        /// Load SubSet
        /// </summary>
        public LoadSubSetEnum LoadSubSet
        {
            get { return this.loadSubSet; }
            set { this.loadSubSet = value; }
        }

        /// <summary>
        /// Center, left or right end of the panel/member.
        /// </summary>
        public Location LeftOrRight
        {
            get { return this.leftOrRight; }
            set { this.leftOrRight = value; }
        }

        /// <summary>
        /// This has to do with UI stuff.
        /// </summary>
        public IncomingTrussMode DlgBox
        {
            get { return this.dlgBox; }
            set { this.dlgBox = value; }
        }

        /// <summary>
        /// Load distribution.
        /// </summary>
        public LoadDistribEnum Distrib
        {
            get { return this.distrib; }
            set { this.distrib = value; }
        }

        /// <summary>
        /// Top/bottom?
        /// </summary>
        public ChordType ChordName
        {
            get { return this.chordName; }
            set { this.chordName = value; }
        }

        /// <summary>
        /// Chord member number.
        /// </summary>
        public int ChordNo
        {
            get { return this.chordNo; }
            set { this.chordNo = value; }
        }

        /// <summary>
        /// Panel name.
        /// </summary>
        public long PanelName
        {
            get { return this.panelName; }
            set { this.panelName = value; }
        }

        /// <summary>
        /// Panel number.
        /// </summary>
        public int PanelNo
        {
            get { return this.panelNo; }
            set { this.panelNo = value; }
        }

        /// <summary>
        /// Starting point along the member.
        /// </summary>
        public double Begin
        {
            get { return this.begin; }
            set { this.begin = value; }
        }

        /// <summary>
        /// If it is a concentrated load, 'position' that has the same value as 'begin' is used.
        /// </summary>
        public double End
        {
            get { return this.end; }
            set { this.end = value; }
        }

        /// <summary>
        /// Left end or right end?
        /// </summary>
        public PosDirecEnum PosDir
        {
            get { return this.posDir; }
            set { this.posDir = value; }
        }

        /// <summary>
        /// Up or down etc.
        /// </summary>
        public DirectionEnum Dir
        {
            get { return this.dir; }
            set { this.dir = value; }
        }

        /// <summary>
        /// Magnitude of load.
        /// </summary>
        public double Val1
        {
            get { return this.val1; }
            set { this.val1 = value; }
        }
        /// <summary>
        /// If it is a uniform load, val2 has the same magnitude as val1.
        /// </summary>
        public double Val2
        {
            get { return this.val2; }
            set { this.val2 = value; }
        }

        /// <summary>
        /// True if it is not an normal load.
        /// </summary>
        public bool Projected
        {
            get { return this.projected; }
            set { this.projected = value; }
        }

        /// <summary>
        /// Load combination factor.
        /// </summary>
        public double CombFact
        {
            get { return this.combFact; }
            set { this.combFact = value; }
        }

        /// <summary>
        /// Where did it come from? This also has a role when load is auto recalculated due to pitch changes or other models changes.
        /// </summary>
        public LoadAttribOriginEnum Origin
        {
            get { return this.origin; }
            set { this.origin = value; }
        }

        /// <summary>
        /// Apply on top of member or panel.
        /// </summary>
        public LoadAttribApplyEnum Apply
        {
            get { return this.apply; }
            set { this.apply = value; }
        }

        /// <summary>
        /// For original snap file only.
        /// </summary>
        public string Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        /// <summary>
        /// For snap file custom.
        /// </summary>
        public LoadAttribTypeEnum LoadType
        {
            get { return this.loadType; }
            set { this.loadType = value; }
        }
        /// <summary>
        /// When user enter load in LormeNix file, the direction of RHS side changes.
        /// </summary>
        public bool Flipped
        {
            get { return this.flipped; }
            set { this.flipped = value; }
        }

        /// <summary>
        /// Layout file name.
        /// </summary>
        public string LayoutFileName
        {
            get { return this.layoutFileName; }
            set { this.layoutFileName = value; }
        }

        /// <summary>
        /// Source entity of the load.
        /// </summary>
        public string SourceEntity
        {
            get { return this.sourceEntity; }
            set { this.sourceEntity = value; }
        }

        #endregion

        #region Property Queries

        /// <summary>True if it is loaded by graphic function.</summary>
        public bool IsGraphic
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.GRAPHIC) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is reaction force.</summary>
        public bool IsReaction
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.REACTION) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is REVERSE_LOAD</summary>
        public bool IsReverseLoad
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.REVERSE_LOAD) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is SOAP properties edit</summary>
        public bool IsEditIndividualLoad
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.EDIT_INDIVIDUAL_LOAD) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is auto loaded by Loading2 dll.</summary>
        public bool IsAuto
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.AUTO) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is temporary load carried by IRunQueue process.  It is cleaned-up when IRunQueue process is discarded.
        /// </summary>
        public bool IsTemp
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.TEMP) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is loaded by NetWorks, if the truss is part of girder behind this truss.
        /// </summary>
        public bool IsGirder
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.GIRDER) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if the load for roof area or floor area.
        /// </summary>
        public bool IsLayout
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.LD1_LAYOUT) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True is the load case for safe load between special loads.</summary>
        public bool IsSafeLoad {
            get {
                if ((((this.origin & LoadAttribOriginEnum.LOAD2_SAFEMID) == 0) &&
                        ((this.origin & LoadAttribOriginEnum.LOAD2_SAFENOD) == 0)))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is a moving man load.
        /// </summary>
        public bool IsMovingManLoad
        {
            get {
                if ((((this.origin & LoadAttribOriginEnum.LOAD2_MANMID) == 0) &&
                        ((this.origin & LoadAttribOriginEnum.LOAD2_MANNOD) == 0)))
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is user supplied LIVES or HHDL moving man load.
        /// </summary>
        public bool IsUserMovingLoad
        {
            get {
                if ((this.origin & LoadAttribOriginEnum.USER_MOVING) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is generated by user supply or modified.  This flag includes IsGraphic, IsUserMovingLoad, IsEdit and IsEditIndividualLoad.
        /// </summary>
        public bool IsUserSuppliedOrModifiedLoad
        {
            get {
                bool returnFlag = false;

                returnFlag = returnFlag | this.IsUserSupplied;
                returnFlag = returnFlag | this.IsEdit;
                returnFlag = returnFlag | this.IsEditIndividualLoad;

                return returnFlag;
            }
        }

        /// <summary>
        /// True if it is generated by user supply.  This flag includes IsGraphic and IsUserMovingLoad.
        /// </summary>
        public bool IsUserSupplied
        {
            get {
                bool returnFlag = false;

                returnFlag = returnFlag | this.IsGraphic;
                returnFlag = returnFlag | this.IsUserMovingLoad;

                return returnFlag;
            }
        }

        /// <summary>True if the load is load2 created floor vibration load.</summary>
        public bool IsVibChkLoad {
            get {
                if ((this.origin & LoadAttribOriginEnum.LOAD2_FLRVIB) == 0)
                    return false;
                else
                    return true;
            }
        }


        /// <summary>True is this load is generated via DaldaRen.</summary>
        public bool IsDaldaRen {
            get {
                if ((this.origin & LoadAttribOriginEnum.DALDAREN) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is manual layout.</summary>
        public bool IsManualLayout {
            get {
                if ((this.origin & LoadAttribOriginEnum.MANUAL_LAYOUT) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if is is edit.</summary>
        public bool IsEdit {
            get {
                if ((this.origin & LoadAttribOriginEnum.EDIT) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if is is load2.</summary>
        public bool IsCreatedByLoad2 {
            get {
                if ((this.origin & LoadAttribOriginEnum.LOAD2) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if it is load case and bottom chord.</summary>
        public bool IsManOnBottomChord {
            get {
                if (this.loadSet != LoadSetEnum.LC || this.chordName != ChordType.CT_BOT_CHORD) 
                    return false;
                else
                    return true;
            }
        }


        public bool IsAddedByUser
        { get { return (this.IsGraphic || this.IsEdit); } }

        /// <summary>True if it is manual load case.</summary>
        public bool IsManLoad {
            get {
                if (this.loadSet != LoadSetEnum.LC) 
                    return false;
                else
                    return true;
            }
        }

        /// <summary>True if the load is concentrated load.</summary>
        public bool IsConcentratedLoad {
            get {
                // Any distribution other than uniform, trapezoidal or uniform pattern counts as
                // concentrated, including undefined values.
                if (this.distrib != LoadDistribEnum.UNIFORM && 
                    this.distrib != LoadDistribEnum.TRAP &&
                    this.distrib != LoadDistribEnum.UNIF_PATTERN)
                    return true;
                return false;
            }
        }

        /// <summary>Yes if it is uniform load.</summary>
        public bool IsUniformLoad {
            get {
                // Magnitudes are compared, so val1 = 5 with val2 = -5 still counts as uniform when
                // the distribution is uniform or trapezoidal.
                double dev = Math.Abs(Math.Abs(this.val1) - Math.Abs(this.val2));

                if (this.distrib == LoadDistribEnum.TRAP || this.distrib == LoadDistribEnum.UNIFORM) {
                    if (dev < thousandthPound) {
                        return true;
                    } else {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>This returns the uniform load value.</summary>
        public double UniformLoad {
            get {
                return this.val1;
            }
        }


        /// <summary>This returns the 'first' trap load value.</summary>
        public double TrapLoadVal1 {
            get {
                return this.val1;
            }
        }

        /// <summary>This returns the 'second' trap load value whether it is has the same value as TrapLoadVal1 or not.</summary>
        public double TrapLoadVal2 {
            get {
                return this.val2;
            }
        }

        /// <summary>This returns the design load.</summary>
        public double DesignUniformLoad {
            get {
                // The design value is the service value scaled by the combination factor. Example:
                // 100 * 1.25 = 125.
                return this.val1 * this.combFact;
            }
        }

        /// <summary>This returns the 'first' design trap load value.</summary>
        public double DesignTrapLoadVal1 {
            get {
                return this.val1 * this.combFact;
            }
        }

        /// <summary>This returns the 'second' design trap load value whether it is has the same value as TrapLoadVal1 or not.</summary>
        public double DesignTrapLoadVal2 {
            get {
                return this.val2 * this.combFact;
            }
        }

        /// <summary>This returns the concentrated load position.</summary>
        public double ConcentratedLoadPos {
            get {
                // For a concentrated load, Begin holds the position.
                return this.begin;
            }
        }

        /// <summary>This returns the design concentrated load.</summary>
        public double DesignConcentratedLoad {
            get {
                return this.val1 * this.combFact;
            }
        }

        /// <summary>This sums up load attrib irrespective of the load type, return result.
        /// </summary>
        public double Total {
            get {
                double returnVal;

                switch (this.distrib) {
                    case LoadDistribEnum.TRAP:
                    case LoadDistribEnum.UNIFORM:
                        // The area of a trapezoid gives the resultant. Example: val1 = 10, val2 =
                        // 20 over begin 0 to end 12 gives 15 * 12 = 180. A negative span or
                        // negative values give a negative total.
                        returnVal = (this.val1 + this.val2) * 0.5 * (this.end - this.begin);
                        break;
                    case LoadDistribEnum.C_LOAD:
                        // For a concentrated load the total is the magnitude alone, with no span.
                        returnVal = this.val1;
                        break;
                    default:
                        returnVal = 0.0;
                        break;
                }
                return returnVal;
            }
        }

        /// <summary>
        /// This returns the normal direction of the load.
        /// </summary>
        public DirectionEnum NormalDirection {
            get {
                switch (this.dir) {
                    case DirectionEnum.G_DOWN:
                        return DirectionEnum.G_UP;
                    case DirectionEnum.G_UP:
                        return DirectionEnum.G_DOWN;
                    case DirectionEnum.G_RIGHT:
                        return DirectionEnum.G_LEFT;
                    case DirectionEnum.G_LEFT:
                        return DirectionEnum.G_RIGHT;
                    case DirectionEnum.N_DOWN:
                        return DirectionEnum.N_UP;
                    case DirectionEnum.N_UP:
                        return DirectionEnum.N_DOWN;
                    case DirectionEnum.P_RIGHT:
                        return DirectionEnum.P_LEFT;
                    case DirectionEnum.P_LEFT:
                        return DirectionEnum.P_RIGHT;
                    case DirectionEnum.G_CLOCKWISE:
                        return DirectionEnum.G_COUNTERCLOCKWISE;
                    case DirectionEnum.G_COUNTERCLOCKWISE:
                        return DirectionEnum.G_CLOCKWISE;
                    default:
                        return DirectionEnum.DIR_UNDEF;
                }
            }
        }

        /// <summary>This returns the maximum loading values among val1 and val2 as an positive value.
        /// </summary>
        public double AbsMaxComp {
            get {
                double val1m = Math.Abs(this.val1);
                double val2m = Math.Abs(this.val2);

                // Only trapezoidal loads look at val2; every other distribution reports |val1|.
                if (this.distrib == LoadDistribEnum.TRAP) {
                    return Math.Max(val1m, val2m);
                } else {
                    return val1m;
                }
            }
        }

        /// <summary>This returns the minimum uplifting values among val1 and val2 as an positive value.
        /// </summary>
        public double AbsMinComp {
            get {
                double val1m = Math.Abs(this.val1);
                double val2m = Math.Abs(this.val2);

                if (this.distrib == LoadDistribEnum.TRAP) {
                    return Math.Min(val1m, val2m);
                } else {
                    return val1m;
                }
            }
        }

        public double TributaryWidth
        {
            get { return this.tributaryWidth; }
            set { this.tributaryWidth = value; }
        }

        #endregion

        #region ISerializable and IDeserializationCallback implementation

        public LoadAttrib(
            SerializationInfo info,
            StreamingContext context
            )
        {
            //Set the property values for the this object that we were serialized to us.
            SerializationHelper.SetFields(this, info, context);
        }

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Set the current serial versioning, when finished deserializing.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            // This runs after the whole graph is deserialized, marking the object as
            // current-format data.
            this.serializationVersion = LoadAttrib.currentSerializationVersion;
        }
        #endregion

        /// <summary>
        /// Return the LoadAttrib's loading method enum value.
        /// </summary>
        public LoadingMethodEnum GetLoadingMethod()
        {
            // This is the reference collection holding only None. A load whose decoded panel types
            // equal it counts as having no panel name. The comparison uses
            // PanelLoadingTypeCollection's == operator.
            PanelLoadingTypeCollection spePLTC = new PanelLoadingTypeCollection(LormeNix.Analogs.PanelLoadingType.PLT_NULL);
            if (this.ChordNo == -1 &&
                this.ChordName != ChordType.CT_NULL_CHORD &&
                this.PanelNo == -1 &&
                this.GetPanelLoadingTypeCollection() == spePLTC)
            {
                return LoadingMethodEnum.CHORD_NAME;
            }
            else if (this.ChordNo != -1 &&
                this.ChordName == ChordType.CT_NULL_CHORD &&
                this.PanelNo == -1 &&
                this.GetPanelLoadingTypeCollection() == spePLTC)
            {
                return LoadingMethodEnum.CHORD_NUMBER;
            }
            else if (this.ChordNo == -1 &&
                this.ChordName == ChordType.CT_NULL_CHORD &&
                this.PanelNo == -1 &&
                this.GetPanelLoadingTypeCollection() != spePLTC)
            {
                return LoadingMethodEnum.PANEL_NAME;
            }
            else if (this.ChordNo == -1 &&
                this.ChordName == ChordType.CT_NULL_CHORD &&
                this.PanelNo != -1 &&
                this.GetPanelLoadingTypeCollection() == spePLTC)
            {
                return LoadingMethodEnum.PANEL_NUMBER;
            }
            else if (this.ChordNo == -1 &&
                this.ChordName != ChordType.CT_NULL_CHORD &&
                this.PanelNo == -1 &&
                this.GetPanelLoadingTypeCollection() != spePLTC)
            {
                return LoadingMethodEnum.CHORD_AND_PANEL_NAME;
            }
            else if (this.ChordNo != -1 &&
                this.ChordName == ChordType.CT_NULL_CHORD &&
                this.PanelNo == -1 &&
                this.GetPanelLoadingTypeCollection() != spePLTC)
            {
                return LoadingMethodEnum.CHORD_NUMBER_AND_PANEL_NAME;
            }
            else
            {
                return LoadingMethodEnum.FALSE_LOADING_METHOD;
            }
        }

        #region Loading Equalities

        public bool IsNegligable()
        {
            // The magnitude is tested, so a large negative total, such as an uplift, is not negligible.
            return Math.Abs(this.Total) < thousandthPound;
        }


        /// <summary>
        /// This is the same as Equals, except that positions use the caller's tolerance instead of
        /// a thirty-second inch. Values are compared as floats within a thousandth. LoadID, LCID,
        /// dlgBox, combFact, flipped, sourceEntity and tributaryWidth are not compared.
        /// </summary>
        public bool EqualsWithSnapTol(LoadAttrib loadAttrib, float tolerance)
        {
            if (loadAttrib.combLoadID == combLoadID &&
                loadAttrib.loadSet == loadSet &&
                loadAttrib.loadSubSet == loadSubSet &&
                loadAttrib.leftOrRight == leftOrRight &&
                loadAttrib.distrib == distrib &&
                loadAttrib.chordName == chordName &&
                loadAttrib.chordNo == chordNo &&
                loadAttrib.panelName == panelName &&
                loadAttrib.panelNo == panelNo &&
                Tolerance.IsNearEqual((float)loadAttrib.begin, (float)begin, tolerance) &&
                Tolerance.IsNearEqual((float)loadAttrib.end, (float)end, tolerance) &&
                loadAttrib.posDir == posDir &&
                loadAttrib.dir == dir &&
                Tolerance.IsNearEqual((float)loadAttrib.val1, (float)val1, thousandthPound) &&
                Tolerance.IsNearEqual((float)loadAttrib.val2, (float)val2, thousandthPound) &&
                loadAttrib.projected == projected &&
                loadAttrib.origin == origin &&
                loadAttrib.apply == apply &&
                loadAttrib.label == label &&
                loadAttrib.loadType == loadType &&
                loadAttrib.layoutFileName == layoutFileName
                )
            {
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            // Exact type matching means a derived instance never equals a base LoadAttrib.
            if ((obj == null) || this.GetType() != obj.GetType())
            {
                return false;
            }
            LoadAttrib loadAttrib = (LoadAttrib)obj;
            // Positions compare within a thirty-second inch and load values within a thousandth,
            // both after casting to float. LoadID is ignored, so two distinct loads with the same
            // contents are equal.
            if (loadAttrib.combLoadID == combLoadID &&
                loadAttrib.loadSet == loadSet &&
                loadAttrib.loadSubSet == loadSubSet &&
                loadAttrib.leftOrRight == leftOrRight &&
                loadAttrib.distrib == distrib &&
                loadAttrib.chordName == chordName &&
                loadAttrib.chordNo == chordNo &&
                loadAttrib.panelName == panelName &&
                loadAttrib.panelNo == panelNo &&
                Tolerance.IsNearEqual((float)loadAttrib.begin, (float)begin, thirtySecondInch) &&
                Tolerance.IsNearEqual((float)loadAttrib.end, (float)end, thirtySecondInch) &&
                loadAttrib.posDir == posDir &&
                loadAttrib.dir == dir &&
                Tolerance.IsNearEqual((float)loadAttrib.val1, (float)val1, thousandthPound) &&
                Tolerance.IsNearEqual((float)loadAttrib.val2, (float)val2, thousandthPound) &&
                loadAttrib.projected == projected &&
                loadAttrib.origin == origin &&
                loadAttrib.apply == apply &&
                loadAttrib.label == label &&
                loadAttrib.loadType == loadType &&
                loadAttrib.layoutFileName == layoutFileName
                )
            {
                return true;
            }
            return false;
        }

        public bool IsSimilar(LoadAttrib loadAttrib, float tolerance)
        {
            // Only distribution, direction, position direction, load set and Begin (within the
            // tolerance) are compared; the values are not.
            if (loadAttrib.Distrib == this.Distrib && loadAttrib.Dir == this.Dir &&
                loadAttrib.PosDir == this.PosDir && loadAttrib.LoadSet == this.LoadSet && Tolerance.IsNearEqual(loadAttrib.Begin, this.Begin, tolerance))
            {
                // End is only compared when at least one load is distributed; two concentrated
                // loads match on Begin alone.
                if ((loadAttrib.IsConcentratedLoad && this.IsConcentratedLoad) || Tolerance.IsNearEqual(loadAttrib.End, this.End, tolerance))
                {
                    return true;
                }
            }
            return false;
        }

        // Defines the '==' Operand.  Must do this for standard implementation.
        public static bool operator == (LoadAttrib l1, LoadAttrib l2)
        {
            // Reference equality is checked first, so two nulls compare equal and Equals is never
            // called on null.
            if (System.Object.ReferenceEquals(l1, l2))
            {
                return true;
            }
            if (((object) l1 == null) || ((object) l2 == null))
            {
                return false;
            }
            return (l1.Equals(l2));
        }

        // Defines the '!=' Operand.  Must do this for standard implementation.
        public static bool operator!=(LoadAttrib l1, LoadAttrib l2)
        {
            if (System.Object.ReferenceEquals(l1, l2))
            {
                return false;
            }
            if (((object) l1 == null) || ((object) l2 == null))
            {
                return true;
            }
            return (!l1.Equals(l2));
        }

        /// <summary>
        /// The hash comes from the object's identity, while Equals compares contents.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode ();
        }

        /// <summary>
        /// Only compare load (not position)
        /// </summary>
        public bool CompareLoadVal(LoadAttrib b)
        {
            double thousandthInch = Tolerance.Distance;
            // Only projection and the two values are compared, within a thousandth; position is
            // ignored.
            if (b.projected != this.projected ||
                !Tolerance.IsNearEqual(b.val1, this.val1, thousandthPound) ||
                !Tolerance.IsNearEqual(b.val2, this.val2, thousandthPound)) {
                return false;
            }
            return true;
        }
        public static bool IsEqualToZero(double test, double tolerance)
        {
            return Math.Abs(test) < tolerance;
        }

        public bool CompareLoadPos (LoadAttrib b)
        {
            if (b.chordName != this.chordName ||
                b.chordNo != this.chordNo ||
                b.panelName != this.panelName ||
                b.panelNo != this.panelNo) {
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Return true if the arg LoadAttrib is same location as this referenced object.
        /// </summary>
        public bool CompareLoadLoc(LoadAttrib b)
        {
            if (b.chordName != this.chordName) return false;
            if (b.ChordNo != this.chordNo) return false;
            if (b.panelName != this.panelName) return false;
            if (b.panelNo != this.panelNo) return false;
            if (b.posDir != this.posDir) return false;
            if (b.leftOrRight != this.leftOrRight) return false;

            if (!Tolerance.IsNearEqual(b.begin, this.begin, thirtySecondInch)) return false;
            // A concentrated load has no meaningful End, so End is compared only for distributed
            // loads.
            if (!this.IsConcentratedLoad && !Tolerance.IsNearEqual(b.end, this.end, thirtySecondInch)) return false;
            return true;
        }

        /// <summary>
        /// Compare one LoadAttrib structure with the caller.
        /// If returns true, two LoadAttribs are reported to have same contents (so is same load).
        /// </summary>
        public bool CompareLoad(LoadAttrib b)
        {
            if (b.chordName != this.chordName) return false;
            if (b.chordNo != this.chordNo) return false;
            if (b.panelName != this.panelName) return false;
            if (b.panelNo != this.panelNo) return false;
            if (b.posDir != this.posDir) return false;
            if (b.leftOrRight != this.leftOrRight) return false;
            if (!Tolerance.IsNearEqual(b.begin, this.begin, thirtySecondInch)) return false;
            if (!Tolerance.IsNearEqual(b.end, this.end, thirtySecondInch)) return false;
            if (b.projected != this.projected) return false;
            if (!Tolerance.IsNearEqual(b.val1, this.val1, thousandthPound)) return false;
            if (!Tolerance.IsNearEqual(b.val2, this.val2, thousandthPound)) return false;
            if (b.loadSet != this.loadSet) return false;
            if (b.loadSubSet != this.loadSubSet) return false;
            if (b.combLoadID != this.combLoadID) return false;
            if (b.distrib != this.distrib) return false;
            if (b.dir != this.dir) return false;
            if (b.origin != this.origin) return false;
            if (b.apply != this.apply) return false;
            if (b.loadType != this.loadType) return false;
            return true;
        }

        /// <summary>
        /// Compare memberNo or panelNo.
        /// </summary>
        public bool CompareMemberNo(int num, bool panel)
        {
            if (panel == false) {
                return ((this.chordNo == num) ? true : false);
            } else {
                return ((this.panelNo == num) ? true : false);
            }
        }

        /// <summary>
        /// Compare memberNo.
        /// </summary>
        public bool CompareMemberNo(int num)
        {
            // This overload always compares against the chord member number.
            return this.CompareMemberNo(num, false);
        }

        /// <summary>
        /// Snap file Loading2 stage request. This function has a role in MarkForReload stage.
        /// </summary>
        public bool DesignEquivalent(LoadAttrib b)
        {
            // This is like CompareLoad but without subset, combination ID, origin and load type,
            // so the same design load from a different source still matches.
            if (b.chordName != this.chordName) return false;
            if (b.chordNo != this.chordNo) return false;
            if (b.panelName != this.panelName) return false;
            if (b.panelNo != this.panelNo) return false;
            if (b.posDir != this.posDir) return false;
            if (b.leftOrRight != this.leftOrRight) return false;
            if (!Tolerance.IsNearEqual(b.begin, this.begin, thirtySecondInch)) return false;
            if (!Tolerance.IsNearEqual(b.end, this.end, thirtySecondInch)) return false;
            if (b.projected != this.projected) return false;
            if (!Tolerance.IsNearEqual(b.val1, this.val1, thousandthPound)) return false;
            if (!Tolerance.IsNearEqual(b.val2, this.val2, thousandthPound)) return false;
            if (b.loadSet != this.loadSet) return false;
            if (b.distrib != this.distrib) return false;
            if (b.dir != this.dir) return false;
            if (b.apply != this.apply) return false;
            return true;
        }

        #endregion

        /// <summary>Logical OR LoadAttrib.origin with the argument.
        /// </summary>
        public void AddOrgCharact(int charact)
        {
            // The argument is ORed into the current flags, so existing origin bits are never
            // cleared here.
            this.origin = (LoadAttribOriginEnum) ((int) this.origin | charact);
        }

        /// <summary>This method will make caller's origin as temporary.
        /// </summary>
        public void SetAsTemp()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.TEMP);
        }

        /// <summary>This method will mark caller's origin as reaction force.
        /// </summary>
        public void SetAsReaction()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.REACTION);
        }

        /// <summary>This method will mark caller's origin as reverse load.
        /// </summary>
        public void SetAsReverseLoad()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.REVERSE_LOAD);
        }

        /// <summary>This method will make caller's origin as temporary girder.
        /// </summary>
        public void SetAsGirder()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.GIRDER);
        }

        /// <summary>This function will mark the caller's origin as edit caused by user.
        /// </summary>
        public void SetAsEdit()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.EDIT);
        }

        /// <summary>This function will reset the caller's temporary status.
        /// </summary>
        public void SetAsPermanent()
        {
            // This clears only the TEMP bit and leaves every other origin flag in place.
            this.origin = this.origin & ~LoadAttribOriginEnum.TEMP;
        }

        /// <summary>This function will mark the caller's origin as edit individual load made by member properties.
        /// </summary>
        public void SetAsEditIndividualLoad()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.EDIT_INDIVIDUAL_LOAD);
        }

        /// <summary>This function will mark the caller's origin as daldaren.
        /// </summary>
        public void SetAsDaldaren()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.DALDAREN);
        }

        /// <summary>This function will mark the caller's origin as temporary girder.
        /// </summary>
        public void SetAsTempGirder()
        {
            // Origin is cleared first, so the result carries only the TEMP and GIRDER flags,
            // whatever flags it had before.
            this.origin = LoadAttribOriginEnum.NONAME;
            this.SetAsTemp();
            this.SetAsGirder();
        }

        /// <summary>This function will mark the caller's origin as graphic.
        /// </summary>
        public void SetAsGraphic()
        {
            this.AddOrgCharact((int)LoadAttribOriginEnum.GRAPHIC);
        }

        /// <summary>This function will mark the caller's origin as temporary graphic.
        /// </summary>
        public void SetAsTempGraphic()
        {
            // Origin is cleared first, so the result carries only the TEMP and GRAPHIC flags.
            this.origin = LoadAttribOriginEnum.NONAME;
            this.SetAsTemp();
            this.SetAsGraphic();
        }

        /// <summary>This function will mark caller's origin as edit load.
        /// If it is user entered load, user entered state is maintained.
        /// This function is called by Graphic operation. Loading2 test modify load via
        /// Jtypes or Memb storage. Generally entered Hhdl or manually generated load will not
        /// be affected by structure modification unless modification message is not received.
        /// </summary>
        public void SetAsCreatedManual()
        {
            // Graphic and reaction flags are captured before origin is cleared to NONAME, so they
            // can be restored afterwards. All other origin flags are dropped.
            bool wasAGraphic = IsGraphic;
            bool wasAReaction = IsReaction;
            this.origin = LoadAttribOriginEnum.NONAME;
            this.SetAsTemp();
            this.SetAsEdit();
            if (wasAGraphic) {
                this.SetAsGraphic();
            }
            if (wasAReaction) {
                this.SetAsReaction();
            }
        }

        /// <summary>This function marks the caller as created manually.
        /// A graphic load gets a new load id, loses its combination id and its graphic mark.
        /// </summary>
        public void SetAsCreatedUserDefined()
        {
            // SetAsCreatedManual restores GRAPHIC when it was set, so the check below sees the
            // original graphic state.
            this.SetAsCreatedManual();
            //we only do this for graphics so no one clobbers our partnerships
            if (IsGraphic)
            {
                // A new identity and a cleared combination ID keep a graphic load from matching
                // its former combination partners.
                this.LoadID = Guid.NewGuid();
                this.CombLoadID = 0;
                this.origin = this.origin & ~LoadAttribOriginEnum.GRAPHIC;
            }
        }

        /// <summary>
        /// Check LoadAttribs are combinable or not
        /// </summary>
        public bool IsCombinable(LoadAttrib that)
        {
            // A load is never combinable with itself.
            if (System.Object.ReferenceEquals(this, that))
            {
                return false;
            }
            // Only loads that share the same positive combination ID can combine. Here -1 and 0
            // are excluded, as the inline note describes.
            if (this.combLoadID != that.combLoadID || this.combLoadID < 1)
            {// -1:IC-FIN_JTYPES_LD, 0:before combination, over 1: combination ID
                return false;
            }
            if ((this.LCID != that.LCID) ||
                (this.chordName != that.chordName) ||
                (this.chordNo != that.chordNo) ||
                (this.panelName != that.panelName) ||
                (this.panelNo != that.panelNo) ||
                (this.distrib != that.distrib) ||
                (this.posDir != that.posDir))
            {
                return false;
            }
            // Opposite directions are allowed, since Normalize can later flip the sign and
            // direction to match. Example: G_DOWN combines with G_UP.
            if (this.dir != that.dir && this.NormalDirection != that.dir)
            {
                return false;
            }
            if (this.projected != that.projected ||
                this.apply != that.apply ||
                this.leftOrRight != that.leftOrRight ||
                !Tolerance.IsNearEqual(this.begin, that.begin, thirtySecondInch) ||
                !Tolerance.IsNearEqual(this.end, that.end, thirtySecondInch))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// normalize direction as down,left,clock).
        /// </summary>
        public void NormalizeDirection()
        {
            // NormalDirection returns the opposite direction, so this reverses dir; DIR_UNDEF
            // results for directions not in the table.
            this.dir = this.NormalDirection;
        }

        /// <summary>
        /// normalize the load into fixed direction of loading.
        /// </summary>
        public void Normalize()
        {
            // After normalizing, the governing value is non-negative and the direction is flipped
            // to compensate. For a concentrated load only val1 is checked.
            if (this.IsConcentratedLoad)
            {
                if (this.val1 < 0.0)
                {
                    this.NormalizeDirection();
                    this.val1 = -this.val1;
                }
            }
            else
            {
                // For distributed loads the value with the larger magnitude decides the sign, and
                // both ends are negated together. Example: val1 = 2 and val2 = -5 gives maxVal =
                // -5, so the result is val1 = -2 and val2 = 5 with the opposite direction.
                double maxVal = this.val1;
                if (Math.Abs(this.val2) > Math.Abs(this.val1))
                {
                    maxVal = this.val2;
                }
                if (maxVal < 0.0)
                {
                    this.NormalizeDirection();
                    this.val1 = -this.val1;
                    this.val2 = -this.val2;
                }
            }
        }

        /// <summary>
        /// Return a set of loading type (this is used for special loading method.
        /// </summary>
        public PanelLoadingTypeCollection GetPanelLoadingTypeCollection()
        {
            PanelLoadingTypeCollection returnCollection = new PanelLoadingTypeCollection(LormeNix.Analogs.PanelLoadingType.PLT_NULL);
            int maxLoad = 64;
            // The mask is shifted as a long so that bits 32 to 63 can be tested; an int shift
            // would wrap after 32.
            long aLoad = 1;
            // PanelName is read as a 64-bit mask; bit i maps to a PanelLoadingType code. Bits 1-11
            // give 10-20, bits 12-22 give 20-30, bits 23-25 give 30-32, bits 26-30 give 40-44, bit
            // 31 gives 50, and bits 32 and up give 46 onward (bit 32 gives 46). Bit 0 adds None.
            // Example: PanelName = 6 (bits 1 and 2) yields types 10 and 11.
            for (int i = 0; i < maxLoad; i++, aLoad <<= 1)
            {
                if ((this.PanelName & aLoad) != 0)
                {
                    // The branches run in ascending bit order and cover every bit from 1 to 63, so
                    // only bit 0 falls through to None.
                    if (i >= 1 && i < 12)
                    {
                        // Bit 1 maps to code 10 and bit 11 to code 20, so bits 11 and 12 both
                        // produce code 20.
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType)((i - 1) + 10));
                    }
                    else if (i >= 12 && i < 23)
                    {
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType)((i - 12) + 20));
                    }
                    else if (i >= 23 && i < 26)
                    {
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType)((i - 23) + 30));
                    }
                    else if (i >= 26 && i < 31)
                    {
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType)((i - 26) + 40));
                    }
                    else if (i == 31)
                    {
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType) ((i - 31) + 50));
                    }
                    else if (i >= 32)
                    {
                        // This branch shares the offset of the 26-30 range, so bit 32 continues at
                        // code 46.
                        returnCollection.Add((LormeNix.Analogs.PanelLoadingType)((i - 26) + 40));
                    }
                    else
                    {
                        returnCollection.Add(LormeNix.Analogs.PanelLoadingType.PLT_NULL);
                    }
                }
            }
            return returnCollection;
        }

        #region Copyable Implementation

        /// <summary>
        /// Makes a copy of this LoadAttrib.
        /// </summary>
        /// <returns>Returns a copy of this LoadAttrib.</returns>
        public virtual Object Clone()
        {
            // The constructor assigns a fresh LoadID, which Copy then overwrites with the source's
            // LoadID.
            LoadAttrib copy = new LoadAttrib();
            copy.Copy(this);
            return copy;
        }

        /// <summary>
        /// Copies the property fields of the from LoadAttrib.
        /// </summary>
        /// <param name="from">The LoadAttrib object to be copied.</param>
        public virtual void Copy(LoadAttrib from)
        {
            // Copying from null or from itself is a no-op. LoadID is copied too, so a clone keeps
            // the same identity.
            if (from == null || System.Object.ReferenceEquals(this, from))
            {
                return;
            }

            this.CombLoadID = from.CombLoadID;
            this.LCID = from.LCID;
            this.LoadID = from.LoadID;
            this.LoadSet = from.LoadSet;
            this.LoadSubSet = from.LoadSubSet;
            this.LeftOrRight = from.LeftOrRight;
            this.DlgBox = from.DlgBox;
            this.Distrib = from.Distrib;
            this.ChordName = from.ChordName;
            this.ChordNo = from.ChordNo;
            this.PanelName = from.PanelName;
            this.PanelNo = from.PanelNo;
            this.Begin = from.Begin;
            this.End = from.End;
            this.PosDir = from.PosDir;
            this.Dir = from.Dir;
            this.Val1 = from.Val1;
            this.Val2 = from.Val2;
            this.Projected = from.Projected;
            this.CombFact = from.CombFact;
            this.Origin = from.Origin;
            this.Apply = from.Apply;
            this.Label = from.Label;
            this.LoadType = from.LoadType;
            this.Flipped = from.Flipped;
            this.LayoutFileName = from.LayoutFileName;
            this.SourceEntity = from.SourceEntity;
            this.TributaryWidth = from.TributaryWidth;
        }
        #endregion

        #region ISpecialUndoRedoMemento Members



        public virtual LormeNix.Persistence.Utilities.UndoRedoMemento GetData()
        {
            // The positions in this array are read back by index in SetData. Enums are stored as
            // int, and origin flags are kept whole through the cast.
            int[] intData = new int[]
               {
                (int)this.loadSet, (int)this.loadSubSet, (int)this.leftOrRight, (int)this.dlgBox,
                (int)this.distrib, (int)this.chordName, (int)this.posDir, (int)this.dir, (int)this.origin, (int)this.apply, (int)this.loadType,
                this.combLoadID, this.lcID, this.chordNo, this.panelNo
               };

            double[] doubleData = new double[]
                {
                    this.begin, this.end, this.val1, this.val2, this.combFact, this.tributaryWidth
                };

            // LoadID and the serialization version are not in the memento, so undo and redo keep
            // the current LoadID.
            return new LormeNix.Persistence.Utilities.UndoRedoMemento(
                   new object[]{intData, doubleData, this.label, this.layoutFileName, this.sourceEntity, this.panelName,
                                this.projected, this.flipped}, true);
        }

        public virtual void SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
            // StateData must be the object[] built by GetData, in the same slot order. Index 0
            // holds the int array, 1 the double array, 2-4 the strings, 5 the long PanelName, and
            // 6-7 the bools. Changing the order in one method without the other corrupts undo and
            // redo.
            int[] intData = (int[])((object[])memento.StateData)[0];

            this.loadSet = (LoadSetEnum)intData[0];
            this.loadSubSet = (LoadSubSetEnum)intData[1];
            this.leftOrRight = (Location)intData[2];
            this.dlgBox = (IncomingTrussMode)intData[3];
            this.distrib = (LoadDistribEnum)intData[4];
            this.chordName = (ChordType)intData[5];
            this.posDir = (PosDirecEnum)intData[6];
            this.dir = (DirectionEnum)intData[7];
            this.origin = (LoadAttribOriginEnum)intData[8];
            this.apply = (LoadAttribApplyEnum)intData[9];
            this.loadType = (LoadAttribTypeEnum)intData[10];
            this.combLoadID = intData[11];
            this.lcID = intData[12];
            this.chordNo = intData[13];
            this.panelNo = intData[14];

            double[] doubleData = (double[])((object[])memento.StateData)[1];

            this.begin = doubleData[0];
            this.end = doubleData[1];
            this.val1 = doubleData[2];
            this.val2 = doubleData[3];
            this.combFact = doubleData[4];
            this.tributaryWidth = doubleData[5];

            this.label = (string)((object[])memento.StateData)[2];
            this.layoutFileName = (string)((object[])memento.StateData)[3];
            this.sourceEntity = (string)((object[])memento.StateData)[4];
            this.panelName = (long)((object[])memento.StateData)[5];
            this.projected = (bool)((object[])memento.StateData)[6];
            this.flipped = (bool)((object[])memento.StateData)[7];
        }

        #endregion

        #endregion

    }

    #endregion
}
