/*
 * Carries one named input value for a LormeNixOutputCommand, typed by whatever is assigned to
 * Value. Setting Value runs InferDbType, which maps the value's TypeCode to a DbType. Apart from
 * ParameterName, DbType and Value, each setter either accepts only its fixed value, as Direction
 * does with Input, or always throws NotSupportedException. Precision, Scale and Size always read
 * as 0.
 */
using System;
using System.Data;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	/// <summary>
	/// This parameter infers its data type from the value assigned to it.
	/// </summary>
	public class LormeNixOutputParameter : IDbDataParameter
	{
		#region Constructors

		public LormeNixOutputParameter()
		{
		}
		#endregion

		#region IDbDataParameter Members

		public string ParameterName 
		{
			get {return _parameterName;}
			set {_parameterName = value;}
		}

		public DbType DbType
		{
			get {return _dbType;}
			// An explicit DbType lasts only until the next Value assignment, which infers it
			// again.
			set {_dbType = value;}
		}

        public object Value
        {
            get { return _value; }
            set
            {
                // The value is stored before its type is inferred, so if InferDbType throws for an
                // unsupported type the new value stays and DbType keeps the type it had.
                _value = value;
                _dbType = InferDbType(value);
            }
        }

        public ParameterDirection Direction
        {
            get { return ParameterDirection.Input; }
            set
            {
                // Assigning Input is accepted and changes nothing; any other direction throws.
                if (value != ParameterDirection.Input)
                {
                    throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_ParameterDirectionRequired"));
                }
            }
        }

        public bool IsNullable
        {
            // Reports false even though a null Value is accepted and typed as Object.
            get { return false; }
        }
        #endregion

       #region IDataParameter Members
        public string SourceColumn
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_SourceColumnNotSupported"));
            }
        }

        public DataRowVersion SourceVersion
        {
            get
            {
                return DataRowVersion.Current;
            }
            set
            {
                throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_SourceVersionNotSupported"));
            }
        }

        public byte Precision
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_PrecisionNotSupported"));
            }
        }

        public byte Scale
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_ScaleNotSupported"));
            }
        }

        //
        // The length, in bytes, of BLOB's and CLOB's in the data store. LormeNix output 
        // uses an unlimited length database, so this value is not used.
        // 
        public int Size
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_SizeNotSupported"));
            }
        }
		#endregion	//	IDataParameter Members

        #region Private Methods
        //
        // Infer the Sql Type from the value for the parameter.  Default is object if 
        // The value is null.  If the value is not supported by our provider, throw.
        // 
		private static DbType InferDbType(object value)
		{
			// Object is the result for null and for any Object-coded value other than a Guid.
			DbType dbType = DbType.Object; 

            if (value != null)        //  Default is object if the value is null
            {
                Type valuesType = value.GetType();

                // Type.GetTypeCode gives an enum its underlying integer code, so an int-based enum
                // value becomes DbType.Int32.
                switch(Type.GetTypeCode(valuesType))
                {
                    case TypeCode.Boolean:      
                        dbType = DbType.Boolean;
                        break;
                    case TypeCode.Byte:          
                        dbType = DbType.Byte;
                        break;
                    case TypeCode.Int16:         
                        dbType = DbType.Int16;
                        break;
                    case TypeCode.Int32:         
                        dbType = DbType.Int32;
                        break;
                    case TypeCode.Int64:         
                        dbType = DbType.Int64;
                        break;
                    case TypeCode.Single:         
                        dbType = DbType.Single;
                        break;
                    case TypeCode.Double:         
                        dbType = DbType.Double;
                        break;
                    case TypeCode.Decimal:        
                        dbType = DbType.Decimal;
                        break;
                    case TypeCode.DateTime:         
                        dbType = DbType.DateTime;
                        break;
                    case TypeCode.String:         
                        dbType = DbType.String;
                        break;
                    // DBNull.Value lands here and, not being named Guid, stays Object; a boxed
                    // Guid also has TypeCode Object and is picked out by its simple type name.
                    case TypeCode.DBNull:         
                    case TypeCode.Object:      
                        if (valuesType.Name == "Guid")    // .Net GUID 
                        {
                            dbType = DbType.Guid;
                        }
                        break;
                    // TypeCode.Empty only arises for null, which is filtered above; the default
                    // catches unlisted codes such as Char, SByte and the unsigned integers, so
                    // e.g. a uint value throws NotSupportedException.
                    case TypeCode.Empty:
                    default:
                        throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_InvalidDataType"));
                }
            }
			return dbType;
		}
		#endregion //private methods

		#region privateData
		private string _parameterName;
		/// <summary>
		/// Matches what InferDbType gives for null, so a parameter never assigned a Value reads as
		/// Object.
		/// </summary>
		private DbType _dbType = DbType.Object;
		private object _value;
		#endregion		//privateData
	}
}
