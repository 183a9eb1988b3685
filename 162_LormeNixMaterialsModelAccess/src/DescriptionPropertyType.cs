/*
 * Defines a string-valued material property stored under field "Description" with a fixed GUID. It
 * declares DisplayName before FieldName, which has no effect on behaviour. No factory or unit is
 * involved.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DescriptionPropertyType : StringPropertyType
    {
        /// <summary>
        /// Public static, so other code can match this GUID without an instance. The private setter
        /// keeps reassignment inside this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("F39FE3BF-A3AC-475E-B19C-A7D7B6C49CEF");

        public override Guid PropertyTypeID
        {
            get
            {
                return Id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Description";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "Description";
            }
        }
    }
}
