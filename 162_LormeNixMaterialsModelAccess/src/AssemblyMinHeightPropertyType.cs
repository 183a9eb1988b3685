/*
 * Defines a real-valued material property stored under field "AssemblyMinHeight", the lower-bound
 * counterpart of AssemblyMaxHeightPropertyType. It has its own fixed GUID and a
 * "LormeNixProperty_" display key. Create presets the same external unit code as the max-height
 * type.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class AssemblyMinHeightPropertyType : RealPropertyType
    {
        /// <summary>
        /// The GUID is static, so PropertyTypeID is identical for all instances and separate from
        /// the max-height GUID.
        /// </summary>
        private static readonly Guid _id = new Guid("1B4B9A56-381F-4B06-AC28-774E639FE8EE");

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
                return "AssemblyMinHeight";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_AssemblyMinHeight";
            }
        }

        public static AssemblyMinHeightPropertyType Create()
        {
            var type = new AssemblyMinHeightPropertyType();

            // This is assigned only here, so code that uses new instead of Create skips it.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
