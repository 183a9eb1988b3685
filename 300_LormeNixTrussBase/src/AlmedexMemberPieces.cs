using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// The first, last and first truss members are held as references. Storage and lookup of all
    /// members is left to derived classes.
    /// </summary>
    [Serializable]
    public abstract class AlmedexMemberPieces : IMemberPieces
    {
        private Member _firstMember;
        private Member _lastMember;
        private Member _firstTrussMember;

        public virtual Member FirstMember
        {
            get { return _firstMember; }
            set { _firstMember = value; }
        }

        public virtual Member LastMember
        {
            get { return _lastMember; }
            set { _lastMember = value; }
        }

        public virtual Member FirstTrussMember
        {
            get { return _firstTrussMember; }
            set { _firstTrussMember = value; }
        }

        #region Constructors and Finalizers

        public AlmedexMemberPieces()
        {
            Initialize();
        }

        #endregion

        #region Public Members

        public virtual void Initialize()
        {
            FirstMember = null;
            LastMember = null;
            FirstTrussMember = null;
        }

        #endregion

        /// <summary>
        /// Gets or sets the top left vertical member line.
        /// </summary>
        public abstract MLine lnpV0 { get; set; }

        /// <summary>
        /// Gets or sets the top right vertical member line used for HP truss.
        /// </summary>
        public abstract MLine lnpV99 { get; set; }

        /// <summary>
        /// Gets or sets the top right horizontal member line.
        /// </summary>
        public abstract MLine lnpH0 { get; set; }

        /// <summary>
        /// Gets or sets the first overhang member line.
        /// </summary>
        public abstract MLine lnpOH1 { get; set; }

        /// <summary>
        /// Gets or sets the second overhang member line.
        /// </summary>
        public abstract MLine lnpOH2 { get; set; }

        /// <summary>
        /// Member storage is left to derived classes; none of these members is called by Copy or
        /// Clone.
        /// </summary>
        public abstract Member this[int index] { get; }

        public abstract void Add(Member mbr);

        public abstract void Remove(Member mbr);

        public abstract Member GetMember(string label);

        public abstract Member GetMember(Guid guid);

        public abstract IEnumerable<ITrussMember> AllPieces();

        public abstract void ClearAll();

        /// <summary>
        /// Gets all of the truss members including any sort of scabs, braces or anything else that might be not whole truss related
        /// </summary>
        /// <returns>List of all truss secondary members</returns>
        public abstract IEnumerable<Member> AllMembers();

        /// <summary>
        /// Only members that already exist are copied into; a null target is left null even when
        /// the source has one. A non-null target is copied from the source value even when that
        /// value is null.
        /// </summary>
        public virtual void Copy(AlmedexMemberPieces from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            if (FirstMember != null)
                FirstMember.Copy(from.FirstMember);
            if (LastMember != null)
                LastMember.Copy(from.LastMember);
            if (FirstTrussMember != null)
                FirstTrussMember.Copy(from.FirstTrussMember);
        }

        /// <summary>
        /// The three reference members are cloned separately, so the clone does not share them with
        /// the source.
        /// </summary>
        public virtual object Clone()
        {
            var clone = (AlmedexMemberPieces)MemberwiseClone();

            clone._firstMember = _firstMember == null ? null : (Member)_firstMember.Clone();
            clone._lastMember = _lastMember == null ? null : (Member)_lastMember.Clone();
            clone._firstTrussMember = _firstTrussMember == null ? null : (Member)_firstTrussMember.Clone();

            return clone;
        }

        ITrussMember IMemberPieces.GetMember(Guid guid) => GetMember(guid);

        ITrussMember IMemberPieces.GetMember(string label) => GetMember(label);

        ITrussMember IMemberPieces.FirstMember
        {
            get { return FirstMember; }
            // Values that are not Pieces.Member turn into null through the as cast, so the member
            // is cleared and no exception is thrown.
            set { FirstMember = value as Pieces.Member; }
        }

        ITrussMember IMemberPieces.FirstTrussMember
        {
            get { return FirstTrussMember; }
            set { FirstTrussMember = value as Pieces.Member; }
        }

        ITrussMember IMemberPieces.LastMember
        {
            get { return LastMember; }
            set { LastMember = value as Pieces.Member; }
        }
    }
}
