/*
 * Holds a set of FixityTypes flags together with minimum and maximum depth and thickness limits,
 * and decodes those flags into booleans and option enums. Fields are readonly, so each static Set
 * method builds a new Fixity that copies every value except the one being changed. Equality, the
 * == and != operators and the hash code all compare the flags and all four limits. Empty is one
 * shared instance with no flags and zero limits, created by the static constructor.
 */
using System;
using System.Linq;
using LormeNix.Foundation.Utilities.Arrays;

namespace LormeNix.Materials.Common.Truss
{
    public class Fixity
    {
        #region Fields

        private readonly FixityTypes _fixityType;
        private readonly float _minDepth;
        private readonly float _minThickness;
        private readonly float _maxDepth;
        private readonly float _maxThickness;

        #endregion

        #region Properties

        public FixityTypes FixityType
        {
            get { return _fixityType; }
        }

        public float MinDepth
        {
            get { return _minDepth; }
        }

        public float MinThickness
        {
            get { return _minThickness; }
        }

        public float MaxDepth
        {
            get { return _maxDepth; }
        }

        public float MaxThickness
        {
            get { return _maxThickness; }
        }

        public ThickDepthOptionsEnum ThicknessOption
        {
            get
            {
                // Fix wins over Max: if both FixWidth and MaxWidth are set, the result is Fix.
                // With neither set the result is Any, so None is never returned.
                return IsFixThickness ? ThickDepthOptionsEnum.Fix : IsMaxThickness ? ThickDepthOptionsEnum.Max : ThickDepthOptionsEnum.Any;
            }
        }

        public ThickDepthOptionsEnum DepthOption
        {
            get
            {
                return IsFixDepth ? ThickDepthOptionsEnum.Fix : IsMaxDepth ? ThickDepthOptionsEnum.Max : ThickDepthOptionsEnum.Any;
            }
        }

        public bool IsFixSpecies
        {
            // This uses a non-zero test, which is true if any bit of the mask is set. The getters
            // that compare with == need every bit of their mask, so the two forms differ only for
            // a member that spans more than one bit.
            get { return (_fixityType & FixityTypes.FixSpecies) != 0; }
        }

        public bool IsFixGrade
        {
            get { return (_fixityType & FixityTypes.FixGrade) != 0; }
        }

        public bool IsFixDepth
        {
            get { return ((_fixityType & FixityTypes.FixDepth) == FixityTypes.FixDepth); }
        }

        public bool IsMaxDepth
        {
            get { return ((_fixityType & FixityTypes.MaxDepth) == FixityTypes.MaxDepth); }
        }

        public bool IsMinDepth
        {
            get { return ((_fixityType & FixityTypes.MinDepth) == FixityTypes.MinDepth); }
        }

        public bool IsFixThickness
        {
            get { return ((_fixityType & FixityTypes.FixWidth) == FixityTypes.FixWidth); }
        }

        public bool IsMaxThickness
        {
            get { return ((_fixityType & FixityTypes.MaxWidth) == FixityTypes.MaxWidth); }
        }

        public bool IsMinThickness
        {
            get { return ((_fixityType & FixityTypes.MinWidth) == FixityTypes.MinWidth); }
        }

        public bool IsFixSize
        {
            // All bits of FixSize must be present for this to be true.
            get { return ((_fixityType & FixityTypes.FixSize) == FixityTypes.FixSize); }
        }

        public bool IsFixCondition
        {
            get { return (_fixityType & FixityTypes.FixCondition) != 0; }
        }

        public bool IsFixTreatment
        {
            get { return (_fixityType & FixityTypes.FixTreatment) != 0; }
        }

        public bool IsFixFlatwise
        {
            get { return ((_fixityType & FixityTypes.FixFlatwise) == FixityTypes.FixFlatwise); }
        }

        public bool IsFixEdgewise
        {
            get { return ((_fixityType & FixityTypes.FixEdgewise) == FixityTypes.FixEdgewise); }
        }

