/*
 * Defines a real-valued material property stored under field "InsideDiameter" with a fixed GUID
 * and display key. Create presets external unit code 0, labelled Inch, the same code the other
 * diameter types use.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class InsideDiameterPropertyType : RealPropertyType
    {
        /// <summary>
        /// The static GUID keeps the identity constant across instances.
        /// </summary>
        private static readonly Guid _id = new Guid("4BF0B270-BECE-4B3E-8EE2-E896F9BA9E13");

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
                return "InsideDiameter";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_InsideDiameter";
            }
        }

        public static InsideDiameterPropertyType Create()
        {
            var type = new InsideDiameterPropertyType();

            // This is assigned after new, so it is absent on instances created without Create.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
