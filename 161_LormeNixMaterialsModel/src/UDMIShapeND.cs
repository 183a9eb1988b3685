/*
 * The I-shape variant with nothing beyond the shared UDMIShape data, reported as
 * MaterialType.IShapeUDM.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMIShapeND : UDMIShape
    {
        public override MaterialType MaterialType => MaterialType.IShapeUDM;

        public UDMIShapeND(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float flangeDepth
            , string grade
            , float manufactureDepth
            , float manufactureWidth
            , string treatment
            , float webThickness
            , float massPerLength
            , float maxLength
            ) : base(key, name, description, applicationGroup, isObsolete, flangeDepth, grade, manufactureDepth, manufactureWidth, treatment, webThickness, massPerLength, maxLength)
        { }

        /// <summary>
        /// Returns true whenever it is reached, so equality rests entirely on the fields compared
        /// in UDMIShape. The cast still runs first, so an item of another subclass such as
        /// UDMIShapeEWP raises InvalidCastException rather than matching.
        /// </summary>
        protected override bool SameIShape(UDMIShape item)
        {
            var udm = (UDMIShapeND)item;
            return true;
        }
    }
}
