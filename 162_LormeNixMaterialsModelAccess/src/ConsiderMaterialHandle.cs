using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// One material of a consider list (the materials a design may pick from), with the sizes the
    /// list is ordered and stepped by. Kinds without a size leave them null.
    /// </summary>
    public abstract class ConsiderMaterialHandle
    {
        private readonly Guid _considerListId;
        private readonly MaterialHandle _material;
        private readonly string _name;

        public Guid ConsiderListId => _considerListId;

        public MaterialHandle Material => _material;

        public MaterialKey Key => _material?.Key ?? new MaterialKey(Guid.Empty);

        public Guid Id => _material?.Id ?? Guid.Empty;

        public Guid MaterialID => _material?.Id ?? Guid.Empty;

        public string Name => _material?.Name ?? _name;

        public virtual float? ActualWidth => null;
        public virtual float? ActualDepth => null;
        public virtual float? NominalWidth => null;
        public virtual float? NominalDepth => null;

        /// <summary>
        /// The sizes the list compares materials by when stepping to a larger or smaller one.
        /// </summary>
        public virtual float? ComparisonWidth => null;
        public virtual float? ComparisonDepth => null;
        public virtual float? MaxLength => null;
        public virtual string Species => string.Empty;
        public virtual string Grade => string.Empty;
        public virtual string Condition => string.Empty;
        public virtual string Treatment => string.Empty;
        public virtual string DesignUsage => string.Empty;

        // Whether the material carries the attribute (a value), which the materials API's
        // substitution checks (part 159) compare only when both materials do.
        public bool HasSpecies => !string.IsNullOrEmpty(Species);
        public bool HasGrade => !string.IsNullOrEmpty(Grade);
        public bool HasCondition => !string.IsNullOrEmpty(Condition);
        public bool HasTreatment => !string.IsNullOrEmpty(Treatment);

        protected ConsiderMaterialHandle(Guid considerListId, MaterialHandle material)
        {
            _considerListId = considerListId;
            _material = material ?? throw new ArgumentNullException(nameof(material));
        }

        /// <summary>
        /// An entry with no material, shown by name: the one that stands for settings whose
        /// materials differ.
        /// </summary>
        private ConsiderMaterialHandle(string name)
        {
            _considerListId = Guid.Empty;
            _name = name;
        }

        public static ConsiderMaterialHandle GetDiffersMaterial(string name) => new DiffersMaterial(name);

        private sealed class DiffersMaterial : ConsiderMaterialHandle
        {
            public DiffersMaterial(string name) : base(name) { }
        }

        public override bool Equals(object obj) =>
            obj is ConsiderMaterialHandle other && other._considerListId == _considerListId
            && (_material == null ? ReferenceEquals(this, other) : other._material != null && other._material.Key == _material.Key);

        public override int GetHashCode() => _considerListId.GetHashCode() ^ Id.GetHashCode();

        public override string ToString() => Name;
    }

    /// <summary>
    /// A consider-list entry over a material handle of type T.
    /// </summary>
    public class ConsiderMaterialHandle<T> : ConsiderMaterialHandle where T : MaterialHandle
    {
        public new T Material => (T)base.Material;

        public ConsiderMaterialHandle(Guid considerListId, T material)
            : base(considerListId, material)
        {
        }
    }
}
