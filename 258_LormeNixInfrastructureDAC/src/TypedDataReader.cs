using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.DAC
{
    /// <summary>
    /// Wraps an IDataReader so that DBNull becomes null or a type default. It also adds name-based
    /// overloads and lets the last Read be replayed. Disposing this wrapper flushes and disposes
    /// the inner reader, so the wrapper owns it.
    /// </summary>
    public sealed class TypedDataReader : IDataReader
    {
        #region Fields

        IDataReader _dataReader;
        /// <summary>
        /// _isUnread and _lastReadResult together let MarkAsUnread make the next Read return the
        /// previous result without advancing the reader.
        /// </summary>
        bool _isUnread = false, _lastReadResult, _isDisposed;
        #endregion

        #region Constructors

        public TypedDataReader(IDataReader dataReader)
        {
            _dataReader = dataReader;
        }

        /// <summary>
        /// The form the data access classes call, telling whether the reader's command was a stored
        /// procedure. The rows are read the same way for both, so the flag changes nothing here.
        /// </summary>
        public TypedDataReader(IDataReader dataReader, bool isStoredProc) : this(dataReader)
        {
        }
        #endregion

        #region Public Methods

        #region Typed Attribute Accessors

        /// <summary>
        ///  Gets the value of the specified field as a Boolean.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, false is returned.
        /// </returns>
        public bool GetBoolean(string name) => GetBoolean(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a Boolean.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, false is returned.
        /// </returns>
        public bool GetBoolean(int i) => GetNullableBoolean(i) ?? false;

        /// <summary>
        ///  Gets the value of the specified field as a character.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, the null character is returned.
        /// </returns>
        public char GetChar(string name) => GetChar(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a character.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, the null character is returned.
        /// </returns>
        public char GetChar(int i) => GetNullableChar(i) ?? '\0';

        /// <summary>
        ///  Gets the value of the specified field as a string.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If value is NULL then a null reference is returned.
        /// </returns>
        public string GetString(string name) => GetString(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a string.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If value is NULL then a null reference is returned.
        /// </returns>
        public string GetString(int i)
        {
            // Casting (rather than Convert.ToString) preserves the original behaviour, including 
            // throwing an InvalidCastException for unexpected types, rather than converting them.
            object value = _dataReader[i];
            // Column values are cast rather than converted, so the column's CLR type must match
            // exactly. For example, an int column read with GetInt64 throws InvalidCastException.
            return Convert.IsDBNull(value) ? null : (string)value;
        }

        /// <summary>
        ///  Gets the value of the specified field as a byte.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public byte GetByte(string name) => GetByte(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a byte.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public byte GetByte(int i) => GetNullableByte(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a 16-bit signed integer.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public short GetInt16(string name) => GetInt16(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a 16-bit signed integer.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public short GetInt16(int i) => GetNullableInt16(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a 32-bit signed integer.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public int GetInt32(string name) => GetInt32(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a 32-bit signed integer.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public int GetInt32(int i) => GetNullableInt32(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a 64-bit signed integer.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public long GetInt64(string name) => GetInt64(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a 64-bit signed integer.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public long GetInt64(int i) => GetNullableInt64(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a single-precision floating point number.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public float GetFloat(string name) => GetFloat(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a single-precision floating point number.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public float GetFloat(int i) => GetNullableFloat(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a double-precision floating point number.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public double GetDouble(string name) => GetDouble(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a double-precision floating point number.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public double GetDouble(int i) => GetNullableDouble(i) ?? 0;

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="decimal"/> value.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, 0 is returned.
        /// </returns>
        public decimal GetDecimal(string name) => GetDecimal(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="decimal"/> value.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, 0 is returned.
        /// </returns>
        public decimal GetDecimal(int i) => GetNullableDecimal(i) ?? decimal.Zero;

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, <see cref="DateTime.MinValue"/> is returned.
        /// </returns>
        public DateTime GetDateTime(string name) => GetDateTime(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, <see cref="DateTime.MinValue"/> is returned.
        /// </returns>
        public DateTime GetDateTime(int i) => GetNullableDateTime(i) ?? DateTime.MinValue;

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="DateTime"/> value with <see cref="DateTimeKind.Utc"/> <see cref="DateTimeKind"/>.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, <see cref="DateTime.MinValue"/> is returned.
        /// </returns>
        public DateTime GetUtcDateTime(int i) => DateTime.SpecifyKind(GetDateTime(i), DateTimeKind.Utc);

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="DateTime"/> value with <see cref="DateTimeKind.Utc"/> <see cref="DateTimeKind"/>.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field. If NULL, <see cref="DateTime.MinValue"/> is returned.
        /// </returns>
        public DateTime GetUtcDateTime(string name) => GetUtcDateTime(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="SqlBinary"/>.
        /// </summary>
        /// <param name="name">
        ///  The name of the timestamp field to find.
        /// </param>
        /// <returns>
        ///  The value of the timestamp field. If NULL, <see cref="SqlBinary.Null"/> is returned.
        /// </returns>
        public SqlBinary GetTimeStamp(string name) => GetTimeStamp(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="SqlBinary"/>.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column. If NULL, <see cref="SqlBinary.Null"/> is returned.
        /// </returns>
        public SqlBinary GetTimeStamp(int i)
        {
            // Any non-binary value, as well as DBNull, yields SqlBinary.Null instead of throwing.
            var val = _dataReader[i] as byte[];
            return val != null ? new SqlBinary(val) : SqlBinary.Null;
        }

        /// <summary>
        ///  Gets the value of the specified field as an <see cref="object"/>. If value is NULL, value is null.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field.
        /// </returns>
        public object GetValue(string name) => GetValue(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as an <see cref="object"/>. If value is NULL, value is null.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column.
        /// </returns>
        public object GetValue(int i) => this[i];

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="Guid"/>. If value is NULL, <see cref="Guid.Empty"/> is returned.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field.
        /// </returns>
        public Guid GetGuid(string name) => GetGuid(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="Guid"/>. If value is NULL, value is null.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The value of the specified field.
        /// </returns>
        public Guid? GetNullableGuid(string name) => GetNullableGuid(GetOrdinal(name));

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="Guid"/>. If value is NULL, value is null.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column.
        /// </returns>
        public Guid? GetNullableGuid(int i)
        {
            object value = _dataReader[i];
            // Unboxing requires the stored value to be a Guid. A string holding a GUID throws
            // InvalidCastException.
            return Convert.IsDBNull(value) ? null : (Guid?)value;
        }

        /// <summary>
        ///  Gets the value of the specified field as a <see cref="Guid"/>. If value is NULL, <see cref="Guid.Empty"/> is returned.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The value of the specified column.
        /// </returns>
        public Guid GetGuid(int i) => GetNullableGuid(i) ?? Guid.Empty;

        /// <summary>
        ///  Gets a value which identifies whether teh value of the specified field is NULL.
        /// </summary>
        /// <param name="i">
        ///  The zero-based column ordinal.
        /// </param>
        /// <returns>
        ///  The boolean value that indicates if the value is NULL.
        /// </returns>
        public bool IsDBNull(int i) => _dataReader.IsDBNull(i);

        /// <summary>
        ///  Gets a value which identifies whether teh value of the specified field is NULL.
        /// </summary>
        /// <param name="name">
        ///  The name of the field to find.
        /// </param>
        /// <returns>
        ///  The boolean value that indicates if the value is NULL.
        /// </returns>
        public bool IsDBNull(string name) => IsDBNull(GetOrdinal(name));
        #endregion

        #region Other Methods of IDataReader

        /// <summary>
        /// Returns an <see cref="IDataReader"/> for the column by name.
        /// </summary>
        public IDataReader GetData(string name) => GetData(GetOrdinal(name));

        /// <summary>
        /// Returns an <see cref="IDataReader"/> for the column by index.
        /// </summary>
        public IDataReader GetData(int i)
        {
            return _dataReader.GetData(i);
        }

        /// <summary>
        /// Returns the name of the backend column type by name.
        /// </summary>
        public string GetDataTypeName(string name) => GetDataTypeName(GetOrdinal(name));

        /// <summary>
        /// Returns the name of the backend column type by index.
        /// </summary>
        public string GetDataTypeName(int i)
        {
            return _dataReader.GetDataTypeName(i);
        }

        /// <summary>
        /// Returns the <see cref="System.Type"/> object for the column by name.
        /// </summary>
        public Type GetFieldType(string name) => GetFieldType(GetOrdinal(name));

        /// <summary>
        /// Returns the <see cref="System.Type" /> object for the column by index.
        /// </summary>
        public Type GetFieldType(int i)
        {
            return _dataReader.GetFieldType(i);
        }

        /// <summary>
        /// Returns the column name by index.
        /// </summary>
        public string GetName(int i)
        {
            return _dataReader.GetName(i);
        }

        /// <summary>
        /// Returns the column ordinal by name.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The zero-based column ordinal.
        /// </returns>
        public int GetOrdinal(string name) => _dataReader.GetOrdinal(name);

        /// <summary>
        /// Returns the column values as an array.
        /// </summary>
        public int GetValues(object[] values)
        {
            return _dataReader.GetValues(values);
        }

        /// <summary>
        /// Gets the value of the specified field. If value is NULL, value is null.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field.
        /// </returns>
        public object this[string name] => this[GetOrdinal(name)];

        /// <summary>
        /// Gets the value of the specified field. If value is NULL, value is null.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column.
        /// </returns>
        public object this[int i]
        {
            get
            {
                object value = _dataReader[i];
                // Every untyped read goes through this indexer, so callers see null and never
                // DBNull.Value.
                return Convert.IsDBNull(value) ? null : value;
            }
        }
        #endregion

        #region Reader IO (BLOBs)

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer an array starting at the given buffer offset. See <see cref="IDataRecord.GetBytes"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the column to read.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of bytes to read.
        /// </param>
        /// <returns>
        /// The actual number of bytes read.
        /// </returns>
        public long GetBytes(string name, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return GetBytes(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer an array starting at the given
        /// buffer offset. See <see cref="IDataRecord.GetBytes"/>.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of bytes to read.
        /// </param>
        /// <returns>
        /// The actual number of bytes read.
        /// </returns>
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            // A NULL column reports zero bytes read and leaves the buffer untouched.
            // GetNullableBytes reports the same case as null instead.
            if (_dataReader.IsDBNull(i))
            {
                return 0;
            }
            return _dataReader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of characters from the specified column offset into the buffer an array starting at the
        /// given buffer offset. See <see cref="IDataRecord.GetChars"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the column to read.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of characters to read.
        /// </param>
        /// <returns>
        /// The actual number of characters read.
        /// </returns>
        public long GetChars(string name, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            return GetChars(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of characters from the specified column offset into the buffer an array starting at the
        /// given buffer offset. See <see cref="IDataRecord.GetChars"/>.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of characters to read.
        /// </param>
        /// <returns>
        /// The actual number of characters read.
        /// </returns>
        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            if (_dataReader.IsDBNull(i))
            {
                return 0;
            }
            return _dataReader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        }
        #endregion

        #region Type Parameteered Value Accessors

        /// <summary>
        /// Gets the value of the specified field as an enumeration value constant.
        /// </summary>
        /// <typeparam name="T">
        /// The enumeration type of the value.
        /// </typeparam>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, an exception is thrown.
        /// </returns>
        public T GetEnum<T>(string name) where T : struct => GetEnum<T>(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as an enumeration value constant.
        /// </summary>
        /// <typeparam name="T">
        /// The enumeration type of the value.
        /// </typeparam>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, an exception is thrown.
        /// </returns>
        public T GetEnum<T>(int i) where T : struct => GetNullableEnum<T>(i) ?? throw new Exception(string.Format("The data column ({0}) is null.", i));
        #endregion

        #region Nullable Value Accessors

        /// <summary>
        /// Gets the value of the specified field as a Boolean.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public bool? GetNullableBoolean(string name) => GetNullableBoolean(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a Boolean.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public bool? GetNullableBoolean(int i)
        {
            object value = _dataReader[i];
            // As with the other nullable accessors, the cast requires the exact boxed type. Any
            // other type throws InvalidCastException.
            return Convert.IsDBNull(value) ? null : (bool?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a character.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public char? GetNullableChar(string name) => GetNullableChar(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a character.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public char? GetNullableChar(int i)
        {
            if (IsDBNull(i))
            {
                return null;
            }

            // Only the first character of the field is read. Longer values are truncated to one
            // character.
            char[] buffer = new char[1];
            _dataReader.GetChars(i, 0, buffer, 0, 1);

            return buffer[0];
        }

        /// <summary>
        /// Gets the value of the specified field as a byte.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public byte? GetNullableByte(string name) => GetNullableByte(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a byte.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public byte? GetNullableByte(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (byte?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a 16-bit signed integer.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public short? GetNullableInt16(string name) => GetNullableInt16(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a 16-bit signed integer.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public short? GetNullableInt16(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (short?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a 32-bit signed integer.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public int? GetNullableInt32(string name) => GetNullableInt32(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a 32-bit signed integer.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public int? GetNullableInt32(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (int?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a 64-bit signed integer.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableInt64(string name) => GetNullableInt64(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a 64-bit signed integer.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableInt64(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (long?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a single-precision floating point number.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public float? GetNullableFloat(string name) => GetNullableFloat(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a single-precision floating point number.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public float? GetNullableFloat(int i)
        {
            object value = _dataReader[i];
            // A SQL float column is boxed as double, so it needs GetNullableDouble. Only real
            // columns unbox to float here.
            return Convert.IsDBNull(value) ? null : (float?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a double-precision floating point number.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public double? GetNullableDouble(string name) => GetNullableDouble(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a double-precision floating point number.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public double? GetNullableDouble(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (double?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a <see cref="decimal"/> value.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public decimal? GetNullableDecimal(string name) => GetNullableDecimal(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as a <see cref="decimal"/> value.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public decimal? GetNullableDecimal(int i)
        {
            object value = _dataReader[i];
            return Convert.IsDBNull(value) ? null : (decimal?)value;
        }

        /// <summary>
        /// Gets the value of the specified field as a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public DateTime? GetNullableDateTime(string name, DateTimeKind dateTimeKind = DateTimeKind.Unspecified) => GetNullableDateTime(GetOrdinal(name), dateTimeKind);

        /// <summary>
        /// Gets the value of the specified field as a <see cref="DateTime"/> value.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public DateTime? GetNullableDateTime(int i, DateTimeKind dateTimeKind = DateTimeKind.Unspecified)
        {
            object value = _dataReader[i];
            // The kind is stamped on the value without any conversion. The stored clock time is
            // kept exactly as it is.
            return Convert.IsDBNull(value) ? null : DateTime.SpecifyKind((DateTime)value, dateTimeKind);
        }

        /// <summary>
        /// Gets the value of the specified field as a <see cref="DateTime"/> value with <see cref="DateTimeKind.Utc"/> <see cref="DateTimeKind"/>.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public DateTime? GetNullableUtcDateTime(int i)
        {
            // The stored value is treated as already being UTC, so only its Kind changes. For
            // example, 10:00 stays 10:00 and is now marked UTC.
            DateTime? value = GetNullableDateTime(i, DateTimeKind.Unspecified);

            if (value != null)
            {
                value = DateTime.SpecifyKind(value.Value, DateTimeKind.Utc);
            }

            return value;
        }

        /// <summary>
        /// Gets the value of the specified field as a <see cref="DateTime"/> value with <see cref="DateTimeKind.Utc"/> <see cref="DateTimeKind"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public DateTime? GetNullableUtcDateTime(string name) => GetNullableUtcDateTime(GetOrdinal(name));

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer an array starting at the given buffer offset. See <see cref="IDataRecord.GetBytes"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the column to read.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of bytes to read.
        /// </param>
        /// <returns>
        /// The actual number of bytes read. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableBytes(string name, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            return GetNullableBytes(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of bytes from the specified column offset into the buffer an array starting at the given
        /// buffer offset. See <see cref="IDataRecord.GetBytes"/>.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of bytes to read.
        /// </param>
        /// <returns>
        /// The actual number of bytes read. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            if (_dataReader.IsDBNull(i))
            {
                return null;
            }
            return _dataReader.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of characters from the specified column offset into the buffer an array starting at the
        /// given buffer offset. See <see cref="IDataRecord.GetChars"/>.
        /// </summary>
        /// <param name="name">
        /// The name of the column to read.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of characters to read.
        /// </param>
        /// <returns>
        /// The actual number of characters read. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableChars(string name, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            return GetNullableChars(GetOrdinal(name), fieldOffset, buffer, bufferOffset, length);
        }

        /// <summary>
        /// Reads a stream of characters from the specified column offset into the buffer an array starting at the
        /// given buffer offset. See <see cref="IDataRecord.GetChars"/>.
        /// </summary>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <param name="fieldOffset">
        /// The index within the field from which to begin the read operation.
        /// </param>
        /// <param name="buffer">
        /// The buffer into which to copy the data.
        /// </param>
        /// <param name="bufferOffset">
        /// The index within the buffer where the write operation is to start.
        /// </param>
        /// <param name="length">
        /// The maximum number of characters to read.
        /// </param>
        /// <returns>
        /// The actual number of characters read. If NULL, <c>null</c> is returned.
        /// </returns>
        public long? GetNullableChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
        {
            if (_dataReader.IsDBNull(i))
            {
                return null;
            }
            return _dataReader.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        }
        #endregion

        #region Type Parameteered Value Accessors
        /// <summary>
        /// Gets the value of the specified field as an enumeration value constant.
        /// </summary>
        /// <typeparam name="T">
        /// The enumeration type of the value.
        /// </typeparam>
        /// <param name="name">
        /// The name of the field to find.
        /// </param>
        /// <returns>
        /// The value of the specified field. If NULL, <c>null</c> is returned.
        /// </returns>
        public T? GetNullableEnum<T>(string name) where T : struct => GetNullableEnum<T>(GetOrdinal(name));

        /// <summary>
        /// Gets the value of the specified field as an enumeration value constant.
        /// </summary>
        /// <typeparam name="T">
        ///  The enumeration type of the value.
        /// </typeparam>
        /// <param name="i">
        /// The zero-based column ordinal.
        /// </param>
        /// <returns>
        /// The value of the specified column. If NULL, <c>null</c> is returned.
        /// </returns>
        public T? GetNullableEnum<T>(int i) where T : struct
        {
            // The struct constraint alone would admit non-enum types, so the check happens at run
            // time.
            if (!EnumHelper.IsEnumType(typeof(T)))
            {
                throw new ArgumentException(string.Format("The type parameter '{0}' is not an enumeration type.", typeof(T).Name));
            }

            object value = _dataReader[i];

            // Null
            if (Convert.IsDBNull(value))
            {
                return null;
            }

            // Value
            object enumValue = Enum.ToObject(typeof(T), value);

            // Values outside the defined members are rejected here rather than producing an
            // undefined enum value.
            if (!EnumHelper.IsValid((Enum)enumValue))
            {
                throw new Exception(string.Format("The value ({0}) is not a valid {1} enumeration value.", enumValue, typeof(T).Name));
            }

            return (T)enumValue;
        }
        #endregion
        #endregion

        #region Protected Methods

        /// <summary>
        /// The _isDisposed flag makes repeated Dispose calls do nothing. The finally block disposes
        /// the inner reader even if flushing fails.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;

                if (disposing)
                {
                    try
                    {
                        // Ensure the reader is flushed
                        DACHelper.FlushReader(_dataReader);
                    }
                    finally
                    {
                        _dataReader.Dispose();
                    }
                }
            }
        }
        #endregion

        #region IDataReader Overrides

        /// <inheritdoc />
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <inheritdoc />
        public bool Read()
        {
            // A replayed read returns the stored result without touching the inner reader. Only
            // one read can be replayed per MarkAsUnread call.
            if (_isUnread)
            {
                _isUnread = false;
            }
            else
            {
                _lastReadResult = _dataReader.Read();
            }

            return _lastReadResult;
        }

        /// <inheritdoc />
        public bool NextResult() => _dataReader.NextResult();

        /// <inheritdoc />
        public void Close()
        {
            // Flushing comes before closing, and the finally block still closes the reader if
            // flushing throws.
            try
            {
                // Ensure the reader is flushed
                DACHelper.FlushReader(_dataReader);
            }
            finally
            {
                _dataReader.Close();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the data reader is closed.
        /// </summary>
        public bool IsClosed => _dataReader.IsClosed;

        /// <summary>
        /// Gets the number of records changed, inserted, or deleted by executing an operation.
        /// </summary>
        public int RecordsAffected => _dataReader.RecordsAffected;

        /// <summary>
        /// Gets the level of nesting in the system.
        /// </summary>
        public int Depth => _dataReader.Depth;

        /// <summary>
        /// Returns a <see cref="DataTable"/> that describes the column state of the data reader.
        /// </summary>
        public DataTable GetSchemaTable() => _dataReader.GetSchemaTable();

        /// <summary>
        /// Allow the last call to read to be resurrected
        /// </summary>
        public void MarkAsUnread() => _isUnread = true;
        #endregion

        #region IDataRecord Overrides

        /// <summary>
        /// Gets the number of columns in the current row.
        /// </summary>
        public int FieldCount => _dataReader.FieldCount;
        #endregion

        #region Custom Properties

        /// <summary>
        /// Gets a value indicating whether this instance has rows.
        /// </summary>
        /// <value>
        /// True if this instance has rows; otherwise, false.
        /// </value>
        public bool HasRows
        {
            get
            {
                // A RefCountingDataReader is unwrapped one level. Any reader that is not a
                // DbDataReader reports false.
                var reader = _dataReader as DbDataReader;
                if (reader == null)
                {
                    var valueReader = _dataReader as RefCountingDataReader;
                    if (valueReader != null)
                        reader = valueReader.InnerReader as DbDataReader;
                }
                return reader?.HasRows == true;
            }

        }
        #endregion
    }
}
