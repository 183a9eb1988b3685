/*
 * Defines a real-valued material property stored under field "DesignDepth" with a fixed GUID. It
 * has two factories that build identical objects except for the external unit code. CreateTiny
 * gives 0 (Inch) and CreateSmall gives 1 (InchFraction). Callers choose the factory by the unit
 * they want values shown in.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DesignDepthPropertyType : RealPropertyType
    {
        /// <summary>
        /// Both factories produce objects reporting this same GUID, so the unit code is the only
        /// thing that tells them apart.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("F6626B91-99C8-40D3-AFDC-88F43D0C7544");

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
                return "DesignDepth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_DesignDepth";
            }
        }

        public static DesignDepthPropertyType CreateTiny()
        {
            var type = new DesignDepthPropertyType();

            type.ExternalUnits = 0; //Inch

            return type;
        }

        public static DesignDepthPropertyType CreateSmall()
        {
            var type = new DesignDepthPropertyType();

            // This differs from CreateTiny only in this value, 1 rather than 0.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
