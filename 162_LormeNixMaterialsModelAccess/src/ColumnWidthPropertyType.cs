/*
 * Defines a real-valued material property stored under field "ColumnWidth". It has a fixed GUID
 * and a "LormeNixProperty_" display key. Create constructs it and then sets the external unit code
 * that the inline comment labels InchFraction.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ColumnWidthPropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID keeps PropertyTypeID the same for all instances.
        /// </summary>
        private static readonly Guid _id = new Guid("AF1D7BA7-D8E6-41DB-AE3E-7715F684036B");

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
                return "ColumnWidth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_ColumnWidth";
            }
        }

        public static ColumnWidthPropertyType Create()
        {
            var type = new ColumnWidthPropertyType();

            // This assignment happens only in Create, so instances built directly with new lack
            // this unit code.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
