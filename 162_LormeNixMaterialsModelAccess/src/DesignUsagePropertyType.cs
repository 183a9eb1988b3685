/*
 * Defines an enum-valued material property over DesignUsageTypes, stored under field "DesignUsage"
 * with a fixed GUID. It supplies a value resource pattern and the enum type. Unlike the group enum
 * types here, it does not override FormulaDisplayName.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DesignUsagePropertyType : EnumPropertyType
    {
        /// <summary>
        /// This GUID differs from DesignUsageStringPropertyType's, which uses the same field name
        /// and display key.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("2A7DD4DD-2A82-4212-B242-E7C249FB24AA");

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

        public override string PropertyValueResString
		{
			get
			{
                // This is a pattern with one {0} slot. For example, string.Format with "C" gives
                // "DesignUsage_C".
                return "DesignUsage_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.DesignUsageTypes);
			}
		}
    }
}
