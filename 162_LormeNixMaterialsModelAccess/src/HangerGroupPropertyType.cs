using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Enum property for hanger groups. Its field name "HangerGroup" is its own, but its display
    /// key is the shared "LormeNixProperty_ConnectorGroup".
    /// </summary>
    public sealed class HangerGroupPropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("93EE4C82-7A9B-4D62-9E8F-51999F48DBAA");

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
                return "HangerGroup";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                // This display key is the same as the one used by the column, concrete and holdown
                // group types.
                return "LormeNixProperty_ConnectorGroup";
            }
        }

        public override string FormulaDisplayName
		{
			get
			{
                return "LormeNixProperty_HangerGroupEnum";
			}
		}

        public override string PropertyValueResString
		{
			get
			{
                // Resource keys are built per HangerGroupType value by replacing {0}.
                return "HangerGroupEnum_{0}";
			}
		}

        public override Type EnumForm
		{
			get
			{
                return typeof(LormeNix.Materials.Common.HangerGroupType);
			}
		}
    }
}
