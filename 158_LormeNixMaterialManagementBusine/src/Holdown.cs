/*
 * Describes a holdown material through twenty readonly fields: sizes, gauges, bolt and hole data,
 * embedment and concrete spacing, weight, series and container quantity. All of them live in this
 * class rather than in the base. The internal constructor is the only place they are set. The base
 * receives identity, image, obsolete flag and timestamp, plus string.Empty and two false flags.
 * The properties read the fields directly, and ConnectorGroupName turns the group enum into
 * display text.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class Holdown : ProprietaryMaterial, IHoldown
    {
        #region Fields (20)

        private readonly float _anchorBoltDiameter;
        private readonly float _boltHeight;
        private readonly float _boltSpacing;
        private readonly float _centerLength;
        private readonly float _concreteSpace;
        private readonly HoldownGroupEnum _connectorGroup;
        /// <summary>
        /// One of two int fields, alongside _faceHoleQuantity; every other measurement is a float.
        /// </summary>
        private readonly int _containerQuantity;
        private readonly float _depth;
        private readonly float _embedmentLength;
        private readonly float _faceHoleDiameter;
        private readonly int _faceHoleQuantity;
        private readonly float _gauge;
        private readonly float _gaugeBase;
        private readonly float _height;
        private readonly float _height2;
        private readonly float _length;
        private readonly float _length1;
        /// <summary>
        /// The only reference-type field. The parameterless constructor sets it to empty, and the
        /// internal one takes it exactly as given.
        /// </summary>
        private readonly string _series;
        private readonly float _weight;
        private readonly float _width;
        #endregion

        #region Constructors (2)

        /// <summary>
        /// Yields a holdown whose measurements are all 0 and whose group is the zero value. Only
        /// Series is given a non-null value.
        /// </summary>
        public Holdown()
        {
            _series = string.Empty;
        }

        /// <summary>
        /// Parameters are matched by position and many share the float type. Swapping two of them,
        /// such as height and height2, compiles without error and stores the values under the wrong
        /// names.
        /// </summary>
        internal Holdown(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID,
        object image, HoldownGroupEnum connectorGroup, float width, float height, float height2, float length, float length1,
        float depth, float embedmentLength, float centerLength, float concreteSpace, float gauge, float gaugeBase,
        Guid manufacturersId, float weight, bool isObsolete, string series, int containerQuantity, float boltHeight,
        float boltSpacing, float anchorBoltDiameter, float faceHoleDiameter, int faceHoleQuantity, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty,
                imagesID, image, false, false, isObsolete, timeStamp)
        {

            _connectorGroup = connectorGroup;
            _width = width;
            _height = height;
            _height2 = height2;
            _length = length;
            _length1 = length1;
            _depth = depth;
            _embedmentLength = embedmentLength;
            _centerLength = centerLength;
            _concreteSpace = concreteSpace;
            _gauge = gauge;
            _gaugeBase = gaugeBase;
            _weight = weight;
            _series = series;
            _containerQuantity = containerQuantity;
            _boltHeight = boltHeight;
            _boltSpacing = boltSpacing;
            _anchorBoltDiameter = anchorBoltDiameter;
            _faceHoleDiameter = faceHoleDiameter;
            _faceHoleQuantity = faceHoleQuantity;
        }

        #endregion

        #region Properties (22)

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType => MaterialClassType.Holdown;
        public float AnchorBoltDiameter => _anchorBoltDiameter;
        public float BoltHeight => _boltHeight;
        public float BoltSpacing => _boltSpacing;
        public float CenterLength => _centerLength;
        public float ConcreteSpace => _concreteSpace;
        public HoldownGroupEnum ConnectorGroup => _connectorGroup;

        /// <summary>
        /// Computed on each read from _connectorGroup, so it always matches ConnectorGroup.
        /// </summary>
        [ExcludeFromOutput]
        public string ConnectorGroupName => EnumToDisplayConverter.ToDisplayString(_connectorGroup);
        public int ContainerQuantity => _containerQuantity;
        public float Depth => _depth;
        public float EmbedmentLength => _embedmentLength;
        public float FaceHoleDiameter => _faceHoleDiameter;
        public int FaceHoleQuantity => _faceHoleQuantity;
        public float Gauge => _gauge;
        public float GaugeBase => _gaugeBase;
        public float Height => _height;
        public float Height2 => _height2;
        public float Length => _length;
        public float Length1 => _length1;
        public string Series => _series;
        public float Weight => _weight;
        public float Width => _width;

        #endregion
    }
}
