/*
 * Holds one connection between entity types: a 2D location, a width, an on-top flag, the connected
 * entity and the distance and angle to it. The Type, Width, DistanceToNextSupportOnConnectedEntity
 * and AngleToConnectedEntity setters check their value before storing it and throw
 * ArgumentOutOfRangeException on failure, so a rejected value leaves the previous one in place.
 * The other properties store whatever they are given. IEntityConnection is the element type of the
 * supported and supporting connection lists in the truss and wall type data.
 */
namespace LormeNix.EntityTypes
{
    internal class EntityConnection : IEntityConnection
    {
        private BearingType _bearingType;
        private Geometry.Point2D _location;
        private float _width;
        private bool _onTop;
        private IEntityTypeBasicData _connectedEntity;
        private float _distanceToNextSupportOnConnectedEntity;
        private float _angleToConnectedEntity;

        public BearingType Type
        {
            get => this._bearingType;
            set
            {
                // Enum.IsDefined rejects any number cast to BearingType that has no named member,
                // e.g. (BearingType)999 throws.
                if (!System.Enum.IsDefined(typeof(BearingType), value))
                    throw new System.ArgumentOutOfRangeException(nameof(value), value, "Bearing Type is not valid.");
                this._bearingType = value;
            }
        }

        public Geometry.Point2D Location
        {
            get => this._location;
            set => this._location = value;
        }

        public float Width
        {
            get => this._width;
            set
            {
                // The bound is the float 1e-5 widened to double, so zero, negatives and anything
                // up to 0.00001 throw, while 0.0001 is stored.
                if ((double)value <= 9.9999997473787516E-06)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value, "Connection width must be greater than zero.");
                this._width = value;
            }
        }

        public bool OnTop
        {
            get => this._onTop;
            set => this._onTop = value;
        }

        public IEntityTypeBasicData ConnectedEntity
        {
            get => this._connectedEntity;
            set => this._connectedEntity = value;
        }

        public float DistanceToNextSupportOnConnectedEntity
        {
            get => this._distanceToNextSupportOnConnectedEntity;
            set
            {
                // Same tolerance as Width: the distance must be strictly greater than about 1e-5.
                if ((double)value <= 9.9999997473787516E-06)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value, "Distance to Next Support on Connected Entity must be greater than zero.");
                this._distanceToNextSupportOnConnectedEntity = value;
            }
        }

        public float AngleToConnectedEntity
        {
            get => this._angleToConnectedEntity;
            set
            {
                // Accepts values from just above -1e-5 up to 2π as a float (6.2831855), so 0 and
                // 2π both pass, a tiny negative such as -0.000001 is kept, and -0.01 or 6.3 throw.
                if ((double)value <= -9.9999997473787516E-06 || (double)value > 6.2831854820251465)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value, "Angle to Connected Entity must be between 0 and 2*PI radians (inclusive).");
                this._angleToConnectedEntity = value;
            }
        }

        /// <summary>
        /// The flag is not read, and the fields keep their default values (zero, false, null)
        /// without any setter check running.
        /// </summary>
        public EntityConnection(bool initializeNullableFields)
        {
        }
    }
}
