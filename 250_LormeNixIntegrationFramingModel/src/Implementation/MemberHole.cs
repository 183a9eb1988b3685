/*
 * Records a hole through a framing member: the member's label, the label of the entity passing
 * through it, start and end points, and its size. The size is given both as a diameter and as a
 * width and height, with a profile shape. The constructor sets every value, and all of them stay
 * writable afterwards through public setters.
 */
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel.Enums;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class MemberHole : IMemberHole
    {
        private string _labelOfEntityThroughHole;
        private string _memberLabel;
        private float _diameter;
        private float _height;
        private ProfileShapeType _shape;
        private float _width;
        private Point3D _startLocation;
        private Point3D _endLocation;

        /// <summary>
        /// The constructor takes memberLabel before labelOfEntityThroughHole and width before
        /// height. Each pair has the same type, so swapped positional arguments still compile.
        /// Nothing is validated.
        /// </summary>
        public MemberHole(string memberLabel, string labelOfEntityThroughHole, Point3D startLocation, Point3D endLocation, float diameter, float width, float height, ProfileShapeType shape)
        {
            MemberLabel = memberLabel;
            LabelOfEntityThroughHole = labelOfEntityThroughHole;
            StartLocation = startLocation;
            EndLocation = endLocation;
            Diameter = diameter;
            Width = width;
            Height = height;
            Shape = shape;
        }

        #region IMemberHole Members

        public string LabelOfEntityThroughHole
        {
            get { return _labelOfEntityThroughHole; }
            set { _labelOfEntityThroughHole = value; }
        }

        public string MemberLabel
        {
            get { return _memberLabel; }
            set { _memberLabel = value; }
        }

        /// <summary>
        /// Diameter, Width and Height are stored independently; no member here derives one from
        /// another or checks them against Shape.
        /// </summary>
        public float Diameter
        {
            get { return _diameter; }
            set { _diameter = value; }
        }


        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public ProfileShapeType Shape
        {
            get { return _shape; }
            set { _shape = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public Point3D StartLocation
        {
            get { return _startLocation; }
            set { _startLocation = value; }
        }

        public Point3D EndLocation
        {
            get { return _endLocation; }
            set { _endLocation = value; }
        }
        #endregion
    }
}
