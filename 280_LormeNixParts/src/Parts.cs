/*
 * Models plated connections on a truss, with a hinge variant built on top of them.
 * PlatedMemberConnection holds per-plate settings, a damage list and Z-order indices. It loads its
 * plate and any existing plate on first use from stored IDs through MaterialDeserializeUtils. It
 * also stamps a file version so the deserialization constructor can repair data saved in older
 * formats. HingePlatePart adds a secondary connection and derives ring radii and nail positions
 * from the plate when it is a HingePlate or FieldHingePlate. Initialize resets state, Copy moves
 * values into an existing instance, and Clone makes a duplicate that owns its own damage and
 * Z-order lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Parts
{
    [Serializable]
    public class HingePlatePart : PlatedMemberConnection, IHingePlateInformation
    {
        #region private data members.
        /// <summary>
        /// Second plated connection paired with this hinge; exposed through SecondaryConnection and
        /// reset to null by Initialize.
        /// </summary>
        private PlatedMemberConnection secondaryPart;
        #endregion

        #region constructors
        public HingePlatePart()
        {
        }
        public HingePlatePart(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
        /// <summary>
        /// The base reset runs first, then the secondary part is cleared, so a reinitialized hinge
        /// keeps no pairing from earlier use.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SecondaryPart = null;
        }


        public PlatedMemberConnection SecondaryPart
        {
            get { return secondaryPart; }
            set { secondaryPart = value; }
        }

        public override IPlatedConnection SecondaryConnection
        {
            get { return secondaryPart; }
        }


        /// <summary>
        /// Returns the plate's inner ring radius only when Plate resolves to a HingePlate; any
        /// other plate type, or no plate at all, yields 0.
        /// </summary>
        public float InnerRadius
        {
            get
            {
                if (Plate is HingePlate && (Plate as HingePlate) != null)
                {
                    return (Plate as HingePlate).InnerRingRadius;
                }

                return 0.0f;
            }
        }

        /// <summary>
        /// Same rule as InnerRadius for the outer ring, so 0 also means the plate is not a
        /// HingePlate.
        /// </summary>
        public float OuterRadius
        {
            get
            {
                if (Plate is HingePlate && (Plate as HingePlate) != null)
                {
                    return (Plate as HingePlate).OuterRingRadius;
                }

                return 0.0f;
            }
        }

        /// <summary>
        /// The pivot is the plate center, and NailLocations adds its rotated nail offsets to this
        /// point.
        /// </summary>
        public Point2D PivotPoint
        {
            get
            {
                return PlateCenter;
            }
        }

        /// <summary>
        /// Rotates point about the origin by angle radians as (x·cos + y·sin, −x·sin + y·cos); an
        /// angle within tolerance of zero returns the same point without computing any trig.
        /// </summary>
        private Point2D RotatedPoint(Point2D point, float angle)
        {
            if (!Tolerance.IsNearEqual(angle, 0.0))
            {
                var angleCos = (float)(Math.Cos(angle));
                var angleSin = (float)(Math.Sin(angle));

                return (new Point2D(point.X * angleCos + point.Y * angleSin, (-1.0f * point.X * angleSin) + point.Y * angleCos));
            }

            return point;
        }

        //The center of the nails must be directly spaced with respect around 
        //the pivot point of the hingeplate, thus see this property as a
        //pivot point offset
        public List<Point2D> NailLocations
        {
            // Builds a new list on every read. For a FieldHingePlate, each nail offset is rotated
            // by −PlateAngle and added to the pivot; any other plate gives an empty list. Example:
            // PlateAngle π/2 and a nail at (1,0) give RotatedPoint cos 0 and sin −1, producing
            // (0,1), so the nail lands at pivot + (0,1).
            get
            {
                var nailLocations = new List<Point2D>();
                if (Plate is FieldHingePlate)
                {
                    Point2D hingrPivot = PivotPoint;
                    foreach (NailPos nailPos in (Plate as FieldHingePlate).Nails)
                    {
                        Point2D nailPoint = RotatedPoint(new Point2D(nailPos.X, nailPos.Y), -1.0f * PlateAngle);
                        nailLocations.Add(new Point2D(hingrPivot.X + nailPoint.X, hingrPivot.Y + nailPoint.Y));
                    }
                }

                return nailLocations;
            }
        }

        /// <summary>
        /// base.Copy runs first so all plated-connection fields are taken before the secondary
        /// part. The secondary part is shared by reference, not duplicated. A source that is not a
        /// HingePlatePart leaves this hinge's secondary part as it was.
        /// </summary>
        public override void Copy(AlmedexPlatedConnection from)
        {
            if (from == null || this == from)
            {
                return;
            }
            
            base.Copy(from);

            HingePlatePart hinge = from as HingePlatePart;
            if (hinge != null)
            {
                this.SecondaryPart = hinge.SecondaryPart;
            }
        }
    }

    #region PlatedMemberConnection
    [Serializable]
    public class PlatedMemberConnection : AlmedexPlatedConnection, ICloneable, ISerializable
    {
        /// <summary>
        /// New instances are stamped with the current version so they are never treated as data
        /// from an older format.
        /// </summary>
        public PlatedMemberConnection()
            : base()
        {
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }
        /// <summary>
        /// Resets each field to its default: symmetry factors 1 with both symmetry flags allowed,
        /// MergeGroup and ComplexFamily −1, and fresh empty Z-order and damage lists. Assigning
        /// null to pExistPlate also clears the stored existing-plate ID.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            QualityFactor = 0.0f;
            this.iMain_member = 0;
            this.fptLeft_support = new Point2D();
            this.fptRight_support = new Point2D();
            this.pExistPlate = null;
            this.bExistPlate = false;
            this.iPlateRef = 0;
            this.iPlate_corner = 0;
            this.iInclude_moment = 0;
            this.bBorder = false;
            this.iKind = 0;
            this.iHingeNField = HingeFieldDetail.NONE_HFD;
            this.hasTurbowebMember = false;
            this.bNailedRibbon = false;
            this.vZOrder = new ExtendedList<int>();
            this.iIndex = 0;
            this.BlockSpliced = SpliceBlockLocation.SPBLK_NONE;
            this.DamageList = new DamageList();
            this.Xasymm = 1;
            this.Yasymm = 1;
            this._bAllowXSym = true;
            this._bAllowYSym = true;
            this._isProfessionallyBlessed = false;
            mergeGroup = -1;
            complexFamily = -1;
        }


        #region Serialization_Ctor
        public PlatedMemberConnection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Versions compare as bytes. Stored values 0 or 1 get both fixups, 2 gets only the
            // null-list fixup, and 3 gets neither. The stamp is then raised to CurrentVersion so
            // the object is not fixed up twice.
            if (this.serializedVersion <= (byte)FileVersion.FixQualityFactor)
            {
                DeserializationQualityFactorFix();
            }
            if (this.serializedVersion <= (byte)FileVersion.SavedEmptyListsAsNull)
            {
                DeserializationFixupNullLists();
            }
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }
        #endregion Serialization_Ctor

        public float QualityFactor
        {
            get { return qualityFactor; }
            set { qualityFactor = value; }
        }

        /// <summary>
        /// Never returns null: a missing list is created on first read, which also covers objects
        /// deserialized without one.
        /// </summary>
        public DamageList DamageList
        {
            get
            {
                if (damageList == null)
                {
                    damageList = new DamageList();
                }
                return damageList;
            }
            set { damageList = value; }
        }

        
        /// <summary>
        /// Reads the field directly, so a null list yields nothing without creating one. Only
        /// entries that implement IPlateDamage are yielded, in list order.
        /// </summary>
        public override IEnumerable<IPlateDamage> Damages
        {
            get
            {
                if (this.damageList == null)
                {
                    yield break;
                }
                foreach (Damage d in this.damageList)
                {
                    if (d is IPlateDamage)
                    {
                        yield return d as IPlateDamage;
                    }
                }
            }
        }

        private float qualityFactor;

        public int iMain_member
        {
            get { return _iMain_member; }
            set { _iMain_member = value; }
        }
        public Point2D fptLeft_support
        {
            get { return _fptLeft_support; }
            set { _fptLeft_support = value; }
        }
        public Point2D fptRight_support
        {
            get { return _fptRight_support; }
            set { _fptRight_support = value; }
        }

        /// <summary>
        /// Excluded from serialization; only _existPlateID persists, and the getter looks the plate
        /// up again from that ID.
        /// </summary>
        [NonSerialized]
        private IPlate _pExistPlate;
        /// <summary>
        /// The getter looks the plate up from the stored ID when none is cached and the ID is not
        /// empty. The setter keeps the ID in step with the plate, so assigning null clears both.
        /// </summary>
        public IPlate pExistPlate
        {
            get
            {
                if (_pExistPlate == null && _existPlateID != System.Guid.Empty)
                {
                    _pExistPlate = MaterialDeserializeUtils.GetSerializedMaterial(_pExistPlate, _existPlateID) as IPlate;
                }
                return _pExistPlate;
            }
            set
            {
                _pExistPlate = value;
                if (_pExistPlate != null)
                {
                    _existPlateID = _pExistPlate.Id;
                }
                else
                {
                    _existPlateID = System.Guid.Empty;
                }
            }
        }

        private System.Guid _existPlateID;
        public System.Guid ExistPlateID
        {
            get { return _existPlateID; }
        }

        public bool bExistPlate
        {
            get { return _bExistPlate; }
            set { _bExistPlate = value; }
        }
        public int iPlateRef
        {
            get { return _iPlateRef; }
            set { _iPlateRef = value; }
        }
        public int iPlate_corner
        {
            get { return _iPlate_corner; }
            set { _iPlate_corner = value; }
        }
        public int iInclude_moment
        {
            get { return _iInclude_moment; }
            set { _iInclude_moment = value; }
        }
        public bool bBorder
        {
            get { return _bBorder; }
            set { _bBorder = value; }
        }
        public int iKind
        {
            get { return _iKind; }
            set { _iKind = value; }
        }

        public HingeFieldDetail iHingeNField
        {
            get { return _iHingeNField; }
            set { _iHingeNField = value; }
        }

        public bool hasTurbowebMember
        {
            get { return _hasTurbowebMember; }
            set { _hasTurbowebMember = value; }
        }

        public bool bNailedRibbon
        {
            get { return _bNailedRibbon; }
            set { _bNailedRibbon = value; }
        }

        public ExtendedList<int> vZOrder
        {
            get
            {
                if (_vZOrder == null)
                {
                    _vZOrder = new ExtendedList<int>();
                }
                return _vZOrder;
            }

            set { _vZOrder = value; }
        }
        public int iIndex
        {
            get { return _iIndex; }
            set { _iIndex = value; }
        }
        public SpliceBlockLocation BlockSpliced
        {
            get { return this.blockSpliced; }
            set { this.blockSpliced = value; }
        }
 
        /// <summary>
        /// True only when a splice block location is set and either the joint has a safety block,
        /// or the joint is spliced and it is a block plate or the location is TOP, BOTTOM or BOTH.
        /// For example, a spliced joint with SPBLK_TOP counts as block spliced, while a location
        /// whose enum value is 0 never does.
        /// </summary>
        public override bool IsBlockSpliced
        {
            get
            {
                return ((int)BlockSpliced != 0) &&
                       (IsSafetyBlockAtJoint ||
                        (IsSpliced &&
                         (IsBlockPlate ||
                          BlockSpliced == SpliceBlockLocation.SPBLK_TOP ||
                          BlockSpliced == SpliceBlockLocation.SPBLK_BOTTOM ||
                          BlockSpliced == SpliceBlockLocation.SPBLK_BOTH)));
            }
        }

        /// <summary>
        /// Blessed status comes solely from the flag held by IsProfessionallyBlessed.
        /// </summary>
        public override bool IsBlessedPlate
        {
            get
            {
              return IsProfessionallyBlessed;
            }
        }

        public bool IsProfessionallyBlessed
        {
            get { return this._isProfessionallyBlessed; }
            set { this._isProfessionallyBlessed = value; }
        }

        public int Xasymm
        {
            get { return xasymm; }
            set { xasymm = value; }
        }
        public int Yasymm
        {
            get { return yasymm; }
            set { yasymm = value; }
        }
        public bool bAllowXSym
        {
            get { return _bAllowXSym; }
            set { _bAllowXSym = value; }
        }
        public bool bAllowYSym
        {
            get { return _bAllowYSym; }
            set { _bAllowYSym = value; }
        }


        #region Interface Implementations

        #region Plate Prop
        /// <summary>
        /// On read, a missing base plate is looked up by PlateID and stored in the base only when
        /// the lookup finds one. Otherwise null is returned, and the lookup is tried again on the
        /// next read.
        /// </summary>
        public override IPlate Plate
        {
            get
            {
                if (base.Plate == null)
                {
                    IPlate p = MaterialDeserializeUtils.GetSerializedMaterial(base.Plate, this.PlateID) as IPlate;

                    if (p != null)
                        base.Plate = p;
                }
                return base.Plate;
            }
            set
            {
                base.Plate = value;

            }
        }

        #endregion Plate Prop
        #endregion Interface Implementations

        public int MergeGroup
        {
            get { return mergeGroup; }
            set { mergeGroup = value; }
        }

        public int ComplexFamily
        {
            get { return complexFamily; }
            set { complexFamily = value; }
        }

        #region ICloneable
        /// <summary>
        /// Starts from the base clone, then replaces the two list references so the clone owns its
        /// own lists. Reading vZOrder on the original creates an empty list first if it had none.
        /// </summary>
        public override object Clone()
        {
            PlatedMemberConnection clone = (PlatedMemberConnection)base.Clone();

            // Deep copy, and creates a new damage list if neccesary during cloning.--done so that there is no clone and copy differentce with our usages
            clone.damageList = (damageList == null) ? null : (DamageList)damageList.Clone();

            // need a deep copy or if we change the z-order of a clone, we also change the original z-order.
            clone.vZOrder = (ExtendedList<int>)vZOrder.ShallowClone();

            return clone;
        }
        #endregion ICloneable


        #region Copy
        /// <summary>
        /// Copies into this instance rather than replacing it. The damage list and Z-order list
        /// keep their identity and are refilled, so references other code holds to them stay valid.
        /// For a source that is not a PlatedMemberConnection, only base.Copy applies, but the
        /// version is still stamped current.
        /// </summary>
        public override void Copy(AlmedexPlatedConnection from)
        {

            if (from == null || this == from)
            {
                return;
            }

            base.Copy(from);

            PlatedMemberConnection pfrom = from as PlatedMemberConnection;
            if (pfrom != null)
            {
                QualityFactor = pfrom.QualityFactor;
                // A null source list makes this one null; otherwise this object's own list is
                // reused, or a new one is made, before DamageList.Copy fills it.
                DamageList = (pfrom.DamageList == null) ? null : ((DamageList == null) ? new DamageList() : DamageList);
                if (DamageList != null)
                {
                    DamageList.Copy(pfrom.DamageList);
                }
                iMain_member = pfrom.iMain_member;
                bExistPlate = pfrom.bExistPlate;
                iPlateRef = pfrom.iPlateRef;
                iPlate_corner = pfrom.iPlate_corner;
                iInclude_moment = pfrom.iInclude_moment;
                bBorder = pfrom.bBorder;
                iKind = pfrom.iKind;
                iHingeNField = pfrom.iHingeNField;
                hasTurbowebMember = pfrom.hasTurbowebMember;
                bNailedRibbon = pfrom.bNailedRibbon;
                iIndex = pfrom.iIndex;
                BlockSpliced = pfrom.BlockSpliced;
                Xasymm = pfrom.Xasymm;
                Yasymm = pfrom.Yasymm;
                IsProfessionallyBlessed = pfrom.IsProfessionallyBlessed;
                // Assigning through the property also takes the plate's ID, and reading the
                // source's property may first trigger its own lookup.
                pExistPlate = pfrom.pExistPlate;
                fptLeft_support = pfrom.fptLeft_support;
                fptRight_support = pfrom.fptRight_support;

                // Clear followed by AddRange keeps this list instance while matching the source's
                // contents and order.
                vZOrder.Clear();
                vZOrder.AddRange(pfrom.vZOrder);
            }
            serializedVersion = (byte)FileVersion.CurrentVersion;
        }
       #endregion Copy

        #region ISerializable
        /// <summary>
        /// Explicit interface implementation; all field writing is handed to
        /// SerializationHelper.GetFieldData.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
       #endregion ISerializable

        #region DeserializationFixups for previous versions

        /// <summary>
        /// Clamps a quality factor above 1 down to 1 and keeps values at or below 1, negatives
        /// included. Runs only for data stamped at or before FixQualityFactor.
        /// </summary>
        protected void DeserializationQualityFactorFix()
        {
            if (this.qualityFactor > 1.0f)
            {
                this.qualityFactor = 1.0f;
            }
        }

        /// <summary>
        /// Replaces a null damage list, Z-order list or base polygon with an empty one, for data
        /// stamped at or before SavedEmptyListsAsNull.
        /// </summary>
        private void DeserializationFixupNullLists()
        {
            if (damageList == null)
            {
                damageList = new DamageList();
            }
            if (_vZOrder == null)
            {
                vZOrder = new ExtendedList<int>();
            }
            if (base.Polygon == null)
            {
                base.Polygon = new Polygon2D();
            }
        }
        #endregion DeserializationFixups for previous versions

        #region Data Members
        private int _iMain_member;
        private Point2D _fptLeft_support;
        private Point2D _fptRight_support;

        /// <summary>
        /// Existing Plate boolean [14100_1]
        /// </summary>
        private bool _bExistPlate;

        /// <summary>
        /// Plate Reference [14100_2]
        /// </summary>
        private int _iPlateRef;
        /// <summary>
        /// Plate Corner [14100_3]
        /// </summary>
        private int _iPlate_corner;

        /// <summary>
        /// Include Moment
        /// </summary>
        private int _iInclude_moment;

        /// <summary>
        /// Border [14100_5]
        /// </summary>
        private bool _bBorder;

        /// <summary>
        /// Kind [14100_6]
        /// </summary>
        private int _iKind;

        /// <summary>
        /// Hinge N Field
        /// </summary>
        private HingeFieldDetail _iHingeNField;
        private bool _hasTurbowebMember;
        private bool _bNailedRibbon;

        /// <summary>
        /// Z-Ordering for this plate -- a value of 0 is topmost Z (0 also means not Z Ordered), 1 is next, and so on.
        /// </summary>
        private ExtendedList<int> _vZOrder;
        private DamageList damageList;
        private int _iIndex;

        private SpliceBlockLocation blockSpliced;

        private int xasymm;
        private int yasymm;
        private bool _bAllowXSym;
        private bool _bAllowYSym;
        private bool _isProfessionallyBlessed;

        private int mergeGroup;

        private int complexFamily;

        /// <summary>
        /// Version stamp checked by the deserialization constructor and set to CurrentVersion by
        /// the default constructor, the deserialization constructor and Copy.
        /// </summary>
        private byte serializedVersion;


        /// <summary>
        /// File versions for serialization.
        /// </summary>
        private enum FileVersion : byte
        {
            /// <summary>
            /// Values count up from 0: OriginalVersion 0, FixQualityFactor 1, SavedEmptyListsAsNull
            /// 2. CurrentVersion is defined as one past the last named version, so it is 3.
            /// </summary>
            OriginalVersion,
            FixQualityFactor,
            SavedEmptyListsAsNull,
            CurrentVersion = SavedEmptyListsAsNull + 1
        }

        #endregion
    }

    #endregion

}
