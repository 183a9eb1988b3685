/*
 * Describes a metal bridging material. Joist type, width, length, gauge, joist spacing, series and
 * weight are stored in readonly fields by the internal constructor and read back unchanged through
 * properties. Identity, image, obsolete flag and timestamp go to ProprietaryMaterial.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class MetalBridging : ProprietaryMaterial, IMetalBridging
    {
        #region Fields (7)

        private readonly JoistType _joistType;
        private readonly float _width;
        private readonly float _length;
        private readonly float _gauge;
        /// <summary>
        /// Joist spacing is kept as text rather than a number, so it passes through exactly as
        /// given, with no parsing or range check.
        /// </summary>
        private readonly string _joistSpacing;
        private readonly string _series;
        private readonly float _weight;

        #endregion

        #region Constructors (2)

        /// <summary>
        /// Unlike the EndCap and Holdown defaults, this leaves Series and JoistSpacing null and the
        /// numbers at 0. Code reading a default-built instance must allow for null strings.
        /// </summary>
        public MetalBridging()
        {
        }

        internal MetalBridging(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesId,
            object image, JoistType joistType, float width, float length, float gauge, string joistSpacing, Guid manufacturersId,
           string series, float weight, bool isObsolete, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty,
                   imagesId, image, false, false, isObsolete, timeStamp)
        {
            _joistType = joistType;
            _width = width;
            _length = length;
            _gauge = gauge;
            _joistSpacing = joistSpacing;
            _series = series;
            _weight = weight;
        }

        #endregion

        #region Properties (8)
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.MetalBridging;

        public JoistType JoistType => _joistType;

        public float Width => _width;

        public float Length => _length;

        public float Gauge => _gauge;

        public string JoistSpacing => _joistSpacing;

        public string Series => _series;

        public float Weight => _weight;

        #endregion
    }
}
