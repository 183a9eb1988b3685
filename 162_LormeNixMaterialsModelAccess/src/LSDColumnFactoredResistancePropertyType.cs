/*
 * Defines a real-valued material property stored under field "LSDColumnFactoredResistance" with a
 * fixed GUID and display key. Create presets external unit code 117, labelled PoundsPerCubicFoot,
 * which is the same code DensityPropertyType sets.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class LSDColumnFactoredResistancePropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID makes PropertyTypeID identical for every instance.
        /// </summary>
        private static readonly Guid _id = new Guid("CB3A2485-EF6F-49D4-BEE5-BD13E6CD4902");

        public override Guid PropertyTypeID
        {
            get
            {
                return _id;
            }
        }

        /// <summary>Gets the Field Name.</summary>
		public override string FieldName
        {
            get
            {
                return "LSDColumnFactoredResistance";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_LSDColumnFactoredResistance";
            }
        }

        public static LSDColumnFactoredResistancePropertyType Create()
        {
            var type = new LSDColumnFactoredResistancePropertyType();

            // This is assigned after construction, so it reaches only instances returned by
            // Create.
            type.ExternalUnits = 117; //PoundsPerCubicFoot

            return type;
        }
    }
}
