/*
 * Describes a sawn-lumber catalog entry reported as MaterialType.DimensionalLumber. It carries
 * three parallel sets of cross-section sizes (actual, design and nominal) plus species, grade,
 * condition, treatment, density and maximum length. The constructor passes the shared identity
 * values to SystemMaterial and copies the rest into readonly fields, so an instance never changes
 * after construction. Rotation permission is not taken from the caller at all.
 */
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
namespace LormeNix.Materials.Model
{
    public class Timber : SystemMaterial
    {
        public override MaterialType MaterialType => MaterialType.DimensionalLumber;

        private readonly Guid _manufacturerId;
        private readonly float _actualDepth;
        private readonly float _actualWidth;
        private readonly string _condition;
        private readonly float _density;
        private readonly float _designDepth;
        private readonly DesignUsageTypes _designUsage;
        private readonly float _designWidth;
        private readonly string _grade;
        private readonly float _nominalDepth;
        private readonly float _nominalWidth;
        private readonly string _size;
        private readonly string _speciesAbbr;
        private readonly string _speciesName;
        private readonly string _treatment;
        private readonly float _maxLength;
        /// <summary>
        /// Set only in the constructor and always to true. No parameter supplies it, and a private
        /// readonly field cannot be assigned by a derived type, so every Timber reports true.
        /// </summary>
        private readonly bool _canBeRotated;

        public Guid ManufacturerId => _manufacturerId;
        public float ActualDepth => _actualDepth;
        public float ActualWidth => _actualWidth;
        public string Condition => _condition;
        public float Density => _density;
        public float DesignDepth => _designDepth;
        public DesignUsageTypes DesignUsage => _designUsage;
        public float DesignWidth => _designWidth;
        public string Grade => _grade;
        public float NominalDepth => _nominalDepth;
        public float NominalWidth => _nominalWidth;
        public string Size => _size;
        public string SpeciesAbbr => _speciesAbbr;
        public string SpeciesName => _speciesName;
        public string Treatment => _treatment;
        public float MaxLength => _maxLength;
        public bool CanBeRotated => _canBeRotated;

        /// <summary>
        /// Depth and width come in actual, design and nominal pairs that are stored side by side
        /// without any conversion between them. The caller must supply all three pairs
        /// consistently: nominalDepth 2 with actualDepth 1.5 and designDepth 1.5 is kept exactly as
        /// given. designUsage and the text fields are stored as passed and may be null.
        /// </summary>
        public Timber(
              MaterialKey key
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , Guid manufacturerId
            , float actualDepth
            , float actualWidth
            , string condition
            , float density
            , float designDepth
            , DesignUsageTypes designUsage
            , float designWidth
            , string grade
            , float nominalDepth
            , float nominalWidth
            , string size
            , string speciesAbbr
            , string speciesName
            , string treatment
            , float maxLength
            ) : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _actualDepth = actualDepth;
            _actualWidth = actualWidth;
            _condition = condition;
            _density = density;
            _designDepth = designDepth;
            _designUsage = designUsage;
            _designWidth = designWidth;
            _grade = grade;
            _nominalDepth = nominalDepth;
            _nominalWidth = nominalWidth;
            _size = size;
            _speciesAbbr = speciesAbbr;
            _speciesName = speciesName;
            _treatment = treatment;
            _maxLength = maxLength;
            // This value is hard-coded rather than passed in, unlike UDMRectangular, where the
            // caller chooses the rotation flag.
            _canBeRotated = true;
        }
    }
}
