/*
 * Refers to one line of a Member by pairing the member with a LineLocn. The ln property reads and
 * writes that line inside the member's own line collection. Equality and hashing use only the
 * member and location, and Copy takes over both. Clone is a memberwise copy that still points at
 * the same Member.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities;
using LormeNix.Defaults;

namespace LormeNix.Pieces
{
    [Serializable]
    public class MLine : IMLine, ICloneable
    { 
        Member _member;

        public MLine()
        {
            Initialize(null, 0, null);
        }

        public MLine(Member member)
        {
            Initialize(member, 0, null);
        }

        public MLine(Member member, LineLocn where)
        {
            Initialize(member, where, null);
        }

        public MLine(Member member, LineLocn where, Line line)
        {
            // The line-copying initialization runs only when the runtime type is exactly MLine.
            // For a derived type this constructor leaves the member null and the location at its
            // default.
            if (this.GetType().ToString() == "LormeNix.Pieces.MLine")
                Initialize(member, where, line);
        }

        public void Initialize(Member member, LineLocn where, Line line)
        {
            _member = member;
            _where  = where;
            // The given line's contents are copied into the member's existing line at where; the
            // MLine keeps no line of its own. Nothing is copied without both a member and a line.
            if (line != null && member != null)
                _member.ln[where].Copy(line);
        }

        public void Initialize()
        {
            Initialize(null, 0, null);
        }

        public Line ln
        {
            get
            {
                // With no member the getter returns null. The setter then does nothing; with a
                // member it copies into the existing Line, so other holders of that Line see the
                // change.
                if (_member != null)
                    return member.ln[_where];
                return null;
            }
            set
            {
                if (this._member != null)
                    member.ln[_where].Copy(value);
            }
        }

        Line IMLine.Line { get { return ln; } }

        ITrussMember IMLine.Member { get { return member; } }

        public Member member
        {
            get { return _member;  }
            set { _member = value; }
        }

        /// <summary>
        /// Same backing field as member.
        /// </summary>
        public Member mp
        {
            get { return _member; }
            set { _member = value; }
        }

        LineLocn _where;
        public LineLocn Where
        {
            get { return _where;   }
            set { _where = value; }
        }

        public int iWhere { get {return (int)_where;}}

        public static bool operator ==(MLine mln1, MLine mln2)
        {
            // Two null references are equal and one null is not. Otherwise two MLines on the same
            // member are equal only when their locations also match.
            if ((object)mln1 == null && (object)mln2 == null)
                return true;
            if ((object)mln1 == null || (object)mln2 == null)
                return false;

            return ((mln1.member == mln2.member) && (mln1.Where == mln2.Where));
        }

        public static bool operator !=(MLine mln1, MLine mln2)
        {
            return !(mln1 == mln2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MLine)) return false;
            return (this == (MLine)obj);
        }

        /// <summary>
        /// The hash is based on the member and location, matching equality.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash mixes the same two values that equality compares. For example, a member
            // hash of 10 at location 2 gives 3970 ^ 2 = 3968, and a null member gives 0 ^
            // location.
            int h = ((object)_member == null) ? 0 : _member.GetHashCode();
            return (h * 397) ^ ((int)_where).GetHashCode();
        }

        public virtual void Copy(MLine from)
        {
            if (from == null || (object)this == (object)from)
                return;

            // Only the member reference and location are taken over, so both MLines then name the
            // same Member.
            _member = from.member;
            _where = from.Where;
        }

        public virtual object Clone()
        {
            // A memberwise copy, so the clone refers to the same Member as this one.
            return this.MemberwiseClone();
        }
    }
}
