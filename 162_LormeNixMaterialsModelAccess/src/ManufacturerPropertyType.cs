/*
 * Defines a string-valued material property stored under field "Manufacturer" with a fixed GUID.
 * The GUID is exposed both as the static Id, usable without an instance, and as the PropertyTypeID
 * override. Both read the same private field.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ManufacturerPropertyType : StringPropertyType
    {
        /// <summary>
        /// Both Id and PropertyTypeID return this one field, so they can never disagree.
        /// </summary>
        private static readonly Guid _id = new Guid("DB4F8CDE-F593-4AF0-B5FD-2944F4D035E6");

        public static Guid Id
        {
            get
            {
                return _id;
            }
        }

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
                return "Manufacturer";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Manufacturer";
            }
        }
    }
}
