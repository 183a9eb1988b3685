/*
 * Holds an eliminator as a read-only material with a manufacturer, depth, length, lip length,
 * thickness, web length and width. Identity fields go to SystemMaterial, and each property returns
 * its stored value.
 */
using LormeNix.Materials.Common;
using System;


namespace LormeNix.Materials.Model
{
    public class Eliminator : SystemMaterial
    {
        private readonly Guid _manufacturerId;
        private readonly float _depth;
        private readonly float _length;
        private readonly float _lipLength;
        private readonly float _thickness;
        private readonly float _webLength;
        private readonly float _width;

        /// <summary>
        /// The six dimension parameters follow alphabetical order, matching the fields. Because all
        /// are float, a swapped pair compiles and stores the wrong measurement.
        /// </summary>
        public Eliminator(MaterialKey key,
            string name,
            string description,
            string alias,
            ApplicationGroup applicationGroup,
            bool isObsolete,
            Guid manufacturerId,
            float depth,
            float length,
            float lipLength,
            float thickness,
            float webLength,
            float width) :
            base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _depth = depth;
            _length = length;
            _lipLength = lipLength;
            _thickness = thickness;
            _webLength = webLength;
            _width = width;
        }

        /// <summary>
        /// MaterialType is fixed to Eliminator, so code holding a SystemMaterial can identify this
        /// subtype.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.Eliminator;
        public Guid ManufacturerId => _manufacturerId;
        public float Depth => _depth;
        public float Length => _length;
        public float LipLength => _lipLength;
        public float Thickness => _thickness;
        public float WebLength => _webLength;
        public float Width => _width;
    }
}
