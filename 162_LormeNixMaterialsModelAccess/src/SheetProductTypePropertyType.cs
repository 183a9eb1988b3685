/*
 * Enum property type for SheetProductType values. Every instance shares the fixed Id and the field
 * name "ProductType", while the display name is set per instance by the constructor. Two instances
 * therefore produce the same key in any dictionary keyed by PropertyTypeID.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SheetProductTypePropertyType : EnumPropertyType
    {
        private readonly string _displayName;

        public static Guid Id { get; } = new Guid("93812630-75A2-4339-BB8A-17C77B9E8A4C");

        public override Guid PropertyTypeID
        {
            get { return Id; }
        }

        public override string FieldName
        {
            get { return "ProductType"; }
        }

        public override string DisplayName
        {
            get { return _displayName; }
        }

        public override string PropertyValueResString
        {
            get { return "SheetProductTypeEnum_{0}"; }
        }

        public override Type EnumForm
        {
            get { return typeof(SheetProductType); }
        }

        /// <summary>
        /// Used for PredefinedPropertyType.SystemSheetProductType. The result differs from the
        /// default instance only in DisplayName, so it cannot sit beside that instance in one
        /// Id-keyed dictionary.
        /// </summary>
        public SheetProductTypePropertyType(string displayName)
        {
            _displayName = displayName;
        }

        public SheetProductTypePropertyType()
        {
            _displayName = "LormeNixProperty_SheetProductType";
        }
    }
}
