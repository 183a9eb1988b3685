/*
 * Defines a real-valued material property stored under field "FlangeWidth" with a fixed GUID and
 * display key. Unlike FlangeDepthPropertyType, it offers only CreateTiny, which sets external unit
 * code 0, labelled Inch.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class FlangeWidthPropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID makes PropertyTypeID constant across instances.
        /// </summary>
        private static readonly Guid _id = new Guid("1F70AE17-370D-4BF7-9F2E-D5921853CF2D");

        public override Guid PropertyTypeID
        {
            get
            {
                return _id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "FlangeWidth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_FlangeWidth";
            }
        }

        public static FlangeWidthPropertyType CreateTiny()
        {
            var type = new FlangeWidthPropertyType();

            // This is assigned only in this factory, so there is no InchFraction variant here.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
