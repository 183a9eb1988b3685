/*
 * Defines a real-valued material property stored under field "FieldNailMaxJoistSpacing". It has a
 * fixed GUID and a "LormeNixProperty_" display key. Create constructs the instance and presets
 * external unit code 1, labelled InchFraction.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class FieldNailMaxJoistSpacingPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be checked without an instance. The private setter keeps
        /// it from being changed outside this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("90F29591-A7C1-4C96-A6E1-0E87126ABC8E");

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
                return "FieldNailMaxJoistSpacing";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_FieldNailMaxJoistSpacing";
            }
        }

        public static FieldNailMaxJoistSpacingPropertyType Create()
        {
            var type = new FieldNailMaxJoistSpacingPropertyType();

            // This is set after construction, so instances not made by Create do not carry this
            // unit code.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
