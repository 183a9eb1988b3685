/*
 * Defines a real-valued material property stored under field "JoistWidth" with a fixed GUID and a
 * "LormeNixProperty_" display key. Create builds it and sets external unit code 1, labelled
 * InchFraction.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class JoistWidthPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be compared without an instance. The private setter keeps
        /// reassignment within this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("0DBBD9A8-0859-4F71-9225-9E1C23DF7EA5");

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
                return "JoistWidth";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_JoistWidth";
            }
        }

        public static JoistWidthPropertyType Create()
        {
            var type = new JoistWidthPropertyType();

            // This is set only in Create, so a bare new instance lacks it.
            type.ExternalUnits = 1; //InchFraction

            return type;
        }
    }
}
