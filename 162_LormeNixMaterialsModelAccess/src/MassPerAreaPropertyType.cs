/*
 * Defines a real-valued material property stored under field "MassPerArea" with a fixed GUID and
 * display key. Create presets external unit code 143, labelled OunceMassPerSquareYardTwoDecimals.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class MassPerAreaPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be read without an instance. Only this class could
        /// reassign it.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("2CB28135-07A0-4BB0-A958-324CEDADA18E");

        public override Guid PropertyTypeID
        {
            get
            {
                return Id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "MassPerArea";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_MassPerArea";
            }
        }

        public static MassPerAreaPropertyType Create()
        {
            var type = new MassPerAreaPropertyType();

            // This is set after construction, so instances made with new rather than Create lack
            // this unit code.
            type.ExternalUnits = 143; //OunceMassPerSquareYardTwoDecimals

            return type;
        }
    }
}
