/*
 * Defines a real-valued material property stored under field "Capacity" with a fixed GUID. Create
 * presets ExternalUnits to the code labelled Percent, 125. The length-style types in this
 * namespace use 0 or 1 instead.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class CapacityPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is a static field, so every instance reports the same PropertyTypeID.
        /// </summary>
        private static readonly Guid _id = new Guid("341D9A12-670E-4C10-A1C7-5AFDE357A001");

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
                return "Capacity";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Capacity";
            }
        }

        public static CapacityPropertyType Create()
        {
            var type = new CapacityPropertyType();

            // This is assigned only in Create, so an instance built with new does not carry the
            // Percent code.
            type.ExternalUnits = 125; //Percent

            return type;
        }
    }
}
