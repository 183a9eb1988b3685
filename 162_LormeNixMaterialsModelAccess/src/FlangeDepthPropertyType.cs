/*
 * Defines a real-valued material property stored under field "FlangeDepth" with a fixed GUID. It
 * has two factories that differ only in the external unit code. CreateSmall sets 1 (InchFraction)
 * and CreateTiny sets 0 (Inch). Both factories report the same GUID, field name and display key.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class FlangeDepthPropertyType : RealPropertyType
    {
        /// <summary>
        /// This GUID is shared by instances from both factories, so the unit code is the only
        /// distinguishing state.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("7CF37484-57F0-4B8B-9C7D-7DD4D1A369B1");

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
                return "FlangeDepth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_FlangeDepth";
            }
        }

        public static FlangeDepthPropertyType CreateSmall()
        {
            var type = new FlangeDepthPropertyType();

            type.ExternalUnits = 1; //InchFraction

            return type;
        }

        public static FlangeDepthPropertyType CreateTiny()
        {
            var type = new FlangeDepthPropertyType();

            // This is the only difference from CreateSmall, 0 rather than 1.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
