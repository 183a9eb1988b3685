/*
 * Stores a plane's type and pitch, with the pitch in degrees, and validates both. The setters and
 * the two-argument constructor go through the same private check methods, so both ways of filling
 * a value enforce the same rules. The bool constructor leaves both fields at their defaults.
 * IPlaneData is the element type of the truss type data's top and bottom chord plane lists.
 */
namespace LormeNix.EntityTypes
{
    internal class PlaneData : IPlaneData
    {
        private PlaneType _planeType;
        private float _pitch;

        public PlaneType Type
        {
            get => this._planeType;
            set
            {
                this.CheckForValidPlaneType(value, "value");
                this._planeType = value;
            }
        }

        public float Pitch
        {
            get => this._pitch;
            set
            {
                this.CheckForValidPitch(value, "value");
                this._pitch = value;
            }
        }

        public PlaneData(bool initializeNullableFields)
        {
        }

        public PlaneData(PlaneType pt, float angle)
        {
            this.CheckForValidPlaneType(pt, nameof(pt));
            // The name argument makes the exception report the constructor parameter instead of
            // "value"; both checks run before either field is set.
            this.CheckForValidPitch(angle, nameof(angle));
            this._planeType = pt;
            this._pitch = angle;
        }

        private void CheckForValidPlaneType(PlaneType pt, string varName)
        {
            if (!System.Enum.IsDefined(typeof(PlaneType), pt))
                throw new System.ArgumentOutOfRangeException(varName, pt, "Plane Type is not valid.");
        }

        private void CheckForValidPitch(float pitch, string varName)
        {
            // The bounds are ±90 plus a float tolerance of about 0.0000076, so -90 and 90 pass
            // while 90.01 or -91 throw.
            if ((double)pitch <= -90.000007629394531 || (double)pitch > 90.000007629394531)
                throw new System.ArgumentOutOfRangeException(varName, pitch, "Plane pitch must be between -90 and +90 degrees (inclusive).");
        }
    }
}
