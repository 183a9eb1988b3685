/*
 * Serves as a value key for consolidating parts. Two items are equal when their width, depth and
 * length round to the same count of tolerance steps from Units.TolSixteenthInchToInternal and
 * their grade and species strings match exactly. GetHashCode uses the same rounding, so equal
 * items hash alike.
 */
using Daldaren.Shared;
using System;

namespace Daldaren.ServiceInterfaces
{
    public class PartIDConsolidationItem
    {
        private float _memberWidth;
        private float _memberDepth;
        private float _memberLength;
        private string _grade;
        private string _species;

        /// <summary>
        /// Grade and Species start empty rather than null because GetHashCode calls GetHashCode on
        /// both and would throw on null, while Equals compares them with == and copes with null.
        /// </summary>
        public PartIDConsolidationItem()
        {
            _grade = string.Empty;
            _species = string.Empty;
        }

        public float MemberWidth
        {
            get
            {
                return _memberWidth;
            }

            set
            {
                _memberWidth = value;
            }
        }

        public float MemberDepth
        {
            get
            {
                return _memberDepth;
            }

            set
            {
                _memberDepth = value;
            }
        }

        public float MemberLength
        {
            get
            {
                return _memberLength;
            }

            set
            {
                _memberLength = value;
            }
        }

        public string Grade
        {
            get
            {
                return _grade;
            }

            set
            {
                _grade = value;
            }
        }

        public string Species
        {
            get
            {
                return _species;
            }

            set
            {
                _species = value;
            }
        }

        public override bool Equals(object o)
        {
            PartIDConsolidationItem p = o as PartIDConsolidationItem;
            if (p != null)
            {
                // Math.Round rounds halves to even, so values of 2.5 and 3.5 steps become 2 and 4,
                // while 2.4 and 1.6 steps both become 2 and compare equal.
                float sixteenth = Units.TolSixteenthInchToInternal;
                return (Math.Round(MemberWidth / sixteenth) == Math.Round(p.MemberWidth / sixteenth))
                    && (Math.Round(MemberDepth / sixteenth) == Math.Round(p.MemberDepth / sixteenth))
                    && (Math.Round(MemberLength / sixteenth) == Math.Round(p.MemberLength / sixteenth))
                    && Grade == p.Grade
                    && Species == p.Species;
            }
            return false;
        }

        /// <summary>
        /// Changing any property changes the hash, so an item must not be mutated while it is a key
        /// in a dictionary or set.
        /// </summary>
        public override int GetHashCode()
        {
            float oneSixteenth = Units.TolSixteenthInchToInternal;
            return Grade.GetHashCode() ^ Species.GetHashCode() 
                ^ Math.Round(MemberWidth / oneSixteenth).GetHashCode() 
                ^ Math.Round(MemberDepth / oneSixteenth).GetHashCode() 
                ^ Math.Round(MemberLength / oneSixteenth).GetHashCode();
        }
    }
}
