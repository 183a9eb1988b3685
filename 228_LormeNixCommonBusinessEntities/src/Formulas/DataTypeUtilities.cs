using System;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Utility methods for Formula Data Types.
    /// </summary>
    public static class DataTypeUtilities
    {
        /// <summary>
        /// Determines whether a data type should be represented using quotation marks in the forumula string.
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns>True if the data type needs quotation marks, false otherwise.</returns>
        public static bool DoesDataTypeNeedQuotes(DataType dataType)
        {
            // Only Text is quoted; every other type, including Boolean and Numeric, is written
            // bare in the formula string.
            return dataType == DataType.Text;
        }

        /// <summary>
        /// Determines whether a data type is supported by the system.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <returns>True if the data type is supported, false otherwise.</returns>
        public static bool IsDataTypeSupported(DataType dataType)
        {
            // Only these three types may appear in descriptors and parameters; Currency, Length
            // and Percentage are rejected here even though ToResult accepts them.
            switch (dataType)
            {
            case DataType.Boolean:
            case DataType.Numeric:
            case DataType.Text:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// Obtains a System.Type representing the type of result from a data type.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <returns>A .Net type.</returns>
        public static Type ToResultType(DataType dataType)
        {
            switch (dataType)
            {
            case DataType.Boolean:
                return typeof(BooleanResult);
            case DataType.Numeric:
                return typeof(NumberResult);
            case DataType.Text:
                return typeof(StringResult);
            default:
                // The data type is passed as the exception's parameter name argument, so the text
                // appears in ParamName rather than as the message.
                throw new ArgumentOutOfRangeException(string.Format("Unsupported data type:  '{0}'.", dataType));
            }
        }

        /// <summary>
        /// Obtains the data type represented by the given result type.
        /// </summary>
        /// <typeparam name="T">A result type.</typeparam>
        /// <returns>The data type.</returns>
        public static DataType ToDataType<T>() where T : Result
        {
            // Exact type match only, so a class derived from one of these results falls through to
            // the exception below.
            if (typeof(T).Equals(typeof(StringResult)))
            {
                return DataType.Text;
            }

            if (typeof(T).Equals(typeof(NumberResult)))
            {
                return DataType.Numeric;
            }

            if (typeof(T).Equals(typeof(BooleanResult)))
            {
                return DataType.Boolean;
            }

            throw new Exception(string.Format("Unhandled type:  '{0}'.  Have you added a new result type?", typeof(T).Name));
        }

        /// <summary>
        /// Obtains the data type represented by the given type or name.
        /// </summary>
        /// <param name="typeName">The name of the type, or null.</param>
        /// <returns>The data type or null.</returns>
        public static DataType? ToDataType(string typeName)
        {
            if (typeName == null)
            {
                return null;
            }

            // Matches CLR full names such as "System.String"; short names like "string" or "int"
            // return null.
            if (typeName.Equals(typeof(string).FullName))
            {
                return DataType.Text;
            }

            if (typeName.Equals(typeof(bool).FullName))
            {
                return DataType.Boolean;
            }

            // Every listed integer and floating type maps to Numeric; any name not listed,
            // including char or byte, yields null rather than an error.
            var numericTypeNamesArray = new string[]
            {
                typeof(Int16).FullName,
                typeof(UInt16).FullName,
                typeof(Int32).FullName,
                typeof(UInt32).FullName,
                typeof(Int64).FullName,
                typeof(UInt64).FullName,
                typeof(Double).FullName,
                typeof(float).FullName,
                typeof(decimal).FullName
            };

            if (System.Linq.Enumerable.Contains(numericTypeNamesArray, typeName))
            {
                return DataType.Numeric;
            }

            return null;
        }

        /// <summary>
        /// Converts a result value to a result type.
        /// </summary>
        /// <param name="dataType">The data type representing the result type.</param>
        /// <param name="resultValue">A result value.</param>
        /// <returns>The converted result.</returns>
        public static Result ToResult(DataType dataType, object resultValue)
        {
            // Currency, Length and Percentage are all carried as NumberResult, so the unit
            // distinction is lost after conversion.
            try
            {
                switch (dataType)
                {
                case DataType.Boolean:
                    return new BooleanResult(Convert.ToBoolean(resultValue));
                case DataType.Currency:
                case DataType.Length:
                case DataType.Numeric:
                case DataType.Percentage:
                    // Convert.ToDecimal throws OverflowException for doubles beyond decimal range
                    // or for NaN, which surfaces as the ArgumentException below.
                    return new NumberResult(Convert.ToDecimal(resultValue));
                case DataType.Text:
                    // Convert.ToString turns null into an empty string rather than failing.
                    return new StringResult(Convert.ToString(resultValue));
                default:
                    break;
                }
            }
            catch (Exception ex)
            {
                System.Text.StringBuilder message = new System.Text.StringBuilder();
                message.AppendFormat("Unable to convert the result value to type {0}.", dataType);
                message.AppendLine();
                message.AppendFormat("Result value:  {0}.", resultValue == null ? "NULL" : resultValue);
                message.AppendLine();
                message.Append("See inner exception for details.");

                throw new ArgumentException(message.ToString(), ex);
            }

            // Reached only when the switch hits default; conversion failures are rethrown above
            // instead.
            throw new ArgumentOutOfRangeException(string.Format("Unsupported data type:  '{0}'.", dataType));
        }
    }
}
