/*
 * Defines an enum-valued material property whose values come from ColumnCapAndBaseGroupType. It is
 * stored under field "ConnectorGroup" with display key "LormeNixProperty_ConnectorGroup".
 * ConcreteAndMasonryGroupPropertyType and HoldownGroupPropertyType return that same pair. What
 * sets this type apart is its GUID, its formula name and its value pattern. No factory is shown,
 * so instances come from new.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ColumnCapAndBaseGroupPropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("432C93A3-0775-499F-9EB0-A8660A5820B5");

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
                // This field name matches other connector-group types, so it alone cannot identify
                // this type; use PropertyTypeID for that.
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
                return "LormeNixProperty_ColumnCapAndBaseGroupEnum";
			}
		}

        /// <summary>
        /// This is a pattern with one {0} slot. For example, string.Format with "A" gives
        /// "ColumnCapAndBaseGroupEnum_A".
        /// </summary>
        public override string PropertyValueResString
		{
			get
			{
                return "ColumnCapAndBaseGroupEnum_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.ColumnCapAndBaseGroupType);
			}
		}
    }
}
