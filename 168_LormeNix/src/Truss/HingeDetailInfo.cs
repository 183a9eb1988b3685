/*
 * Holds the data for one hinge detail: its type, the wood members it joins, gap, perpendicular and
 * height lines, extra lines, end indices and sizing values. Plain read-write properties expose
 * this data, and so does an explicit IHingeDetailInfo implementation. The interface side turns
 * each stored Member into its first MLine and caches the resulting lists in non-serialized fields,
 * which the getters rebuild or refresh on every read. The second constructor goes the other way,
 * unwrapping each MLine back to its Member. Clone and Copy give the Misc and End arrays fresh
 * storage but share the member objects, and AreSame compares against either form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Analogs;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;
using LormeNix.Pieces;
using Member = LormeNix.Pieces.Member;

namespace LormeNix.Truss
{
    [Serializable]
    public class HingeDetailInfo : IHingeDetailInfo, System.ICloneable
    {
        /// <summary>
        /// Stored as HingeFieldDetail; the interface reports it as HingeFieldDetailType by a plain
        /// enum cast, so the two enums are matched by underlying value.
        /// </summary>
        private HingeFieldDetail hingeID;
        private WoodMember _primaryMember;
        private WoodMember _secondaryMember;
        private Member _gapMember;
        private Member perpendicularLine;
        /// <summary>
        /// Initialize gives three empty slots; the interface exposes each slot as its member's
        /// first MLine and keeps a null slot as a null entry.
        /// </summary>
        private Member[] misc;
        /// <summary>
        /// Initialize sets two entries of -1, while the interface-based constructor turns a null or
        /// empty list into a null array instead.
        /// </summary>
        private int[] end;
        private bool _isOnSplice;
        private Member hingeHeightLine;
        private WoodMember originMbr;
        private float hingeHeight;
        private float mLA;
        private float mLB;
        /// <summary>
        /// The interface reports this as HingeFieldDetailMeasureUsing through an enum cast by
        /// underlying value.
        /// </summary>
        private HingeFieldInputMethod inputMethod;
        private bool _isModifiedInVersaTruss;
        /// <summary>
        /// Initialize sets -1 here rather than 0.
        /// </summary>
        private float swingRadius;
        private Point2D startPnt;
        private Point2D endPnt;
        private Member hingeRadiusLine1;
        private Member hingeRadiusLine2;
        private bool _isSetHingeRadius;
        private bool _isAllowSheathedValue;
        private float aofLine1;
        private float bofLine1;
        private float cofLine1;
        private float aofLine2;
        private float bofLine2;
        private float cofLine2;
        private int where1;
        private int where2;
        /// <summary>
        /// Nullable, and null after Initialize.
        /// </summary>
        private Point2D? _location;
        private bool _isMovable;
        private bool _isSpliceRequired;
        /// <summary>
        /// Initialize sets -1 here rather than 0.
        /// </summary>
        private float _gapWidth;

        /// <summary>
        /// Backing list for the interface MiscellaneousLines; excluded from serialization and
        /// rebuilt or refreshed by that getter on demand.
        /// </summary>
        [NonSerialized]
        List<LormeNix.FabricatedItems.IMLine> _miscLines;

        /// <summary>
        /// Backing list for the interface End list; excluded from serialization and handled the
        /// same way as the misc cache.
        /// </summary>
        [NonSerialized]
        List<Int32> _end;

        /// <summary>
        /// Excluded from serialization; -1 is also the value Initialize assigns.
        /// </summary>
        [NonSerialized]
        private int _detailID = -1;

        public HingeFieldDetail HingeID
        {
            get { return hingeID; }
            set { hingeID = value; }
        }

        public WoodMember PrimaryMember
        {
            get { return _primaryMember; }
            set { _primaryMember = value; }
        }

        public WoodMember SecondaryMember
        {
            get { return _secondaryMember; }
            set { _secondaryMember = value; }
        }

        public Member GapMember
        {
            get { return _gapMember; }
            set { _gapMember = value; }
        }

        public Member PerpendicularLine
        {
            get { return perpendicularLine; }
            set { perpendicularLine = value; }
        }

        public Member[] Misc
        {
            get { return misc; }
            set { misc = value; }
        }

        public int[] End
        {
            get { return end; }
            set { end = value; }
        }

        public Member HingeHeightLine
        {
            get { return hingeHeightLine; }
            set { hingeHeightLine = value; }
        }

        public WoodMember OriginMbr
        {
            get { return originMbr; }
            set { originMbr = value; }
        }

        public float HingeHeight
        {
            get { return hingeHeight; }
            set { hingeHeight = value; }
        }

        public float MLA
        {
            get { return mLA; }
            set { mLA = value; }
        }

        public float MLB
        {
            get { return mLB; }
            set { mLB = value; }
        }

        public HingeFieldInputMethod InputMethod
        {
            get { return inputMethod; }
            set { inputMethod = value; }
        }

        public bool IsModifiedInVersaTruss
        {
            get { return _isModifiedInVersaTruss; }
            set { _isModifiedInVersaTruss = value; }
        }

        public float SwingRadius
        {
            get { return swingRadius; }
            set { swingRadius = value; }
        }

        public Point2D StartPnt
        {
            get { return startPnt; }
            set { startPnt = value; }
        }

        public Point2D EndPnt
        {
            get { return endPnt; }
            set { endPnt = value; }
        }

        public Member HingeRadiusLine1
        {
            get { return hingeRadiusLine1; }
            set { hingeRadiusLine1 = value; }
        }

        public Member HingeRadiusLine2
        {
            get { return hingeRadiusLine2; }
            set { hingeRadiusLine2 = value; }
        }

        public bool IsSetHingeRadius
        {
            get { return _isSetHingeRadius; }
            set { _isSetHingeRadius = value; }
        }

        public bool IsAllowSheathedValue
        {
            get { return _isAllowSheathedValue; }
            set { _isAllowSheathedValue = value; }
        }

        public float AofLine1
        {
            get { return aofLine1; }
            set { aofLine1 = value; }
        }

        public float BofLine1
        {
            get { return bofLine1; }
            set { bofLine1 = value; }
        }

        public float CofLine1
        {
            get { return cofLine1; }
            set { cofLine1 = value; }
        }

        public float AofLine2
        {
            get { return aofLine2; }
            set { aofLine2 = value; }
        }

        public float BofLine2
        {
            get { return bofLine2; }
            set { bofLine2 = value; }
        }

        public float CofLine2
        {
            get { return cofLine2; }
            set { cofLine2 = value; }
        }

        public int Where1
        {
            get { return where1; }
            set { where1 = value; }
        }

        public int Where2
        {
            get { return where2; }
            set { where2 = value; }
        }

        public bool IsOnSplice
        {
            get { return _isOnSplice; }
            set { _isOnSplice = value; }
        }

        public Point2D? Location
        {
            get { return _location; }
            set { _location = value; }
        }


        public int DetailID
        {
            get { return _detailID; }
            set { _detailID = value; }
        }

        public bool IsMovable
        {
            get { return _isMovable; }
            set { _isMovable = value; }
        }

        public bool IsSpliceRequired
        {
            get { return _isSpliceRequired; }
            set { _isSpliceRequired = value; }
        }

        public float GapWidth
        {
            get { return _gapWidth; }
            set { _gapWidth = value; }
        }

        #region Interface Members

        Pieces.HingeFieldDetailType Pieces.IHingeDetailInfo.HingeType
        {
            // Enum-to-enum cast by underlying value, not by name.
            get { return (Pieces.HingeFieldDetailType)this.HingeID; }
        }

        Pieces.IWoodMember Pieces.IHingeDetailInfo.PrimaryMember
        {
            get { return this.PrimaryMember; }
        }

        Pieces.IWoodMember Pieces.IHingeDetailInfo.SecondaryMember
        {
            get { return this.SecondaryMember; }
        }

        FabricatedItems.IMember Pieces.IHingeDetailInfo.GapMember
        {
            get { return this._gapMember; }
        }

        FabricatedItems.IMLine Pieces.IHingeDetailInfo.PerpendicularLine
        {
            // Only the first MLine of the stored member is exposed; a null line gives null.
            get { return this.perpendicularLine?.MLine[0]; }
        }

        List<FabricatedItems.IMLine> Pieces.IHingeDetailInfo.MiscellaneousLines
        {
            get 
            {         
                // A null misc array nulls the cache. A missing cache, or one whose count no longer
                // matches misc, is rebuilt as a new list; otherwise the existing list is
                // overwritten slot by slot, so a caller holding an earlier result sees it change.
                // Example: after misc grows from 3 to 4 entries the next read returns a new
                // 4-entry list, but a later change to misc[1] alone rewrites index 1 of that same
                // list.
                if (misc == null)
                    _miscLines = null;
                else if (_miscLines == null || _miscLines.Count != misc.Length)
                {
                    _miscLines = new List<FabricatedItems.IMLine>();
                    for (int i = 0; i < misc.Length; i++)
                    {
                        // A null member yields a null entry, keeping list positions aligned with
                        // misc.
                        _miscLines.Add((FabricatedItems.IMLine) misc[i]?.MLine[0]);
                    }
                }
                else
                {
                    for (int i = 0; i < misc.Length; i++)
                    {
                        _miscLines[i] = (FabricatedItems.IMLine) misc[i]?.MLine[0];
                    }
                }
                return _miscLines;
            }
        }

        List<int> Pieces.IHingeDetailInfo.End
        {
            get
            {
                // Same caching as MiscellaneousLines: with end = {-1, -1} and a two-entry cache,
                // both slots are overwritten in place and the same list instance is returned
                // again.
                if (this.end == null)
                    this._end = null;
                else if (_end == null || _end.Count != this.end.Length)
                {
                    _end = new List<int>();

                    for (int i = 0; i < this.end.Length; i++)
                    {
                        _end.Add(this.end[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < this.end.Length; i++)
                    {
                        _end[i] = this.end[i];
                    }
                }
                return _end;
            }
        }

        bool Pieces.IHingeDetailInfo.IsOnSplice
        {
            get
            {
                return this.IsOnSplice;
            }
        }

        FabricatedItems.IMLine Pieces.IHingeDetailInfo.HingeHeightLine
        {
            get { return this.hingeHeightLine?.MLine[0]; }
        }

        Pieces.IWoodMember Pieces.IHingeDetailInfo.OriginMember
        {
            get { return this.originMbr; }
        }

        Pieces.HingeFieldDetailMeasureUsing Pieces.IHingeDetailInfo.MeasureUsing
        {
            get { return (Pieces.HingeFieldDetailMeasureUsing)this.InputMethod; }
        }

        float Pieces.IHingeDetailInfo.HingeHeight
        {
            get { return this.HingeHeight; }
        }

        float Pieces.IHingeDetailInfo.MemberLengthAbove
        {
            // The interface names this MemberLengthAbove; mLB below is its MemberLengthBelow.
            get { return this.mLA; }
        }

        float Pieces.IHingeDetailInfo.MemberLengthBelow
        {
            get { return this.mLB; }
        }

        Point2D? Pieces.IHingeDetailInfo.Location
        {
            get { return this.Location; }
        }

        int Pieces.IHingeDetailInfo.DetailID
        {
            get { return this.DetailID; }
        }

        bool Pieces.IHingeDetailInfo.IsMovable
        {
            get { return this.IsMovable; }
        }
        
        bool Pieces.IHingeDetailInfo.IsSpliceRequired
        {
            get { return this.IsSpliceRequired; }
        }

        float Pieces.IHingeDetailInfo.GapWidth
        {
            get { return this.GapWidth; }
        }
        #endregion

        /// <summary>
        /// Initialize is virtual, so a derived override runs here before the derived constructor's
        /// own body.
        /// </summary>
        public HingeDetailInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Builds a detail from its interface form. Initialize is not called, so every field this
        /// constructor does not set (MLA, MLB, InputMethod, SwingRadius, the line coefficients and
        /// others) keeps its type default, e.g. SwingRadius 0 instead of the -1 Initialize would
        /// give.
        /// </summary>
        public HingeDetailInfo(Pieces.IHingeDetailInfo hingeDetail)
        {
            this._detailID = -1;
            // Cast back by underlying enum value.
            this.HingeID = (HingeFieldDetail)hingeDetail.HingeType;
            // These explicit casts pass null through but throw InvalidCastException if the
            // interface object is not the concrete type.
            this.PrimaryMember = (WoodMember)hingeDetail.PrimaryMember;
            this.SecondaryMember = (WoodMember)hingeDetail.SecondaryMember;
            this.GapMember = (Member)hingeDetail.GapMember;
            // A null hingeDetail.PerpendicularLine leaves the line null, as GapMember may be.
            this.PerpendicularLine = (Member)hingeDetail.PerpendicularLine?.Member;
            this.IsOnSplice = hingeDetail.IsOnSplice;
            // A null or empty End list gives a null array, not the {-1, -1} Initialize would set.
            if (hingeDetail.End != null && hingeDetail.End.Count > 0)
            {
                Int32 cnt = hingeDetail.End.Count;
                this.End = new int[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    this.End[i] = hingeDetail.End[i];
                }
            }
            else
            {
                this.End = null;
            }
            // An empty misc list also becomes null; a null entry in the list stays a null slot.
            if (hingeDetail.MiscellaneousLines != null && hingeDetail.MiscellaneousLines.Count > 0)
            {
                Int32 cnt = hingeDetail.MiscellaneousLines.Count;
                this.Misc = new Member[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    this.Misc[i] = (Member) hingeDetail.MiscellaneousLines[i]?.Member;
                }
            }
            else
            {
                this.Misc = null;
            }
            this.OriginMbr = (WoodMember)hingeDetail.OriginMember;
            this.HingeHeight = hingeDetail.HingeHeight;
            // A null HingeHeightLine leaves the height line null.
            this.HingeHeightLine = (Member) hingeDetail.HingeHeightLine?.Member;
            this.Location = hingeDetail.Location;
            this.DetailID = hingeDetail.DetailID;
            this.IsMovable = hingeDetail.IsMovable;
            this.IsSpliceRequired = hingeDetail.IsSpliceRequired;
            this.GapWidth = hingeDetail.GapWidth;
        }

        /// <summary>
        /// Resets every stored field, using -1 rather than 0 for both End entries, SwingRadius,
        /// DetailID and GapWidth. Misc gets three null slots. The _miscLines and _end caches are
        /// left alone; their count checks make the interface getters rebuild or refresh them on the
        /// next read.
        /// </summary>
        public virtual void Initialize()
        {
            this.HingeID = HingeFieldDetail.NONE_HFD;
            this.PrimaryMember = null;
            this.SecondaryMember = null;
            this.GapMember = null;
            this.PerpendicularLine = null;
            this.Misc = new Member[3];
            this.End = new Int32[2];
            this.End[0] = -1;
            this.End[1] = -1;
            this.IsOnSplice = false;
            this.HingeHeightLine = null;
            this.OriginMbr = null;
            this.HingeHeight = 0;
            this.MLA = 0;
            this.MLB = 0;
            this.InputMethod = HingeFieldInputMethod.Unset;
            this.IsModifiedInVersaTruss = false;
            this.SwingRadius = -1;
            this.StartPnt = new Point2D();
            this.EndPnt = new Point2D();
            this.HingeRadiusLine1 = null;
            this. HingeRadiusLine2 = null;
            this.IsSetHingeRadius = false;
            this.IsAllowSheathedValue = false;
            this.AofLine1 = 0;
            this.BofLine1 = 0;
            this.CofLine1 = 0;
            this.AofLine2 = 0;
            this.BofLine2 = 0;
            this.CofLine2 = 0;
            this.Where1 = 0;
            this.Where2 = 0;
            this.Location = null;
            this.DetailID = -1;
            this.IsMovable = false;
            this.IsSpliceRequired = false;
            this.GapWidth = -1;
        }

        /// <summary>
        /// Type and both wood members must match by !=. Gap member, perpendicular line, origin
        /// member and height line are compared only when this object's value is non-null. So a null
        /// here matches anything in compare (this gap null, compare gap set: still same), but a
        /// value here against null in compare fails. The splice flags must match and the heights
        /// must pass Tolerance.IsNearEqual; compare must not be null.
        /// </summary>
        public bool AreSame(HingeDetailInfo compare)
        {
            if (this.hingeID != compare.HingeID || this._primaryMember != compare._primaryMember || this._secondaryMember != compare._secondaryMember)
                return false;

            if (this._gapMember != null && this._gapMember != compare._gapMember)
                return false;

            if (this.perpendicularLine != null && this.perpendicularLine != compare.perpendicularLine)
                return false;
            
            if (this._isOnSplice != compare.IsOnSplice)
                return false;

            if (this.originMbr != null && this.originMbr != compare.originMbr)
                return false;

            if (this.hingeHeightLine != null && this.hingeHeightLine != compare.hingeHeightLine)
                return false;

            if (!Tolerance.IsNearEqual(this.hingeHeight, compare.HingeHeight))
                return false;

            return true;
        }
        
               /// <summary>
               /// Same rules as the other overload, but values are read through the interface. The
               /// perpendicular and height lines are therefore compared as their first MLine
               /// objects rather than as Member objects. The null tests that decide whether to
               /// compare still use this object's own fields.
               /// </summary>
               public bool AreSame(IHingeDetailInfo compare)
        {
            if (((IHingeDetailInfo)this).HingeType != compare.HingeType ||
                ((IHingeDetailInfo)this).PrimaryMember != compare.PrimaryMember ||
                ((IHingeDetailInfo)this).SecondaryMember != compare.SecondaryMember)
                return false;

            if (this.GapMember != null && ((IHingeDetailInfo)this).GapMember != compare.GapMember)
                return false;

            if (PerpendicularLine != null && ((IHingeDetailInfo)this).PerpendicularLine != compare.PerpendicularLine)
                return false;

            if (this.IsOnSplice != compare.IsOnSplice)
                return false;

            if (OriginMbr != null && ((IHingeDetailInfo)this).OriginMember != compare.OriginMember)
                return false;

            if (this.hingeHeightLine != null && ((IHingeDetailInfo)this).HingeHeightLine != compare.HingeHeightLine)
                return false;

            if (!Tolerance.IsNearEqual(this.HingeHeight, compare.HingeHeight))
                return false;

            return true;
        }

        /// <summary>
        /// Clones this.
        /// </summary>
        public virtual Object Clone()
        {
            // MemberwiseClone shares every reference field, so Misc gets a fresh array holding the
            // same Member objects and End is cloned; either array on the copy can then be edited
            // without touching the original's.
            HingeDetailInfo copy = (HingeDetailInfo)MemberwiseClone();

            copy.Misc = this.Misc == null ? null : new LormeNix.Pieces.Member[Misc.Length];
            if (copy.Misc != null)
            {
                for (int i = 0; i < Misc.Length; i++)
                    copy.Misc[i] = this.Misc[i];
            }

            // The caches _miscLines and _end are dropped on the copy so it builds its own lists.
            copy.End = this.End == null ? null : (Int32[])this.End.Clone();
            copy._miscLines = null;
            copy._end = null;

            return copy;
        }

        /// <summary>
        /// Overwrites every stored field from another detail, returning early on null or on itself.
        /// As in Clone, Misc and End get new arrays, while members and lines are assigned as the
        /// same objects. The caches are left in place and refreshed by the interface getters on
        /// their next read.
        /// </summary>
        public virtual void Copy(HingeDetailInfo from)
        {
            if (from == null || this == from)
                return;

            this.HingeID = from.HingeID;
            this.PerpendicularLine = from.PerpendicularLine;
            this.HingeHeightLine = from.HingeHeightLine;
            this.OriginMbr = from.OriginMbr;
            this.HingeHeight = from.HingeHeight;
            this.MLA = from.MLA;
            this.MLB = from.MLB;
            this.InputMethod = from.InputMethod;
            this.IsModifiedInVersaTruss = from.IsModifiedInVersaTruss;
            this.IsOnSplice = from.IsOnSplice;
            this.SwingRadius = from.SwingRadius;
            this.StartPnt = from.StartPnt;
            this.EndPnt = from.EndPnt;
            this.HingeRadiusLine1 = from.HingeRadiusLine1;
            this.HingeRadiusLine2 = from.HingeRadiusLine2;
            this.IsSetHingeRadius = from.IsSetHingeRadius;
            this.IsAllowSheathedValue = from.IsAllowSheathedValue;
            this.AofLine1 = from.AofLine1;
            this.BofLine1 = from.BofLine1;
            this.CofLine1 = from.CofLine1;
            this.AofLine2 = from.AofLine2;
            this.BofLine2 = from.bofLine2;
            this.CofLine2 = from.CofLine2;
            this.Where1 = from.Where1;
            this.Where2 = from.Where2;
            this.PrimaryMember = from.PrimaryMember;
            this.SecondaryMember = from.SecondaryMember;
            this.GapMember = from.GapMember;
            this.Misc = from.Misc == null ? null : new Member[from.Misc.Length];
            if (this.Misc != null)
            {
                for (int i = 0; i < Misc.Length; i++)
                    this.Misc[i] = from.Misc[i];
            }
            this.End = from.End == null ? null : (Int32[])from.End.Clone();
            this.Location = from.Location;
            this.DetailID = from.DetailID;
            this.IsMovable = from.IsMovable;
            this.IsSpliceRequired = from.IsSpliceRequired;
            this.GapWidth = from.GapWidth;
        }
    }
}
