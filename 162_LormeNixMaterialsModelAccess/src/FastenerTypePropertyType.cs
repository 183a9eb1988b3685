/*
 * Defines an enum-valued material property over FastenerType, stored under field "FastenerType"
 * with a fixed GUID. It overrides the display key, the value resource pattern and the enum type,
 * but not FormulaDisplayName. No factory is shown.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class FastenerTypePropertyType : EnumPropertyType
    {
        /// <summary>
        /// The static GUID gives every instance the same PropertyTypeID.
        /// </summary>
        private static readonly Guid _id = new Guid("AC219061-2BDE-4451-9458-C874B9B0C805");

        public override Guid PropertyTypeID
        {
            get
            {
                return _id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "FastenerType";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_FastenerType";
            }
        }

        public override string PropertyValueResString
		{
			get
			{
                // This is a pattern with one {0} slot. For example, string.Format with "D" yields
                // "FastenerTypesEnum_D". Note the plural "Types" here, which the field name lacks.
                return "FastenerTypesEnum_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.FastenerType);
			}
		}
    }
}
