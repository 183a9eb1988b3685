/*
 * Defines a real-valued material property stored under field "HoleDiameter" with a fixed GUID and
 * display key. Create returns an instance with external unit code 0, labelled Inch.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class HoleDiameterPropertyType : RealPropertyType
    {
        /// <summary>
        /// This is a static GUID, so PropertyTypeID does not vary between instances.
        /// </summary>
        private static readonly Guid _id = new Guid("75230F35-BF20-4AF5-9C01-68FB79F5D390");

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
                return "HoleDiameter";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_HoleDiameter";
            }
        }

        public static HoleDiameterPropertyType Create()
        {
            var type = new HoleDiameterPropertyType();

            // This unit code is set only by Create, not by construction.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
