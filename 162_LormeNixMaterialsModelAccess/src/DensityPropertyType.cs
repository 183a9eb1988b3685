/*
 * Defines a real-valued material property stored under field "Density" with a fixed GUID and
 * display key. Create presets the external unit code labelled PoundsPerCubicFoot, 117.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DensityPropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID makes PropertyTypeID identical across instances.
        /// </summary>
        private static readonly Guid _id = new Guid("1E6030A9-EF18-4286-8230-E4EE0DFF5DD4");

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
                return "Density";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Density";
            }
        }

        public static DensityPropertyType Create()
        {
            var type = new DensityPropertyType();

            // This is set after construction, so an instance from new rather than Create lacks
            // this unit.
            type.ExternalUnits = 117; //PoundsPerCubicFoot

            return type;
        }
    }
}
