/*
 * Defines a Boolean material property stored under field "Blocked". It has a fixed GUID and a
 * display key. Create only constructs it, because no ExternalUnits assignment appears for this
 * type.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class BlockedPropertyType : BooleanPropertyType
    {
        /// <summary>
        /// The GUID is public and static, so callers can compare against it without an instance.
        /// The private setter limits reassignment to this class, and the shown code never reassigns
        /// it.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("F6C42DD8-BC92-4B7F-A41F-08521321CE2E");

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
                return "Blocked";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Blocked";
            }
        }

        public static BlockedPropertyType Create()
        {
            return new BlockedPropertyType();
        }
    }
}
