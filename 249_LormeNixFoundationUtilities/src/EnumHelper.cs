using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Exceptions;


namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Provides additional functionality for working with enums.
    /// </summary>
    public static class EnumHelper
    {
        #region Delegates


        /// <summary>
        /// Represents a method that converts the string representation of a number to its specialized integer equivalent. A return value indicates whether the conversion succeeded or failed.
        /// </summary>
        public delegate bool TryParseDelegate<T>(string value, out T result);

        #endregion

        #region Methods

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more enumerated constants to an equivalent enumerated object.
        /// </summary>
        public static T Parse<T>(string value, T fallbackValue)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // Name matching here is case-sensitive.
            return Parse(value, fallbackValue, false);
        }

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more enumerated constants to an equivalent enumerated object.
        /// </summary>
        /// <exception cref="ArgumentNullOrEmptyException">A value is required to parse.</exception>
        public static T Parse<T>(string value, T fallbackValue, bool ignoreCase)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            ValidateEnumTypeParameter<T>();


            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullOrEmptyException("value");
            }


            var type = typeof (T);
            // Only declared names are compared. A numeric string such as "3" never matches and
            // yields fallbackValue.
            foreach (var enumValue in Enum.GetNames(type))
            {
                if (string.Compare(enumValue, value, ignoreCase) == 0)
                {
                    // enumValue is a declared name, so this parse cannot fail.
                    return (T) Enum.Parse(type, enumValue, true);
                }
            }

            return fallbackValue;
        }

        /// <summary>
        /// Converts the string representation of the name or numeric value of one or more enumerated constants to an equivalent enumerated object.
        /// </summary>
        public static T Parse<T>(string value)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // new T() is the zero value, which need not be a declared member.
            return Parse(value, new T(), false);
        }


        /// <summary>
        /// For a [Flags] enum, any raw value is accepted. Otherwise an undefined value falls back
        /// to zero when zero is declared, else to the first entry of Enum.GetValues (the smallest
        /// unsigned value). Example: with A=1 and B=2, the value 5 gives A.
        /// </summary>
        public static T Parse<T, ValueType>(ValueType value)
            where T : struct, IComparable, IFormattable, IConvertible
            where ValueType : struct
        {
            ValidateEnumTypeParameter<T>();


            // ValueType must be exactly the underlying type, e.g. int for a plain enum. Passing
            // long for an int enum throws here.
            if (Enum.GetUnderlyingType(typeof (T)) != typeof (ValueType))
            {
                throw new ArgumentException("The value type much match the underlying type of the enum", "value");
            }


            var enumType = typeof (T);
            return SupportsFlags(enumType) || Enum.IsDefined(enumType, value)
                ? (T)Enum.ToObject(typeof(T), value)
                : (T)(!Enum.IsDefined(typeof(T), new ValueType())
                    ? Enum.GetValues(enumType).GetValue(0)
                    : Enum.ToObject(typeof(T), new ValueType()));
        }


        /// <exception cref="ArgumentNullOrEmptyException">A value is required to parse.</exception>
        /// <exception cref="ArgumentNullException">TryParse delegate is null.</exception>
        /// <exception cref="ArgumentException">String passed could not be converted.</exception>
        public static T ParseString<T, ValueType>(string stringValue, TryParseDelegate<ValueType> tryParse)
            where T : struct, IComparable, IFormattable, IConvertible
            where ValueType : struct
        {
            ValidateEnumTypeParameter<T>();


            if (string.IsNullOrEmpty(stringValue))
            {
                throw new ArgumentNullOrEmptyException("stringValue");
            }
            if (tryParse == null)
            {
                throw new ArgumentNullException("tryParse");
            }

            
            ValueType value;
            // A failed conversion throws rather than falling back to a default.
            if (!tryParse(stringValue, out value))
            {
                throw new ArgumentException(string.Format("String passed cannot be converted to '{0}'.", typeof(ValueType).Name));
            }


            return Parse<T, ValueType>(value);
        }

        public static T ParseFromInt<T>(string stringAsInteger)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // This works only for enums whose underlying type is int. Any other underlying type
            // throws inside Parse.
            return ParseString<T, int>(stringAsInteger, int.TryParse);
        }


        public static T[] GetValues<T>(T enumValue)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            return GetValues(enumValue, true);
        }


        /// <returns>Zero length array rather than <see langword="null " />if the given value is <see langword="0" /></returns>
        public static T[] GetValues<T>(T enumValue, bool tryMergingConstituents)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            ValidateEnumTypeParameter<T>();

            return GetValues(enumValue as Enum, tryMergingConstituents).Cast<T>().ToArray();
        }


        public static Enum[] GetValues(Enum enumValue)
        {
            return GetValues(enumValue, true);
        }


        /// <returns>Zero length array rather than <see langword="null " />if the given value is <see langword="0" /></returns>
        public static Enum[] GetValues(Enum enumValue, bool tryMergingConstituents)
        {
            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }


            var type = enumValue.GetType();
            if (!SupportsFlags(type))
            {
                return new[] {enumValue};
            }


            var enumValues = new List<Enum>();
            // A negative value of a signed enum makes this conversion throw OverflowException.
            ulong integral = Convert.ToUInt64(enumValue);
            foreach (Enum value in Enum.GetValues(type))
            {
                if (tryMergingConstituents && enumValue.Equals(value))
                {
                    return new[] {enumValue};
                }


                ulong num2 = Convert.ToUInt64(value);

                // A zero member matches every value under the mask test, so it is skipped.
                if (num2 == 0)
                {
                    continue;
                }


                // Only single-bit members are collected, so composite members never come from this
                // loop.
                if (((integral & num2) == num2) && IsPowerOfTwo(num2))
                {
                    enumValues.Add(value);
                }
            }


            return enumValues.ToArray();
        }


        /// <remarks>Method executes quicker than BCL</remarks>
        public static bool SupportsFlags(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }
                
            if (!IsEnumType(enumType))
            {
                throw new ArgumentException(string.Format("Type '{0}' is not an enumeration type.", 
                    enumType.Name), "enumType");
            }


            return ReflectionHelper.GetCustomAttribute<FlagsAttribute>(enumType) != null;
        }

        public static bool IsValid<T>(T enumValue, bool forceValidation = false)
            where T : struct
        {
            ValidateEnumTypeParameter<T>();


            return IsValid(enumValue as Enum, forceValidation);
        }

        /// <remarks>Always calls validation in DebugMode</remarks>
        public static bool IsValid(Enum enumValue, bool forceValidation = false)
        {
            // Release builds return true for any value unless forceValidation is set.
            if (DeveloperUtils.IsDebugBuild)
            {
                forceValidation = true;
            }


            if (!forceValidation)
            {
                return true;
            }


            if (enumValue == null)
            {
                throw new ArgumentNullException("enumValue");
            }


            var type = enumValue.GetType();
            if (SupportsFlags(type))
            {
                long integral = Convert.ToInt64(enumValue);
                // Negative flag values are always rejected.
                if (integral < 0)
                {
                    return false;
                }

                // Enum.GetValues sorts by unsigned magnitude, so Last is the largest member.
                // Example: a largest member of 8 gives ceil(log2 9) = 4 and a mask of 15. With
                // members 1 and 8 only, 6 still passes and 16 fails.
                long flags = Convert.ToInt64(Enum.GetValues(type).Cast<Enum>().Last());
                long mask = (long) Math.Pow(2, Math.Ceiling(Math.Log(flags + 1, 2)))-1; // Assumes flags are positive !
                if (integral > mask)
                {
                    return false;
                }
            }
            else if (!Enum.IsDefined(type, enumValue)) // Only way to get it to work with the IL generated enum!
            {
                return false;
            }

            return true;
        }


        /// <remarks>Does a slightly less comprehensive comparison than <see cref="System.Enum.IsDefined" /></remarks>
        public static bool IsEnumType(Type type)
        {
            return type != null && type.IsEnum && !type.Equals(typeof (Enum));
        }


        public static int EnabledFlagsCount(Enum flagenum)
        {
            // Get the number of flags that are enabled
            int count = 0;
            long l = Convert.ToInt64(flagenum);
            while (l != 0)
            {
                // Each pass clears the lowest set bit. Example: 1011 binary counts 3. A negative
                // value is sign-extended to 64 bits, so -1 counts 64.
                l = l & (l - 1);
                count++;
            }
            return count;
        }


        private static void ValidateEnumTypeParameter<T>()
        {
            if (!IsEnumType(typeof(T)))
            {
                throw new ArgumentException(string.Format("The type parameter {0} is not an enumeration type.",
                    typeof(T).Name));
            }
        }


        static bool IsPowerOfTwo(ulong number)
        {
            // Zero also passes this test, which is why callers skip zero first.
            return (number & (number - 1)) == 0;
        }

        #endregion
    }
}
