/*
 * Enum property type for sheathing type with its own Guid and the field "SheathingType". It reuses
 * the SheetProductType enum and the "SheetProductTypeEnum_{0}" value pattern, so its values get
 * the same resource keys as sheet product types.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SheathingTypePropertyType : EnumPropertyType
    {
        /// <summary>
        /// Held in a private field rather than a public static Id, so other code can read it only
        /// through an instance's PropertyTypeID.
        /// </summary>
        private static readonly Guid _id = new Guid("A18EF1EC-BD3D-45B0-A451-957E024727FE");
        public override Guid PropertyTypeID
        {
            get { return _id; }
        }

        public override string FieldName
        {
            get { return "SheathingType"; }
        }

        public override string DisplayName
        {
            get { return "LormeNixProperty_SheathingType"; }
        }

        public override string PropertyValueResString
        {
            get { return "SheetProductTypeEnum_{0}"; }
        }

        public override Type EnumForm
        {
            get { return typeof(SheetProductType); }
        }
    }
}
