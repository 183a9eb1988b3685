/*
 * Defines a Boolean material property stored under field "CanBeRotated" with a fixed GUID. Its
 * display key is built from FieldName rather than written out. Create returns a plain new
 * instance.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CanBeRotatedPropertyType : BooleanPropertyType
    {
        /// <summary>
        /// Public static, so other code can match this property's GUID without constructing one.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("C09E566F-F15F-42EE-AE96-16B00E089EE1");

        public override Guid PropertyTypeID
        {
            get
            {
                return Id;
            }
        }

        /// <summary>Gets the Field Name.</summary>
		public override string FieldName
        {
            get
            {
                return "CanBeRotated";
            }
        }

        /// <summary>Gets the Display Name.</summary>
		public override string DisplayName
        {
            // Because DisplayName concatenates FieldName, renaming the field also changes the
            // display key that callers receive.
            get
            {
                // With the current field name, this evaluates to "LormeNixProperty_CanBeRotated".
                return "LormeNixProperty_" + FieldName;
            }
        }

        public static CanBeRotatedPropertyType Create()
        {
            return new CanBeRotatedPropertyType();
        }
    }
}
