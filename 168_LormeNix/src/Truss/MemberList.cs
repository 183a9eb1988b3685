/*
 * Holds one truss's members in a list and also links them into a chain through NextMember.
 * Lookups, traversal and hashing walk the chain starting at FirstMember, while Count, the indexer
 * and the filtered queries read the list. Add appends to the list and links the member after the
 * current chain end. Remove takes it out of the list and relinks its predecessor. The outside
 * lines of the members labelled V0, V99, H0, OH1 and OH2 are looked up on first access and cached,
 * and Initialize, ClearAll and ClearReferenceLineCache empty that cache.
 */
using System.Diagnostics;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.ModeledTruss;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Settings;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

namespace LormeNix.Truss
{
    [Serializable]
    public class MemberList : AlmedexMemberPieces, ICloneable, INonFabricatedMembers, ISerializable
    {
        #region Constructors
        public MemberList()
            : base()
        {
        }

        public MemberList(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// These nine labels are the ones IsBasicsMemberLabel treats as basic. FirstTrussMember
        /// skips members carrying them.
        /// </summary>
        public const string V0 = "V0";
        public const string H0 = "H0";
        public const string V99 = "V99";
        public const string OHL = "OHL";   // Overhung Left
        public const string OHR = "OHR";   // Overhung Right
        public const string SCL = "SCL";   // Step/Slope/Scissor/... Left
        public const string SCR = "SCR";   // Step/Slope/Scissor/... Right
        public const string OH1 = "OH1";    // overhung 1
        public const string OH2 = "OH2";    // overhung 2

        #endregion

        /// <summary>
        /// The cached reference lines are not serialized, so after deserialization they are null
        /// and get looked up again on the next read.
        /// </summary>
        [NonSerialized]
        private MLine _lnpV0;
        [NonSerialized]
        private MLine _lnpV99;
        [NonSerialized]
        private MLine _lnpH0;
        [NonSerialized]
        private MLine _lnpOH1;
        [NonSerialized]
        private MLine _lnpOH2;

        #region Implementation of IMembers
        /// <summary>
        /// Reuses the existing list when there is one. The base. assignments reach the base class's
        /// own storage, because the overrides in this class ignore assignments.
        /// </summary>
        public override void Initialize() 
        {
            if (_members == null)
                _members = new List<Member>();
            else
                _members.Clear();
            base.FirstMember = null;
            base.LastMember = null;
            base.FirstTrussMember = null;
            ClearReferenceLineCache();
        }

        public int Count
        {
            get { return _members.Count; }
        }

        /// <summary>
        /// Returns the Member at specified Index in Members List.
        /// </summary>
        public override Member this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing. For example, -1 or Count
                // both give null.
                return ((index >= 0) && (index < _members.Count))
                           ? _members[index]
                           : null;
            }
        }
        #endregion

        private List<Member> _members = new List<Member>();

        /// <summary>
        /// Add and Remove leave the cache alone. Only Initialize, ClearAll and this method reset
        /// it.
        /// </summary>
        public void ClearReferenceLineCache()
        {
            _lnpH0 = null;
            _lnpOH1 = null;
            _lnpOH2 = null;
            _lnpV0 = null;
            _lnpV99 = null;
        }

        /// <summary>
        /// Internal implementation of the HiLite call out in MONO (like the BTM line.  
        /// This is what was previously refered to as V0 (hence the weird name)
        /// </summary>
        public override MLine lnpV0
        {
            get
            {
                // Looked up by InternalLabel. If no V0 member exists or its MLine is empty, the
                // field stays null and the search runs again on every read.
                if (_lnpV0 == null)
                {
                    Member V0member = _members.FirstOrDefault(m => m.InternalLabel == MemberList.V0);
                    if (V0member != null && V0member.MLine.Count > 0)
                    {
                        _lnpV0 = V0member.MLine[LineLocn.Outside];
                    }
                }
                return _lnpV0;
            }
            // Assignments are ignored, because the value is always derived from the members. The
            // same applies to the other reference-line setters.
            set { }
        }

