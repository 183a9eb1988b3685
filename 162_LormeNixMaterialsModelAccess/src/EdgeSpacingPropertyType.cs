/*
 * Defines a real-valued material property stored under field "EdgeSpacing" with a fixed GUID and
 * display key. Create returns an instance whose external unit code is 1, labelled InchFraction.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class EdgeSpacingPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is public and static, so it is available without an instance and shared by all
        /// instances.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("22C57D20-2EE2-44DF-A791-5C2BCFE9A9E7");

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
                return "EdgeSpacing";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_EdgeSpacing";
            }
        }

        public static EdgeSpacingPropertyType Create()
        {
            var type = new EdgeSpacingPropertyType();

            // This assignment exists only in Create, so a plain new leaves it unset by this class.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
