/*
 * Defines a real-valued material property stored under field "DesignWidth" with a fixed GUID. It
 * mirrors DesignDepthPropertyType. CreateTiny sets external unit code 0 (Inch) and CreateSmall
 * sets 1 (InchFraction). Otherwise the two factories return identical objects.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DesignWidthPropertyType : RealPropertyType
    {
        /// <summary>
        /// The same static GUID is reported whichever factory built the instance.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("A0ECD2B1-0765-446C-B84D-9C06C839948E");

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
                return "DesignWidth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_DesignWidth";
            }
        }

        public static DesignWidthPropertyType CreateTiny()
        {
            var type = new DesignWidthPropertyType();

            type.ExternalUnits = 0; //Inch

            return type;
        }

        public static DesignWidthPropertyType CreateSmall()
        {
            var type = new DesignWidthPropertyType();

            // The only difference from CreateTiny is this unit code, 1 instead of 0.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
