/*
 * Defines a real-valued material property stored under field "DiaphragmBoundaryNailing". It has a
 * fixed GUID and a "LormeNixProperty_" display key. Create presets the external unit code labelled
 * InchFraction, 1, after constructing it.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DiaphragmBoundaryNailingPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so callers can read this GUID without an instance. The private setter
        /// confines reassignment to this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("88EB745D-D728-40D6-B73A-47C8E670C83E");

        public override Guid PropertyTypeID
        {
            get
            {
                return Id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "DiaphragmBoundaryNailing";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_DiaphragmBoundaryNailing";
            }
        }

        public static DiaphragmBoundaryNailingPropertyType Create()
        {
            var type = new DiaphragmBoundaryNailingPropertyType();

            // This is set after new, so only instances from Create get this code.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
