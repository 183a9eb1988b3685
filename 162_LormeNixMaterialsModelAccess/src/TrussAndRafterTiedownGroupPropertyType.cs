/*
 * Defines the enum property backed by TrussAndRafterTiedownGroupType, with separate display,
 * formula and per-value keys.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material trussAndRafterTiedownGroup property.
    /// </summary>
    public sealed class TrussAndRafterTiedownGroupPropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("025E00AC-64AA-42DF-9DF0-DEB32E1C97B7");

        public override Guid PropertyTypeID => _id;

        /// <summary>
        /// The field name and DisplayName use ConnectorGroup. The formula key, value pattern and
        /// enum use the longer group name.
        /// </summary>
        public override string FieldName => "ConnectorGroup";

        public override string DisplayName => "LormeNixProperty_ConnectorGroup";

        public override string FormulaDisplayName => "LormeNixProperty_TrussAndRafterTiedownGroupEnum";

        /// <summary>
        /// A format pattern with one {0} placeholder for each enum value.
        /// </summary>
        public override string PropertyValueResString => "TrussAndRafterTiedownGroupEnum_{0}";

        public override Type EnumForm => typeof(TrussAndRafterTiedownGroupType);
    }
}
