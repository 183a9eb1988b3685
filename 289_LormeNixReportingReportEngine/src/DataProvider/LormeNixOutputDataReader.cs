/*
 * Adapts a LormeNixDataResult to IDataReader so callers can walk its rows with Read and pull typed
 * fields. Read asks the result to advance through GetRecordData, and each accessor then indexes
 * the result's FieldData for the row it now holds. FieldNames and FieldTypes give the column
 * layout by the same index. Typed getters convert with invariant culture, so text values parse the
 * same on every machine. There is one result set at depth 0 and no schema table, and closing only
 * clears a flag without touching the result.
 */
using System;
using System.Data;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Forward-only reader over one LormeNixDataResult; every field accessor reads the current
    /// record of that result.
    /// </summary>
    public class LormeNixOutputDataReader : IDataReader
    {
        /// <summary>
        /// The result comes from the command's provider call; the reader starts open, and callers
        /// Read before touching fields.
        /// </summary>
        internal LormeNixOutputDataReader(LormeNixDataResult results)
        {
            _results = results;
            _isOpen = true;
        }

        #region IDataReader Members

        public bool Read()
        {
            // GetRecordData moves the result to its next row and reports whether one was there; at
            // the end the reader closes itself, so IsClosed turns true after the last false Read.
            bool retVal = _results.GetRecordData();
            if (!retVal)
            {
                Close();
            }
            return retVal;
        }

        public bool IsClosed
        {
            get
            {
                return !_isOpen;
            }
        }

        public void Close()
        {
            _isOpen = false;
        }

        public DataTable GetSchemaTable()
        {
            throw new NotSupportedException();
        }

        //
        // Always throws NotSupportedException.
        // 
        public bool NextResult()
        {
            throw new NotSupportedException();
        }

        public int Depth
        {
            get
            {
                return 0;
            }
        }

        public int RecordsAffected
        {
            get
            {
                return -1;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IDataRecord Members

        public int FieldCount
        {
            get
            {
                // Column count comes from the names list, so FieldNames and FieldData are expected
                // to line up by index.
                return _results.FieldNames.Count;
            }
        }

        public bool GetBoolean(int i)
        {
            // Each Convert-based getter uses invariant culture; a null field gives the type's
            // default (false, 0, DateTime.MinValue) rather than an error, and a value that cannot
            // convert throws.
            return Convert.ToBoolean(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public byte GetByte(int i)
        {
            return Convert.ToByte(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        //
        // Not implemented, used for streams only.
        // 
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
        {
            throw new NotImplementedException(EngineResourceHelper.GetResourceString("DataProvider_GetBytesNotImplemented"));
        }

        public char GetChar(int i)
        {
            return Convert.ToChar(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        //
        // Not implemented, used for streams only.
        // 
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            throw new NotImplementedException(EngineResourceHelper.GetResourceString("DataProvider_GetCharsNotImplemented"));
        }

        //
        // Not implemented, used for nested queries only.
        // 
        public IDataReader GetData(int i)
        {
            throw new NotImplementedException(EngineResourceHelper.GetResourceString("DataProvider_GetDataNotImplemented"));
        }

        public string GetDataTypeName(int i)
        {
            // This is the CLR type's ToString, e.g. System.Int32, not a database type name.
            return _results.FieldTypes[i].ToString();
        }

        public DateTime GetDateTime(int i)
        {
            return Convert.ToDateTime(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(int i)
        {
            return Convert.ToDecimal(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public double GetDouble(int i)
        {
            return Convert.ToDouble(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public Type GetFieldType(int i)
        {
            return _results.FieldTypes[i];
        }

        public float GetFloat(int i)
        {
            return Convert.ToSingle(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public Guid GetGuid(int i)
        {
            // Unlike the other getters this is a direct unbox, so the field must already hold a
            // Guid; a string or null throws.
            return (Guid)_results.FieldData[i];
        }

        public short GetInt16(int i)
        {
            return Convert.ToInt16(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public int GetInt32(int i)
        {
            return Convert.ToInt32(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public long GetInt64(int i)
        {
            return Convert.ToInt64(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public string GetName(int i)
        {
            return _results.FieldNames[i];
        }

        /// <summary>
        /// Two passes: an exact ordinal match first, then a case-insensitive match made by lowering
        /// both sides with invariant rules, the first hit winning in each pass. E.g. columns
        /// {"Id","ID"} asked for "ID" give 1 from the first pass, while "id" gives 0 from the
        /// second.
        /// </summary>
        public int GetOrdinal(string name)
        {
            int idx;
            int cIndex;
            idx = 0;
            // The case has to be exact match, too restrictive. 
            // Authors may use for dataset fields which do not exactly match the uppercase/lowercase naming in the datasource.
            foreach (string fieldName in _results.FieldNames)
            {
                if (fieldName == name)
                    return idx;
                idx++;
            }
            // Probably the field was not found because of lowercase/uppercase issue.  Load up the compares.
            idx = 0;
            name = name.ToLowerInvariant();
            foreach (string fieldName in _results.FieldNames)
            {
                if (fieldName.ToLowerInvariant() == name)
                    return idx;
                idx++;
            }
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_LormeNixOutputDataReader_ColumnException"), name));
        }

        public string GetString(int i)
        {
            // Convert.ToString with a null field returns an empty string, not null.
            return Convert.ToString(_results.FieldData[i], CultureInfo.InvariantCulture);
        }

        public object GetValue(int i)
        {
            return _results.FieldData[i];
        }

        public int GetValues(object[] values)
        {
            // Every slot of the caller's array is filled: real fields up to the shorter length,
            // DBNull.Value beyond it, and the return counts only real fields. E.g. a 5-slot array
            // against 3 fields gets 3 values and 2 DBNull, and returns 3.
            for (int ci = 0; ci < values.Length; ci++)
            {
                if (_results.FieldData != null && ci < _results.FieldData.Count)
                    values[ci] = _results.FieldData[ci];
                else
                    values[ci] = DBNull.Value;  // No more fields returned.
            }
            return _results.FieldData == null ? 0 : Math.Min(values.Length, _results.FieldData.Count);
        }

        public bool IsDBNull(int i)
        {
            // Only a null reference counts here; a DBNull.Value stored in FieldData gives false.
            return _results.FieldData[i] == null;
        }

        public object this[string name]
        {
            get
            {
                // Name lookup follows GetOrdinal's case rules and throws the same
                // ArgumentException when no column matches.
                var idx = GetOrdinal(name);
                return _results.FieldData[idx];
            }
        }

        public object this[int i]
        {
            get
            {
                return _results.FieldData[i];
            }
        }

        public string GetDescription(int i)
        {
            // Descriptions may be fewer than the columns; an index past their end gives an empty
            // string instead of an exception.
            if (_results.FieldDescriptions.Count > i)
            {
                return _results.FieldDescriptions[i];
            }
            return string.Empty;
        }

        public string GetDisplayName(int i)
        {
            // Same rule as GetDescription, applied to display names.
            if (_results.FieldDisplayNames.Count > i)
            {
                return _results.FieldDisplayNames[i];
            }
            return string.Empty;
        }

        public IExternalFilterValidation GetExternalFilterValidation()
        {
            // Returns the result itself when it also implements this interface, otherwise null;
            // the as-cast never throws.
            return _results as IExternalFilterValidation;
        }

        public IQueryParameterValidValueProvider GetQueryParameterValidValueProvider()
        {
            return _results as IQueryParameterValidValueProvider;
        }

        #endregion

        private void Dispose(bool disposing)
        {
            // Disposing only marks the reader closed.
            Close();
        }

        #region Private Data

        private bool _isOpen;
        private LormeNixDataResult _results;

        #endregion
    }
}
