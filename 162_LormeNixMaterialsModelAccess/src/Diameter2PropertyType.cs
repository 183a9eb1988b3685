/*
 * Defines a real-valued material property stored under field "Diameter2" with its own fixed GUID
 * and display key. Create sets the same Inch unit code, 0, that Diameter1PropertyType uses.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class Diameter2PropertyType : RealPropertyType
    {
        /// <summary>
        /// This is a static GUID, so every Diameter2 instance reports the same PropertyTypeID.
        /// </summary>
        private static readonly Guid _id = new Guid("F7C1F700-BAC3-485E-B514-CDF8EC5B70E4");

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
                return "Diameter2";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Diameter2";
            }
        }

        public static Diameter2PropertyType Create()
        {
            var type = new Diameter2PropertyType();

            // This is assigned after construction, so it is skipped when callers bypass Create.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
