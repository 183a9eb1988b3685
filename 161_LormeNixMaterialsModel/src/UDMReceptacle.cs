/*
 * Holds a user-defined receptacle (MaterialType.ReceptacleUDM) described by a shape enum plus
 * length, width, depth, diameter and weight. Unlike the other user-defined shapes here, its
 * SameShapeProperties uses a type pattern, so a mismatched item yields false instead of an
 * exception.
 */
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Materials.Model
{
    public sealed class UDMReceptacle : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.ReceptacleUDM;

        private readonly ReceptacleShapeEnum _shape;
        private readonly float _length;
        private readonly float _width;
        private readonly float _depth;
        private readonly float _diameter;
        private readonly float _weight;

        /// <summary>
        /// All five measurements are stored and later compared whatever the shape value; none is
        /// zeroed or ignored based on shape. description is forwarded without null substitution.
        /// </summary>
        public UDMReceptacle(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , ReceptacleShapeEnum shape
            , float length
            , float width
            , float depth
            , float diameter
            , float weight
            ) : base(key, name, description, applicationGroup, isObsolete)
        {
            _shape = shape;
            _length = length;
            _width = width;
            _depth = depth;
            _diameter = diameter;
            _weight = weight;
        }

        public ReceptacleShapeEnum Shape => _shape;
        public float Length => _length;
        public float Width => _width;
        public float Depth => _depth;
        public float Diameter => _diameter;
        public float Weight => _weight;

        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            // The is-pattern also fails for null, so a null or differently typed item returns
            // false. Comparisons go through the public getters, which return the stored fields
            // directly, and floats must match exactly.
            return item is UDMReceptacle udm
                && udm.Shape == Shape
                && udm.Length == Length
                && udm.Width == Width
                && udm.Depth == Depth
                && udm.Diameter == Diameter
                && udm.Weight == Weight;
        }
    }
}
