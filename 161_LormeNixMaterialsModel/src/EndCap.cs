/*
 * Holds an end cap as a read-only material. Identity fields go to SystemMaterial, and the
 * manufacturer, height, length, series and width are stored and returned unchanged by the
 * properties.
 */
namespace LormeNix.Materials.Model
{
    using System;
    using LormeNix.Materials.Common;

    public class EndCap : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly float _height;
        private readonly float _length;
        private readonly string _series;
        private readonly float _width;

        public EndCap(
            MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            float height,
            float length,
            string series,
            float width) :
            base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _height = height;
            _length = length;
            _series = series;
            _width = width;
        }

        /// <summary>
        /// MaterialType always reports EndCap for callers that branch on the base type.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.EndCap;

        public Guid ManufacturerId => _manufacturerId;
        public float Height => _height;
        public float Length => _length;
        public string Series => _series;
        public float Width => _width;
    }
}
