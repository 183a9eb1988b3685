/*
 * Defines a real-valued material property stored under field "HoldownDistance". It has a fixed
 * GUID and a "LormeNixProperty_" display key. Create presets external unit code 1, labelled
 * InchFraction, before returning the instance.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class HoldownDistancePropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID gives every instance the same identity.
        /// </summary>
        private static readonly Guid _id = new Guid("1CB32756-E5A6-453D-A83A-685526D574EC");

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
                return "HoldownDistance";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_HoldownDistance";
            }
        }

        public static HoldownDistancePropertyType Create()
        {
            var type = new HoldownDistancePropertyType();

            // This is assigned only here, so an instance built with new does not get this unit.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
