using System;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Which kind of value a property's type holds, as the business property metadata shows it
    /// (check box, number or date). A nullable type counts as its underlying type; a null type is
    /// none of them.
    /// </summary>
    public static class TypeHelper
    {
        public static bool IsBooleanType(Type type)
        {
            return Underlying(type) == typeof(bool);
        }

        public static bool IsNumericType(Type type)
        {
            switch (Type.GetTypeCode(Underlying(type)))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    // An enum has its underlying integer's code but is not a number.
                    return !Underlying(type).IsEnum;
                default:
                    return false;
            }
        }

        public static bool IsDateType(Type type)
        {
            var underlying = Underlying(type);
            return underlying == typeof(DateTime) || underlying == typeof(DateTimeOffset);
        }

        private static Type Underlying(Type type)
        {
            return type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
        }
    }
}
