/*
 * Defines an enum-valued material property over GeneralHardwareType, stored under field
 * "GeneralHardwareType" with a fixed GUID. It overrides the display key, the formula display name,
 * the value resource pattern and the enum type. Its field name is its own, unlike the
 * connector-group types that share "ConnectorGroup".
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class GeneralHardwarePropertyType : EnumPropertyType
    {
        /// <summary>
        /// The static GUID keeps this property's identity the same for every instance.
        /// </summary>
        private static readonly Guid _id = new Guid("4AE5B03E-3383-49B4-9AE7-0654B3129BCB");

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
                return "GeneralHardwareType";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_GeneralHardwareType";
            }
        }

        public override string FormulaDisplayName
		{
			get
			{
                return "LormeNixProperty_GeneralHardwareEnum";
			}
		}

		/// <summary>
		/// This is a pattern with one {0} slot. For example, string.Format with "E" gives
		/// "GeneralHardwareTypeEnum_E".
		/// </summary>
		public override string PropertyValueResString
		{
			get
			{
                return "GeneralHardwareTypeEnum_{0}";
			}
		}

		public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.GeneralHardwareType);
			}
		}
    }
}
