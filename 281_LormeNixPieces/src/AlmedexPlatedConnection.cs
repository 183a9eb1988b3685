/*
 * Declares the data a plated joint carries: its geometry, the plate attached to it, a set of joint
 * characteristic flags and a mask of border violations. AlmedexPlatedConnection is an abstract
 * serializable piece that stores all of this in private fields. Initialize gives those fields
 * their starting values, and the serialization constructor and GetObjectData move them through
 * SerializationHelper. The Is* properties answer questions by testing bits of the single
 * jointCharacteristics field. Copy and Clone duplicate a connection; the plate object stays
 * shared, while the RefPoint array and the polygon get their own instances. The file also declares
 * an external-connector info interface and a ParameterType enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Pieces
{
    /// <summary>
    /// Each violation value from FIRST_VIOL to EIGHTH_VIOL is its own bit, so several can be held
    /// at once by OR-ing them. For example, FIRST_VIOL | THIRD_VIOL = 1 | 4 = 5.
    /// </summary>
    [Serializable]
    [Flags]
    public enum BorderViolationSeqEnum
    {
        /// <summary>
        /// Zero means no bit is set; Initialize resets currentBorderViol to this value.
        /// </summary>
        NO_VIOL = 0,
        FIRST_VIOL = 1,
        SECOND_VIOL = 2,
        THIRD_VIOL = 4,
        FOURTH_VIOL = 8,
        FIFTH_VIOL = 16,
        SIXTH_VIOL = 32,
        SEVENTH_VIOL = 64,
        EIGHTH_VIOL = 128,
        /// <summary>
        /// This is the OR of the eight single-bit values: 1+2+4+8+16+32+64+128 = 255. MAX_VIOL is
        /// the next bit above them and is not part of this mask.
        /// </summary>
        ALL_VIOL = 255,
        MAX_VIOL = 256
    };

    [Serializable]
    public abstract partial class AlmedexPlatedConnection : FabricatedItems.Piece, IPlatedConnection, ISerializable
    {
        /// <summary>
        /// Initialize starts this as an empty string rather than null.
        /// </summary>
        private string description;
        private Point2D jointCenter;        // intersection point on analog results
        /// <summary>
        /// IsPureSplice reads this count and requires exactly 2 members.
        /// </summary>
        private int numOfMembers;
        private int analogJointID;
        /// <summary>
        /// IsFictitious treats any negative value as a fictitious plate, whatever the plate
        /// reference holds.
        /// </summary>
        private int type;                   // the type >= 0 will be real plates
        private Point2D plateCenter;        // plate production line (moment line)
        /// <summary>
        /// Initialize sizes this array to two points. Copy resizes it to match the source's length,
        /// and Clone gives the clone its own array.
        /// </summary>
        private Point2D[] refPoint;
        /// <summary>
        /// ActualPlateAngle adds π/2 to this value when IsPlateInverted is set; the stored angle
        /// itself is never changed by inversion.
        /// </summary>
        private float plateAngle;
        private PlateOrientation plateOrientation;          // WebDown, WebUp, WebRight, WebLeft
        private int jointRelated;
        private int jointNum;
        /// <summary>
        /// This is a legacy store for the characteristics. The Xtics property does not read or
        /// write it; it is only read by the serialization constructor, which migrates it into
        /// jointCharacteristics.
        /// </summary>
        private long xtics;
        /// <summary>
        /// Every Is* flag property, the Xtics property and the combined masks below read this one
        /// field, so changing it changes all of them together.
        /// </summary>
        private JointCharacteristics jointCharacteristics;
        /// <summary>
        /// IsManuallyAdjusted and ManAdjust both expose this same field.
        /// </summary>
        private bool manAdjust;             // = true : the plate is modified by user who want keeps the final joincenter, false: analog engine's result

        private Point2D custJointCenter;
        private Point2D locPt;	            // location of the origin, ?
        private Point2D refPt;              // the ref point
        private int edgeDir;                // refers to the edge from which perpendicular distance to the center of
                                            // plate is calculated  
        private float rotationTol;          // must reassigned again !    // the distribution deviation angle (for additional line)
        /// <summary>
        /// Initialize sets this to 2. A value of 0 combined with a null plate makes IsFictitious
        /// true.
        /// </summary>
        private int numberOfPlates;
        /// <summary>
        /// This is a bit mask of BorderViolationSeqEnum values, so more than one violation can be
        /// recorded at once.
        /// </summary>
        private BorderViolationSeqEnum currentBorderViol;
        /// <summary>
        /// The Polygon getter creates this lazily. Initialize clears an existing instance instead
        /// of replacing it, so anyone holding that instance sees it emptied.
        /// </summary>
        private Polygon2D polygon;
        
        // The design engine and reporting engine uses this flag in addition to is manully adjust to flag to indicate this joint is manually inverted by the user
        // This is different from property isManuallyAdjusted. For IsPlateInverted flag we will keep the computed data values and just flip the plate around the
        // center of the plate.
        private bool _isPlateInverted;
        /// <summary>
        /// This is kept separate from currentBorderViol. Initialize clears it, but Copy does not
        /// assign it.
        /// </summary>
        private bool _isPlateExceedingBorder;
        /// <summary>
        /// Only the plate object is excluded here. plateID, which the Plate setter keeps in step
        /// with it, still holds the plate's Id.
        /// </summary>
        [NonSerialized]     // Exlude from Serialization
        private IPlate plate;
        /// <summary>
        /// This is Guid.Empty whenever no plate is attached; Initialize and the Plate setter keep
        /// that pairing.
        /// </summary>
        private Guid plateID;

        /// <summary>
        /// Derived classes decide this; nothing else in this class reads it.
        /// </summary>
        public abstract bool IsBlockSpliced { get; }

        /// <summary>
        /// Fields keep their language defaults here (null refPoint and polygon, 0 numberOfPlates)
        /// until Initialize runs.
        /// </summary>
        protected AlmedexPlatedConnection() 
        {
        }

        /// <summary>
        /// The base class is initialised first, then the working defaults are written over this
        /// class's fields. Calling it again on a live connection drops its plate and
        /// characteristics.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        
            description = "";
            jointCenter = new Point2D(0.0f, 0.0f);
            numOfMembers = 0;
            analogJointID = 0;
            type = 0;
            plateCenter = new Point2D(0.0f, 0.0f);
            // A fresh two-element array is created each time, so earlier references to the old
            // array are no longer connected to this object.
            refPoint = new Point2D[2];
            refPoint[0] = new Point2D(0.0f, 0.0f);
            refPoint[1] = new Point2D(0.0f, 0.0f);
            plateAngle = 0.0f;
            plateOrientation = PlateOrientation.None;
            jointRelated = 0;
            jointNum = 0;
            xtics = 0;
            jointCharacteristics = JointCharacteristics.NONE_JNT;
            manAdjust = false;
            custJointCenter = new Point2D(0.0f, 0.0f);
            locPt = new Point2D(0.0f, 0.0f);
            refPt = new Point2D(0.0f, 0.0f);
            edgeDir = 0;
            rotationTol = 0.0f;
            // Because of this default, a freshly initialised connection with no plate is still not
            // fictitious unless type is negative.
            numberOfPlates = 2;
            currentBorderViol = BorderViolationSeqEnum.NO_VIOL;
            IsPlateInverted = false;
            IsPlateExceedingBorder = false;
            // Setting plate to null and plateID to Guid.Empty together matches what the Plate
            // setter does when given null.
            plate = null;
            plateID = Guid.Empty;
            // Keeping the same Polygon2D instance lets outside holders of it stay attached; it is
            // only created when none exists yet.
            if (polygon == null)
                polygon = new Polygon2D();
            else
                polygon.Clear();
        }

        /// <summary>
        /// First, every field the helper finds in the stream is filled in. Then old streams that
        /// stored characteristics only in xtics are upgraded.
        /// </summary>
        protected AlmedexPlatedConnection(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context); // use MemberSerialization.OptIn in Piece base class
            
            // The migration runs only when no characteristics were read and the legacy value is
            // nonzero. For example, a stream holding xtics = 32 and no characteristics ends up
            // with jointCharacteristics equal to (JointCharacteristics)32 and xtics set to 0.
            if (jointCharacteristics == JointCharacteristics.NONE_JNT && xtics != 0)
            {
                jointCharacteristics = ConvertLongToJointCharacteristics((long)xtics);
                xtics = 0; //We dont need xtics since we have JointCharacteristics defined as an enum
            }
        }

        /// <summary>
        /// Writing goes through the same helper that the serialization constructor reads with, so
        /// the two must stay symmetric.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// The label follows the attached plate: it is an empty string when there is no plate,
        /// otherwise the plate's Name.
        /// </summary>
        public override string Label
        {
            get
            {
                if (plate == null)
                    return string.Empty;
                return plate.Name;
            }
        }

        /// <summary>
        /// This maps the generic material onto Plate. Because the setter uses "as", assigning a
        /// material that is not an IPlate clears the plate and resets PlateID to Guid.Empty.
        /// </summary>
        public override IMaterial Material
        {
            get { return this.Plate; }
            set { this.Plate = value as IPlate; }
        }

        #region IPlatedConnection Member

        /// <summary>
        /// The setter always writes plateID at the same moment as plate, so PlateID never points at
        /// an earlier plate after an assignment.
        /// </summary>
        public virtual IPlate Plate
        {
            get { return plate; }
            set
            {
                if (value != null)
                {
                    plate = value;
                    plateID = plate.Id;
                }
                else
                {
                    plate = null;
                    plateID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// This has no setter. It changes only through the Plate setter, Initialize or Copy.
        /// </summary>
        public virtual Guid PlateID
        {
            get { return plateID; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// This is the point where two member center lines intersect
        /// For an Ultra span member to ultra span member connection or UltraSpan to conventional member connection we will use the dash point as the Joint Center
        /// We do not need to filter this Jointcenter further for hang style
        /// </summary>
        public Point2D JointCenter
        {
            get { return jointCenter; }
            set { jointCenter = value; }
        }

        public virtual int NumOfMembers
        {
            get { return numOfMembers; }
            set { numOfMembers = value; }
        }

        public int Type
        {
            get { return type; }
            set { type = value; }
        }

        public int AnalogJointID
        {
            get { return analogJointID; }
            set { analogJointID = value; }
        }

        public Point2D PlateCenter
        {
            get { return plateCenter; }
            set { plateCenter = value; }
        }

        public Point2D[] RefPoint
        {
            get { return refPoint; }
            set { refPoint = value; }
        }

        public float PlateAngle
        {
            get { return plateAngle; }
            set { plateAngle = value; }
        }

        /// <summary>
        /// For example, PlateAngle 0.5 with IsPlateInverted true returns 0.5 + 1.5708 = 2.0708.
        /// With IsPlateInverted false it returns 0.5 unchanged.
        /// </summary>
        public float ActualPlateAngle
        {
            // If the plate is inverted around 90 degrees then the real angle of the plate will be 
            // PlateAngle+90 degree
            get
            {
                if (IsPlateInverted)
                    return PlateAngle + (float)(Math.PI / 2.0);
                else
                    return PlateAngle;
            }
        }

        public PlateOrientation PlateOrientation
        {
            get { return plateOrientation; }
            set { plateOrientation = value; }
        }

        /// <summary>
        /// Id of joint group the joint is related to (offset only joints)
        /// Id of bridge graphics the joint is related to (bridge only joints)
        /// </summary>
        public int JointRelated
        {
            get { return jointRelated; }
            set { jointRelated = value; }
        }

        // Id of joint group the joint is related to (offset only joints)
        public int JointNum
        {
            get { return jointNum; }
            set { jointNum = value; }
        }

        //For ALMEDEX mode, joint characteristics are defined by the xtics
        public long Xtics
        {
            // The getter returns the characteristics' raw bits, and the setter overwrites
            // jointCharacteristics. The legacy xtics field is left alone in both directions.
            get { return (long)jointCharacteristics; }
            set { jointCharacteristics = ConvertLongToJointCharacteristics(value); }
        }

        //For ALMEDEX mode, joint characteristics are defined by the xtics
        public JointCharacteristics JointCharacteristics
        {
            get { return jointCharacteristics; }
            set { jointCharacteristics = value; }
        }

        /// <summary>
        /// The xtics bits are the characteristics' bits, so a stored xtics value reads as the
        /// same flags.
        /// </summary>
        private static JointCharacteristics ConvertLongToJointCharacteristics(long xtics)
        {
            return (JointCharacteristics)xtics;
        }

        public BorderViolationSeqEnum CurrentBorderViolation
        {
            get { return currentBorderViol; }
            set { currentBorderViol = value; }
        }

        /// <summary>
        /// This is the same field that IsManuallyAdjusted reports.
        /// </summary>
        public bool ManAdjust
        {
            get { return manAdjust; }
            set { manAdjust = value; }
        }

        public Point2D CustJointCenter
        {
            get { return custJointCenter; }
            set { custJointCenter = value; }
        }

        public Point2D LocPt
        {
            get { return locPt; }
            set { locPt = value; }
        }

        public Point2D RefPt
        {
            get { return refPt; }
            set { refPt = value; }
        }

        public int EdgeDir
        {
            get { return edgeDir; }
            set { edgeDir = value; }
        }

        public float RotationTol
        {
            get { return rotationTol; }
            set { rotationTol = value; }
        }

        public int NumberOfPlates
        {
            get { return numberOfPlates; }
            set { numberOfPlates = value; }
        }

        /// <summary>
        /// The getter never returns null because it creates an empty polygon on first use. The
        /// setter, however, can store null, which the next get replaces.
        /// </summary>
        public Polygon2D Polygon
        {
            get
            {
                if (polygon == null)
                    polygon = new Polygon2D();
                return polygon;
            }
            set { this.polygon = value; }
        }

        #region Joint Set Attribute

        /// <summary>
        /// Both conditions must hold. For example, a spliced joint with three members returns
        /// false, and so does a two-member joint without the spliced flag.
        /// </summary>
        public bool IsPureSplice { get { return IsSpliced && NumOfMembers == 2; } }
        /// <summary>
        /// HasFlag is true only when every bit of the given flag value is set in
        /// JointCharacteristics.
        /// </summary>
        public bool IsSpliced { get { return JointCharacteristics.HasFlag(JointCharacteristics.SPLICED_JNT); } }
        public bool IsOnFlatFace { get { return JointCharacteristics.HasFlag(JointCharacteristics.PLATE_ON_FLAT_JNT); } }    // 2**0 1
        public bool IsHeel { get { return JointCharacteristics.HasFlag(JointCharacteristics.HEEL_JNT); } }                   // 2**5 32
        public bool IsAtBearing { get { return JointCharacteristics.HasFlag(JointCharacteristics.BEARING_JNT); } }        // 2**8 256
        public bool IsTopChordBearing { get { return JointCharacteristics.HasFlag(JointCharacteristics.TOPBEAR_JNT); } }                   // 2**10 1024
        public bool IsReinforcingMemberPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.REINF_PLATE_JNT); } }      // 2**11 2048
        public bool IsWedgePlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.WEDGE_PLATE_JNT); } }       // 2**12 4096
        public bool IsBlockPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.BLOCK_PLATE_JNT); } }     // 2**13 8192
        public bool IsStackPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.STACK_PLATE_JNT); } }           // 2**14 16384
        public bool IsNonStructuralPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.NONSTRUCT_PLATE_JNT); } }   // 2**15 32768
        public bool IsFieldJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.FIELD_JNT); } }      // 2**17 131072
        public bool IsManuallyAdded { get { return JointCharacteristics.HasFlag(JointCharacteristics.MAN_ADDED_PLATE_JNT); } }  // 2**21 2097152
        public bool IsTiePlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.TIE_PLATE_JNT); } }            // 2**18 262144
        public bool IsAtBreak { get { return JointCharacteristics.HasFlag(JointCharacteristics.BREAK_JNT); } }              // 2**6 64
        public bool IsSplitPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.SPLIT_JNT); } }      // 2**3 8
        public bool IsRemoved { get { return JointCharacteristics.HasFlag(JointCharacteristics.REMOVED_JNT); } }         // 2**1 2
        public bool IsMerged { get { return JointCharacteristics.HasFlag(JointCharacteristics.MERGED_JNT); } }            // 2**2 4
        public bool IsStacked { get { return JointCharacteristics.HasFlag(JointCharacteristics.STACKED_JNT); } }        // 2**4 16
        public bool IsLeftBearing { get { return JointCharacteristics.HasFlag(JointCharacteristics.LEFTBRG_JNT); } }      // 2**9 512
        /// <summary>
        /// This always gives the same answer as IsMetalWeb.
        /// </summary>
        public bool IsPosiPresent { get { return IsMetalWeb; } }                                                              // 2.16 65536
        public bool IsMetalWeb { get { return JointCharacteristics.HasFlag(JointCharacteristics.METALWEB_JNT); } }        // 2.16 65536
        public bool IsShearPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.SHEAR_PLATE_JNT); } }    // 2.19 524288
        public bool IsOverlayPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.OVERLAY_PLATE_JNT); } }  // 2.20 1048576
        public bool IsHingeShearPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.HINGE_SHEAR_PLATE_JNT); } }          // 2.22 4194304
        public bool IsFailedHingePlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.FAILED_HINGE_JNT); } }          // 2.23 8388608
        public bool IsHighTensionDueToTension { get { return JointCharacteristics.HasFlag(JointCharacteristics.HIGH_TEN_T_VAL_JNT); } }    // 2.24 16777216
        public bool IsHighTensionDueToMoment { get { return JointCharacteristics.HasFlag(JointCharacteristics.HIGH_TEN_M_VAL_JNT); } }    // 2.25 33554432
        public bool IsHighTensionDueToSplice { get { return JointCharacteristics.HasFlag(JointCharacteristics.HIGH_TEN_S_VAL_JNT); } }    // 2.26 67108864
        public bool IsIgnoredPlateToRetain { get { return JointCharacteristics.HasFlag(JointCharacteristics.RETAIN_IGNORE_PLT_JNT); } }        // 2.27 134217728
        public bool IsBearingPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.BEARING_PLATE_JNT); } }                  // 2.28 268435456
        public bool IsMdsmAdjustedPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.MDSM_ADJUSTED_JNT); } }     // 2.29 536870912
        public bool IsSafetyBlockAtJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.SAFETY_BLOCK_JNT); } }            // 2.30 1073741824
        public bool IsPrescriptivePlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.PRESCRIPTIVE_JNT); } }         // 2.31 2147483648
        public bool IsBottomChordStackJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.BOTTOM_CUTBACK_STACK_JNT); } }           // 2.32 4294967296
        public bool IsRightSideAngledPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.RIGHT_SIDE_ANGLED_PLATE_JNT); } }   // 2.33 8589934592
        public bool IsRightBearing { get { return JointCharacteristics.HasFlag(JointCharacteristics.RIGHTBRG_JNT); } }                       // 2.34 17179869184
        public bool IsAntiSplitPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.ANTISPLIT_JNT); } }        // 2.35 34359738368
        public bool IsMatrixWebJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.MATRIXWEB_JNT); } }                         // 2.36 68719476736
        public bool IsDoubleCutTurboWebJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.ONE_TOW_DBLCUT_JNT); } }         // 2.37 137438953472
        public bool IsUserEditedJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.USER_EDITED_JNT); } }                     // 2.38 274877906944
        public bool IsHangerAntiSplitPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.HNG_ANTISPLIT_JNT); } }   // 2.39 549755813888 
        public bool IsWebPassThruJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.WEB_PASS_THRU_JNT); } }                 // 2.40 1099511627776
        public bool IsMergedMasterPlate { get { return JointCharacteristics.HasFlag(JointCharacteristics.MERGE_MASTER_PLATE_JNT); } }                    // 2.41 2199023255552
        public bool IsComplexMergeSplitJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.COMPLEX_JNT); } }          // 2.42 4398046511104
        public bool IsMergedBeforeSplitJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.ANTE_SPLIT_OPERATION); } }          // 2.43 8796093022208
        public bool IsSplitMasterPlateJoint { get { return JointCharacteristics.HasFlag(JointCharacteristics.SPLIT_MASTER_PLATE_JNT); } }      // 2.44 17592186044416

        /// <summary>
        /// These virtual defaults describe a connection with no blessing, no secondary connection
        /// and no damages; derived classes may override them.
        /// </summary>
        public virtual bool IsBlessedPlate { get { return false; } }
        public virtual IPlatedConnection SecondaryConnection { get { return null; } }
        public virtual IEnumerable<IPlateDamage> Damages { get { return System.Linq.Enumerable.Empty<IPlateDamage>(); } }

        /// <summary>
        /// This is true when any one of the six masked flags is set, unlike the single-flag HasFlag
        /// properties above. For example, a joint with only the wedge flag counts as auxiliary.
        /// </summary>
        public bool IsAuxiliaryPlateJoint
        {
            get { return (JointCharacteristics & (JointCharacteristics.REINF_PLATE_JNT | JointCharacteristics.WEDGE_PLATE_JNT | JointCharacteristics.BLOCK_PLATE_JNT | JointCharacteristics.STACK_PLATE_JNT | JointCharacteristics.NONSTRUCT_PLATE_JNT | JointCharacteristics.RAKING_TOP_CHORD_STITCH_JNT)) != 0; } // combine 2.11, 2.12, 2.13, 2.14, 2.15, 2.48
        }

        /// <summary>
        /// This is true when at least one of the six masked flags is present.
        /// </summary>
        public bool IsNobitePlateJoint
        {
            get { return (JointCharacteristics & (JointCharacteristics.TIE_PLATE_JNT | JointCharacteristics.SHEAR_PLATE_JNT | JointCharacteristics.OVERLAY_PLATE_JNT | JointCharacteristics.HINGE_SHEAR_PLATE_JNT | JointCharacteristics.ANTISPLIT_JNT | JointCharacteristics.HNG_ANTISPLIT_JNT)) != 0; }  //combine 2.18, 2.19, 2.20, 2.22, 2.35, 2.39
        }

        /// <summary>
        /// This is true if any of the three high-tension flags is set, so it equals
        /// IsHighTensionDueToTension || IsHighTensionDueToMoment || IsHighTensionDueToSplice.
        /// </summary>
        public bool IsHighTensionPlateJoint
        {
            get { return (JointCharacteristics & (JointCharacteristics.HIGH_TEN_T_VAL_JNT | JointCharacteristics.HIGH_TEN_M_VAL_JNT | JointCharacteristics.HIGH_TEN_S_VAL_JNT)) != 0; } // combine 2.24, 2.25, 2.26
        }

        /// <summary>
        /// This stops at the first damage found. With the default empty Damages it is always false.
        /// </summary>
        public bool IsDamagedPlate
        {
            get { return this.Damages.Any(); }
        }

        /// <summary>
        /// The bitwise test returns true when any bit of RETAIN_PLT is present.
        /// </summary>
        public bool IsPlateRetainedDuringTrussEdit
        {
            get { return (JointCharacteristics & (JointCharacteristics.RETAIN_PLT)) != 0; } // Checks flag is 2.45
        }

        public bool IsRakingTopChordStitchPlate
        {
            get { return (JointCharacteristics & (JointCharacteristics.RAKING_TOP_CHORD_STITCH_JNT)) != 0; } // Checks flag is 2.48
        }

        public bool IsManuallyAdjusted { get { return manAdjust; } }

        // type < 0 indicates a fictitious plate (apply only to IAlmedexPlatedConnection)
        public bool IsFictitious { get { return type < 0 || (numberOfPlates == 0 && this.plate == null); } }

        /// <summary>
        /// IsPlateInverted is a flag used by the ALMEDEX engines to indicate the plate orientation when a plate cannot be fitted within a Bonus Batten.
        /// This member is set true if the plate is inverted.
        /// </summary>
        public bool IsPlateInverted
        {
            get { return _isPlateInverted; }
            set { _isPlateInverted = value; }
        }

        /// <summary>
        /// IsPlateExceedingBorder is a flag used by the ALMEDEX designer engine. In the case of plate joint violating border.
        /// This member is set true if the violation is above 10%.
        /// </summary>
        public bool IsPlateExceedingBorder
        {
            get { return _isPlateExceedingBorder; }
            set { _isPlateExceedingBorder = value; }
        }

        #endregion Joint Set Attribute

        //Copy from another similar object
        public virtual void Copy(AlmedexPlatedConnection from)
        {
            // A null source or copying onto itself leaves this object untouched.
            if (from == null || this == from)
                return;
            
            this.description = from.description;
            this.jointCenter = from.jointCenter;
            this.numOfMembers = from.numOfMembers;
            this.analogJointID = from.analogJointID;
            this.type = from.type;
            // The plate reference is shared with the source, not duplicated, so both connections
            // point at the same IPlate.
            this.plate = from.plate;
            this.plateCenter = from.plateCenter;
            this.plateAngle = from.plateAngle;
            this.plateOrientation = from.plateOrientation;
            this.jointRelated = from.jointRelated;
            this.jointNum = from.jointNum;
            this.jointCharacteristics = from.jointCharacteristics;
            this.manAdjust = from.manAdjust;
            this.custJointCenter = from.custJointCenter;
            this.locPt = from.locPt;
            this.refPt = from.refPt;
            this.edgeDir = from.edgeDir;
            this.rotationTol = from.rotationTol;
            this.numberOfPlates = from.numberOfPlates;
            this.currentBorderViol = from.currentBorderViol;
            // This goes through the property setter. IsPlateExceedingBorder is not among the
            // values assigned here.
            this.IsPlateInverted = from.IsPlateInverted;

            // This is taken from the source's PlateID so it stays matched to the plate reference
            // shared above.
            this.plateID = from.PlateID;

            // A null source array makes this one null too, and the loop below is then skipped.
            if (from.RefPoint == null)
                this.RefPoint = null;
            else
            {
                // The existing array is reused when the lengths match; otherwise a new one is
                // allocated. For example, with 2 points here and 3 in the source, a 3-slot array
                // is created and all 3 are copied.
                if (this.RefPoint == null || (this.RefPoint.Length != from.RefPoint.Length))
                    this.RefPoint = new Point2D[from.RefPoint.Length];
            }

            if (this.RefPoint != null)
            {
                for (int i = 0; i < this.RefPoint.Length; i++)
                {
                    this.RefPoint[i] = from.RefPoint[i];
                }
            }
            // The getter on each side creates a polygon if its field is null, so this call always
            // has two instances to work with.
            this.Polygon.Copy(from.Polygon);
        }

        //Make a copy of this object
        public virtual object Clone()
        {
            // MemberwiseClone copies fields shallowly, so plate, plateID and the points are
            // shared. Only the RefPoint array and the polygon are replaced below.
            AlmedexPlatedConnection conn = (AlmedexPlatedConnection)(this.MemberwiseClone());
            if (this.RefPoint != null)
            {
                // A new array keeps element replacements in the clone from reaching the original's
                // RefPoint.
                conn.RefPoint = new Point2D[this.RefPoint.Length];
                for (int i = 0; i < this.RefPoint.Length; i++)
                {
                    conn.RefPoint[i] = this.RefPoint[i];
                }
            }
            // This reads the field, not the getter, so a null polygon stays null in the clone
            // instead of being created.
            conn.polygon = this.polygon == null ? null : (Polygon2D)this.polygon.Clone();
            return (conn);
        }

        #endregion IPlatedConnection Member

    }

    /// <summary>
    /// This extends the external-connection contract with piece and cloning behaviour, plus
    /// placement, fixing, hanger selection and wall data for one connector.
    /// </summary>
    public interface IAlmedexExternalConnectionInfo : IExternalConnectionInfo, IPiece, ICloneable
    {
        DesignFlag DesignFlag { get; set; }         // 1 Machine only -1 Hand Tool only 0 both
        string FixDesc { get; set; }                // fixing description		
        Guid ID { get; set; }
        string InventoryID { get; set; }            // The id that will be governed by IDConverter to store hanger piece properties from past LormeNix Legacy
        bool IsBlockHeel { get; set; }
        bool IsOnTopChord { get; }
        bool IsNail { get; set; }
        bool IsStandard { get; set; }
        bool IsUseActualJointGroup { get; set; }
        bool IsWall { get; set; }
        Point2D Location { get; set; }
        Point2D LocationMax { get; set; }
        Point2D LocationMin { get; set; }
        string Name { get; set; }
        int Quantity { get; set; }
        string SelectedHanger { get; set; }
        FixingMount FixingMount { get; set; }       // fixing mount (enum)
        ExternalConnectorUsage Used { get; set; }              // use flag
        float WallDepth { get; set; }
        long WallJointGroup { get; set; }
        ConnectionFace ConnectionFace { get; set; } // Face where external connector should be installed
        List<Guid> SupportedIDs { get; set; }       //holds list of supported hanger ids that map to this hanger, matchin criteria is based on Hanger Name and Info Name only.
    }

    public enum ParameterType
    {
        Distance,
        FloatValue,
        MemberDepth,
        PositiveVariable,
        NegativeVariable
    }
}