        /// <summary>
        /// Vertical member line passing through MAX X (the right end of the Top Chord Member).
        /// </summary>
        public override MLine lnpV99
        {
            get
            {
                if (_lnpV99 == null)
                {
                    Member V99member = _members.FirstOrDefault(m => m.InternalLabel == MemberList.V99);
                    if (V99member != null && V99member.MLine.Count > 0)
                    {
                        _lnpV99 = V99member.MLine[LineLocn.Outside];
                    }
                }
                return _lnpV99;
            }
            set { }
        }

        /// <summary>
        /// Internal implementation of the HiLite call out of the bottom line.
        /// </summary>
        public override MLine lnpH0
        {
            get
            {
                if (_lnpH0 == null)
                {
                    Member H0member = _members.FirstOrDefault(m => m.InternalLabel == MemberList.H0);
                    if (H0member != null && H0member.MLine.Count > 0)
                    {
                        _lnpH0 = H0member.MLine[LineLocn.Outside];
                    }
                }
                return _lnpH0;
            }
            set { }
        }

        /// <summary>
        /// OH1 Reference line is the internal representation for HiLite
        /// </summary>
        public override MLine lnpOH1
        {
            get
            {
                if (_lnpOH1 == null)
                {
                    Member OH1member = _members.FirstOrDefault(m => m.InternalLabel == MemberList.OH1);
                    if (OH1member != null && OH1member.MLine.Count > 0)
                    {
                        _lnpOH1 = OH1member.MLine[LineLocn.Outside];
                    }
                }
                return _lnpOH1;
            }
            set { }
        }

        /// <summary>
        /// OH2 provides a target for clickable display to indicate what pickMember2 is
        /// in this geometry.
        /// </summary>
        public override MLine lnpOH2
        {
            get
            {
                if (_lnpOH2 == null)
                {
                    Member OH2member = _members.FirstOrDefault(m => m.InternalLabel == MemberList.OH2);
                    if (OH2member != null && OH2member.MLine.Count > 0)
                    {
                        _lnpOH2 = OH2member.MLine[LineLocn.Outside];
                    }
                }
                return _lnpOH2;
            }
            set { }
        }

        public override Member FirstMember
        {
            get
            {
                if (_members == null)
                    return null;
                // This is the head of the chain: the first list entry whose InternalLabel is not
                // empty. Unlabelled entries before it are not reachable by chain walks.
                return _members.FirstOrDefault(member => member.InternalLabel != string.Empty);
            }
            set { }
        }

        public override Member LastMember
        {
            // Recomputed on every read by walking the whole chain.
            get { return GetLastMember(); }
            set { }
        }

        public override Member FirstTrussMember
        {
            get
            {
                // Example: for a list V0, H0, T1, the result is T1, because V0 and H0 are basic
                // labels.
                return _members.FirstOrDefault(member => !IsBasicsMemberLabel(member.InternalLabel) && member.InternalLabel != string.Empty);
            }
            set { }
        }

        public int FirstTrussMemberIndex
        {
            // Unlike FirstTrussMember, an entry with an empty label counts here. Returns -1 when
            // every label is basic.
            get { return _members.FindIndex(member => !IsBasicsMemberLabel(member.InternalLabel)); }
        }

        public override void Remove(Member removedMember)
        {
            if (removedMember == null)
                return;

            // The head is read before removal, because FirstMember is computed from the list and
            // would change once the member is gone.
            Member firstmember = this.FirstMember;
            _members.Remove(removedMember);

            // Removing the head needs no relinking; otherwise the predecessor is
            // pointed past the removed member.
            if (firstmember != removedMember)
                if (firstmember != null)  // walk the chain from the head
                {
                    // Example: for the chain A→B→C, removing B sets A.NextMember to C. B's own
                    // NextMember is left as it was.
                    for (Member lastmember = firstmember;
                         lastmember != null;
                         lastmember = lastmember.NextMember)
                    {
                        if (lastmember.NextMember == removedMember)
                        {
                            lastmember.NextMember = removedMember.NextMember;
                            break;
                        }
                    }
                }
        }

