/*
 * Defines a real-valued material property stored under field "Length" with a fixed GUID. It
 * exposes a static InternalUnit of 7 and two factories. CreateSmall sets external unit code 1 and
 * CreateTiny sets 0, the codes DesignDepthPropertyType labels InchFraction and Inch.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class LengthPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so the GUID is readable without an instance and shared by instances from
        /// both factories.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("15725F49-D642-4962-9A78-2B6D9F295612");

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
                return "Length";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Length";
            }
        }

        /// <summary>
        /// The factories shown do not read this value. They set literal unit codes instead, unlike
        /// CoveragePropertyType's Create.
        /// </summary>
        public static int InternalUnit { get; } = 7;

        public static LengthPropertyType CreateSmall()
        {
            var type = new LengthPropertyType();

            type.ExternalUnits = 1;

            return type;
        }

        public static LengthPropertyType CreateTiny()
        {
            var type = new LengthPropertyType();

            // This differs from CreateSmall only in this value, 0 rather than 1.
            type.ExternalUnits = 0;

            return type;
        }
    }
}
