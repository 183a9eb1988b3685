/*
 * Exposes a shear panel material as a read-only handle. The internal constructor takes the typed
 * model from the provider once and copies each value into a readonly field, so every getter
 * afterwards returns that snapshot and never goes back to the provider. MaterialType is fixed to
 * ShearPanel. The explicit IHasWidth.Width reuses the actual width, and CreateConsiderMaterial
 * wraps this same instance for a consider list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using ShearPanel = LormeNix.Materials.Model.ShearPanel;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ShearPanelHandle : TypedMaterialHandle<ShearPanel>, IShearPanel
    {
        private readonly Guid _manufacturerId;
        private readonly float _actualWidth;
        private readonly bool _includeStrappingByDefault;
        private readonly float _panelHeight;
        private readonly float _panelThickness;
        private readonly float _nominalWallHeight;
        private readonly string _series;
        private readonly ShearPanelUseType _useType;
        private readonly float _weight;
        private readonly short _minimumScrewQtyTop;
        private readonly short _minimumScrewQtyBottom;
        private readonly short _screwHolesAvailableAtEdges;
        private readonly float _holdownDistanceToEdge;

        /// <summary>
        /// Reads materialProvider.TypedMaterial a single time, after the base constructor has run.
        /// The numeric, bool, Guid and enum values are copied, so later edits to the model are not
        /// seen through this handle.
        /// </summary>
        internal ShearPanelHandle(Model.ITypedMaterialProvider<ShearPanel> materialProvider) : base(materialProvider)
        {
            ShearPanel shearPanel = materialProvider.TypedMaterial;

            _manufacturerId = shearPanel.ManufacturerId;
            _actualWidth = shearPanel.ActualWidth;
            _includeStrappingByDefault = shearPanel.IncludeStrappingByDefault;
            _panelHeight = shearPanel.PanelHeight;
            _panelThickness = shearPanel.PanelThickness;
            _nominalWallHeight = shearPanel.NominalWallHeight;
            _series = shearPanel.Series;
            _useType = shearPanel.UseType;
            _weight = shearPanel.Weight;
            _minimumScrewQtyTop = shearPanel.MinimumScrewQtyTop;
            _minimumScrewQtyBottom = shearPanel.MinimumScrewQtyBottom;
            _screwHolesAvailableAtEdges = shearPanel.ScrewHolesAvailableAtEdges;
            _holdownDistanceToEdge = shearPanel.HoldownDistanceToEdge;
        }

        public override MaterialType MaterialType => MaterialType.ShearPanel;

        public Guid ManufacturerId => _manufacturerId;

        public float ActualWidth => _actualWidth;

        public bool IncludeStrappingByDefault => _includeStrappingByDefault;

        public float PanelHeight => _panelHeight;

        public float PanelThickness => _panelThickness;

        public float NominalWallHeight => _nominalWallHeight;

        public string Series => _series;

        public ShearPanelUseType UseType => _useType;

        public float Weight => _weight;

        /// <summary>
        /// Explicit implementation, so Width is reachable only through an IHasWidth reference. It
        /// gives the same value as ActualWidth: an actual width of 1.2 reads 1.2 both ways.
        /// </summary>
        float IHasWidth.Width => _actualWidth;

        public short MinimumScrewQtyTop => _minimumScrewQtyTop;

        public short MinimumScrewQtyBottom => _minimumScrewQtyBottom;

        public short ScrewHolesAvailableAtEdges => _screwHolesAvailableAtEdges;

        public float HoldownDistanceToEdge => _holdownDistanceToEdge;

        /// <summary>
        /// Passes this handle itself, not a copy, to the generic consider item together with the
        /// list id.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<ShearPanelHandle>(considerListId, this);
    }
}
