/*
 * Defines a string-valued material property stored under field "Condition" with a fixed GUID and a
 * "LormeNixProperty_" display key. There is no factory or unit setting, so it is created with new.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ConditionPropertyType : StringPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be read without an instance. Only this class could
        /// reassign it, and it never does in the shown code.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("90D33BEE-A1B0-4253-A4BF-E79A0B27C321");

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
                return "Condition";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Condition";
            }
        }
    }
}
