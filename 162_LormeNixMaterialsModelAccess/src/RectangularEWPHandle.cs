/*
 * Wraps one rectangular engineered-wood material from a typed provider as a read-only handle. The
 * constructor copies every scalar attribute out of the provider's TypedMaterial once, so the
 * getters return those captured values. Two members are built lazily and then cached: the design
 * data collection and the size sort data. Explicit interface members map the manufacture width and
 * depth onto every width and depth view the interfaces ask for. Clone turns the handle into a
 * user-defined copy. CreateConsiderMaterial wraps it in a nested item that reads its values back
 * through the handle.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RectangularEWPHandle : TypedMaterialHandle<RectangularEWP>,
                                               IRectangularEWP,
                                               ICloneMaterial
    {
        /// <summary>
        /// These fields are assigned only in the constructor from the provider's TypedMaterial, so
        /// they keep the values present at construction time.
        /// </summary>
        private readonly Guid _manufacturerId;
        private readonly string _condition;
        private readonly float _density;
        private readonly DesignUsageTypes _designUsage;
        /// <summary>
        /// Holds the display text for _designUsage, computed once in the constructor, so the
        /// consider item can return text without converting the enum again.
        /// </summary>
        private readonly string _designUsageString;
        private readonly string _grade;
        private readonly float _manufactureDepth;
        private readonly float _manufactureWidth;
        private readonly string _series;
        private readonly string _size;
        private readonly string _species;
        private readonly string _treatment;

        /// <summary>
        /// Not readonly because DesignDataCollection fills it on first read.
        /// </summary>
        private DesignDataCollection _designDataCollection;
        private readonly float _maxLength;
        private readonly bool _canBeRotated;

        #region Public Properties

        public override MaterialType MaterialType => MaterialType.RectangularEWP;

        public Guid ManufacturerId => _manufacturerId;
        public string Condition => _condition;
        public float Density => _density;
        public DesignUsageTypes DesignUsage => _designUsage;
        public string DesignUsageString => _designUsageString;
        public string Grade => _grade;
        public float ManufactureDepth => _manufactureDepth;
        public float ManufactureWidth => _manufactureWidth;
        public string Series => _series;
        public string Size => _size;
        public string Species => _species;
        public string Treatment => _treatment;

        /// <summary>
        /// Built on first access and reused afterwards. The cast throws InvalidCastException if
        /// Provider does not implement IDesignMaterialProvider, and the field stays null in that
        /// case.
        /// </summary>
        public DesignDataCollection DesignDataCollection => _designDataCollection ?? (_designDataCollection = new DesignDataCollection((IDesignMaterialProvider)Provider));

        public float MaxLength => _maxLength;

        /// <summary>
        /// Defines if this material can be rotated for use in design.
        /// </summary>
        public bool CanBeRotated => _canBeRotated;
        #endregion Public Properties

        #region Interface Properties
        /// <summary>
        /// The depth, design and nominal views all return the manufacture dimensions, so they
        /// always agree with each other. The species abbreviation is always an empty string,
        /// whatever Species holds.
        /// </summary>
        float IHasDepth.Depth => _manufactureDepth;
        float IHasDesignDimensions.DesignDepth => _manufactureDepth;
        float IHasDesignDimensions.DesignWidth => _manufactureWidth;
        float IHasNominals.NominalDepth => _manufactureDepth;
        float IHasNominals.NominalWidth => _manufactureWidth;
        string IHasSpecies.SpeciesAbbr => string.Empty;
        float IHasWidth.Width => _manufactureWidth;
        #endregion Interface Properties

        #region Public Methods

        /// <summary>
        /// Created on first read from the size text, width and depth, then served from
        /// _sizeSortData on later reads.
        /// </summary>
        public SpecialNameComparer.SortData SizeSortData =>
            _sizeSortData ?? (_sizeSortData = new SpecialNameComparer.SortData(_size, _manufactureWidth, _manufactureDepth));

        private SpecialNameComparer.SortData _sizeSortData;

        #endregion

        internal RectangularEWPHandle(ITypedMaterialProvider<RectangularEWP> materialProvider) : base(materialProvider)
        {
            var tm = materialProvider.TypedMaterial;
            _manufacturerId = tm.ManufacturerId;
            _condition = tm.Condition;
            _density = tm.Density;
            _designUsage = tm.DesignUsage;
            _designUsageString = DesignUsageBase.GetDisplayName(_designUsage);
            _grade = tm.Grade;
            _manufactureDepth = tm.ManufactureDepth;
            _manufactureWidth = tm.ManufactureWidth;
            _series = tm.Series;
            _size = tm.Size;
            _species = tm.Species;
            _treatment = tm.Treatment;
            _maxLength = tm.MaxLength;
            _canBeRotated = tm.CanBeRotated;
        }

        #region Implementation of ICloneMaterial

        /// <summary>
        /// Gives the clone a new key made from matCatId and a fresh Guid, so it never shares an
        /// identity with this material. When shallow is true, null is passed for design data.
        /// Otherwise the DesignDataCollection property is passed, which creates it if it was not
        /// read before. The clone takes the name argument as its OriginalName.
        /// </summary>
        public UserDefinedMaterialHandle Clone(string name, Guid matCatId, bool shallow)
        {
            var clone = new UDMRectangularEWPHandle(new MaterialKey(matCatId, Guid.NewGuid()),
                                                    shallow ? null : (IEnumerable<DesignDataHandle>)DesignDataCollection)
                        {
                            OriginalName = name,
                            Description = Description,
                            ActualDepth = _manufactureDepth,
                            ActualWidth = _manufactureWidth,
                            Condition = _condition,
                            DesignUsage = _designUsage,
                            Grade = _grade,
                            Series = _series,
                            Size = _size,
                            Treatment = _treatment,
                            MassPerLength = _density * _manufactureWidth * _manufactureDepth,
                            MaxLength = _maxLength,
                            CanBeRotated = _canBeRotated
                        };
            return clone;
        }

        #endregion

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        /// <summary>
        /// Reads every value live from the wrapped handle instead of copying it. DesignUsage is
        /// exposed as the display string rather than the enum.
        /// </summary>
        class ConsiderMaterialItem : ConsiderMaterialHandle<RectangularEWPHandle>
        {
            public override float? ActualWidth => ThisMaterial.ManufactureWidth;

            public override float? ActualDepth => ThisMaterial.ManufactureDepth;

            public override string Grade => ThisMaterial.Grade;

            public override string Condition => ThisMaterial.Condition;

            public override string Treatment => ThisMaterial.Treatment;

            public override string DesignUsage => ThisMaterial.DesignUsageString;

            public override float? MaxLength => ThisMaterial.MaxLength;

            /// <summary>
            /// This cast holds because the only constructor takes a RectangularEWPHandle and passes
            /// it to the base.
            /// </summary>
            private RectangularEWPHandle ThisMaterial => (RectangularEWPHandle)Material;

            public ConsiderMaterialItem(Guid considerListId, RectangularEWPHandle materialHandle) : base(considerListId, materialHandle)
            {
            }
        }
    }
}
