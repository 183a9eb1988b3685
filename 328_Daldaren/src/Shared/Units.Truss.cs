namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// The length unit the truss engine's detail data comes in, as part 318 reads it: the
        /// internal unit.
        /// </summary>
        public LengthUnits PrimaryLengthUnits
        {
            get { return (LengthUnits)GetInternalUnitIndex(Type.Distance); }
        }

        /// <summary>The same unit, read on the type.</summary>
        public static LengthUnits DistanceUnits
        {
            get { return UnitsFactory.DefaultInstance.PrimaryLengthUnits; }
        }
    }
}
