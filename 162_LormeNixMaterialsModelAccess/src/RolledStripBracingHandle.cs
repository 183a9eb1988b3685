/*
 * Read-only handle for a rolled strip bracing material, exposed through IStrip. The constructor
 * copies the gauge, length, mass per length, strap shape, thickness, width, series and
 * manufacturer id from the provider's TypedMaterial into readonly fields. The getters return those
 * captured values.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RolledStripBracingHandle : TypedMaterialHandle<RolledStripBracing>, IStrip
    {
        private readonly Guid _manufacturerId;
        private readonly float _gauge;
        private readonly float _length;
        private readonly float _massPerLength;
        private readonly StrapShapeType _strapShape;
        private readonly float _thickness;
        private readonly float _width;
        private readonly string _series;

        internal RolledStripBracingHandle(ITypedMaterialProvider<RolledStripBracing> materialProvider) : base(materialProvider)
        {
            var tm = materialProvider.TypedMaterial;
            _manufacturerId = tm.ManufacturerId;
            _gauge = tm.Gauge;
            _length = tm.Length;
            _massPerLength = tm.MassPerLength;
            _strapShape = tm.StrapShape;
            _thickness = tm.Thickness;
            _width = tm.Width;
            _series = tm.Series;
        }

        public override MaterialType MaterialType => MaterialType.RolledStripBracing;

        public Guid ManufacturerId => _manufacturerId;

        public float Gauge => _gauge;

        public float Length => _length;

        public float MassPerLength => _massPerLength;

        public StrapShapeType StrapShape => _strapShape;

        public float Thickness => _thickness;

        public float Width => _width;

        public string Series => _series;
        /// <summary>
        /// When the strip is viewed through IHasDepth, its thickness serves as the depth.
        /// </summary>
        float IHasDepth.Depth => _thickness;

        /// <summary>
        /// Returns the generic consider item for this handle, and dataHandle is not used.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<RolledStripBracingHandle>(considerListId, this);
        }
    }
}
