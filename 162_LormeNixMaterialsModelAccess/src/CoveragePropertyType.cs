/*
 * Defines a real-valued material property stored under field "Coverage" with a fixed GUID. Create
 * does not use a literal unit code. It copies the class's static InternalUnit into ExternalUnits.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CoveragePropertyType : RealPropertyType
    {
        /// <summary>
        /// A static GUID, readable without an instance and shared by all instances.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("D4AEC196-D461-4CFC-A1BC-82EEA8B7477F");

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
                return "Coverage";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Coverage";
            }
        }

        /// <summary>
        /// Create copies this value, so a Coverage instance from Create ends up with ExternalUnits
        /// equal to 49.
        /// </summary>
        public static int InternalUnit { get; } = 49; //InchCommonFractionsNoInteger and CentimeterTwoDecimals

        public static CoveragePropertyType Create()
        {
            var type = new CoveragePropertyType();

            type.ExternalUnits = InternalUnit;

            return type;
        }

    }
}
