/*
 * Defines a string-valued material property stored under field "Grade" with a fixed GUID and a
 * "LormeNixProperty_" display key. There is no factory or unit code, so it is made with new.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class GradePropertyType : StringPropertyType
    {
        /// <summary>
        /// Public static, so callers can match the GUID without an instance. The private setter
        /// restricts reassignment to this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("E72E4C5A-36C2-48AB-B9A3-61799907C6DF");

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
                return "Grade";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Grade";
            }
        }
    }
}
