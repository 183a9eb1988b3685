/*
 * Copies a product's ply count, rotation and material details, but takes its on-center spacing
 * from a separate argument that OnCenterSpacing treats as inches.
 */
using System;
using System.Text;
using Lormenix.Design;
using LormeNix.Foundation.Units;

namespace RallaVia
{
    public class BRAVERIAProduct : IProduct
    {
        public int Plies { get; set; }
        public bool IsRotated { get; set; }

        public IMaterialInfo MaterialDetails { get; set; }
        public float OCS { get; set; }

        /// <summary>
        /// dOCS must be given in inches, because OnCenterSpacing converts from Inch.
        /// </summary>
        public BRAVERIAProduct(IProduct product, float dOCS)
        {
            Plies = product.Plies;
            IsRotated = product.IsRotated;
            MaterialDetails = product.MaterialDetails;
            OCS = dOCS;
        }

        public float OnCenterSpacing(LengthMeasurementUnit lengthUnits)
        {
            return UnitsAPI.Convert<LengthMeasurementUnit, float>(OCS, LengthMeasurementUnit.Inch, lengthUnits);
        }
    }

}
