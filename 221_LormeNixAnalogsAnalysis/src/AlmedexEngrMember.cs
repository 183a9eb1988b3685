/*
 * Holds the analysis state of one member running between a start joint and an end joint. That
 * state covers geometry and material, boundary conditions, per-section moment and force lists,
 * actions and loads grouped under OP, LC and PL suffixes, failure flags and a scab. Initialize
 * empties every collection, sets placeholder scalars, and is the baseline from which the
 * constructor, Copy and the deserialization hook all start. Copy and Clone give each member its
 * own lists while list elements stay shared, and joints are assigned as-is rather than duplicated.
 * Undo snapshots split state into a reference-type queue and a value-type queue; GetData joins
 * them into one memento array and SetData splits it again, so the enqueue and dequeue orders must
 * stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Persistence.Utilities;
using LormeNix.Analogs.Analysis;
using LormeNix.Foundation.Serialization;
using LormeNix.Foundation.Units;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
    /// <summary>
    /// Binary serialization writes every field except those marked NonSerialized. The type
    /// parameters let a derived member fix its own joint, action, load, failure-flag and scab
    /// types, while the explicit interface members below expose them through base types.
    /// </summary>
    [Serializable]
    public abstract class AlmedexEngrMember<TEngrJoint,TEngrAction,TMbrLoads,TMbrFailFlags, TScab>:  IAlmedexEngrMember, IEngrMember, ICloneable
                                                                                                where TEngrJoint : IAlmedexEngrJoint
                                                                                                where TEngrAction: AlmedexEngrAction
                                                                                                where TMbrLoads : AlmedexMbrLoads
                                                                                                where TMbrFailFlags :IMbrFailFlags
                                                                                                where TScab: AlmedexScab
    {
        #region IEngrMemberMembers

        /// <summary>
        /// The cast is checked at run time because TEngrJoint is constrained only to
        /// IAlmedexEngrJoint, so a joint type that does not also implement IEngrJoint fails here
        /// with InvalidCastException; a null joint casts to null.
        /// </summary>
        IEngrJoint IEngrMember.StartJoint
        {
            get { return (IEngrJoint)jpStart; }
        }

        IEngrJoint IEngrMember.EndJoint
        {
            get { return (IEngrJoint)jpEnd; }
        }

        /// <summary>
        /// Returns the live BoundaryCond instance, and Initialize and Copy update that same
        /// instance in place, so a caller holding it sees those changes; only the undo restore
        /// swaps in a different object.
        /// </summary>
        IBoundaryInformation IEngrMember.StartBoundaryInformation
        {
            get { return bcStart; }
        }

        IBoundaryInformation IEngrMember.EndBoundaryInformation
        {
            get { return bcEnd; }
        }

        /// <summary>
        /// Deferred iterator: mpArray is read when enumeration begins, not when the property is
        /// fetched, so a collection replaced in between is the one that gets enumerated.
        /// </summary>
        public IEnumerable<ITrussMember> TrussMembers
        {
            get
            {
                foreach (var truMbr in mpArray)
                {
                    yield return truMbr;
                }
            }
        }

        #endregion

        #region IAlmedexEngrMemberMembers

        /// <summary>
        /// Typed joints need no cast here because TEngrJoint is constrained to IAlmedexEngrJoint.
        /// </summary>
        public IAlmedexEngrJoint StartJoint
        {
            get { return jpStart; }
        }

        public IAlmedexEngrJoint EndJoint
        {
            get { return jpEnd; }
        }

        MatlProp IAlmedexEngrMember.matlProp
        {
            get { return _matlProp; }
        }

        /// <summary>
        /// Both explicit property reads go to the raw fields, bypassing the geomProp fallback, so
        /// this one can return null while the public geomProp cannot.
        /// </summary>
        GeomProp IAlmedexEngrMember.geomProp
        {
            get { return _geomProp; }
        }

        /// <summary>
        /// Each call builds a new List of base-typed references, so adding to or removing from the
        /// result does not change the member, while the load objects themselves stay shared.
        /// </summary>
        IList<AlmedexMbrLoads> IAlmedexEngrMember.LoadsLC
        {
            get { return loadsLC == null ? null : loadsLC.Cast<AlmedexMbrLoads>().ToList(); }
        }

        IList<AlmedexMbrLoads> IAlmedexEngrMember.LoadsOP
        {
            get { return loadsOP == null ? null : loadsOP.Cast<AlmedexMbrLoads>().ToList(); }
        }

        /// <summary>
        /// The LC and PL action lists have no lazily creating property, and the undo restore sets
        /// them to null. After an undo, these four getters therefore return null; at other times
        /// each call returns a fresh base-typed copy.
        /// </summary>
        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionStartLC
        {
            get { return _actionStartLC == null ? null :  _actionStartLC.Cast<AlmedexEngrAction>().ToList(); }
        }

        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionEndLC
        {
            get { return _actionEndLC == null ? null : _actionEndLC.Cast<AlmedexEngrAction>().ToList(); }
        }

        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionStartOP
        {
            get { return _actionStartOP == null ? null : _actionStartOP.Cast<AlmedexEngrAction>().ToList(); }
        }

        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionEndOP
        {
            get { return _actionEndOP == null ? null : _actionEndOP.Cast<AlmedexEngrAction>().ToList(); }
        }

        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionStartPL
        {
            get { return _actionStartPL == null ? null : _actionStartPL.Cast<AlmedexEngrAction>().ToList(); }
        }

        IList<AlmedexEngrAction> IAlmedexEngrMember.ActionEndPL
        {
            get { return _actionEndPL == null ? null : _actionEndPL.Cast<AlmedexEngrAction>().ToList(); }
        }


        #endregion

        #region Member Variables

        private ElemType                _type;
        private int                     _ID;
        private float                   _nailsPerDist;
        private float                   _len;
        /// <summary>
        /// Angle, sine and cosine are stored independently and nothing in this class derives one
        /// from another, so whoever sets one must keep the others consistent.
        /// </summary>
        private float                   _ang;
        private float                   _sin;
        private float                   _cos;
        private ForceTag                _forceTag;
        private bool                    _isWet;
        /// <summary>
        /// Per-section result lists, kept non-null by Initialize and by their lazily creating
        /// properties; they travel in the value-type undo queue.
        /// </summary>
        private List<int>               _nSections;
        private List<float>             _midMoment;
        private List<float>             _startMoment;
        private List<float>             _endMoment;
        private List<float>             _midForce;
        private List<float>             _startForce;
        private List<float>             _endForce;
        private List<float>             _shearForce;
        private List<Locations>         _zeroMomLoc;
        /// <summary>
        /// OP actions and loads are serialized and captured in the undo memento, unlike the
        /// NonSerialized LC, PL and max-moment lists below.
        /// </summary>
        private List<TEngrAction>       _actionStartOP;
        private List<TEngrAction>       _actionEndOP;
        private List<TMbrLoads>         _loadsOP;
        /// <summary>
        /// After binary deserialization these hold the empty lists OnDeserializing created. After
        /// an undo restore they are null until a property recreates them, which loadsLC and
        /// maxMoments do and the LC and PL action properties do not.
        /// </summary>
        [NonSerialized]
        private List<TEngrAction>       _actionStartLC;
        [NonSerialized]
        private List<TEngrAction>       _actionEndLC;
        [NonSerialized]
        private List<TEngrAction>       _actionStartPL;
        [NonSerialized]
        private List<TEngrAction>       _actionEndPL;
        [NonSerialized]
        private List<TMbrLoads>         _loadsLC;
        [NonSerialized]
        private List<MaxMomentCollection> _maxMoments;
        /// <summary>
        /// Copy, Clone and the undo snapshot assign joints as-is and never clone them.
        /// </summary>
        private TEngrJoint              _jpStart;
        private TEngrJoint              _jpEnd;
        private BoundaryCond            _bcStart;
        private BoundaryCond            _bcEnd;
        /// <summary>
        /// Child truss members; nMbrs and TrussMembers both read this collection.
        /// </summary>
        private MemberCollection        _mpArray;
        /// <summary>
        /// Initialize replaces this with a two-entry array of defaults.
        /// </summary>
        private TMbrFailFlags[]         _mbrFailFlags;
        private List<CSI>               _csi;
        /// <summary>
        /// May be null; the geomProp property then substitutes GeomProp.DefaultInstance, and the
        /// undo snapshot stores the raw field so null survives a round trip.
        /// </summary>
        private GeomProp                _geomProp;
        private MatlProp                _matlProp;
        private TScab                   _scab;
        #endregion

        #region Constructors
        /// <summary>
        /// Because Initialize is virtual, a derived override runs from here before the derived
        /// class's constructor body has run.
        /// </summary>
        public AlmedexEngrMember()
        {
            Initialize();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the member to a baseline: type ET_TRUSS_LINK, id 99, zero angle terms,
        /// zero-force tag, not wet, every list emptied and two fresh failure-flag slots. Existing
        /// list and boundary-condition instances are cleared or reinitialized in place rather than
        /// replaced, so references handed out earlier stay valid and see the empty state.
        /// </summary>
        public virtual void Initialize()
        {
            iType = ElemType.ET_TRUSS_LINK;
            iId = 99;
            // For lazily creating properties the getter already supplies a list. The LC and PL
            // action properties have no such fallback, so their create branch is what makes them
            // non-null here, which Copy relies on when it clears them without a guard.
            if (nSections == null)
            {
                nSections = new List<int>();
            }
            else
            {
                nSections.Clear();
            }
            if (fMidMoment == null)
            {
                fMidMoment = new List<float>();
            }
            else
            {
                fMidMoment.Clear();
            }
            if (fStartMoment == null)
            {
                fStartMoment = new List<float>();
            }
            else
            {
                fStartMoment.Clear();
            }
            if (fEndMoment == null)
            {
                fEndMoment = new List<float>();
            }
            else
            {
                fEndMoment.Clear();
            }
            if (fMidForce == null)
            {
                fMidForce = new List<float>();
            }
            else
            {
                fMidForce.Clear();
            }
            if (fStartForce == null)
            {
                fStartForce = new List<float>();
            }
            else
            {
                fStartForce.Clear();
            }
            if (fEndForce == null)
            {
                fEndForce = new List<float>();
            }
            else
            {
                fEndForce.Clear();
            }
            if (fShearForce == null)
            {
                fShearForce = new List<float>();
            }
            else
            {
                fShearForce.Clear();
            }
            if (fZeroMomLoc == null)
            {
                fZeroMomLoc = new List<Locations>();
            }
            else
            {
                fZeroMomLoc.Clear();
            }
            if (pActionStartOP == null)
            {
                pActionStartOP = new List<TEngrAction>();
            }
            else
            {
                pActionStartOP.Clear();
            }
            if (pActionStartLC == null)
            {
                pActionStartLC = new List<TEngrAction>();
            }
            else
            {
                pActionStartLC.Clear();
            }
            if (pActionEndOP == null)
            {
                pActionEndOP = new List<TEngrAction>();
            }
            else
            {
                pActionEndOP.Clear();
            }
            if (pActionEndLC == null)
            {
                pActionEndLC = new List<TEngrAction>();
            }
            else
            {
                pActionEndLC.Clear();
            }
            if (pActionStartPL == null)
            {
                pActionStartPL = new List<TEngrAction>();
            }
            else
            {
                pActionStartPL.Clear();
            }
            if (pActionEndPL == null)
            {
                pActionEndPL = new List<TEngrAction>();
            }
            else
            {
                pActionEndPL.Clear();
            }
            if (loadsOP == null)
            {
                loadsOP = new List<TMbrLoads>();
            }
            else
            {
                loadsOP.Clear();
            }
            if (loadsLC == null)
            {
                loadsLC = new List<TMbrLoads>();
            }
            else
            {
                loadsLC.Clear();
            }
            if (maxMoments == null)
            {
                maxMoments = new List<MaxMomentCollection>();
            }
            else
            {
                maxMoments.Clear();
            }

            fNailsPerDist = 0.0f;

            // Length is reset to 99.9, not zero, so a freshly reset member reports a nonzero
            // length.
            fLen = 99.9f;


            fAng = 0.0f;

            fSin = 0.0f;

            fCos = 0.0f;

            iForceTag = ForceTag.FT_ZERO_FORCE;

            // Joints are only released; the joint objects themselves are left untouched.
            jpStart = default( TEngrJoint );
            jpEnd = default( TEngrJoint );

            if (bcStart == null)
            {
                bcStart = new BoundaryCond();
            }
            else
            {
                bcStart.Initialize();
            }

            if (bcEnd == null)
            {
                bcEnd = new BoundaryCond();
            }
            else
            {
                bcEnd.Initialize();
            }

            if (mpArray == null)
            {
                mpArray = new MemberCollection();
            }
            else
            {
                mpArray.Clear();
            }

            // A new array replaces the old one instead of being cleared, so any array obtained
            // from mbrFailFlags earlier keeps its old values.
            mbrFailFlags = new TMbrFailFlags[2];
            for (int i = 0; i < mbrFailFlags.Length; i++)
            {
                mbrFailFlags[i] = default(TMbrFailFlags);
            }

            if (csi == null)
            {
                csi = new List<CSI>();
            }
            else
            {
                csi.Clear();
            }


            // Geometry is released to null, which makes the geomProp getter fall back to
            // GeomProp.DefaultInstance. Material and scab instead keep their instances and only
            // reset them, and a null material stays null.
            geomProp = null;

            if ( matlProp != null )
            {
                matlProp.Initialize();
            }

            if (pScab != null)
            {
                pScab.Initialize();
            }

            bWet = false;
        }

        /// <summary>
        /// Makes this member match from, copying scalars, list contents, failure flags, boundary
        /// conditions, scab, geometry and material while sharing joints. A null source or copying
        /// onto itself returns with nothing changed; otherwise Initialize first clears everything,
        /// so no prior state survives the call.
        /// </summary>
        public virtual void Copy(AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab> from)
        {
            if (null == from || this == from)
            {
                return;
            }

            Initialize();

            iType = from.iType;
            iId = from.iId;

            fNailsPerDist = from.fNailsPerDist;

            fLen = from.fLen;
            fAng = from.fAng;
            fSin = from.fSin;
            fCos = from.fCos;
            bWet = from.bWet;
            iForceTag = from.iForceTag;

            // Lists keep their identity and only get new contents. AddRange copies element
            // references, so reference-type elements such as actions and loads become shared with
            // from.
            nSections.Clear();
            nSections.AddRange(from.nSections);

            fMidMoment.Clear();
            fMidMoment.AddRange(from.fMidMoment);

            fStartMoment.Clear();
            fStartMoment.AddRange(from.fStartMoment);

            fEndMoment.Clear();
            fEndMoment.AddRange(from.fEndMoment);

            fMidForce.Clear();
            fMidForce.AddRange(from.fMidForce);

            fStartForce.Clear();
            fStartForce.AddRange(from.fStartForce);

            fEndForce.Clear();
            fEndForce.AddRange(from.fEndForce);

            fShearForce.Clear();
            fShearForce.AddRange(from.fShearForce);

            fZeroMomLoc.Clear();
            fZeroMomLoc.AddRange(from.fZeroMomLoc);

            pActionStartOP.Clear();
            pActionStartOP.AddRange(from.pActionStartOP);

            pActionStartLC.Clear();
            // The source's LC and PL action lists can be null, for example after an undo restore,
            // so they are guarded; the lists here are non-null because Initialize just created
            // them.
            if (from.pActionStartLC != null)
                pActionStartLC.AddRange(from.pActionStartLC);

            pActionStartPL.Clear();
            if (from.pActionStartPL != null)
                pActionStartPL.AddRange(from.pActionStartPL);

            pActionEndOP.Clear();
            pActionEndOP.AddRange(from.pActionEndOP);

            pActionEndLC.Clear();
            if (from.pActionEndLC != null)
                pActionEndLC.AddRange(from.pActionEndLC);

            pActionEndPL.Clear();
            if (from.pActionEndPL != null)
                pActionEndPL.AddRange(from.pActionEndPL);

            loadsOP.Clear();
            loadsOP.AddRange(from.loadsOP);

            loadsLC.Clear();
            // from.loadsLC and from.maxMoments go through lazily creating getters, so they need no
            // null guard even when the source's fields are null.
            loadsLC.AddRange(from.loadsLC);

            maxMoments.Clear();
            maxMoments.AddRange(from.maxMoments);

            csi.Clear();
            csi.AddRange(from.csi);

            // The loop runs over this array, which Initialize just sized to two, so two slots are
            // filled from the source.
            for (int i = 0; i < mbrFailFlags.Length; i++)
            {
                mbrFailFlags[i] = from.mbrFailFlags[i];
            }

            // The scab is duplicated through Clone, so later edits to either member's scab stay
            // separate.
            if (from.pScab == null)
            {
                pScab = default(TScab);
            }
            else
            {
                pScab = (TScab)from.pScab.Clone();
            }

            bcStart.Copy(from.bcStart);
            bcEnd.Copy(from.bcEnd);

            // from.geomProp goes through the fallback getter, so a source whose geometry field is
            // null gives this member a clone of GeomProp.DefaultInstance.
            if ( from.geomProp == null )
            {
                geomProp = null;
            }
            else
            {
                geomProp = (GeomProp)from.geomProp.Clone();
            }

            if ( from.matlProp == null )
            {
                matlProp = null;
            }
            else
            {
                // An existing material instance is reused and overwritten through MatlProp.Copy; a
                // new one is created first only when none exists.
                if  ( matlProp == null )
                {
                    matlProp = new MatlProp();
                }
                matlProp.Copy( from.matlProp );
            }


            // Joints are shared with from, not duplicated.
            jpStart = from.jpStart;
            jpEnd = from.jpEnd;
        }

        /// <summary>
        /// MemberwiseClone copies every field, then each list is replaced by a shallow copy and the
        /// flag array by a new array, so adding or removing items on the clone leaves the
        /// original's lists intact. Boundary conditions, child collection, geometry, material, scab
        /// and joints are not replaced and stay shared with the original, unlike in Copy.
        /// </summary>
        public virtual object Clone()
        {
            AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab> clone = (AlmedexEngrMember<TEngrJoint, TEngrAction, TMbrLoads, TMbrFailFlags, TScab>)( this.MemberwiseClone() );

            // Each null test reads the property, and most of these properties create an empty list
            // on demand, which also creates it on the original; only the LC and PL action lists
            // can reach the clone as null.
            clone.nSections = (nSections == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone(nSections);
            clone.fMidMoment = (fMidMoment == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fMidMoment );
            clone.fStartMoment = (fStartMoment == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fStartMoment );
            clone.fEndMoment = (fEndMoment == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fEndMoment );
            clone.fMidForce = (fMidForce == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fMidForce );
            clone.fStartForce = (fStartForce == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fStartForce );
            clone.fEndForce = (fEndForce == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fEndForce );
            clone.fShearForce = (fShearForce == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< float >( fShearForce );
            clone.fZeroMomLoc = (fZeroMomLoc == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<Locations>( fZeroMomLoc );
            clone.pActionStartOP = (pActionStartOP == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionStartOP);
            clone.pActionStartLC = (pActionStartLC == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionStartLC);
            clone.pActionStartPL = (pActionStartPL == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionStartPL);
            clone.pActionEndOP = (pActionEndOP == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionEndOP);
            clone.pActionEndLC = (pActionEndLC == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionEndLC);
            clone.pActionEndPL = (pActionEndPL == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TEngrAction>(pActionEndPL);
            clone.loadsOP = (loadsOP == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TMbrLoads>( loadsOP );
            clone.loadsLC = (loadsLC == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<TMbrLoads>( loadsLC );
            clone.maxMoments = (maxMoments == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone<MaxMomentCollection>( maxMoments );
            clone.csi = (csi == null) ? null : LormeNix.Defaults.CloneHelper.ShallowClone< CSI >( csi );

            // A fresh array of the same length filled element by element, so assigning a flag slot
            // on the clone does not reach the original, though reference-type flag objects remain
            // shared.
            clone.mbrFailFlags = new TMbrFailFlags[mbrFailFlags.Length];

            for (int i = 0; i < mbrFailFlags.Length; i++)
            {
                clone.mbrFailFlags[i] = mbrFailFlags[i];
            }

            return clone;
        }

        /// <summary>
        /// Binary deserialization does not run the constructor. This hook runs before field values
        /// are restored, so serialized fields overwrite what Initialize set, while the
        /// NonSerialized lists keep the empty instances created here.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion;

        #region IFastSerializeable Members

        /// <summary>
        /// Places the reference-type queue first and the value-type queue after it in one object
        /// array, and records the split in AllValueTypesFromIndex. With this class's own getters
        /// that is 14 reference entries and 13 value entries, giving a 27-slot array split at 14;
        /// overrides that enqueue more shift both numbers.
        /// </summary>
        public UndoRedoMemento GetData()
        {
            // Each property read builds a new queue; lists are turned into arrays by ToArraySafe,
            // but the other entries go in as the very objects the member holds.
            Queue refTypeData = UndoReferenceTypeData;
            Queue valueTypeData = UndoValueTypeData;

            int refTypeCount = refTypeData.Count;
            int valueTypeCount = valueTypeData.Count;

            object[] allData = new object[refTypeCount + valueTypeCount];

            Array.Copy(refTypeData.ToArray(), 0, allData, 0, refTypeCount);
            Array.Copy(valueTypeData.ToArray(), 0, allData, refTypeCount, valueTypeCount);

            UndoRedoMemento dataSet = new UndoRedoMemento(allData);
            dataSet.AllValueTypesFromIndex = refTypeCount;
            return dataSet;
        }

        /// <summary>
        /// Reverses GetData: entries before AllValueTypesFromIndex are requeued for the
        /// reference-type setter and the rest for the value-type setter, each in original order.
        /// Both setters read positionally, so the memento must come from GetData of the same type.
        /// </summary>
        public void SetData(UndoRedoMemento memento)
        {
            Queue refTypeData = new Queue();
            for (int i = 0; i < memento.AllValueTypesFromIndex; i++)
            {
                refTypeData.Enqueue(((object[])memento.StateData)[i]);
            }
            // The two setters write disjoint fields, so applying the reference-type queue before
            // the value-type queue does not change the result.
            UndoReferenceTypeData = refTypeData;

            Queue valueTypeData = new Queue();
            for (int i = memento.AllValueTypesFromIndex; i < ((object[])memento.StateData).Length; i++)
            {
                valueTypeData.Enqueue(((object[])memento.StateData)[i]);
            }
            UndoValueTypeData = valueTypeData;
        }

        /// <summary>
        /// Getter and setter are paired by position: the n-th Dequeue in the setter reads the n-th
        /// Enqueue of the getter, so both must change together and any override must keep that
        /// pairing.
        /// </summary>
        protected virtual Queue UndoReferenceTypeData
        {
            get
            {
                // 30 is only an initial capacity; this getter enqueues 14 items.
                Queue data = new Queue(30);

                data.Enqueue(UndoRedoMemento.ToArraySafe<Locations>(_zeroMomLoc));

                data.Enqueue(UndoRedoMemento.ToArraySafe<TEngrAction>(_actionStartOP));
                data.Enqueue(UndoRedoMemento.ToArraySafe<TEngrAction>(_actionEndOP));

                data.Enqueue(UndoRedoMemento.ToArraySafe<TMbrLoads>(_loadsOP));

                data.Enqueue(UndoRedoMemento.ToArraySafe<CSI>(_csi));

                // Joints, boundary conditions, the child collection, the flag array, geometry,
                // material and scab are enqueued as live objects, so the memento shares them and
                // sees any later in-place change to them.
                data.Enqueue(_jpStart);
                data.Enqueue(_jpEnd);
                data.Enqueue(_bcStart);
                data.Enqueue(_bcEnd);
                data.Enqueue(_mpArray);
                data.Enqueue(_mbrFailFlags);

                data.Enqueue(_geomProp);
                data.Enqueue(_matlProp);

                data.Enqueue(_scab);

                return data;
            }
            set
            {
                // A misplaced non-null entry makes these casts throw InvalidCastException.
                _zeroMomLoc = UndoRedoMemento.ToListSafe<Locations>((Locations[])value.Dequeue());

                _actionStartOP = UndoRedoMemento.ToListSafe<TEngrAction>((TEngrAction[])value.Dequeue());
                _actionEndOP = UndoRedoMemento.ToListSafe<TEngrAction>((TEngrAction[])value.Dequeue());

                _loadsOP = UndoRedoMemento.ToListSafe<TMbrLoads>((TMbrLoads[])value.Dequeue());

                _csi = UndoRedoMemento.ToListSafe<CSI>((CSI[])value.Dequeue());

                _jpStart = (TEngrJoint)value.Dequeue();
                _jpEnd = (TEngrJoint)value.Dequeue();
                _bcStart = (BoundaryCond)value.Dequeue();
                _bcEnd = (BoundaryCond)value.Dequeue();
                _mpArray = (MemberCollection)value.Dequeue();
                _mbrFailFlags = (TMbrFailFlags[])value.Dequeue();

                _geomProp = (GeomProp)value.Dequeue();
                _matlProp = (MatlProp)value.Dequeue();

                _scab = (TScab)value.Dequeue();

                // Transient lists are outside the snapshot, so they are set to null; loadsLC and
                // maxMoments recreate empty lists on next access, while the LC and PL action
                // properties return null until assigned.
                _actionStartLC = null;
                _actionEndLC = null;
                _actionStartPL = null;
                _actionEndPL = null;

                _loadsLC = null;

                _maxMoments = null;
            }
        }

        /// <summary>
        /// Value-type fields go into their own queue; 25 is only an initial capacity and this
        /// getter enqueues 13 items.
        /// </summary>
        protected virtual Queue UndoValueTypeData
        {
            get
            {
                Queue data = new Queue(25);

                data.Enqueue(UndoRedoMemento.ToArraySafe<int>(_nSections));

                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_midMoment));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_startMoment));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_endMoment));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_midForce));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_startForce));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_endForce));
                data.Enqueue(UndoRedoMemento.ToArraySafe<float>(_shearForce));
                // The five float scalars travel as one array that the setter reads back by index 0
                // to 4 in this order, so a length of 120 ends up in others[1].
                data.Enqueue(new float[] { _nailsPerDist, _len, _ang, _sin, _cos});

                // Enum, int and bool values are boxed into the queue and unboxed in the setter by
                // casts that must name the exact type.
                data.Enqueue(_type);
                data.Enqueue(_ID);
                data.Enqueue(_forceTag);

                data.Enqueue(_isWet);

                return data;
            }
            set
            {

                _nSections = UndoRedoMemento.ToListSafe<int>((int[])value.Dequeue());

                _midMoment = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _startMoment = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _endMoment = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _midForce = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _startForce = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _endForce = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                _shearForce = UndoRedoMemento.ToListSafe<float>((float[])value.Dequeue());
                // Indices follow the array built in the getter: _nailsPerDist, _len, _ang, _sin,
                // _cos.
                float[] others = (float[])value.Dequeue();
                _nailsPerDist = others[0];
                _len = others[1];
                _ang = others[2];
                _sin = others[3];
                _cos = others[4];

                _type = (ElemType)value.Dequeue();
                _ID = (int)value.Dequeue();
                _forceTag = (ForceTag)value.Dequeue();

                _isWet = (bool)value.Dequeue();
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Most list properties create an empty list when their field is null and so never return
        /// null. Their setters accept null, which the getter then replaces on the next read.
        /// </summary>
        public ElemType                 iType           { get { return _type; } set { _type = value; } }
        public int                      iId             { get { return _ID; } set { _ID = value; } }
        public List<int>                nSections       { get { if ( _nSections == null ) { _nSections = new List< int >(); } return _nSections; } set { _nSections = value; } }
        /// <summary>
        /// Counts the same collection that TrussMembers enumerates.
        /// </summary>
        public int                      nMbrs           { get { return mpArray.Count; } }
        public MemberCollection         mpArray         { get { return _mpArray; } set { _mpArray = value; } }
        public List<float>              fMidMoment      { get { if ( _midMoment == null ) { _midMoment = new List< float >(); } return _midMoment; } set { _midMoment = value; } }
        public List<float>              fStartMoment    { get { if ( _startMoment == null ) { _startMoment = new List< float >(); } return _startMoment; } set { _startMoment = value; } }
        public List<float>              fEndMoment      { get { if ( _endMoment == null ) { _endMoment = new List< float >(); } return _endMoment; } set { _endMoment = value; } }
        public List<float>              fShearForce     { get { if ( _shearForce == null ) { _shearForce = new List< float >(); } return _shearForce; } set { _shearForce = value; } }
        public List<float>              fMidForce       { get { if ( _midForce == null ) { _midForce = new List< float >(); } return _midForce; } set { _midForce = value; } }
        public List<float>              fStartForce     { get { if ( _startForce == null ) { _startForce = new List< float >(); } return _startForce; } set { _startForce = value; } }
        public List<float>              fEndForce       { get { if ( _endForce == null ) { _endForce = new List< float >(); } return _endForce; } set { _endForce = value; } }
        public List<Locations>          fZeroMomLoc     { get { if ( _zeroMomLoc == null ) { _zeroMomLoc = new List< Locations >(); } return _zeroMomLoc; } set { _zeroMomLoc = value; } }

        public List<TEngrAction>        pActionStartOP  { get { if ( _actionStartOP == null ) { _actionStartOP = new List< TEngrAction >(); } return _actionStartOP; } set { _actionStartOP = value; } }
        /// <summary>
        /// Unlike the OP action properties there is no lazy creation here, so null is a possible
        /// value, and Copy checks the source's lists for it.
        /// </summary>
        public List<TEngrAction>        pActionStartLC  { get { return _actionStartLC; } set { _actionStartLC = value; } }
        public List<TEngrAction>        pActionEndOP    { get { if ( _actionEndOP == null ) { _actionEndOP = new List< TEngrAction >(); } return _actionEndOP; } set { _actionEndOP = value; } }
        public List<TEngrAction>        pActionEndLC    { get { return _actionEndLC; } set { _actionEndLC = value; } }
        public List<TEngrAction>        pActionStartPL  { get { return _actionStartPL; } set { _actionStartPL = value; } }
        public List<TEngrAction>        pActionEndPL    { get { return _actionEndPL; } set { _actionEndPL = value; } }

        public List<TMbrLoads>          loadsOP         { get { if ( _loadsOP == null ) { _loadsOP = new List< TMbrLoads >(); } return _loadsOP; } set { _loadsOP = value; } }
        public List<TMbrLoads>          loadsLC         { get { if ( _loadsLC == null ) { _loadsLC = new List< TMbrLoads >(); } return _loadsLC; } set { _loadsLC = value; } }
        public List<MaxMomentCollection> maxMoments     { get { if ( _maxMoments == null ) { _maxMoments = new List< MaxMomentCollection >(); } return _maxMoments; } set { _maxMoments = value; } }

        public float                    fNailsPerDist   { get { return _nailsPerDist; } set { _nailsPerDist = value; } }
        public float                    fLen            { get { return _len; } set { _len = value; } }
        public float                    fAng            { get { return _ang; } set { _ang = value; } }
        public float                    fSin            { get { return _sin; } set { _sin = value; } }
        public float                    fCos            { get { return _cos; } set { _cos = value; } }
        public ForceTag                 iForceTag       { get { return _forceTag; } set { _forceTag = value; } }
        public TEngrJoint               jpStart         { get { return _jpStart; } set { _jpStart = value; } }
        public TEngrJoint               jpEnd           { get { return _jpEnd; } set { _jpEnd = value; } }
        public BoundaryCond             bcStart         { get { return _bcStart; } set { _bcStart = value; } }
        public BoundaryCond             bcEnd           { get { return _bcEnd; } set { _bcEnd = value; } }
        /// <summary>
        /// Initialize, and therefore Copy, reset this to two entries, while Clone keeps whatever
        /// length the original has.
        /// </summary>
        public TMbrFailFlags[]          mbrFailFlags    { get { return _mbrFailFlags; } set { _mbrFailFlags = value; } }
        public List<CSI>                csi             { get { if ( _csi == null ) { _csi = new List< CSI >(); } return _csi; } set { _csi = value; } }

        /// <summary>
        /// Never returns null: a null field reads as GeomProp.DefaultInstance, whereas the explicit
        /// IAlmedexEngrMember.geomProp returns the raw field.
        /// </summary>
        public GeomProp                 geomProp        { get { if ( _geomProp == null )
                                                                {
                                                                    return GeomProp.DefaultInstance;
                                                                }
                                                                else
                                                                {
                                                                    return _geomProp;
                                                                }
                                                                }
                                                            set { _geomProp = value; }
                                                        }
        /// <summary>
        /// Unlike geomProp there is no fallback, so a null material is returned as is.
        /// </summary>
        public MatlProp                 matlProp        { get { return _matlProp; } set { _matlProp = value; } }
        public TScab                    pScab           { get { return _scab; } set { _scab = value; } }
        public bool                     bWet            { get { return _isWet; } set { _isWet = value; } }

        #endregion
    }
}
