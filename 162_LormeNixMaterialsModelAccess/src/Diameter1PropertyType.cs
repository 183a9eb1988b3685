/*
 * Defines a real-valued material property stored under field "Diameter1" with a fixed GUID and a
 * "LormeNixProperty_" display key. Create presets the external unit code labelled Inch, 0.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class Diameter1PropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID keeps this property's identity constant. It is distinct from the
        /// Diameter2 and Diameter GUIDs.
        /// </summary>
        private static readonly Guid _id = new Guid("5225DD43-3693-4BBE-8243-05DF9BD1BA20");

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
                return "Diameter1";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Diameter1";
            }
        }

        public static Diameter1PropertyType Create()
        {
            var type = new Diameter1PropertyType();

            // This is set only here, so an instance made with new does not have it set by this
            // class.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
