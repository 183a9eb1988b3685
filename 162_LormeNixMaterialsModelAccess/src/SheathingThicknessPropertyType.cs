/*
 * Real-valued property type for sheathing thickness, with a fixed Id and the field name
 * "SheathingThickness". Because it derives from RealPropertyType, its PredefinedPropertyType
 * instance appears in LookupReal.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class SheathingThicknessPropertyType : RealPropertyType
    {
        public static Guid Id { get; } = new Guid("805BABCB-5CF2-47D1-BCD1-C5BAD6E349EF");

        public override Guid PropertyTypeID
        {
            get { return Id; }
        }

        public override string FieldName
        {
            get { return "SheathingThickness"; }
        }

        public override string DisplayName
        {
            get { return "LormeNixProperty_SheathingThickness"; }
        }

        /// <summary>
        /// Sets ExternalUnits to ExternalUnits_LengthSmall (1). That value is const, so this call
        /// from PredefinedPropertyType's field initializer does not need that class's static
        /// fields.
        /// </summary>
        public static SheathingThicknessPropertyType Create()
        {
            return new SheathingThicknessPropertyType
                   {
                                ExternalUnits = PredefinedPropertyType.ExternalUnits_LengthSmall
                   };
        }
    }
}
