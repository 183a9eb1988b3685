using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// The fixity a material setting holds and edits: the flags and the depth and thickness limits
    /// of the catalogue's immutable <see cref="Fixity"/>, settable one by one.
    /// </summary>
    [Serializable]
    public class EditableFixity : BaseEntity, IFixity
    {
        private FixityTypes _fixityType;
        private float _minDepth;
        private float _minThickness;
        private float _maxDepth;
        private float _maxThickness;

        public EditableFixity(Fixity fixity)
        {
            _fixityType = fixity.FixityType;
            _minDepth = fixity.MinDepth;
            _minThickness = fixity.MinThickness;
            _maxDepth = fixity.MaxDepth;
            _maxThickness = fixity.MaxThickness;
        }

        public FixityTypes FixityType
        {
            get { return _fixityType; }
            set { Set(ref _fixityType, value, "FixityType"); }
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

        public Fixity ToImmutable()
        {
            return new Fixity(_fixityType, _minDepth, _minThickness, _maxDepth, _maxThickness);
        }
    }

    /// <summary>
    /// The editable form of the catalogue's immutable fixity.
    /// </summary>
    public static class FixityExtensions
    {
        public static IFixity ToMutable(this Fixity fixity)
        {
            return new EditableFixity(fixity);
        }
    }
}
