/*
 * Defines an enum-valued material property over HoldownGroupType. Like the column cap and concrete
 * group types, it is stored under the shared field "ConnectorGroup" with display key
 * "LormeNixProperty_ConnectorGroup". It is told apart by its GUID, its formula display name and
 * its value pattern.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class HoldownGroupPropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("7A72434E-FF1F-4504-905E-A077165CA0B2");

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
                // This name is not unique among the connector-group types, so distinguish them by
                // PropertyTypeID.
                return "ConnectorGroup";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_ConnectorGroup";
            }
        }

        public override string FormulaDisplayName
		{
			get
			{
                return "LormeNixProperty_HoldownGroupEnum";
			}
		}

        public override string PropertyValueResString
		{
			get
			{
                // This is a pattern with one {0} slot. For example, string.Format with "F" gives
                // "HoldownGroupEnum_F".
                return "HoldownGroupEnum_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.HoldownGroupType);
			}
		}
    }
}
