/*
 * Defines a material property stored under field "Gauge". It derives straight from
 * MaterialPropertyType rather than RealPropertyType, so it reports its own value type as Real.
 * Convert turns a float into a RealCell, using DataHandle.RealConverter with this property type.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class GaugePropertyType : MaterialPropertyType
    {
        /// <summary>
        /// Public static, so the GUID can be read without an instance, and reassignment is limited
        /// to this class.
        /// </summary>
        public static Guid Id { get; private set; } = new Guid("1BA0EFE7-B133-4322-9BF0-39C58FE8498E");

        public override Guid PropertyTypeID
        {
            get
            {
                return Id;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.Type"/>
		public override MaterialPropertyType.TypeEnum Type
        {
            // This type does not inherit from RealPropertyType, so it states its Real value type
            // here explicitly.
            get
            {
                return MaterialPropertyType.TypeEnum.Real;
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.FieldName"/>
		public override string FieldName
        {
            get
            {
                return "Gauge";
            }
        }

        ///<inheritdoc cref="MaterialPropertyType.DisplayName"/>
		public override string DisplayName
        {
            get
            {
                return "LormeNixProperty_Gauge";
            }
        }

        /// <summary>
        /// The cell keeps the raw float and pairs it with whatever DataHandle.RealConverter returns
        /// for that value and this property type.
        /// </summary>
        public RealCell Convert(float value)
        {
            return new RealCell(value, DataHandle.RealConverter(value, this));
        }
    }
}
