/*
 * Defines a real-valued material property stored under field "AssemblyMaxHeight". A fixed GUID
 * identifies it, and its display key carries the "LormeNixProperty_" prefix. Create is the shown
 * way to get an instance with its external unit already set.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class AssemblyMaxHeightPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is static, so every instance reports the same PropertyTypeID.
        /// </summary>
        private static readonly Guid _id = new Guid("E08E51FF-C019-460A-854F-7A6E9C98C649");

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
                return "AssemblyMaxHeight";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_AssemblyMaxHeight";
            }
        }

        public static AssemblyMaxHeightPropertyType Create()
        {
            var type = new AssemblyMaxHeightPropertyType();

            // This is set after construction, so an instance made with plain new does not get this
            // unit code.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
