/*
 * Wraps a primitive numeric value in a struct that gives generic code arithmetic, comparison and
 * conversion operators. The static constructor compiles one delegate per arithmetic operator for T
 * once. Each operator then unwraps both operands, calls the delegate and wraps the result.
 * Comparisons and equality defer to T's own CompareTo and Equals. Conversions from built-in
 * numeric types go through Convert.ChangeType into T, and TryParse relies on T's TypeConverter.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;

namespace LormeNix.Foundation.Utilities.Numeric
{
    public struct Numeric<T> : IComparable, IComparable<T>, IEquatable<T>, IFormattable, IConvertible
        where T : struct, IComparable, IComparable<T>, IEquatable<T>, IFormattable
    {
        private T _value;

        /// <summary>
        /// TypeConverter for T, used only by TryParse.
        /// </summary>
        private static readonly TypeConverter _converter;
        private static readonly Func<T, T, T> _add;
        private static readonly Func<T, T, T> _subtract;
        private static readonly Func<T, T, T> _multiply;
        private static readonly Func<T, T, T> _divide;
        private static readonly Func<T, T, T> _modulo;

        /// <summary>
        /// Runs once per closed type T. If T lacks a matching operator, Expression throws
        /// InvalidOperationException here, and every later use of that Numeric&lt;T&gt; fails with
        /// TypeInitializationException.
        /// </summary>
        static Numeric()
        {
            _converter = TypeDescriptor.GetConverter(typeof(T));
            var param1 = Expression.Parameter(typeof(T), "x");
            var param2 = Expression.Parameter(typeof(T), "y");
            // Expression.Add, Subtract and Multiply build unchecked operations, so for Int32 the
            // sum of Int32.MaxValue and 1 wraps to Int32.MinValue instead of throwing.
            _add = Expression.Lambda<Func<T, T, T>>(Expression.Add(param1, param2), param1, param2).Compile();
            _subtract = Expression.Lambda<Func<T, T, T>>(Expression.Subtract(param1, param2), param1, param2).Compile();
            _multiply = Expression.Lambda<Func<T, T, T>>(Expression.Multiply(param1, param2), param1, param2).Compile();
            // Division follows T. For Int32, 7 / 2 gives 3 and a zero divisor throws
            // DivideByZeroException, while for Double 7 / 2 gives 3.5 and a zero divisor yields
            // infinity.
            _divide = Expression.Lambda<Func<T, T, T>>(Expression.Divide(param1, param2), param1, param2).Compile();
            // The remainder takes the sign of the dividend, so for Int32 -7 % 2 gives -1.
            _modulo = Expression.Lambda<Func<T, T, T>>(Expression.Modulo(param1, param2), param1, param2).Compile();
        }

        public Numeric(T value)
        {
            this._value = value;
        }

        #region Operators
        public static Numeric<T> operator +(Numeric<T> x, Numeric<T> y)
        {
            return new Numeric<T>(_add(x._value, y._value));
        }

        public static Numeric<T> operator -(Numeric<T> x, Numeric<T> y)
        {
            return new Numeric<T>(_subtract(x._value, y._value));
        }

        public static Numeric<T> operator *(Numeric<T> x, Numeric<T> y)
        {
            return new Numeric<T>(_multiply(x._value, y._value));
        }

        public static Numeric<T> operator /(Numeric<T> x, Numeric<T> y)
        {
            return new Numeric<T>(_divide(x._value, y._value));
        }

        public static Numeric<T> operator %(Numeric<T> x, Numeric<T> y)
        {
            return new Numeric<T>(_modulo(x._value, y._value));
        }

        public static bool operator >(Numeric<T> x, Numeric<T> y)
        {
            // y reaches CompareTo(T) through the implicit conversion to T, because the overload
            // taking object is implemented explicitly.
            return x.CompareTo(y) > 0;
        }

        public static bool operator >=(Numeric<T> x, Numeric<T> y)
        {
            return x.CompareTo(y) >= 0;
        }

        public static bool operator <(Numeric<T> x, Numeric<T> y)
        {
            return x.CompareTo(y) < 0;
        }

        public static bool operator <=(Numeric<T> x, Numeric<T> y)
        {
            return x.CompareTo(y) <= 0;
        }

        public static bool operator ==(Numeric<T> x, Numeric<T> y)
        {
            // Equality is value equality of the wrapped T, so two separate wrappers of 5 are
            // equal.
            return x.Equals(y);
        }

        public static bool operator !=(Numeric<T> x, Numeric<T> y)
        {
            return !x.Equals(y);
        }

        public static implicit operator T(Numeric<T> numeric)
        {
            return numeric._value;
        }

        public static implicit operator Numeric<T>(double value)
        {
            // When T is integral, Convert.ChangeType rounds to the nearest even integer, so 2.5
            // becomes 2 and 3.5 becomes 4. A value outside T's range throws OverflowException.
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(float value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(decimal value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(uint value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(int value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(ushort value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(short value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(char value)
        {
            // Convert turns a char only into integer types and strings, so ChangeType throws
            // InvalidCastException when T is Single, Double or Decimal.
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(byte value)
        {
            return new Numeric<T>((T)Convert.ChangeType(value, typeof(T)));
        }

        public static implicit operator Numeric<T>(T value)
        {
            return new Numeric<T>(value);
        }

        #endregion
        /// <summary>
        /// Numeric&lt;T&gt; is a struct, so setting Value on a copy leaves the original unchanged.
        /// </summary>
        public T Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Any exception from the converter, including for null or malformed text, is swallowed;
        /// value is left at default(T) and the method returns false.
        /// </summary>
        public static bool TryParse(string s, out T value)
        {
            try
            {
                value = (T)_converter.ConvertFromString(s);
                return true;
            }
            catch
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Wraps the result of the T overload; on failure the out value wraps default(T).
        /// </summary>
        public static bool TryParse(string s, out Numeric<T> value)
        {
            T newValue;
            if(TryParse(s, out newValue))
            {
                value = new Numeric<T>(newValue);
                return true;
            }

            value = default(Numeric<T>);
            return false;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj) { return obj is Numeric<T> ? _value.Equals(((Numeric<T>)obj)._value) : _value.Equals(obj); }
        /// <inheritdoc/>
        public override int GetHashCode() { return _value.GetHashCode(); }
        /// <inheritdoc/>
        public override string ToString() { return _value.ToString(); }

        #region IComparable implementation
        /// <inheritdoc/>
        public int CompareTo(T other)
        {
            // Orders by T's own comparison; for Double, NaN sorts before every other value.
            return _value.CompareTo(other);
        }

        /// <inheritdoc/>
        int IComparable.CompareTo(object obj)
        {
            // Another Numeric<T> is unwrapped first. Any other object goes to T's
            // CompareTo(object), which for built-in numeric types throws ArgumentException unless
            // obj is a boxed T, and treats null as smaller.
            return obj is Numeric<T> ? _value.CompareTo(((Numeric<T>)obj)._value) : _value.CompareTo(obj);
        }
        #endregion

        #region IEquatable implementation
        /// <inheritdoc/>
        public bool Equals(T other) { return _value.Equals(other); }
        #endregion

        #region IFormattable implementation
        /// <summary>
        /// Format and provider pass straight to T, so "N2" with the invariant culture formats
        /// 1234.5 as 1,234.50.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider) { return _value.ToString(format, formatProvider); }
        #endregion

        #region IConvertible implementation
        /// <summary>
        /// Reports the TypeCode of the wrapped value, such as Int32 for Numeric&lt;int&gt;, so
        /// IConvertible callers see the underlying type.
        /// </summary>
        TypeCode IConvertible.GetTypeCode() { return Convert.GetTypeCode(_value); }
        /// <inheritdoc/>
        bool IConvertible.ToBoolean(IFormatProvider provider) { return Convert.ToBoolean(_value, provider); }
        /// <inheritdoc/>
        byte IConvertible.ToByte(IFormatProvider provider) { return Convert.ToByte(_value, provider); }
        /// <inheritdoc/>
        char IConvertible.ToChar(IFormatProvider provider) { return Convert.ToChar(_value, provider); }
        /// <inheritdoc/>
        DateTime IConvertible.ToDateTime(IFormatProvider provider) { return Convert.ToDateTime(_value, provider); }
        /// <inheritdoc/>
        decimal IConvertible.ToDecimal(IFormatProvider provider) { return Convert.ToDecimal(_value, provider); }
        /// <inheritdoc/>
        double IConvertible.ToDouble(IFormatProvider provider) { return Convert.ToDouble(_value, provider); }
        /// <inheritdoc/>
        short IConvertible.ToInt16(IFormatProvider provider) { return Convert.ToInt16(_value, provider); }
        /// <inheritdoc/>
        int IConvertible.ToInt32(IFormatProvider provider) { return Convert.ToInt32(_value, provider); }
        /// <inheritdoc/>
        long IConvertible.ToInt64(IFormatProvider provider) { return Convert.ToInt64(_value, provider); }
        /// <inheritdoc/>
        sbyte IConvertible.ToSByte(IFormatProvider provider) { return Convert.ToSByte(_value, provider); }
        /// <inheritdoc/>
        float IConvertible.ToSingle(IFormatProvider provider) { return Convert.ToSingle(_value, provider); }
        /// <inheritdoc/>
        string IConvertible.ToString(IFormatProvider provider) { return Convert.ToString(_value, provider); }
        /// <inheritdoc/>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(_value, conversionType, provider); }
        /// <inheritdoc/>
        ushort IConvertible.ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(_value, provider); }
        /// <inheritdoc/>
        uint IConvertible.ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(_value, provider); }
        /// <inheritdoc/>
        ulong IConvertible.ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(_value, provider); }
        #endregion
    }
}
