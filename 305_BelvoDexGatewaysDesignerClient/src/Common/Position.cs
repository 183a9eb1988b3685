/*
 * Mutable 3D point with X, Y and Z coordinates, convertible to the DTO sent to the server.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public class Position
    {
        public double X { get; set; }
        
        public double Y { get; set; }

        public double Z { get; set; }

        public Position(double x, double y, double z)
        {
            X = x;

            Y = y;

            Z = z;
        }

        /// <summary>
        /// Returns a new PositionDto holding copies of the three coordinates.
        /// </summary>
        internal PositionDto ToDto()
        {
            return new PositionDto
            {
                X = X,
                Y = Y,
                Z = Z
            };
        }
    }
}
