using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A material odd sizes can be cut from (lumber), as the odd-size grids show it: its sizes and
    /// the values an odd size inherits from it.
    /// </summary>
    public abstract class OddSizeSourceHandle : IComparable<OddSizeSourceHandle>, IMaterialContainer
    {
        private readonly MaterialHandle _material;
        private readonly NameCell _name;

        public MaterialHandle Material => _material;

        public NameCell Name => _name;

        public virtual float ActualWidth => 0f;
        public virtual float ActualDepth => 0f;
        public virtual float NominalWidth => 0f;
        public virtual float NominalDepth => 0f;
        public virtual RealCell Width => null;
        public virtual RealCell Depth => null;
        public virtual RealCell MaxLength => null;
        public virtual SizeCell Size => null;
        public virtual GradeCell Grade => null;
        public virtual string Species => string.Empty;
        public virtual string Condition => string.Empty;
        public virtual string Treatment => string.Empty;
        public virtual string DesignUsage => string.Empty;
        public virtual DesignUsageTypes DesignUsageEnum => default(DesignUsageTypes);
        public virtual string Manufacturer => string.Empty;
        public virtual string Series => string.Empty;

        protected OddSizeSourceHandle(MaterialHandle material)
        {
            _material = material ?? throw new ArgumentNullException(nameof(material));
            _name = new NameCell(material.OriginalName);
        }

        /// <summary>
        /// By name; a null other sorts first.
        /// </summary>
        public virtual int CompareTo(OddSizeSourceHandle other)
        {
            return other == null ? 1 : _name.CompareTo(other._name);
        }

        public override string ToString() => _name.Text;

        /// <summary>
        /// The id of the source material.
        /// </summary>
        public Guid Id => _material.Id;

        /// <summary>
        /// The place of the source in the list as filtered, from 1.
        /// </summary>
        public int Order { get; set; }
    }
}
