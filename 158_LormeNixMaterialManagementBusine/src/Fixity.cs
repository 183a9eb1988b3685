using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The fixity a material setting holds and edits: the flags and the depth and thickness limits
    /// of the catalogue's immutable <see cref="LormeNix.Materials.Common.Truss.Fixity"/>, settable
    /// one by one.
    /// </summary>
    [Serializable]
    public class Fixity : BaseEntity, IFixity
    {
        private FixityTypes _fixityType;
        private float _minDepth;
        private float _minThickness;
        private float _maxDepth;
        private float _maxThickness;

        public Fixity(LormeNix.Materials.Common.Truss.Fixity fixity)
        {
            _fixityType = fixity.FixityType;
            _minDepth = fixity.MinDepth;
            _minThickness = fixity.MinThickness;
            _maxDepth = fixity.MaxDepth;
            _maxThickness = fixity.MaxThickness;
        }

        public Fixity(MAT_FIXITY fixityEnumValue, float maxDepth, float maxThickness, float minDepth, float minThickness)
        {
            _fixityType = (FixityTypes)fixityEnumValue;
            _maxDepth = maxDepth;
            _maxThickness = maxThickness;
            _minDepth = minDepth;
            _minThickness = minThickness;
        }

        /// <summary>
        /// A fixity with no type and no size bounds, new at each read.
        /// </summary>
        public static Fixity Empty => new Fixity(default(MAT_FIXITY), 0f, 0f, 0f, 0f);

        public FixityTypes FixityType
        {
            get { return _fixityType; }
            set { Set(ref _fixityType, value, "FixityType"); }
        }

        /// <summary>
        /// The flags under the suite's older name; the bits are those of <see cref="FixityType"/>.
        /// </summary>
        public MAT_FIXITY FixityEnumValue
        {
            get { return (MAT_FIXITY)_fixityType; }
            set { FixityType = (FixityTypes)value; }
        }

        public float MinDepth
        {
            get { return _minDepth; }
            set { Set(ref _minDepth, value, "MinDepth"); }
        }

        public float MinThickness
        {
            get { return _minThickness; }
            set { Set(ref _minThickness, value, "MinThickness"); }
        }

        public float MaxDepth
        {
            get { return _maxDepth; }
            set { Set(ref _maxDepth, value, "MaxDepth"); }
        }

        public float MaxThickness
        {
            get { return _maxThickness; }
            set { Set(ref _maxThickness, value, "MaxThickness"); }
        }

        public bool IsFixCondition { get { return Has(MAT_FIXITY.FIX_COND_CLASS); } }

        public bool IsFixDepth { get { return Has(MAT_FIXITY.FIX_DEPTH); } }

        public bool IsFixEdgewise { get { return Has(MAT_FIXITY.FIX_EDGEWISE); } }

        public bool IsFixFlatwise { get { return Has(MAT_FIXITY.FIX_FLATWISE); } }

        public bool IsFixGrade
        {
            get { return Has(MAT_FIXITY.FIX_GRADE); }
            set { SetFlags(MAT_FIXITY.FIX_GRADE, value); }
        }

        /// <summary>
        /// Both the depth and the thickness are fixed.
        /// </summary>
        public bool IsFixSize { get { return Has(MAT_FIXITY.FIXED_SIZE); } }

        public bool IsFixSpecies
        {
            get { return Has(MAT_FIXITY.FIX_SPECIES); }
            set { SetFlags(MAT_FIXITY.FIX_SPECIES, value); }
        }

        public bool IsFixThickness { get { return Has(MAT_FIXITY.FIX_THICKNESS); } }

        public bool IsFixTreatment
        {
            get { return Has(MAT_FIXITY.FIX_TREATMENT_TYPE); }
            set { SetFlags(MAT_FIXITY.FIX_TREATMENT_TYPE, value); }
        }

        public bool IsMaxDepth { get { return Has(MAT_FIXITY.MAX_DEPTH); } }

        public bool IsMaxThickness { get { return Has(MAT_FIXITY.MAX_THICKNESS); } }

        public bool IsMinDepth { get { return Has(MAT_FIXITY.MIN_DEPTH); } }

        public bool IsMinThickness { get { return Has(MAT_FIXITY.MIN_THICKNESS); } }

        private bool Has(MAT_FIXITY flags)
        {
            return (FixityEnumValue & flags) == flags;
        }

        private void SetFlags(MAT_FIXITY flags, bool value)
        {
            FixityType = value ? _fixityType | (FixityTypes)flags : _fixityType & ~(FixityTypes)flags;
        }

        public LormeNix.Materials.Common.Truss.Fixity ToImmutable()
        {
            return new LormeNix.Materials.Common.Truss.Fixity(_fixityType, _minDepth, _minThickness, _maxDepth, _maxThickness);
        }

        /// <summary>
        /// Takes the flags and bounds of another fixity; a null one leaves this as it is.
        /// </summary>
        public void Copy(IFixity from)
        {
            if (from == null)
            {
                return;
            }
            FixityEnumValue = from.FixityEnumValue;
            MinDepth = from.MinDepth;
            MinThickness = from.MinThickness;
            MaxDepth = from.MaxDepth;
            MaxThickness = from.MaxThickness;
        }
    }

    /// <summary>
    /// The editable form of the catalogue's immutable fixity.
    /// </summary>
    public static class FixityExtensions
    {
        public static IFixity ToMutable(this LormeNix.Materials.Common.Truss.Fixity fixity)
        {
            return new Fixity(fixity);
        }
    }
}