        public OrientationOptionsEnum OrientationOption
        {
            get
            {
                // Masks bits 11 and 12 and shifts them down, giving 0 to 3. For example, flags
                // with 0x1000 set give 0x1000 >> 11 = 2, which is Edge.
                var ret = (OrientationOptionsEnum)(((uint)_fixityType & 0x1800u) >> 11);
                // A zero field reads as Flat, so None is never returned. A value of 3 has no named
                // member and is passed back as the raw number.
                return ret == 0 ? OrientationOptionsEnum.Flat : ret;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Values are stored as given, with no check that a minimum is below its maximum.
        /// </summary>
        public Fixity(FixityTypes fixityType, float minDepth, float minThickness, float maxDepth, float maxThickness)
        {
            _fixityType = fixityType;
            _minDepth = minDepth;
            _minThickness = minThickness;
            _maxDepth = maxDepth;
            _maxThickness = maxThickness;
        }

        /// <summary>
        /// All four limits start at zero.
        /// </summary>
        public Fixity(FixityTypes fixityType)
            : this(fixityType, 0, 0, 0, 0)
        { }
        #endregion

        #region Methods

        public static Fixity SetBit(Fixity fixity, FixityTypes bit, bool value)
        {
            // When value is true, every bit in bit is ORed in. When it is false, those bits are
            // cleared with the complement, and all other flags are kept.
            return new Fixity(value ? (fixity._fixityType | bit) : (fixity._fixityType & ~bit), fixity._minDepth, fixity._minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        public static Fixity SetType(Fixity fixity, FixityTypes fixityType)
        {
            return new Fixity(fixityType, fixity._minDepth, fixity._minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        public static Fixity SetThicknessOption(Fixity fixity, ThickDepthOptionsEnum thicknessOption)
        {
            var fixityType = fixity._fixityType;
            // Both bits are cleared first, so the result holds at most one of them. Any and None
            // both leave them clear, and the getter then reads Any.
            fixityType &= ~(FixityTypes.FixWidth | FixityTypes.MaxWidth);
            if (thicknessOption == ThickDepthOptionsEnum.Fix)
                fixityType |= FixityTypes.FixWidth;
            else if (thicknessOption == ThickDepthOptionsEnum.Max)
                fixityType |= FixityTypes.MaxWidth;
            return new Fixity(fixityType, fixity._minDepth, fixity._minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        public static Fixity SetDepthOption(Fixity fixity, ThickDepthOptionsEnum depthOption)
        {
            var fixityType = fixity._fixityType;
            // Only the Fix and Max depth bits are reset; MinDepth and all other flags are kept.
            fixityType &= ~(FixityTypes.FixDepth | FixityTypes.MaxDepth);
            if (depthOption == ThickDepthOptionsEnum.Fix)
                fixityType |= FixityTypes.FixDepth;
            else if (depthOption == ThickDepthOptionsEnum.Max)
                fixityType |= FixityTypes.MaxDepth;
            return new Fixity(fixityType, fixity._minDepth, fixity._minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        /// <summary>
        /// These setters change one limit and copy the flags and the other three limits unchanged.
        /// </summary>
        public static Fixity SetMinDepth(Fixity fixity, float minDepth)
        {
            return new Fixity(fixity._fixityType, minDepth, fixity._minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        public static Fixity SetMinThickness(Fixity fixity, float minThickness)
        {
            return new Fixity(fixity._fixityType, fixity._minDepth, minThickness, fixity._maxDepth, fixity._maxThickness);
        }

        public static Fixity SetMaxDepth(Fixity fixity, float maxDepth)
        {
            return new Fixity(fixity._fixityType, fixity._minDepth, fixity._minThickness, maxDepth, fixity._maxThickness);
        }

        public static Fixity SetMaxThickness(Fixity fixity, float maxThickness)
        {
            return new Fixity(fixity._fixityType, fixity._minDepth, fixity._minThickness, fixity._maxDepth, maxThickness);
        }

        public bool Same(Fixity item)
        {
            if (item is null)
                return false;
            if (ReferenceEquals(this, item))
                return true;

            // Floats are compared exactly, so a NaN limit makes two separate instances unequal
            // even when every field matches.
            return _fixityType == item._fixityType &&
                   _minDepth == item._minDepth &&
                   _minThickness == item._minThickness &&
                   _maxDepth == item._maxDepth &&
                   _maxThickness == item._maxThickness;
        }

        public bool Equals(Fixity item)
        {
            return Same(item);
        }

        public override bool Equals(object obj)
        {
            // A non-Fixity argument becomes null through as, and Same returns false for it.
            return Same(obj as Fixity);
        }

        public override int GetHashCode()
        {
            // Equal instances have equal fields and so equal hashes. XOR also gives the same hash
            // when, for example, the minimum and maximum depth swap values.
            return _fixityType.GetHashCode() ^ _maxDepth.GetHashCode() ^ _maxThickness.GetHashCode()
                ^ _minDepth.GetHashCode() ^ _minThickness.GetHashCode();
        }

        public static bool operator ==(Fixity f1, Fixity f2)
        {
            if (ReferenceEquals(f1, f2)) //Check to see if both items point to the same instance including if both are nulls.
                return true;

            if (f1 is null)//Check to see if f1 is null (f2 can not be null at this point.)
                return false;

            // f2 is a Fixity here, so this calls the typed Equals, which returns false when f2 is
            // null.
            return f1.Equals(f2);//Both items are equal or not null, so call Equals to check the values.
        }

        public static bool operator !=(Fixity f1, Fixity f2)
        {
            return !(f1 == f2);
        }
        #endregion

        #region Static Properties

        /// <summary>
        /// Because no instance can change, every caller shares this one. A == test against it
        /// matches any Fixity with no flags and all limits at zero.
        /// </summary>
        public static Fixity Empty
        {
            get { return _empty; }
        }

        /// <summary>
        /// The numbers line up with the two-bit orientation field decoded by OrientationOption.
        /// </summary>
        public enum OrientationOptionsEnum : byte
        {
            None = 0,
            Flat = 1,
            Edge = 2,
        }

        /// <summary>
        /// The option getters never return None. SetThicknessOption and SetDepthOption treat None
        /// like Any by leaving both bits clear.
        /// </summary>
        public enum ThickDepthOptionsEnum : byte
        {
            None,
            Any,
            Fix,
            Max
        }
        #endregion

        #region Static Fields

        static private readonly Fixity _empty;

        #endregion

        #region Static Constructor

        static Fixity()
        {
            _empty = new Fixity(FixityTypes.None);
        }
        #endregion
    }
}
