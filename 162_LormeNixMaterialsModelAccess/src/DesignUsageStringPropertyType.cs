/*
 * Defines a string-valued material property that returns the same field name "DesignUsage" and
 * display key as DesignUsagePropertyType. It has its own GUID and a string base type instead of an
 * enum one.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DesignUsageStringPropertyType : StringPropertyType
    {
        /// <summary>
        /// PropertyTypeID is the only member here that separates this type from the enum-based
        /// design usage type.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("201719FA-BE54-4A9D-8F7E-A1382E958995");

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
                return "DesignUsage";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_DesignUsage";
            }
        }
    }
}
