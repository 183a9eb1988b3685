/*
 * Defines a real-valued material property stored under field "Diameter" with a fixed GUID and
 * display key. Create sets external unit code 0, labelled Inch, on a new instance.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class DiameterPropertyType : RealPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be compared without an instance. Only this class could
        /// reassign it, and the shown code does not.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("731B36D3-5050-4B59-BCA5-8450DE5B235C");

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
                return "Diameter";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Diameter";
            }
        }

        public static DiameterPropertyType Create()
        {
            var type = new DiameterPropertyType();

            // This unit is applied only through Create.
            type.ExternalUnits = 0; //Inch

            return type;
        }
    }
}