        public Member GetLastMember()
        {
            // Walks the whole chain and keeps the last member with a non-empty label. For the
            // chain A, B, then an unlabelled member, the result is B.
            Member lastMember = null;
            for (Member member = this.FirstMember;
                    member != null;
                    member = member.NextMember)
            {
                if (member.InternalLabel != string.Empty)
                    lastMember = member;
            }
            return lastMember;
        }

        public override void ClearAll()
        {
            _members.Clear();
            // As in Initialize, these write to the base class's storage.
            base.FirstMember = null;
            base.FirstTrussMember = null;
            base.LastMember = null;

            ClearReferenceLineCache();
        }

        public int IndexOf(Member mbr)
        {
            return _members.IndexOf(mbr);
        }

        public override void Add(Member mbr)
        {
            // The assertion runs only in debug builds. Release builds accept a member without
            // material.
            Debug.Assert(((Piece) mbr).Material != null, "The Material cannot be NULL");
            // The new member's old link is cleared so that it becomes the end of the chain.
            mbr.NextMember = null;

            // LastMember stops at the last labelled member, so the loop goes on past trailing
            // unlabelled members to the real end. If there is no labelled member, the new member
            // is not linked to anything.
            Member last = LastMember;
            while (last != null && last.NextMember != null)
                last = last.NextMember;
            if (last != null)
            {
                last.NextMember = mbr;
            }

            _members.Add(mbr);
        }

        public override Member GetMember(string label)
        {
            Member foundMember = null;
            for (Member member = this.FirstMember;
                    member != null;
                    member = member.NextMember)
            {
                // Matches either the Label or the InternalLabel. The first match along the chain
                // wins.
                if (((Piece)member).Label == label || member.InternalLabel == label)
                {
                    foundMember = member;
                    break;
                }
            }

            return foundMember;
        }

        /// <summary>
        /// This enumerator is a type safe enumerator for ITrussMember pieces.
        /// </summary>
        public override IEnumerable<ITrussMember> AllPieces()
        {
            var pieces = new List<ITrussMember>();
            GetPieces(pieces);
            return pieces;
        }

        internal void GetPieces<T>(IList<T> pieces)
            where T : class, IPiece
        {
            T piece;
            for (Member member = this.FirstMember;
                 member != null;
                 member = member.NextMember)
            {
                if (IsValidMember(member, out piece))
                    pieces.Add(piece);
            }
        }

        private bool IsValidMember<T>(Member member, out T piece)
            where T : class, IPiece
        {
            piece = member as T;
            // A member is valid when it has type T, exists, has a material and a non-empty
            // polygon, and is a SolidMember. The viewer application also drops reference lines,
            // while other applications drop members whose material is a NullMaterial.
            bool isValidMember = ((piece != null) && member.Exist && (((Piece)member).Material != null) && (member.Polygon.Count > 0) &&
                                  (member is SolidMember));
            if (isValidMember && ApplicationSettings.IsViewerApplication)
            {
                isValidMember &= !IsReferenceLine(member);
            }
            else if(isValidMember)
                isValidMember &= (((Piece)member).Material is NullMaterial == false);
            return isValidMember;
        }

        public override Member GetMember(Guid id)
        {
            for (Member member = this.FirstMember;
                     member != null;
                     member = member.NextMember)
            {
                if (((Piece)member).ID == id)
                {
                    return member;
                }
            }
            return null;
        }

        public override IEnumerable<Member> AllMembers()
        {
            // A null list is replaced with an empty one, so callers always get a sequence.
            if (_members == null)
                _members = new List<Member>();
            return _members;
        }

        /// <summary> 
        /// Throws an exception if newMember is already in the list.
        /// </summary> 
        [Conditional("DEBUG")]
        void CheckForDuplicateMembers(List<Member> list, Member newMember)
        {
            if (list.Contains(newMember))
                throw new System.Exception(String.Format("Member being added {0} has already exist in the list!", newMember));
        }

