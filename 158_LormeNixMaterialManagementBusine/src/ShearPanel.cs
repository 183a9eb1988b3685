/*
 * Describes a proprietary shear panel as a read-only record. The internal constructor forwards
 * identity, naming, image and obsolescence data to ProprietaryMaterial. It keeps the panel
 * dimensions, series, use type, weight, strapping default, minimum screw counts, edge screw holes
 * and hold-down edge distance in readonly fields. The IShearPanel getters return these values
 * unchanged, except UseTypeName, which turns the stored enum into display text on each read. The
 * class is sealed, so this mapping cannot be overridden.
 */
using System;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities {

    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class ShearPanel : ProprietaryMaterial, IShearPanel {
        /// <summary>
        /// Every field is readonly and assigned only in the internal constructor; a panel made with
        /// the parameterless constructor keeps zeros, false, a null series and the default use
        /// type.
        /// </summary>
        private readonly bool _includeStrappingByDefault;
        private readonly float _panelHeight;
        private readonly float _panelThickness;
        private readonly float _nominalWallHeight;
        private readonly string _series;
        private readonly UseTypeEnum _useType;
        private readonly float _weight;
        private readonly float _width;
        /// <summary>
        /// Screw counts and hole counts are short, so the constructor accepts only values from
        /// -32768 to 32767.
        /// </summary>
        private readonly short _minimumScrewQtyTop;
        private readonly short _minimumScrewQtyBottom;
        private readonly short _screwHolesAvailableAtEdges;
        private readonly float _holdownDistanceToEdge;

        public ShearPanel()
            : base() {
        }

        /// <summary>
        /// The manufacturer id goes only to the base constructor; no field in this class keeps a
        /// copy of it.
        /// </summary>
        internal ShearPanel(Guid materialsID, Guid materialCategoriesId, String name, String description, string alias, Guid? imagesID,
            object image, float width, float nominalWallHeight, float panelHeight, float panelThickness,
            string series, UseTypeEnum useType,  Guid manufacturersId, float weight, Boolean includeStrappingByDefault,
            short minimumScrewQtyTop, short minimumScrewQtyBottom, short screwHolesAvailableAtEdges,
            float holdownDistanceToEdge, Boolean isObsolete, System.Data.SqlTypes.SqlBinary timestamp)
            :base(materialsID, materialCategoriesId, manufacturersId, name, description, alias, String.Empty, imagesID, image, false, false, isObsolete, timestamp) {
            _width = width;
            _nominalWallHeight = nominalWallHeight;
            _panelHeight = panelHeight;
            _panelThickness = panelThickness;
            _series = series;
            _useType = useType;
            _weight = weight;
            _includeStrappingByDefault = includeStrappingByDefault;
            _minimumScrewQtyTop = minimumScrewQtyTop;
            _minimumScrewQtyBottom = minimumScrewQtyBottom;
            _screwHolesAvailableAtEdges = screwHolesAvailableAtEdges;
            _holdownDistanceToEdge = holdownDistanceToEdge;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType {
            get { return MaterialClassType.ShearPanel; }
        }

        #region IShearPanel Members

        public bool IncludeStrappingByDefault { get { return _includeStrappingByDefault; } }

        public float PanelHeight { get { return _panelHeight; } }

        public float PanelThickness { get { return _panelThickness; } }

        public float NominalWallHeight { get { return _nominalWallHeight; } }

        public string Series { get { return _series; } }

        public UseTypeEnum UseType { get { return _useType; } }

        /// <summary>
        /// Computed on each read through EnumToDisplayConverter and marked to stay out of output,
        /// so only the raw UseType value is emitted.
        /// </summary>
        [ExcludeFromOutput]
        public string UseTypeName {
            get { return LormeNix.Foundation.UI.Converters.EnumToDisplayConverter.ToDisplayString(_useType); }
        }

        public float Weight { get { return _weight; } }

        public float Width { get { return _width; } }

        public short MinimumScrewQtyTop { get { return _minimumScrewQtyTop; } }

        public short MinimumScrewQtyBottom { get { return _minimumScrewQtyBottom; } }

        public short ScrewHolesAvailableAtEdges { get { return _screwHolesAvailableAtEdges; } }

        public float HoldownDistanceToEdge { get { return _holdownDistanceToEdge; } }

        #endregion
    }

}
