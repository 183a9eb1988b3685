/*
 * Defines a real-valued material property stored under field "MassPerLength" with a fixed GUID and
 * display key. Create presets external unit code 133, labelled PoundsPerLinearFootTwoDecimals.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class MassPerLengthPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so callers can match the GUID without an instance. The private setter
        /// confines changes to this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("7DCBE3F3-7F90-4843-AFCD-CE28E08DCA9C");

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
                return "MassPerLength";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_MassPerLength";
            }
        }

        public static MassPerLengthPropertyType Create()
        {
            var type = new MassPerLengthPropertyType();

            // This is assigned only in Create, so a direct new instance does not carry this unit
            // code.
            type.ExternalUnits = 133; //PoundsPerLinearFootTwoDecimals

            return type;
        }
    }
}
