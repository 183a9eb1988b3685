/*
 * Stores a joint's engineering analysis output on top of the joint geometry inherited from
 * AlmedexJoint2, and exposes it through several interfaces. The output includes loads, forces and
 * deflections per load case (LC) and per OP entry, plus bracing, hinge and field details, and a
 * set of flags. Most output lists are created lazily by their getters, so a null backing field
 * means the data was never produced; Copy, Clone and GetObjectData test the backing fields
 * directly to keep that distinction. Saving cooperates with a shared cross-stream collection:
 * SetupCrossStreamSerializationCollection must run before GetObjectData for references to be
 * written as indexes, and RepopulateCrossStreamReferences turns those indexes back into objects
 * after reading. Older saved versions are upgraded in OnDeserialization using the
 * SerializationInfo kept by the deserializing constructor. Undo/redo snapshots push fields onto
 * queues in a fixed order, and the setters read them back in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis 
{
    /// <summary>
    /// ISerializable means the persisted form is controlled by GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor. IDeserializationCallback adds a fix-up
    /// pass that runs after the object graph is rebuilt.
    /// </summary>
    [Serializable]
    public sealed class EngrJoint : AlmedexJoint2, IEngrJointEx, IAlmedexEngrJoint, IEngrJoint, ISerializable, IDeserializationCallback, ISpecializedUndoRedoMemento, ICrossStreamSerialization
    {
        /// <summary>
        /// These five flags are snapshotted together as one bool array by UndoValueTypeData, in
        /// declaration order. A new flag must be added to that array on both the get and set side.
        /// </summary>
        private bool _allowSheathedCompressionValue;
        private bool _useSheathedCompressionValue;
        private bool _loadCaseNibFailed;
        private bool _cumulativeNibFailed;
        private bool _mirrorPlateMatched;
        /// <summary>
        /// Assigned by GenerateAnalogJoint. When saving, it is written either inline or as an index
        /// into a cross-stream collection.
        /// </summary>
        private Joint2 _originalJoint2;
        // These 3 items are pure output, so they only need to be calculated once.
        [NonSerialized]
        List<JntLoad> _loadsLC;
        /// <summary>
        /// This field is serialized, unlike _loadsLC above, because NonSerialized applies only to
        /// the single field that follows it. Each LC list therefore carries its own attribute.
        /// </summary>
        List<JntLoad> _loadsOP;
        [NonSerialized]
        private List<IJntForce> _jntForcesLC;
        /// <summary>
        /// Older saves stored this data under the entry name "_jntForcesOP" as
        /// List&lt;JntForces&gt;. OnDeserialization converts that entry into this list.
        /// </summary>
        private List<IJntForces> _ijntForcesOP;
        [NonSerialized]
        private List<IJntDeflection> _jntDeflectionsLC;
        private List<IJntDeflections> _jntDeflectionsOP;
        private EngrJoint _jpMaster = null;
        /// <summary>
        /// Initialize sets this to the joint itself, so a freshly initialized joint is its own
        /// lead.
        /// </summary>
        private EngrJoint _jpAnalogLeadJoint = null;
        private List<HingeFieldDetail> _hingeNField;
        private JointBracing _bracingPermanent = null;
        private JointBracing _bracingTemporary = null;
        /// <summary>
        /// This field is not created lazily. Initialize sets it to a zero load, and Copy depends on
        /// that because it copies into the existing instance.
        /// </summary>
        private JntLoad _totalLoadsLC;
        private List<JntLoad> _totalLoadsOP;

        /// <summary>
        /// Exposes the analog joint produced by GenerateAnalogJoint through its IJoint2 interface.
        /// </summary>
        IJoint2 IEngrJoint.OriginalJoint2
        {
            get { return originalJoint2; }
        }

        /// <summary>
        /// Returns a new list of casts on every read, so adding to or removing from the result does
        /// not change the joint's stored loads. As a side effect, the read creates the backing list
        /// if it is missing.
        /// </summary>
        public IList<IJntLoad> LoadsLC
        {
            get
            {
                if (loadsLC == null)
                    loadsLC = new List<JntLoad>();
                return loadsLC.Cast<IJntLoad>().ToList();
            }
        }

        /// <summary>
        /// Returns a copy, the same as LoadsLC. Changes made to the result are not kept.
        /// </summary>
        public IList<IJntLoad> LoadsOP
        {
            get
            {
                if (loadsOP == null)
                    loadsOP = new List<JntLoad>();
                return loadsOP.Cast<IJntLoad>().ToList();
            }
        }

        /// <summary>
        /// Unlike LoadsLC, this returns the live backing list, so callers who modify it change the
        /// joint's data. The cast succeeds because List&lt;IJntForce&gt; implements
        /// IList&lt;IJntForce&gt;.
        /// </summary>
        IList<IJntForce> IEngrJoint.JntForcesLC
        {
            get
            {
                if (jntForcesLC == null)
                    jntForcesLC = new List<IJntForce>();
                return (IList<IJntForce>)jntForcesLC;
            }
        }

        /// <summary>
        /// Returns the live backing list, as JntForcesLC does.
        /// </summary>
        IList<IJntForces> IEngrJoint.JntForcesOP
        {
            get
            {
                if (jntForcesOP == null)
                    jntForcesOP = new List<IJntForces>();
                return (IList<IJntForces>)jntForcesOP;
            }
        }

        IList<IJntForces> IEngrJoint.JntDeflnsOP
        {
            get
            {
                if (jntDeflnsOP == null) 
                    jntDeflnsOP = new List<IJntDeflections>();
                return new List<IJntForces>();
            }
        }

        /// <summary>
        /// These are read-only views of base-class fields. The only writers shown in this class are
        /// the explicit IAlmedexEngrJoint setters further down.
        /// </summary>
        public bool IsFixedX => isFixedX;

        public bool IsFixedY => isFixedY;

        public bool IsFixedZ => isFixedZ;

        public IEngrJoint LeadAnalogJoint => jpAnalogLeadJt;

        public IEngrJoint MasterJoint => jpMaster;

        /// <summary>
        /// The backing field is NonSerialized, so this value returns to false after the joint is
        /// deserialized.
        /// </summary>
        public override bool IsGeneralExtendedChordBearingJoint
        {
            get { return isGeneralExtendedChordBearingJoint; }
            set { isGeneralExtendedChordBearingJoint = value; }
        }

        [NonSerialized]
        private bool isGeneralExtendedChordBearingJoint;

        /// <summary>
        /// Not cached. Joint2.FindJointLockStatus computes the status again on each read.
        /// </summary>
        public override JointLockStatus JointLockStatus
        {
            get
            {
                return Joint2.FindJointLockStatus(this);
            }
        }

        /// <summary>
        /// Only the first bearing entry is consulted. First() throws InvalidOperationException when
        /// brgInfo is empty, so callers need at least one bearing.
        /// </summary>
        public override bool IsGravityBearing
        {
            get
            {
                return brgInfo.First().Bearing.IsReleasedBearing;
            }
        }

        /// <summary>
        /// Each element is cast to IAlmedexJntForces when ToList runs. An element that does not
        /// implement that interface throws InvalidCastException. The result is a copy.
        /// </summary>
        public IList<IAlmedexJntForces> JntForcesOP
        {
            get
            {
                if (jntForcesOP == null)
                    jntForcesOP = new List<IJntForces>();
                return jntForcesOP.Cast<IAlmedexJntForces>().ToList();
            }
        }

        /// <summary>
        /// Converts the deflection entries in the same way, so each one must also implement
        /// IAlmedexJntForces, or the cast throws.
        /// </summary>
        public IList<IAlmedexJntForces> JntDeflnsOP
        {
            get
            {
                if (jntDeflnsOP == null) 
                    jntDeflnsOP = new List<IJntDeflections>();
                return jntDeflnsOP.Cast<IAlmedexJntForces>().ToList();
            }
        }

        public IAlmedexEngrJoint jntMaster => jpMaster;

        public IAlmedexEngrJoint jntAnalogLead => jpAnalogLeadJt;

        /// <summary>
        /// These explicit implementations forward to the inherited fields, so IAlmedexEngrJoint
        /// callers read the base-class data directly.
        /// </summary>
        IJointType IAlmedexEngrJoint.iType => base.iType;

        float IAlmedexEngrJoint.fCos => fCos;

        float IAlmedexEngrJoint.fSin => fSin;

        Geometry.Point2D IAlmedexEngrJoint.fpt => fpt;

        List<IBearingInfo> IAlmedexEngrJoint.brgInfo => brgInfo;

        MemberCollection IAlmedexEngrJoint.mpArray => mpArray;

        LormeNix.Analogs.JointConstraint IAlmedexEngrJoint.ConstraintX => ConstraintX;

        LormeNix.Analogs.JointConstraint IAlmedexEngrJoint.ConstraintY => ConstraintY;

        LormeNix.Analogs.JointConstraint IAlmedexEngrJoint.ConstraintZ => ConstraintZ;

        /// <summary>
        /// These are the only writable members on IAlmedexEngrJoint here. They set the base-class
        /// fixity fields.
        /// </summary>
        bool IAlmedexEngrJoint.isFixedX { get => isFixedX; set => isFixedX = value; }
        bool IAlmedexEngrJoint.isFixedY { get => isFixedY; set => isFixedY = value; }
        bool IAlmedexEngrJoint.isFixedZ { get => isFixedZ; set => isFixedZ = value; }

        /// <summary>
        /// Shares its backing field with jntDeflnsOP, so both properties return the same list
        /// instance.
        /// </summary>
        public IList<IJntDeflections> JntDeflectionsOP
        {
            get
            {
                if (_jntDeflectionsOP == null)
                    _jntDeflectionsOP = new List<IJntDeflections>();
                return _jntDeflectionsOP;
            }
        }

        public IList<IJntDeflection> JntDeflectionsLC
        {
            get
            {
                if (jntDeflectionsLC == null) 
                    jntDeflectionsLC = new List<IJntDeflection>();
                return jntDeflectionsLC;
            }
        }

        public Joint2 originalJoint2
        {
            get { return _originalJoint2; }
            set { _originalJoint2 = value; }
        }

        /// <summary>
        /// For this and the other lowercase list properties, the getter creates an empty list on
        /// demand and the setter accepts null. After a null is set, the next read creates a fresh
        /// empty list, so "never produced" can only be detected through the backing field.
        /// </summary>
        public List<JntLoad> loadsLC
        {
            get
            {
                if (_loadsLC == null)
                    _loadsLC = new List<JntLoad>();
                return _loadsLC;
            }
            set
            {
                _loadsLC = value;
            }
        }

        public List<JntLoad> loadsOP
        {
            get
            {
                if (_loadsOP == null)
                    _loadsOP = new List<JntLoad>();
                return _loadsOP;
            }
            set
            {
                _loadsOP = value;
            }
        }

        public List<IJntForce> jntForcesLC
        {
            get
            {
                if (_jntForcesLC == null)
                    _jntForcesLC = new List<IJntForce>();
                return _jntForcesLC;
            }
            set
            {
                _jntForcesLC = value;
            }
        }

        /// <summary>
        /// Backed by _ijntForcesOP, the field that the old-version conversion and undo snapshots
        /// fill.
        /// </summary>
        public List<IJntForces> jntForcesOP
        {
            get
            {
                if (_ijntForcesOP == null)
                    _ijntForcesOP = new List<IJntForces>();
                return _ijntForcesOP;
            }
            set
            {
                _ijntForcesOP = value;
            }
        }

        public List<IJntDeflection> jntDeflectionsLC
        {
            get
            {
                if (_jntDeflectionsLC == null) 
                    _jntDeflectionsLC = new List<IJntDeflection>();
                return _jntDeflectionsLC;
            }
            set
            {
                _jntDeflectionsLC = value;
            }
        }

        public List<IJntDeflections> jntDeflnsOP
        {
            get
            {
                if (_jntDeflectionsOP == null) 
                    _jntDeflectionsOP = new List<IJntDeflections>();
                return _jntDeflectionsOP;
            }
            set
            {
                _jntDeflectionsOP = value;
            }
        }

        /// <summary>
        /// A plain reference with no copying. Copy and undo share the same EngrJoint instance
        /// rather than duplicating it.
        /// </summary>
        public EngrJoint jpMaster
        {
            get
            {
                return _jpMaster;
            }
            set
            {
                _jpMaster = value;
            }
        }

        public EngrJoint jpAnalogLeadJt
        {
            get
            {
                return _jpAnalogLeadJoint;
            }
            set
            {
                _jpAnalogLeadJoint = value;
            }
        }

        public bool bAllowSheathedCompressionValue
        {
            get { return _allowSheathedCompressionValue; }
            set { _allowSheathedCompressionValue = value; }
        }

        // turn on or off the allow sheathing check.  checks out member joints to the attached bottom chords,
        // and then out the other end of the bottom chord.
        // if the other ends of the bottom chords are not straight and level, check the sheathing status
        // or any braced bottom chord joints..
        public bool bUseSheathedCompressionValue
        {
            get { return _useSheathedCompressionValue; }
            set { _useSheathedCompressionValue = value; }
        }

        public bool LoadCaseNibFailed
        {
            get
            {
                return _loadCaseNibFailed;
            }
            set
            {
                _loadCaseNibFailed = value;
            }
        }

        public bool CumulativeNibFailed
        {
            get
            {
                return _cumulativeNibFailed;
            }
            set
            {
                _cumulativeNibFailed = value;
            }
        }

        public bool IsMirrorPlateMatched
        {
            get { return _mirrorPlateMatched; }
            set { _mirrorPlateMatched = value; }
        }

        /// <summary>
        /// Reading this creates a default JointBracing when none exists. Copy relies on that to get
        /// a target instance for JointBracing.Copy.
        /// </summary>
        public JointBracing BracingPermanent
        {
            get
            {
                if (_bracingPermanent == null)
                    _bracingPermanent = new JointBracing();
                return _bracingPermanent;
            }
            set
            {
                _bracingPermanent = value;
            }
        }

        public JointBracing BracingTemporary
        {
            get
            {
                if (_bracingTemporary == null)
                    _bracingTemporary = new JointBracing();
                return _bracingTemporary;
            }
            set
            {
                _bracingTemporary = value;
            }
        }

        /// <summary>
        /// No lazy creation here, so this can be null, for example after cloning a joint whose
        /// total was null.
        /// </summary>
        public JntLoad TotalLoadsLC
        {
            get
            {
                return _totalLoadsLC;
            }
            set
            {
                _totalLoadsLC = value;
            }
        }

        /// <summary>
        /// Created lazily like the other lists. Null entries from older files are replaced with
        /// zero loads by InflateJointLoadList.
        /// </summary>
        public List<JntLoad> TotalLoadsOP
        {
            get
            {
                if (_totalLoadsOP == null)
                    _totalLoadsOP = new List<JntLoad>();
                return _totalLoadsOP;
            }
            set
            {
                _totalLoadsOP = value;
            }
        }

        public List<HingeFieldDetail> HingeAndFieldDetails
        {
            get
            {
                if (_hingeNField == null)
                    _hingeNField = new List<HingeFieldDetail>();
                return _hingeNField;
            }
            set
            {
                _hingeNField = value;
            }
        }

        /// <summary>
        /// The label is rebuilt from iID and the current program settings on each read, so a change
        /// to the labeling option shows up without touching the joint.
        /// </summary>
        public override string Label
        {
            get
            {
                // The explicit cast throws InvalidCastException if the returned setting object is
                // not an EngineeringOutputCollectionSettings.
                EngineeringOutputCollectionSettings eoSettings = (EngineeringOutputCollectionSettings)ProgramSettings.GetProgramSetting(typeof(EngineeringOutputCollectionSettings));
                return JointLabelConversionUtils.GetJointLabel(iID, eoSettings.MemberJointLabelingSettings.JointLabelOption);
            }
            set
            {
                // Eng output's joint labels are regenerated each time they are requested.
            }
        }

        /// <summary>
        /// Resets the joint to a blank state after base.Initialize. Output fields are set to null
        /// ("not produced") rather than to empty lists. Copy calls this before base.Copy, so the
        /// reset never overwrites copied base data.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            iType = new JointType();
            ConstraintX = new JointConstraint();
            ConstraintY = new JointConstraint();
            ConstraintZ = new JointConstraint();
            // Going through the setter stores null, so HingeAndFieldDetails will create a new
            // empty list the next time it is read.
            HingeAndFieldDetails = null;
            originalJoint2 = null;
            _loadsLC = null;
            _loadsOP = null;
            _jntForcesLC = null;
            _jntDeflectionsLC = null;
            _ijntForcesOP = null;
            _jntDeflectionsOP = null;
            jpMaster = null;
            jpAnalogLeadJt = this;
            bAllowSheathedCompressionValue = false;
            bUseSheathedCompressionValue = false;
            IsMirrorPlateMatched = false;
            _bracingPermanent = null;
            _bracingTemporary = null;
            LoadCaseNibFailed = false;
            CumulativeNibFailed = false;
            // A zero load is created here so that Copy can call TotalLoadsLC.Copy on an existing
            // instance.
            TotalLoadsLC = new JntLoad(0, 0, 0);
            _totalLoadsOP = null;
        }

        /// <summary>
        /// Copying nothing or copying onto itself is a no-op. Otherwise the joint is reset, the
        /// base data is copied, and the engineering fields are copied only when the source is also
        /// an EngrJoint. List contents are copied into this joint's own lists, but the elements are
        /// shared with the source. A null source list leaves this joint's list null.
        /// </summary>
        public override void Copy(AlmedexJoint2 from)
        {
            if (from == null || this == from) 
                return;

            // Initialize must run first: it also resets base state through base.Initialize, so
            // calling it after base.Copy would erase the copied geometry.
            Initialize();
            base.Copy(from);
            EngrJoint tmp = from as EngrJoint;
            if (tmp != null)
            {
                _serializationVersion = tmp._serializationVersion;
                originalJoint2 = tmp.originalJoint2;

                // References are copied as they are. If the source led itself (tmp.jpAnalogLeadJt
                // == tmp), the copy's lead is the source joint, not the copy.
                jpMaster = tmp.jpMaster;
                jpAnalogLeadJt = tmp.jpAnalogLeadJt;

                bAllowSheathedCompressionValue = tmp.bAllowSheathedCompressionValue;
                bUseSheathedCompressionValue = tmp.bUseSheathedCompressionValue;
                IsMirrorPlateMatched = tmp.IsMirrorPlateMatched;

                LoadCaseNibFailed = tmp.LoadCaseNibFailed;
                CumulativeNibFailed = tmp.CumulativeNibFailed;

                // Reading through the getter creates this joint's list if needed. Clear then
                // removes anything already there before the source entries are appended.
                if (tmp._loadsLC != null)
                {
                    loadsLC.Clear();
                    loadsLC.AddRange(tmp.loadsLC);
                }
                else
                    _loadsLC = null;

                if (tmp._loadsOP != null)
                {
                    loadsOP.Clear();
                    loadsOP.AddRange(tmp.loadsOP);
                }
                else
                    _loadsOP = null;

                if (tmp._jntForcesLC != null)
                {
                    jntForcesLC.Clear();
                    jntForcesLC.AddRange(tmp.jntForcesLC);
                }
                else
                    _jntForcesLC = null;

                if (tmp._jntDeflectionsLC != null)
                {
                    jntDeflectionsLC.Clear();
                    jntDeflectionsLC.AddRange(tmp.jntDeflectionsLC);
                }
                else
                    _jntDeflectionsLC = null;

                if (tmp._ijntForcesOP != null)
                {
                    jntForcesOP.Clear();
                    jntForcesOP.AddRange(tmp.jntForcesOP);
                }
                else
                    _ijntForcesOP = null;

                if (tmp._jntDeflectionsOP != null)
                {
                    jntDeflnsOP.Clear();
                    // Reads the source's backing field directly. The null check above has already
                    // confirmed it is non-null.
                    jntDeflnsOP.AddRange(tmp._jntDeflectionsOP);
                }
                else
                    _jntDeflectionsOP = null;

                TotalLoadsLC.Copy(tmp.TotalLoadsLC);

                if (tmp._totalLoadsOP != null)
                {
                    TotalLoadsOP.Clear();
                    TotalLoadsOP.AddRange(tmp.TotalLoadsOP);
                }
                else
                    _totalLoadsOP = null;

                if (tmp._hingeNField != null)
                {
                    HingeAndFieldDetails.Clear();
                    HingeAndFieldDetails.AddRange(tmp.HingeAndFieldDetails);
                }
                else
                    _hingeNField = null;

                // Bracing is copied into this joint's own JointBracing rather than sharing the
                // source's instance.
                if (tmp._bracingPermanent != null)
                    BracingPermanent.Copy(tmp.BracingPermanent);
                else
                    _bracingPermanent = null;
                if (tmp._bracingTemporary != null)
                    BracingTemporary.Copy(tmp.BracingTemporary);
                else
                    _bracingTemporary = null;

                // joint type
                JointType thisJType = this.iType as JointType;
                // The joint type is copied only when both sides hold a concrete JointType.
                // Initialize has already given this joint a fresh one.
                JointType fromJType = from.iType as JointType;
                if (thisJType != null && fromJType != null)
                {
                    thisJType.Copy(fromJType);
                }
            }
        }

        /// <summary>
        /// Starts from base.Clone and then replaces each output field with its own copy. Each
        /// backing field is null-checked first, so the getters never allocate on the source, and a
        /// list that was never produced stays null in the clone.
        /// </summary>
        public override object Clone()
        {
            EngrJoint retVal = (EngrJoint)base.Clone();

            // Most objects in a joint are AlmedexObject2's containing a "Copy" method that can properly create a deep copy.
            // However, all of the output data structures have been structured as POD types and have no copy routine,
            // so are cloned using the ShallowClone function. They True that they have also been structured such that
            // their memberwise clone is sufficiently deep to properly  implement cloning as we need it.
            retVal.loadsLC = _loadsLC == null ? null : CloneHelper.ShallowClone(loadsLC);
            retVal.loadsOP = _loadsOP == null ? null : CloneHelper.ShallowClone(loadsOP);
            retVal.jntForcesLC = _jntForcesLC == null ? null : CloneHelper.ShallowClone(jntForcesLC);
            retVal.jntDeflectionsLC = _jntDeflectionsLC == null ? null : CloneHelper.ShallowClone(jntDeflectionsLC);
            retVal.jntForcesOP = _ijntForcesOP == null ? null : CloneHelper.ShallowClone(jntForcesOP);
            retVal.jntDeflnsOP = _jntDeflectionsOP == null ? null : CloneHelper.ShallowClone(jntDeflnsOP);

            // TotalLoadsLC and the bracing objects use their own Clone methods instead of
            // ShallowClone.
            retVal.TotalLoadsLC = _totalLoadsLC == null ? null : (JntLoad)TotalLoadsLC.Clone();
            retVal.TotalLoadsOP = _totalLoadsOP == null ? null : CloneHelper.ShallowClone(TotalLoadsOP);
            retVal.BracingPermanent = _bracingPermanent == null ? null : (JointBracing)BracingPermanent.Clone();
            retVal.BracingTemporary = _bracingTemporary == null ? null : (JointBracing)BracingTemporary.Clone();
            retVal.HingeAndFieldDetails = _hingeNField == null ? null : CloneHelper.ShallowClone(HingeAndFieldDetails);
            // Carries the version over so the clone is not treated as older data.
            retVal._serializationVersion = _serializationVersion;

            return retVal;
        }


        /// <summary>
        /// Builds a new Joint2 from this joint's id, fixity, orientation, position, bearings,
        /// members, member ends, type and constraints. The list contents are copied, but their
        /// elements are shared. The type and constraints are cloned. The result is also stored as
        /// originalJoint2, so each call replaces the previous one.
        /// </summary>
        public Joint2 GenerateAnalogJoint()
        {
            Joint2 retVal = new Joint2();
            retVal.iID  = iID;
            retVal.isFixedX = isFixedX;
            retVal.isFixedY = isFixedY;
            retVal.isFixedZ = isFixedZ;
            retVal.fSin = fSin;
            retVal.fCos = fCos;
            retVal.fpt = fpt;
            retVal.fptSpliceCenter = fptSpliceCenter;
            retVal.brgInfo.Clear();
            retVal.brgInfo.AddRange(brgInfo);
            retVal.mpArray.Clear();
            retVal.mpArray.AddRange(mpArray);
            retVal.iMend.Clear();
            retVal.iMend.AddRange(iMend);
            // iType must be non-null and implement ICloneable. Otherwise the call to Clone or the
            // cast throws.
            retVal.iType = (IJointType)((ICloneable)iType).Clone();
            retVal.ConstraintX = ConstraintX == null ? null : (JointConstraint)ConstraintX.Clone();
            retVal.ConstraintY = ConstraintY == null ? null : (JointConstraint)ConstraintY.Clone();
            retVal.ConstraintZ = ConstraintZ == null ? null : (JointConstraint)ConstraintZ.Clone();
            originalJoint2 = retVal;
            return retVal;
        }

        /// <summary>
        /// Returns true exactly when there is at least one bearing entry, whatever that entry
        /// contains.
        /// </summary>
        public bool IsBearingValid()
        {
            if ( this.brgInfo.Count > 0 )
                return true;
            return false;
        }

        public EngrJoint()
        {
        }

        internal EngrJoint(int id)     // only called from EngrJointCollection to generate missing joints.
        {
            iID = id;
        }

        /// <summary>
        /// SetFields fills the fields from the stream. When the stored version is older than
        /// currentSerializationVersion (for example 0 against 1), the raw info is kept so that
        /// OnDeserialization can convert the old force and deflection entries after the whole graph
        /// exists.
        /// </summary>
        public EngrJoint(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
            if (_serializationVersion < currentSerializationVersion)
                fixup_only_info = info;
        }

        // Deserializes older file's empty loadlist entries into flat joint loads
        static void InflateJointLoadList(IList<JntLoad> loads)
        {
            // Replaces null entries in place with initialized zero loads, keeping the count and
            // positions. For example, [A, null, B] becomes [A, zero, B].
            for (int i = 0; i < loads.Count; i++)
            {
                if (loads[i] == null)
                {
                    JntLoad j = new JntLoad(0, 0, 0);
                    j.Initialize();
                    loads[i] = j;
                }
            }
        }

        /// <summary>
        /// Only the OP lists are inflated. The LC load list is NonSerialized and never comes from a
        /// file.
        /// </summary>
        private void InflateLists()
        {
            if (_loadsOP != null)
                InflateJointLoadList(_loadsOP);
            if (_totalLoadsOP != null)
                InflateJointLoadList(_totalLoadsOP);
        }

        /// <summary>
        /// Outside a clone context, the OP output lists are written as null and restored
        /// afterwards. When the context carries IAdditionalCloneContext, they are written normally
        /// so that serialization-based clones keep them.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // avoid unnecessary serialization / deserialization of nulls by setting nullable objects to null when serializing
            // these methods provide a performance increase by avoiding extra writes and reads while manipulating the raw
            // system stream to serialize extra nulls.
            List<JntLoad> loadsOP = _loadsOP;
            List<JntLoad> totalLoadsOP = _totalLoadsOP;
            List<IJntDeflections> jntDeflnsOP = _jntDeflectionsOP;
            List<IJntForces> jntForcesOP = _ijntForcesOP;

            bool isClone = false;
            if (context.Context != null && context.Context is IAdditionalCloneContext)
                isClone = true;

            if (!isClone)
            {
                _loadsOP = null;
                _totalLoadsOP = null;
                _jntDeflectionsOP = null;
                _ijntForcesOP = null;
            }
            // An empty hinge list is written as null and is not restored. The getter recreates an
            // empty list when it is next read.
            if (_hingeNField != null && _hingeNField.Count == 0)
                _hingeNField = null;

            // Every save stamps the current version, so a reload does not go through the
            // old-format conversion.
            _serializationVersion = jntForcesUpdateVersion;

            Joint2 originalJ2 = _originalJoint2;
            // When Setup has assigned an index, the reference is nulled so that only the index is
            // written. It is put back after the write.
            if (originalJoint2SerializationLocation.HasValue)
                _originalJoint2 = null;
            MemberCollection originalMemberArray = mpArray;
            if (mpArraySerializationLocation != null)
                mpArray = null;
            List<IBearingInfo> originalBrg = brgInfo;
            if (brgInfoSerializationLocation != null)
                brgInfo = null;

            // Perform the serialization (saves all of the fields marked serializable, skips all fields marked as nonserialized)
            SerializationHelper.GetFieldData(this, info, context); 

            if (!isClone)
            {
                _jntDeflectionsOP = jntDeflnsOP;
                _loadsOP = loadsOP;
                _totalLoadsOP = totalLoadsOP;
                _ijntForcesOP = jntForcesOP;
            }

            // Put the original data back, as saving is not supposed to be destructive (in this case anyway)
            _originalJoint2 = originalJ2;
            mpArray = originalMemberArray;
            brgInfo = originalBrg;

            // The indexes are cleared once written, so each save needs a new call to
            // SetupCrossStreamSerializationCollection first.
            originalJoint2SerializationLocation = null;
            mpArraySerializationLocation = null;
            brgInfoSerializationLocation = null;
        }

        /// <summary>
        /// Registers originalJoint2, each member and each bearing in the shared collection and
        /// records the returned indexes. A null entry records a null index. Locations that are
        /// already set are skipped, so repeated calls do not add the same objects twice. For
        /// example, members [m0, null, m2] give locations [i0, null, i2].
        /// </summary>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            if (_originalJoint2 != null && !originalJoint2SerializationLocation.HasValue)
                originalJoint2SerializationLocation = data.Add(_originalJoint2);
            if (mpArray != null && mpArraySerializationLocation == null)
            {
                mpArraySerializationLocation = new int?[mpArray.Count];
                for (int i = 0; i < mpArray.Count; i++)
                {
                    if (mpArray[i] != null)
                        mpArraySerializationLocation[i] = data.Add(mpArray[i]);
                    else
                        mpArraySerializationLocation[i] = null;
                }
            }
            if (brgInfo != null && brgInfoSerializationLocation == null)
            {
                brgInfoSerializationLocation = new int?[brgInfo.Count];
                for (int i = 0; i < brgInfo.Count; i++)
                {
                    if (brgInfo[i] != null)
                        brgInfoSerializationLocation[i] = data.Add(brgInfo[i]);
                    else
                        brgInfoSerializationLocation[i] = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the references from the stored indexes and clears each index array. Null
        /// indexes are skipped, so locations [i0, null, i2] produce a two-member collection rather
        /// than three slots.
        /// </summary>
        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            if (originalJoint2SerializationLocation.HasValue)
            {
                _originalJoint2 = (Joint2)data.GetAt(originalJoint2SerializationLocation.Value);
                originalJoint2SerializationLocation = null;
            }
            if (mpArraySerializationLocation != null)
            {
                mpArray = new MemberCollection();
                for (int i = 0; i < mpArraySerializationLocation.Length; i++)
                {
                    if (mpArraySerializationLocation[i].HasValue)
                        mpArray.Add((Member)data.GetAt(mpArraySerializationLocation[i].Value));
                }
                mpArraySerializationLocation = null;
            }
            if (brgInfoSerializationLocation != null)
            {
                brgInfo = new List<IBearingInfo>();
                for (int i = 0; i < brgInfoSerializationLocation.Length; i++)
                {
                    if (brgInfoSerializationLocation[i].HasValue)
                        brgInfo.Add((IBearingInfo)data.GetAt(brgInfoSerializationLocation[i].Value));
                }
                brgInfoSerializationLocation = null;
            }
        }

        // The engineering joint is only versioned when changes to the joints stored data are made that impact interaction
        // between live components (eg, backwards compatible).
        static readonly short currentSerializationVersion = 1;
        /// <summary>
        /// Both constants are 1, so files saved with version 0 go through the force and deflection
        /// conversion in OnDeserialization.
        /// </summary>
        static readonly short jntForcesUpdateVersion = 1;	// load case force and deflection lists

        /// <summary>
        /// Held only between the deserializing constructor and OnDeserialization, then released.
        /// </summary>
        [NonSerialized]
        SerializationInfo fixup_only_info;
        /// <summary>
        /// These index fields are serialized, which is how cross-stream references reach the stream
        /// and come back for RepopulateCrossStreamReferences.
        /// </summary>
        int? originalJoint2SerializationLocation;
        int?[] mpArraySerializationLocation;
        int?[] brgInfoSerializationLocation;
        short _serializationVersion;

        // This handler provides a location to deal with deep copies or serialized data that needs to be fixed up before the main
        // serialization routines execute.
        public void OnDeserialization(Object sender)
        {
            // For older versions, reads the old entries "_jntForcesOP" and "_jntDeflnsOP" as
            // List<JntForces>. Each JntForces becomes one EngJntForces, made of reactions X, Y and
            // Z, and one JntDeflections, made of deflections X and Y and the rotation. Both
            // current lists are replaced and end up empty when an entry is missing.
            if (_serializationVersion < currentSerializationVersion)
            {
                // Without stored info, the conversion is skipped but the version is still stamped,
                // so it is never attempted again.
                if (fixup_only_info != null)
                {
                    List<JntForces> engJntForces = null;
                    if (SerializationHelper.ContainsName(fixup_only_info, "_jntForcesOP"))
                        engJntForces = (List<JntForces>)fixup_only_info.GetValue("_jntForcesOP", typeof(List<JntForces>));
                    List<JntForces> engJntDefls = null;
                    if (SerializationHelper.ContainsName(fixup_only_info, "_jntDeflnsOP"))
                        engJntDefls = (List<JntForces>)fixup_only_info.GetValue("_jntDeflnsOP", typeof(List<JntForces>));
                    _ijntForcesOP = new List<IJntForces>();
                    if (engJntForces != null)
                    {
                        foreach (JntForces force in engJntForces)
                        {
                            EngJntForces eng = new EngJntForces();
                            foreach (JntForce f in force.forces)
                                eng.Forces.Add(new EngJntForce(f.ReactionX, f.ReactionY, f.ReactionZ));
                            _ijntForcesOP.Add(eng);
                        }
                    }
                    _jntDeflectionsOP = new List<IJntDeflections>();
                    if (engJntDefls != null)
                    {
                        foreach (JntForces force in engJntDefls)
                        {
                            JntDeflections eng = new JntDeflections();
                            foreach (JntForce f in force.forces)
                                eng.Deflections.Add(new JntDeflection(f.fdeflnX, f.fdeflnY, f.fRotn));
                            _jntDeflectionsOP.Add(eng); 
                        }
                    }
                }

                fixup_only_info = null;
                _serializationVersion = jntForcesUpdateVersion;
            }
            // Runs for every version, so null load entries are repaired even in current-format
            // files.
            InflateLists();
        }

        /// <summary>
        /// Appends after the base class's entries. The setter must dequeue in exactly this order
        /// and count after base has taken its own entries, or every later field receives the wrong
        /// object or fails its cast.
        /// </summary>
        protected override Queue UndoReferenceTypeData
        {
            get
            {
                Queue retVal = base.UndoReferenceTypeData;
                // enqueue reference type data
                retVal.Enqueue(_originalJoint2);
                retVal.Enqueue(_loadsOP);
                retVal.Enqueue(_ijntForcesOP);
                retVal.Enqueue(_jntDeflectionsOP);
                retVal.Enqueue(_jpMaster);
                retVal.Enqueue(_jpAnalogLeadJoint);
                retVal.Enqueue(_hingeNField);
                retVal.Enqueue(_bracingPermanent);
                retVal.Enqueue(_bracingTemporary);

                retVal.Enqueue(_totalLoadsLC);
                retVal.Enqueue(_totalLoadsOP);
                return retVal;
            }
            set
            {
                base.UndoReferenceTypeData = value;
                // dequeue reference type data
                _originalJoint2 = (Joint2)value.Dequeue();
                _loadsOP = (List<JntLoad>)value.Dequeue();
                _ijntForcesOP = (List<IJntForces>)value.Dequeue();
                _jntDeflectionsOP = (List<IJntDeflections>)value.Dequeue();
                _jpMaster = (EngrJoint)value.Dequeue();
                _jpAnalogLeadJoint = (EngrJoint)value.Dequeue();
                _hingeNField = (List<HingeFieldDetail>)value.Dequeue();
                _bracingPermanent = (JointBracing)value.Dequeue();
                _bracingTemporary = (JointBracing)value.Dequeue();
                _totalLoadsLC = (JntLoad) value.Dequeue();
                _totalLoadsOP = (List<JntLoad>)value.Dequeue();

                // The LC load and force lists are not part of the snapshot. They are cleared on
                // restore instead of being left pointing at data from a different state.
                _loadsLC = null;
                _jntForcesLC = null;
            }
        }

        /// <summary>
        /// Packs the five flags into one bool array. The set side reads them back by index in the
        /// same order.
        /// </summary>
        protected override Queue UndoValueTypeData
        {
            get
            {
                Queue retVal = base.UndoValueTypeData;
                // enqueue value type data
                retVal.Enqueue(new bool[] { _allowSheathedCompressionValue, 
                                            _useSheathedCompressionValue, _loadCaseNibFailed, _cumulativeNibFailed,
                                            _mirrorPlateMatched });
                return retVal;
            }
            set
            {
                base.UndoValueTypeData = value;
                // dequeue value type data
                bool[] blArray = (bool[])value.Dequeue();
                _allowSheathedCompressionValue = blArray[0];
                _useSheathedCompressionValue = blArray[1];
                _loadCaseNibFailed = blArray[2];
                _cumulativeNibFailed = blArray[3];
                _mirrorPlateMatched = blArray[4];
            }
        }

        /// <summary>
        /// Forwards to the base implementation, so undo and redo pass through the overridden queue
        /// properties above.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return base.GetData();
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            base.SetData(memento);
        }
    }
}
