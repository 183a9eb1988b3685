/*
 * Holds a plated joint for design: the members meeting at it, its chosen plate, mirror, stress and
 * component points, plus a scratch PlatingDesignData struct whose arrays are allocated on first
 * read and dropped by ClearTemporaryData. The default constructor sets only a few fields.
 * Initialize builds the member list and the other owned objects, so it must run before a newly
 * constructed joint is used. On reading, the special constructor checks a version byte and stashes
 * the member array that older streams stored. OnDeserialization then turns that array into the
 * member list once the object graph is complete. Copy and Clone duplicate members, points and
 * owned objects, and the cross-stream methods forward to the engineering joint and to each
 * member's joint-member reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.Bearing;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.ConnectionDesign;
using LormeNix.Defaults;
using LormeNix.Defaults.Objects;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Objects.Defaults.Objects;
using LormeNix.Objects.Defaults.Objects.Interfaces;
using LormeNix.Objects.Information;
using LormeNix.Objects.Loads;
using LormeNix.Objects.Parts;
using LormeNix.Objects.Parts.Interfaces;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Pieces.Interfaces;
using LormeNix.Truss.Helper;
using LormeNix.TrussBase;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Utilities.Configuration;
using LormeNix.EntityType.BusinessEntities;

namespace LormeNix.DesignData
{
    /// <summary>
    /// Serializable joint whose fields are written through SerializationHelper and read back by the
    /// deserialization constructor; the serializedVersion byte decides which compatibility steps
    /// run while reading.
    /// </summary>
    [Serializable]
    public class PJoint : PlatedMemberConnection, ISerializable, ICloneable, IDeserializationCallback, ICrossStreamSerialization
    {
        /// <summary>
        /// Version byte stored with the object; the default constructor, the deserialization
        /// constructor and Copy all end by setting it to CurrentVersion, so an older value exists
        /// only while a stream is being read.
        /// </summary>
        byte serializedVersion;
        #region Non-serialized data members
        [NonSerialized] bool _selectedForQCDetail;
        #endregion

        #region PlatingDesignData Struct - moved from TPlating.cs

        //These constants take the place of some #define constants in one of the
        //original C program functions that was converted to C#.
        public const int MAX_ORIENTATIONS = 17;
        /// <summary>
        /// Column count of fMinGripArea and fMinBites, and the length of fMinpll and fMinplw.
        /// </summary>
        public const int MAX_PLATE_TYPES = 34;
        /// <summary>
        /// Row count of fMinGripArea, so a freshly allocated grid holds 50 × 34 = 1700 zero floats.
        /// </summary>
        public const int MAX_CONN = 50;
        public const int MAX_JNTCOMPNT = 1225;

        /// <summary>
        /// Scratch state for one plating design run. Being a struct, it is copied by value: a copy
        /// shares the arrays already allocated, but a lazy getter called on a copy allocates only
        /// into that copy, and GetIndex additions on a copy are lost, so work through the
        /// PlatingProcessData field itself.
        /// </summary>
        public struct PlatingDesignData
        {

            #region Private variables
            //Page 1
            [NonSerialized]
            private float[,] _fMinGripArea;
            [NonSerialized]
            private float[] _fMinpll;
            [NonSerialized]
            private float[] _fMinplw;

            //Page 2
            [NonSerialized]
            private int[] _angle_index;
            [NonSerialized]
            private float[] _fOrientation_angle;
            [NonSerialized]
            private bool[] _bOrient_Inverted;
            /// <summary>
            /// Unlike the arrays around it, this count is not marked NonSerialized and is not reset
            /// by ClearTemporaryData.
            /// </summary>
            private int _iNo_of_orientations;

            //First Start Search Page
            [NonSerialized]
            private float[] _fXSectnBite;		    //dx on the step search grid.
            [NonSerialized]
            private float[,] _fMinBites; 	        //minimum penalty free bite profile
            [NonSerialized]
            private float[] _fNSectnBite;	        //dy on the step search grid
            [NonSerialized]
            private float[] _fConcLdBite;	        //dy prefered to avoid additional bites.

            //Trace the chosen design
            [NonSerialized]
            private List<string> _trace;

            //Page 7
            [NonSerialized]
            private float _fComb_grip_red;
            [NonSerialized]
            private float _fComb_tens_red;
            [NonSerialized]
            private float _fComb_shear_red;
            [NonSerialized]
            private float _fDur_grip_red;
            [NonSerialized]
            private float _fDur_tens_red;
            [NonSerialized]
            private float _fDur_shear_red;

            /// <summary>
            /// Not reset by ClearTemporaryData, so it keeps its value across runs until set again.
            /// </summary>
            private bool _bAsymmetricalPlatingWasConducted;

            #endregion
            #region Temporary data members
            //Temporary Data Members
            //Factor Configuration Page 9
            [NonSerialized]
            private List<int> _platePropertiesIndices;
            [NonSerialized]
            private bool _bForce_asym;

            [NonSerialized]
            private float[] _area_act;
            [NonSerialized]
            private float[] _area_req;
            /// <summary>
            /// _pll and _plw are plain values that ClearTemporaryData leaves untouched.
            /// </summary>
            private float _pll;
            private float _plw;
            [NonSerialized]
            private float[] _fAreaReqTriage;
            [NonSerialized]
            private Point2D[] _fpoly;
            #endregion

            //Page 4 - NewInstance run directions
            public int iYmin;
            public int iYmax;
            public int iYpos;
            public int iJno;
            public int iStep_mod;
            public int iDir_counter;
            [NonSerialized]
            private int[] _iDir_array;

            //Page 5 - NewInstance run offsets
            public float fSin, fCos;
            public bool bAllow_x, bAllow_y;

            #region Accessors/Mutators
            /// <summary>
            /// Allocated on first read as MAX_CONN × MAX_PLATE_TYPES zeros; the setter may replace
            /// it with an array of any shape, and later reads return that array instead.
            /// </summary>
            public float[,] fMinGripArea
            {
                get
                {
                    if (_fMinGripArea == null)
                        _fMinGripArea = new float[MAX_CONN, PJoint.MAX_PLATE_TYPES];
                    return _fMinGripArea;
                }
                set { _fMinGripArea = value; }
            }

            public float[] fMinpll
            {
                get
                {
                    if (_fMinpll == null)
                        _fMinpll = new float[PJoint.MAX_PLATE_TYPES];
                    return _fMinpll;
                }
            }

            public float[] fMinplw
            {
                get
                {
                    if (_fMinplw == null)
                        _fMinplw = new float[PJoint.MAX_PLATE_TYPES];
                    return _fMinplw;
                }
            }

            public int[] angle_index
            {
                get
                {
                    if (_angle_index == null)
                    {
                        _angle_index = new int[MAX_ORIENTATIONS];
                        // The loop body is empty: the post-increment inside the assignment writes
                        // -1 into each of the 17 slots, so unset entries read -1 rather than the
                        // default 0.
                        for (int i = 0; i < MAX_ORIENTATIONS; _angle_index[i++] = -1) ;
                    }
                    return _angle_index;
                }
            }

            public float[] fOrientation_angle
            {
                get
                {
                    if (_fOrientation_angle == null)
                        _fOrientation_angle = new float[MAX_ORIENTATIONS];
                    return _fOrientation_angle;
                }
            }

            public bool[] bOrient_Inverted
            {
                get
                {
                    if (_bOrient_Inverted == null)
                        _bOrient_Inverted = new bool[MAX_ORIENTATIONS];
                    return _bOrient_Inverted;
                }
            }

            public int iNo_of_orientations
            {
                get { return _iNo_of_orientations; }
                set { _iNo_of_orientations = value; }
            }

            /// <summary>
            /// While unset, each read returns a new zero-length array that is not stored, so
            /// nothing can be filled in place and Length is 0; only the setter keeps an array.
            /// fNSectnBite and fConcLdBite behave the same way.
            /// </summary>
            public float[] fXSectnBite
            {
                get
                {
                    // yes, I know this returns a zero length array.
                    if (_fXSectnBite == null) return new float[0];
                    return _fXSectnBite;
                }
                set { _fXSectnBite = value; }
            }

            public float[,] fMinBites
            {
                get
                {
                    // Unlike the bite vectors, this empty default is cached: zero rows by
                    // MAX_PLATE_TYPES columns, so GetLength(1) is 34 even before the setter
                    // supplies real rows.
                    if (_fMinBites == null)
                        _fMinBites = new float[0, PJoint.MAX_PLATE_TYPES];
                    return _fMinBites;
                }
                set { _fMinBites = value; }
            }

            public float[] fNSectnBite
            {
                get
                {
                    // yes, I know this returns a zero length array.
                    if (_fNSectnBite == null) return new float[0];
                    return _fNSectnBite;
                }
                set { _fNSectnBite = value; }
            }

            public float[] fConcLdBite
            {
                get
                {
                    // yes, I know this returns a zero length array.
                    if (_fConcLdBite == null) return new float[0];
                    return _fConcLdBite;
                }
                set { _fConcLdBite = value; }
            }

            /// <summary>
            /// ClearTemporaryData empties this list in place instead of dropping it, so a reference
            /// taken earlier stays the live trace.
            /// </summary>
            public List<string> Trace
            {
                get
                {
                    if (_trace == null)
                        _trace = new List<string>();
                    return _trace;
                }
            }

            public float fComb_grip_red
            {
                get { return _fComb_grip_red; }
                set { _fComb_grip_red = value; }
            }

            public float fComb_tens_red
            {
                get { return _fComb_tens_red; }
                set { _fComb_tens_red = value; }
            }

            public float fComb_shear_red
            {
                get { return _fComb_shear_red; }
                set { _fComb_shear_red = value; }
            }

            public float fDur_grip_red
            {
                get { return _fDur_grip_red; }
                set { _fDur_grip_red = value; }
            }

            public float fDur_tens_red
            {
                get { return _fDur_tens_red; }
                set { _fDur_tens_red = value; }
            }

            public float fDur_shear_red
            {
                get { return _fDur_shear_red; }
                set { _fDur_shear_red = value; }
            }

            public bool bAsymmetricalPlatingWasConducted
            {
                get { return _bAsymmetricalPlatingWasConducted; }
                set { _bAsymmetricalPlatingWasConducted = value; }
            }
            #endregion
            #region Methods

            /// <summary>
            /// Find-or-add: returns the position of plateProp in the list, appending it when
            /// absent. On an empty list GetIndex(7) gives 0, GetIndex(3) gives 1 and GetIndex(7)
            /// again gives 0. The search is linear, and the list is dropped by ClearTemporaryData,
            /// so numbering restarts from 0 after a clear.
            /// </summary>
            public int GetIndex(int plateProp)
            {
                if (_platePropertiesIndices == null)
                    _platePropertiesIndices = new List<int>();
                for (int i = 0; i < _platePropertiesIndices.Count; i++)
                    if (_platePropertiesIndices[i] == plateProp)
                        return i;

                _platePropertiesIndices.Add(plateProp);
                return _platePropertiesIndices.Count - 1;
            }

            /// <summary>
            /// Drops the scratch arrays so the next getter read allocates fresh zeroed ones. The
            /// bite vectors fall back to the zero-length default, and fAreaReqTriage, which has no
            /// lazy getter, reads null. angle_index, bOrient_Inverted, the reduction factors and
            /// the plain scalar fields keep their contents.
            /// </summary>
            public void ClearTemporaryData()
            {
                if (_trace != null) _trace.Clear();
                _fMinBites = null;
                _fNSectnBite = null;
                _fConcLdBite = null;
                _fMinGripArea = null;
                _fMinpll = null;
                _fMinplw = null;
                _fOrientation_angle = null;
                _fAreaReqTriage = null;
                _fpoly = null;
                _fXSectnBite = null;
                _iDir_array = null;

                _platePropertiesIndices = null;
                _area_act = null;
                _area_req = null;
            }
            #endregion
            #region Obsolete attributes

            public bool bForce_asym
            {
                get { return _bForce_asym; }
                set { _bForce_asym = value; }
            }

            /// <summary>
            /// Allocated at a fixed 10 entries on first read; area_req is allocated the same way,
            /// and ClearTemporaryData drops both.
            /// </summary>
            public float[] area_act
            {
                get
                {
                    if (_area_act == null)
                        _area_act = new float[10];
                    return _area_act;
                }
            }

            public float[] area_req
            {
                get
                {
                    if (_area_req == null)
                        _area_req = new float[10];
                    return _area_req;
                }
            }

            public float pll
            {
                get { return _pll; }
                set { _pll = value; }
            }

            public float plw
            {
                get { return _plw; }
                set { _plw = value; }
            }

            public float[] fAreaReqTriage
            {
                get { return _fAreaReqTriage; }
                set { _fAreaReqTriage = value; }
            }

            /// <summary>
            /// Four-element array created on first read, its entries starting at Point2D's default
            /// value.
            /// </summary>
            public Point2D[] fpoly
            {
                get
                {
                    if (_fpoly == null)
                        _fpoly = new Point2D[4];
                    return _fpoly;
                }
            }

            /// <summary>
            /// 1000 ints allocated on first read; an index of 1000 or more throws
            /// IndexOutOfRangeException.
            /// </summary>
            public int[] iDir_array
            {
                get
                {
                    if (_iDir_array == null)
                        _iDir_array = new int[1000];
                    return _iDir_array;
                }
            }

            #endregion

        }
        #endregion

        private EngrJoint _pJptr;
        private List<PJointMember> _members;
        private JType _pJtype;
        /// <summary>
        /// A public field rather than a property, so struct members and lazily allocated arrays are
        /// changed in place; a property would hand back a copy.
        /// </summary>
        [NonSerialized]
        public PlatingDesignData PlatingProcessData;
        /// <summary>
        /// Copy assigns this reference directly, so a copied joint points at the same plate object.
        /// </summary>
        private IPlate _plateSelected = null;
        private JntMirror _jointMirror;
        private List<ComPnt> _pComPnts;
        private Stress _stress;
        /// <summary>
        /// Initialize sets this to -1.
        /// </summary>
        private int _plateGroupIndex;
        [NonSerialized]
        private bool useOverhangBorder = false;
        ITopChordBearingJointInfo topChordBearingJointInfo;

        public bool IsGeneralExtendedChordBearingJoint
        {
            get { return isGeneralExtendedChordBearingJoint; }
            set { isGeneralExtendedChordBearingJoint = value; }
        }

        /// <summary>
        /// Backing flag for IsGeneralExtendedChordBearingJoint; its analytical data sits in the
        /// field below, also marked NonSerialized.
        /// </summary>
        [NonSerialized]
        private bool isGeneralExtendedChordBearingJoint;

        public GeneralExtendedChordBearingAnalyticalDesignMethodData GeneralExtendedChordBearingData
        {
            get { return generalExtendedChordBearingData; }
            set { generalExtendedChordBearingData = value; }
        }
        [NonSerialized]
        private GeneralExtendedChordBearingAnalyticalDesignMethodData generalExtendedChordBearingData;

        /// <summary>
        /// If true, then all of the members connected to this joint should have the 
        /// same internal force values.
        /// </summary>
        public bool CommonForces
        {
            get { return _commonForces; }
            // Pushes the new value to every current member, but only when it changes, so setting
            // the same value again leaves member flags alone. Members added afterwards are not
            // updated here, and Copy and Clone set the backing field directly, skipping this loop.
            set {
                if (_commonForces != value)
                {
                    _commonForces = value;
                    
                    // Set the CommonForces for all of the members
                    foreach (PJointMember pjm in _members)
                        pjm.CommonForces = _commonForces;
                }
            }
        }
        private bool _commonForces;

        public EngrJoint pJptr
        {
            get { return _pJptr; }
            set { _pJptr = value; }
        }
        /// <summary>
        /// A list of the member connected to this joint.
        /// </summary>
        public List<PJointMember> member
        {
            get { return _members; }
            set { _members = value; }
        }
        public JType pJtype
        {
            get { return _pJtype; }
            set { _pJtype = value; }
        }
        public IPlate plateSelected
        {
            get { return _plateSelected; }
            set { _plateSelected = value; }
        }
        public JntMirror jointMirror
        {
            get { return _jointMirror; }
            set { _jointMirror = value; }
        }
        public List<ComPnt> pComPnts
        {
            get { return _pComPnts; }
            set { _pComPnts = value; }
        }
        public Stress stress
        {
            get { return _stress; }
            set { _stress = value; }
        }
        public int plateGroupIndex
        {
            get { return _plateGroupIndex; }
            set { _plateGroupIndex = value; }
        }
        public bool UseOverhangBorder
        {
            get { return useOverhangBorder; }
            set { useOverhangBorder = value; }
        }
        public ITopChordBearingJointInfo TopChordBearingJointInfo
        {
            get { return topChordBearingJointInfo; }
            set { topChordBearingJointInfo = value; }
        }

        public bool IsParentJoint
        {
            // True when the joint's own number equals its related joint number.
            get { return (this.JointNum == this.JointRelated); }
        }

        #region obsolete data members

        /// <summary>
        /// Designates whether or not a moment load is present and affects plating decision.
        /// Default is true.
        /// </summary>
        public bool containsMomentLoad
        {
            get { return _containsMomentLoad; }
            set { _containsMomentLoad = value; }
        }
        [NonSerialized]
        private bool _containsMomentLoad;

        /// <summary>
        /// Set only by the deserialization constructor, for old streams lacking the mergeGroup
        /// entry; nothing in this class clears it.
        /// </summary>
        [NonSerialized]
        private bool _requiresMergedPlateDeserializationCleanup;
        public bool RequiresMergedPlateDeserializationCleanup { get { return _requiresMergedPlateDeserializationCleanup; } }
        #endregion


        /// <summary>
        /// The count is always the list's current size; assigning it resizes the list through
        /// SetNumMembers.
        /// </summary>
        public override int NumOfMembers
        {
            get
            {
                return _members.Count;
            }
            set
            {
                SetNumMembers(value);

            }
        }
        /// <summary>
        /// _tmpNumMembers and _tmpMembers carry old-format member data from the deserialization
        /// constructor to OnDeserialization.
        /// </summary>
        [NonSerialized]
        int _tmpNumMembers;
        [NonSerialized]
        PJointMember[] _tmpMembers;
        /// <summary>
        /// Designates stacked rafter data for this joint as defined by an engineer for 
        /// STEEL plates or TPI felts.
        /// </summary>
        public StackedRafterPlateAnalysisData StackedRafterPlateData
        {
            get { return _stackedRafterPlateData; }
            set { _stackedRafterPlateData = value; }
        }
        private StackedRafterPlateAnalysisData _stackedRafterPlateData;

        public bool SelectedForQCDetail { get { return _selectedForQCDetail; } set { _selectedForQCDetail = value; } }

        #region Construction/destruction/initializing members
        /// <summary>
        /// C'tor
        /// </summary>
        public PJoint()
        {
            // The member list, mirror, stress and component points stay null here; Initialize
            // creates them, so call it before adding members to a joint built this way.
            topChordBearingJointInfo = null;
            _commonForces = false;
            _rollingShearData = null;
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }
        /// <summary>
        /// Not part of the stream, reset to null by the default constructor, and not transferred by
        /// Copy.
        /// </summary>
        [NonSerialized]
        TPIRollingShearDictionary _rollingShearData;
        public TPIRollingShearDictionary RollingShearData
        {
            get { return _rollingShearData; }
            set { _rollingShearData = value; }
        }

        public override void Initialize()
        {
            base.Initialize();
            NumberOfPlates = 2;
            plateGroupIndex = -1;
            pJptr = null;
            // Each owned object is created anew, replacing whatever the joint held before.
            member = new List<PJointMember>();
            pJtype = JType.NewInstance();
            plateSelected = null;
            jointMirror = new JntMirror();
            pComPnts = new List<ComPnt>();
            stress = new Stress();
            useOverhangBorder = false;
            // Without Initialize, this flag keeps the bool default of false, not the documented
            // default of true.
            containsMomentLoad = true;
            _commonForces = false;
        }
        #endregion

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public PJoint(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The byte compared here is whatever the field holds once the base constructor
            // returns; a byte left at its default 0 counts as OriginalVersion. An old stream
            // without the mergeGroup entry is flagged for cleanup.
            if (serializedVersion <= (byte)FileVersion.OriginalVersion)
            {
                if (!SerializationHelper.ContainsName(info, "PlatedMemberConnection+mergeGroup"))
                    _requiresMergedPlateDeserializationCleanup = true;
                // Old streams stored members as an array plus a count. Both are stashed here
                // because objects in the graph may not be fully rebuilt during construction;
                // OnDeserialization builds the list later.
                if (SerializationHelper.ContainsName(info, "_member") 
                    && SerializationHelper.ContainsName(info, "AlmedexPlatedConnection+numOfMembers"))
                {
                    _tmpNumMembers = info.GetInt32("AlmedexPlatedConnection+numOfMembers");
                    _tmpMembers = info.GetValue("_member", typeof(object)) as PJointMember[ ];
                }

            }
            // Runs for both version 0 and version 1 streams because the test is less-or-equal.
            if (serializedVersion <= (byte)FileVersion.FixQualityFactor)
            {
                DeserializationQualityFactorFix();
            }
            // Reset so the joint is written as current on the next save, and the steps above run
            // only once per old stream.
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }

        /// <summary>
        /// Custom serialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Field writing is left entirely to SerializationHelper.
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Visits the engineering joint first, then each member's pJntmem in list order, skipping
        /// null members and null references; RepopulateCrossStreamReferences walks the same objects
        /// in the same order.
        /// </summary>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            if (_pJptr != null)
                _pJptr.SetupCrossStreamSerializationCollection(data);

            if (_members != null)
                foreach (PJointMember mbr in _members)
                    if (mbr != null && mbr.pJntmem != null)
                        mbr.pJntmem.SetupCrossStreamSerializationCollection(data);
        }

        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            if (_pJptr != null)
                _pJptr.RepopulateCrossStreamReferences(data);

            if (_members != null)
                foreach (PJointMember mbr in _members)
                    if (mbr != null && mbr.pJntmem != null)
                        mbr.pJntmem.RepopulateCrossStreamReferences(data);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Runs after the whole graph is read. Take keeps at most _tmpNumMembers entries: an
            // array of 8 with a count of 3 yields three members, and a count above the length
            // keeps them all. Nulling _tmpMembers makes a second call do nothing; without stashed
            // data, _members is left as it is.
            if (_tmpMembers != null)
            {
                _members = new List<PJointMember>(_tmpMembers.Take(_tmpNumMembers));
                _tmpMembers = null;                
            }
        }

        /// <summary>
        /// Copy the PJoint - Used primarily to make an undo-able copy.
        /// This change CANNOT be undone.
        /// </summary>
        /// <param name="from">Class to copy from.</param>
        public override void Copy(AlmedexPlatedConnection from)
        {
            //Check for null
            if (from == null)
                return;

            //Check for self-copy.
            if (this == from)
                return;
            // base.Copy handles the AlmedexPlatedConnection part; a source that is not a PJoint
            // stops there, apart from the version reset.
            base.Copy(from);

            PJoint pFrom = from as PJoint;
            if (pFrom != null)
            {
                this.plateGroupIndex = pFrom.plateGroupIndex;
                // pJptr and plateSelected are shared references, not copies, so both joints point
                // at the same engineering joint and plate.
                this.pJptr = pFrom.pJptr;
                this.plateSelected = pFrom.plateSelected;
                // pJtype, jointMirror and stress are copied into this joint's existing objects, so
                // they must already exist, as Initialize ensures.
                this.pJtype.Copy(pFrom.pJtype);
                // Members are rebuilt as new instances filled by Copy, so the two joints share no
                // member objects.
                this.member = new List<PJointMember>();
                for (int ii = 0; ii < pFrom.member.Count; ii++)
                {
                    this.member.Add(PJointMember.NewInstance());
                    this.member[ii].Copy(pFrom.member[ii]);
                }
                this.jointMirror.Copy(pFrom.jointMirror);
                this.stress.Copy(pFrom.stress);
                // The existing points are discarded and each source point is cloned.
                pComPnts.Clear();
                pFrom.pComPnts.ForEach((item) =>
                    {
                        this.pComPnts.Add((ComPnt)item.Clone());
                    });
                this.useOverhangBorder = pFrom.useOverhangBorder;
                // topChordBearingJointInfo and StackedRafterPlateData are replaced only when the
                // source has one; otherwise this joint keeps its current value.
                if (pFrom.topChordBearingJointInfo != null)
                {
                    this.topChordBearingJointInfo = pFrom.topChordBearingJointInfo.Clone() as ITopChordBearingJointInfo;
                }
                this.containsMomentLoad = pFrom.containsMomentLoad;
                this._commonForces = pFrom._commonForces;
                if (pFrom.StackedRafterPlateData != null)
                {
                    this.StackedRafterPlateData = new StackedRafterPlateAnalysisData();
                    this.StackedRafterPlateData.Copy(pFrom.StackedRafterPlateData);
                }
            }
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }

        /// <summary>
        /// Starts from base.Clone, then replaces each owned object with its own clone, so the copy
        /// shares no members, points, mirror or stress with this joint; pComPnts stays null when it
        /// is null here.
        /// </summary>
        public override object Clone()
        {
            // Make a deep copy.
            PJoint clone = (PJoint)base.Clone();
            clone.useOverhangBorder = this.useOverhangBorder;
            clone.topChordBearingJointInfo = topChordBearingJointInfo == null ? null : (ITopChordBearingJointInfo)topChordBearingJointInfo.Clone();
            clone.pComPnts = (this.pComPnts == null) ? null : CloneHelper.DeepClone(this.pComPnts);
            clone.member = new List<PJointMember>();
            for (int ii = 0; ii < this.member.Count; ii++)
            {
                clone.member.Add((PJointMember)this.member[ii].Clone());
            }
            clone.jointMirror = (JntMirror)jointMirror.Clone();
            clone.stress = (Stress)stress.Clone();
            clone._commonForces = this._commonForces;
            if (this.StackedRafterPlateData != null)
            {
                clone.StackedRafterPlateData = (StackedRafterPlateAnalysisData)this.StackedRafterPlateData.Clone();
            }
            return clone;
        }
        #region Member accessors and mutators
        /// <summary>
        /// Determines if the joint has the specified characteristic.
        /// </summary>
        /// <param name="hasThisCharacteristic">The specified characteristic</param>
        /// <returns>True if the joint has the characteristic, false otherwise.</returns>
        public bool HasCharacteristic(JointCharacteristics hasThisCharacteristic)
        {
            // All requested bits must be set: asking for A|B on a joint with only A gives false.
            // Asking for no flags (value 0) always gives true.
            return ((this.JointCharacteristics & hasThisCharacteristic) == hasThisCharacteristic);
        }
        /// <summary>
        /// Inserts a new joint member (for connecting a member to this joint).
        /// </summary>
        /// <param name="pJMem">Member being connected to this joint.</param>
        public void AddJointMember(PJointMember pJMem)
        {
            // Appends without checking for null or duplicates; the list must already exist through
            // Initialize, deserialization or SetNumMembers.
            _members.Add(pJMem);
        }

        /// <summary>
        /// Remove a member at a given index from the joints member collection.
        /// </summary>
        /// <param name="index">index of the member to remove.</param>
        public void RemoveJointMember(int index)
        {
            // Out-of-range indices are ignored. The main-member index follows the removal: with
            // main at 2, removing 1 moves it to 1, removing 2 sets it to -1, and removing 3 leaves
            // it at 2.
            if (index > -1 && index < _members.Count)
            {
                _members.RemoveAt(index);
                //If we just removed the main member, reset the main member index to invalid.
                if (index == this.iMain_member)
                    this.iMain_member = -1;
                else if (index < this.iMain_member)
                    this.iMain_member = this.iMain_member - 1;
            }
        }

        #endregion

        /// <summary>
        /// Resizes the member list to count. Null or a count of 0 gives a new empty list, a shorter
        /// target replaces the list with its first count entries, and a longer one pads with new
        /// members. Shrinking 5 to 3 keeps entries 0 to 2, while growing 3 to 5 adds two. count
        /// must not be negative.
        /// </summary>
        private void SetNumMembers(int count)
        {
            if (this._members == null || count == 0)
                _members = new List<PJointMember>();

            if (this._members.Count > count)
            {
                _members = _members.GetRange(0, count);
                return;
            }

            if (this._members.Count < count)
            {
                for (int ii = this._members.Count; ii < count; ii++ )
                    AddJointMember(PJointMember.NewInstance());
            }
        }

        /// <summary>
        /// Version bytes in ascending order; the deserialization constructor compares with
        /// less-or-equal, so a new version needs a larger value than CurrentVersion.
        /// </summary>
        private enum FileVersion : byte
        {
            /// <summary>
            /// This version is the initial version - could be encountered in serialization.
            /// </summary>
            OriginalVersion = 0x00,
            /// <summary>
            /// This version was made for purposes of a one-time fix to the in-core quality factor
            /// data values.  It is version one and is much more like the original version.
            /// </summary>
            FixQualityFactor = 0x01,
            /// <summary>
            /// A fix was applied after the quality factor fix, so we used version byte 2.
            /// </summary>
            CurrentVersion = 0x02,
        }
    }

    /// <summary>
    /// Helper class for Plating and Gusset code to make it easier to merge plates at 
    /// joints and handle complex situations.
    /// </summary>
    public class ComplexJoint
    {
        public bool bValid;			//valid complex joint!
        public int m_s_Part;		//Master joint
        public int m_o_Part;		//Master joint
        public int s_Part;		//Sub joint part index.
        public int master;		//if master joint, we use its mster index.
        public bool bMergeFirst; //Merge first not normal...
        public bool bMSBaseMerge;
        public bool bMSBaseSplit;

        /// <summary>
        /// Construction/initialization
        /// </summary>
        /// <param name="nPartIndexMS">Master Joint</param>
        /// <param name="nPartIndexMO">Master Joint</param>
        /// <param name="nPartIndexS">Sub joint part index.</param>
        public ComplexJoint(int nPartIndexMS, int nPartIndexMO, int nPartIndexS)
        {
            // master starts at -1 and every flag false, so a new instance reads as not valid until
            // a caller sets bValid.
            m_s_Part = nPartIndexMS;
            m_o_Part = nPartIndexMO;
            s_Part = nPartIndexS;
            master = -1;
            bValid = false;
            bMergeFirst = false; //Merge first not normal...
            bMSBaseMerge = false;
            bMSBaseSplit = false;
        }
    }
    /// <summary>
    /// This class helps in merging plates together.
    /// </summary>
    public class MergeMaster
    {
        public PJoint parent;
        public List<PJoint> subs;

        public MergeMaster(PJoint pJnt1)
        {
            // The parent joint is stored as given, with no null check, and the sub-joint list
            // starts empty.
            parent = pJnt1;
            subs = new List<PJoint>();
        }
    }
}
