namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// The units the model is built in: the application's default units (part 204's wall
        /// reads a fixed distance, given in a unit, in the program's internal length through it).
        /// </summary>
        public static Units Builder
        {
            get { return UnitsFactory.DefaultInstance; }
        }
    }
}
