/*
 * Describes one member that touches another: a label, a structural type, start and end points and
 * a relative location, all fixed when the object is constructed.
 */
using LormeNix.Geometry;
using LormeNix.Integration.FramingModel.Enums;
using StructuralType = LormeNix.Integration.FramingModel.Enums.StructuralType;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class ContactingMember : IContactingMember
    {
        private string _label;
        private StructuralType _memberType;
        private Point3D _startLocation;
        private Point3D _endLocation;
        private RelativeLocation _relativeLocation;
        /// <summary>
        /// Every argument goes through the private setters, so each field is assigned in one place.
        /// No argument is checked, so null labels or points are stored as given, and a start point
        /// equal to the end point is accepted.
        /// </summary>
        public ContactingMember(string label, StructuralType memberType, Point3D startLocation, Point3D endLocation, RelativeLocation relativeLocation)
        {
            Label = label;
            MemberType = memberType;
            StartLocation = startLocation;
            EndLocation = endLocation;
            RelativeLocation = relativeLocation;
        }

        public string Label
        {
            get
            {
                return _label;
            }

            // The setters are private, so the values can change only from inside this class, and
            // none of the shown members assign them again after the constructor.
            private set
            {
                _label = value;
            }
        }

        public StructuralType MemberType
        {
            get
            {
                return _memberType;
            }

            private set
            {
                _memberType = value;
            }
        }

        public Point3D StartLocation
        {
            get
            {
                return _startLocation;
            }

            private set
            {
                _startLocation = value;
            }
        }

        public Point3D EndLocation
        {
            get
            {
                return _endLocation;
            }

            private set
            {
                _endLocation = value;
            }
        }

        public RelativeLocation RelativeLocation
        {
            get
            {
                return _relativeLocation;
            }

            private set
            {
                _relativeLocation = value;
            }
        }
    }
}
