/*
 * Defines a real-valued material property stored under field "Height" with a fixed GUID and
 * display key. Its factory presets external unit code 0, labelled Inch. Other height-like
 * properties such as the assembly heights use 1 instead.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class HeightPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is static, so PropertyTypeID is the same for all instances.
        /// </summary>
        private static readonly Guid _id = new Guid("FEB2BA77-DEF2-44C6-85CB-7DB7BC240BEC");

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
                return "Height";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Height";
            }
        }

        ///<summary>Creates a HeightPropertyType instance.</summary>
        public static HeightPropertyType Create()
        {
            var type = new HeightPropertyType();

            // This is set after construction, so it applies only to instances returned by Create.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