        public override void Copy(AlmedexMemberPieces from)
        {
            if (null == from || this == from)
                return;

            base.Copy(from);
            // When from is not a MemberList, only the base part is copied and the members stay as
            // they were.
            MemberList memberPiece = from as MemberList;

            if (null != memberPiece)
            {
                // Takes the same lock that Clone takes on this object, so a Clone of this list
                // cannot run while it is being rebuilt.
                lock (this)
                {
                    Initialize();

                    // Each source member is taken as a TrussMember and copied into a new one. Add
                    // links the copies in the source's list order.
                    foreach (LormeNix.Parts.TrussMember ceMember in memberPiece._members)
                    {
                        LormeNix.Parts.TrussMember tbMember = new LormeNix.Parts.TrussMember();
                        tbMember.Copy(ceMember);
                        Add(tbMember);
                    }
                }
            }
        }

        public override object Clone()
        {
            MemberList memberPieces = (MemberList)base.Clone();
            lock (this)
            {
                // The deep clone is taken under the lock, so the clone gets its own members,
                // separate from this list.
                memberPieces._members = _members == null ? null : CloneHelper.DeepClone<Member>(_members);
            }
            return memberPieces;
        }

        public static bool IsReferenceLine(Member mp)
        {
            // Thirteen member types count as reference lines. ReferenceLines and the viewer filter
            // in IsValidMember use this test.
            return mp.MemberType == MemberType.InvisibleLine ||
                   mp.MemberType == MemberType.BearingReferenceLine ||
                   mp.MemberType == MemberType.Reference ||
                   mp.MemberType == MemberType.V02LC ||
                   mp.MemberType == MemberType.V129LC ||
                   mp.MemberType == MemberType.BearingReferenceWallLine ||
                   mp.MemberType == MemberType.V99LC ||
                   mp.MemberType == MemberType.V99 ||
                   mp.MemberType == MemberType.HeelDetail ||
                   mp.MemberType == MemberType.TrussToTrussReferenceLine ||
                   mp.MemberType == MemberType.HeelDetailP ||
                   mp.MemberType == MemberType.FalseVeeTop ||
                   mp.MemberType == MemberType.NotchingReferenceLine;
        }

        public static bool IsBasicsMemberLabel(string label)
        {
            if (label == V0) return true;
            if (label == H0) return true;
            if (label == V99) return true;
            if (label == OHL) return true;
            if (label == OHR) return true;
            if (label == SCL) return true;
            if (label == SCR) return true;
            if (label == OH1) return true;
            if (label == OH2) return true;
            return false;
        }

        public IEnumerable<ITrussMember> ReferenceLines()
        {
            // The Where query is lazy, so it reflects any changes made to the list before it is
            // enumerated. The same holds for RemovedMembers and SiteCutMembers.
            return _members.Where(member => member.Exist && IsReferenceLine(member));
        }

        public IEnumerable<ITrussMember> RemovedMembers()
        {
            return _members.Where(member => member.Exist == false );
        }

        public IEnumerable<ITrussMember> SiteCutMembers()
        {
            return _members.Where(member => member.MemberType == MemberType.SiteCut );
        }

        /// <summary>
        /// Implmentation of ISerializable Interface
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The list is set aside and restored after writing, so only the written data holds
            // null for an empty list. The live object keeps its empty list.
            List<Member> members = _members;
            if (_members != null && _members.Count == 0)
                _members = null;
            SerializationHelper.GetFieldData(this, info, context);
            _members = members;

        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            // The walk starts at FirstTrussMember, so basic members ahead of it on the chain do
            // not count.
            for (Member member = FirstTrussMember;
                     member != null;
                     member = member.NextMember)
            {
                // Only add the area and material id a hash, as they are the only member properties that really uniquely
                // identifies a beam member.
                if (member.Exist && member.Polygon.Count > 2)
                {
                    // The contributions are combined with XOR, so order does not matter. Two
                    // members with the same area and material cancel each other out.
                    hashcode ^= Polygon2DUtils.CalcArea(member.Polygon).GetHashCode() ^ ((Piece)member).Material.Id.GetHashCode();
                }
            }
            return hashcode;
        }
    }
}
