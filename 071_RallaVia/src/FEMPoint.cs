/*
 * Mutable three-coordinate point that exposes its public float fields to the design engine through
 * explicitly implemented, read-only interface properties.
 */
namespace RallaVia
{
    public class FEMPoint : BoiseDesignEngine.Interfaces.IFEMPoint
    {
        public float fX;
        public float fY;
        public float fZ;

        /// <summary>
        /// The interface members are explicit, so X, Y and Z are reachable only through an
        /// IFEMPoint reference; code holding a FEMPoint reads fX, fY and fZ directly.
        /// </summary>
        float BoiseDesignEngine.Interfaces.IFEMPoint.X
        {
            get
            {
                return fX;
            }
        }

        float BoiseDesignEngine.Interfaces.IFEMPoint.Y
        {
            get
            {
                return fY;
            }
        }

        float BoiseDesignEngine.Interfaces.IFEMPoint.Z
        {
            get
            {
                return fZ;
            }
        }

        public FEMPoint( float x, float y, float z )
        {
            fX = x;
            fY = y;
            fZ = z;
        }
    }

}
