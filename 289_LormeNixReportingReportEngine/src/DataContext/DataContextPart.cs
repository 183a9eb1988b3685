/*
 * Holds one typed value of a data context, either an id or a reference. It also holds the Parent
 * link the parser sets and free-form application, adaptor and context-manager data. The
 * constructor fixes the type and value type, while the other fields can be set later.
 */
using System;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	[Serializable()]
	public class DataContextPart : ICloneable
	{
		// XML data stream constants
		public const string RootElementName = "DataContextPart";

		/// <summary>
		/// Leaves the type as None and the value type as Id; ToString then returns the default
		/// object text.
		/// </summary>
		public DataContextPart()
		{			
		}

		public DataContextPart(DataContextType type, string value, DataContextValueType valueType)
		{
			_contextType = type;
			_contextValue = value;
			_valueType = valueType;
		}

		public DataContextType ContextType
		{
			get
			{
				return _contextType;
			}
		}

		public string ContextValue
		{
			get
			{
				return _contextValue;
			}
			set
			{
				_contextValue = value;
			}
		}

		public DataContextValueType ValueType
		{
			get
			{
				return _valueType;
			}
		}

		public DataContextPart Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}

		public object ApplicationData
		{
			get
			{
				return _applicationData;
			}
			set
			{
				_applicationData = value;
			}
		}

		public string PreferredAdaptor
		{
			get
			{
				return _preferredAdaptor;
			}
			set
			{
				_preferredAdaptor = value;
			}
		}

		public string ContextManagerTypeName
		{
			get
			{
				return _contextManagerTypeName;
			}
			set
			{
				_contextManagerTypeName = value;
			}
		}

		public string ContextManagerResolvedFrom
		{
			get
			{
				return _contextManagerResolvedFrom;
			}
			set
			{
				_contextManagerResolvedFrom = value;
			}
		}

		public bool SameDataAs(DataContextPart otherContextPart)
		{
			if (otherContextPart == null)
			{
				return false;
			}
			// Compares the type, value and value type, and compares application data by reference.
			// Parent, preferred adaptor and the manager fields are ignored.
			return (_contextType == otherContextPart._contextType &&
				_contextValue == otherContextPart._contextValue &&
				_valueType == otherContextPart._valueType &&
				_applicationData == otherContextPart._applicationData);
		}

		public override string ToString()
		{
			if (_contextType == DataContextType.None)
			{
				return base.ToString();
			}

			// Produces text such as Job: id=CU/155FUS, without the delimiters used in context
			// strings.
			StringBuilder sb = new StringBuilder(_contextType.ToString());
			if (ValueType == DataContextValueType.Id)
			{
				sb.Append(": id=");
			}
			else
			{
				sb.Append(": ref=");
			}
			sb.Append(ContextValue);
			return sb.ToString();
		}

		#region ICloneable Members

		public DataContextPart Clone()
		{
			return ((ICloneable)this).Clone() as DataContextPart;
		}

		object ICloneable.Clone()
		{
			// MemberwiseClone makes a shallow copy, so the copy shares Parent and ApplicationData
			// with the original.
			return MemberwiseClone();
		}

		#endregion

		private DataContextType _contextType = DataContextType.None;
		private string _contextValue = null;
		private DataContextValueType _valueType = DataContextValueType.Id;
		private DataContextPart _parent;
		private object _applicationData;
		private string _preferredAdaptor;
		private string _contextManagerTypeName;
		private string _contextManagerResolvedFrom;
	}
}
