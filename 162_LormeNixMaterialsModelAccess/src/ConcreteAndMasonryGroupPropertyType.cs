/*
 * Defines an enum-valued material property whose values come from ConcreteAndMasonryGroupType. It
 * uses the shared field name "ConnectorGroup" and display key "LormeNixProperty_ConnectorGroup",
 * like the column cap and holdown group types. It is told apart by its GUID, its
 * FormulaDisplayName and its value resource pattern. No factory is shown.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ConcreteAndMasonryGroupPropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("9151B342-BCC0-4C26-B147-9C0D6CA1070B");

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
                // Several types share this field name, so lookups that must find this exact type
                // should go by PropertyTypeID.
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
                return "LormeNixProperty_ConcreteAndMasonryGroupEnum";
			}
		}

        /// <summary>
        /// This is a pattern with a single {0} slot. For example, string.Format with "B" yields
        /// "ConcreteAndMasonryGroupEnum_B".
        /// </summary>
        public override string PropertyValueResString
		{
			get
			{
                return "ConcreteAndMasonryGroupEnum_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.ConcreteAndMasonryGroupType);
			}
		}
    }
}
