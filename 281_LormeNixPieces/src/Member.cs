/*
 * An abstract base for members that holds labels, existence and removal state, angle, part number,
 * a link to another member, two line collections and the lock status of each end. Most geometric,
 * material and web properties are abstract and left to derived types. The ITrussMember members are
 * answered from PartNo, the MLine collection and the end cuts, with null end-cut entries filtered
 * out. Initialize resets the stored fields after the base reset. Copy takes over the scalar fields
 * only. Clone memberwise-copies the object and gives the copy its own clones of both line
 * collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using LormeNix.Analogs;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public abstract class Member : Piece, ITrussMember, ICloneable
    {
        /// <summary>
        /// Both labels start empty rather than null, and Initialize sets them back to empty.
        /// </summary>
        string _internalLabel = "";
        public string InternalLabel
        {
            get { return _internalLabel; }
            set { _internalLabel = value; }
        }

        string _externalLabel = "";
        public string ExternalLabel
        {
            get { return _externalLabel; }
            set { _externalLabel = value; }
        }

        /// <summary>
        /// Label returns the external label; the internal label is never used for it.
        /// </summary>
        public override string Label { get { return _externalLabel; } }

        bool _exist = true;
        public bool Exist
        {
            get { return _exist; }
            set { _exist = value; }
        }

        float _angle = 0.0f;
        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public abstract bool  ShowStatus   { get; set; }

        RemovalState _removalState;
        public RemovalState RemovalState
        {
            get { return _removalState; }
            set { _removalState = value; }
        }

        MemberType _memberType;
        public virtual MemberType MemberType
        {
            get { return _memberType; }
            set { _memberType = value; }
        }

        public EntityTypeMember EntityMemberType
        {
            get { return _entityMemberType; }
            set { _entityMemberType = value; }
        }

        /// <summary>
        /// Holds a reference to another Member, which Copy and Clone share rather than duplicate.
        /// </summary>
        Member _nextMember;
        public Member NextMember
        {
            get { return _nextMember; }
            set { _nextMember = value; }
        }

        int _partNumber;
        public int PartNo
        {
            get { return _partNumber; }
            set { _partNumber = value; }
        }

        int ITrussMember.PartNumber { get { return PartNo; } }

        /// <summary>
        /// Backing field for both the Line and ln properties, so setting either one replaces the
        /// same collection.
        /// </summary>
        LineCollection _line;
        public LineCollection Line
        {
            get { return _line; }
            set { _line = value; }
        }

        MLineCollection _mline;
        public MLineCollection MLine
        {
            get { return _mline; }
            set { _mline = value; }
        }

        IEnumerable<IMLine> ITrussMember.MLine { get { return MLine; } }

        public LineCollection ln
        {
            get { return _line; }
            set { _line = value; }
        }

        JointLockStatus _jointLockStatusEnd0;
        public JointLockStatus JointLockStatusEnd0
        {
            get { return _jointLockStatusEnd0; }
            set { _jointLockStatusEnd0 = value; }
        }

        JointLockStatus _jointLockStatusEnd1;
        public JointLockStatus JointLockStatusEnd1
        {
            get { return _jointLockStatusEnd1; }
            set { _jointLockStatusEnd1 = value; }
        }

        IEnumerable<IMLine> ITrussMember.StartCutLines
        {
            get
            {
                // Runs lazily: EndCuts.StartCuts() is called only when the sequence is enumerated,
                // and null entries are skipped.
                foreach (IMLine ml in EndCuts.StartCuts())
                {
                    if (ml != null)
                        yield return ml;                
                }
            }
        }
        
        IEnumerable<IMLine> ITrussMember.EndCutLines
        {
            get
            {
                // The end side filters nulls out of EndCuts.EndCuts() in the same way.
                foreach (IMLine ml in EndCuts.EndCuts())
                {
                    if (ml != null)
                        yield return ml;
                }
            }
        }

        public abstract IEndCutCollection EndCuts{ get; }

        public virtual bool IsSlopeStoredAsRatio { get{return false;}}
        public abstract LormeNix.FabricatedItems.LineType LineType { get; }

        public abstract LineLocn LineLocation { get; set; }

        public abstract LineParameter LineParams { get; set; }

        public abstract bool IsApplyOffsetTimesSize { get; }

        public abstract int Layer { get; set; }

        public abstract int Plies { get; set; }

        public abstract bool IsOnFlat { get; set; }

        public abstract bool AreLinesSolved { get; set; }

        public abstract MemberEnds InfiniteEnd { get; set; }

        public bool HasInfiniteEnd
        {
            // Any InfiniteEnd value other than None counts as having an infinite end.
            get{ return (InfiniteEnd != MemberEnds.None) ? true : false;} 
        }

        public abstract bool HasLongEdgeBevel { get; }

        IEnumerable<INotch> IMember.Notches
        {
            get
            {
                // Returns null, not an empty sequence, when Notches is null, so callers must check
                // for null. Otherwise Cast gives a lazy view over the same collection.
                if (Notches == null)
                    return null;
                
                return Notches.Cast<INotch>();
            }
        } 

        public abstract int Points { get; }

        public abstract int PointsOnEnd0 { get; set; }

        public abstract Polygon2D Polygon { get; set; }

        public abstract List<MLinePoint> PolygonLines { get; set; }

        public abstract bool IsStructural { get; set; }

        public abstract IEnumerable<IBevel> Bevels { get; }

        public abstract NotchCollection Notches { get; set; }

        public abstract Polygon2D ModifiedPolygon { get; set; }

        public abstract EntityTypeMember DefaultEntityTypeMember { get; set; }

        /// <summary>
        /// Backing field for EntityMemberType; Initialize sets it to None and Copy copies it.
        /// </summary>
        EntityTypeMember _entityMemberType;

        public abstract IMaterial OriginalMaterial { get; set; }

        public abstract IMaterial OldMaterial { get; set; }

        public abstract IMaterial TempMaterial { get; set; }

        public abstract Fixity MaterialFixity { get; set; }

        public abstract IConsiderList ConsiderList { get; set; }

        public abstract int Continuity { get; set; }

        public abstract bool IsMaterialUpdated { get; set; }

        public abstract PosiStyle PosiStyle { get; set; }

        public abstract ITurboWeb[] TurboWeb { get; set; }

        public virtual WebOptimized IsWebOptimized
        {
            // Derived types that do not override this always read the default value, and their
            // writes are discarded.
            get { return default(WebOptimized); }
            set { }
        }

        public abstract bool IsVerticalCuttingCorrectedForTurboWeb { get; set; }

        public abstract bool IsTurboWebApexVertical { get; set; }

        public abstract InputGroupType InputGroup { get; set; }

        public abstract SquareCut SqCutStatus { get; set; }

        public abstract bool IsSquareCutMember { get; set; }
        
        public abstract bool IsHeelMbr { get; set; }

        public abstract float MemberDepth { get; }

        public abstract float MemberThickness { get; }

        public abstract bool IsTurbowebCut { get; }

        public abstract bool IsPosiMember { get; }

        public abstract bool IsSolidMember { get; }

        public abstract bool IsLineMember { get; }

        public abstract bool IsUltraSpan { get; }

        public abstract bool IsWoodMember { get; }

        public abstract bool IsOriginalSpliceMember { get; set; }

        public abstract Member Parent { get; set; }

        public abstract bool IsStackMember { get; set; }

        public virtual Boolean? IsDetailMember
        {
            // Without an override the value is always null and assignments have no effect.
            get { return null; }
            set { }
        }

        public override void Initialize()
        {
            // The base is reset first, then these fields. Line and MLine are left null, so derived
            // code must rebuild them before use.
            base.Initialize();

            InternalLabel = "";
            ExternalLabel = "";
            RemovalState = Pieces.RemovalState.EXISTS;
            NextMember = null;
            MemberType = MemberType.MEMBER_UNDEFINED;
            EntityMemberType = EntityTypeMember.None;
            Exist = true;
            Angle = 0.0f;
            PartNo = 0;
            Line = null;
            MLine = null;

            JointLockStatusEnd0 = JointLockStatus.NONE;
            JointLockStatusEnd1 = JointLockStatus.NONE;
        }

        public virtual void Copy(Member from)
        {
            // A null source or copying onto itself does nothing.
            if (from == null || this == from) return;

            // Only scalar state and the NextMember reference are copied. The Line and MLine
            // collections are not copied, so this member keeps its own lines.
            this._internalLabel = from._internalLabel;
            this._externalLabel = from._externalLabel;
            this._removalState = from._removalState;
            this._nextMember = from._nextMember;
            this._memberType = from._memberType;
            this._exist = from._exist;
            this._angle = from._angle;
            this._partNumber = from._partNumber;
            this.JointLockStatusEnd0 = from.JointLockStatusEnd0;
            this.JointLockStatusEnd1 = from.JointLockStatusEnd1;
            this._entityMemberType = from._entityMemberType;
        }

        public virtual object Clone()
        {
            // MemberwiseClone would share the two line collections, so both are replaced with
            // their own clones.
            Member newMps = (Member)this.MemberwiseClone();
            newMps._line = (_line == null) ? null : (LineCollection)_line.Clone();
            newMps._mline = (_mline == null) ? null : (MLineCollection)_mline.Clone();
            // Assigns the same reference MemberwiseClone already copied, so the clone and the
            // original point at the same next member.
            newMps.NextMember = this.NextMember;

            return newMps;
        }
    }
}
