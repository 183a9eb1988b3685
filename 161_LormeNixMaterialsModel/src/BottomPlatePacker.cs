/*
 * Holds a bottom plate packer as a read-only material. Shared identity fields go to
 * SystemMaterial, and the manufacturer, length, thickness and width are kept in readonly fields
 * that the properties return unchanged.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public class BottomPlatePacker : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly float _length;
        private readonly float _thickness;
        private readonly float _width;

        public BottomPlatePacker(
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            float length,
            float thickness,
            float width)
            : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _length = length;
            _thickness = thickness;
            _width = width;
        }

        /// <summary>
        /// MaterialType is fixed to BottomPlatePacker, so code holding a SystemMaterial can
        /// identify this subtype.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.BottomPlatePacker;
        public Guid ManufacturerId => _manufacturerId;
        public float Length => _length;
        public float Thickness => _thickness;
        public float Width => _width;
    }
}
