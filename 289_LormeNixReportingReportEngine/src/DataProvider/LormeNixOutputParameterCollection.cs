using System;
using System.Collections.ObjectModel;
using System.Data;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	/// <summary>
	/// Parameters are found by exact, case-sensitive ordinal comparison of their names.
	/// </summary>
	public partial class LormeNixOutputParameterCollection : Collection<LormeNixOutputParameter>, IDataParameterCollection
    {
        public void Add(LormeNixOutputParameter value)
        {
            // A parameter must have a name before it is added, because lookups by name depend on
            // it. An empty string is allowed.
            if (value == null || value.ParameterName == null)
                throw new ArgumentException(EngineResourceHelper.GetResourceString("DataProvider_ParameterNameRequired"));
            base.Add(value);
        }

		public object this[string parameterName]
		{
			get 
			{ 
				// An unknown name gives index -1, which makes the base indexer throw
				// ArgumentOutOfRangeException.
				return base[IndexOf(parameterName)];
			}
			set 
			{
				// A value that is not a LormeNixOutputParameter throws InvalidCastException.
				base[IndexOf(parameterName)] = (LormeNixOutputParameter)value;
			}
		}

		/// <summary>
		/// The value of the named parameter as T, or defaultValue when the collection has no such
		/// parameter or its value is null (the materials data provider's optional parameters, part 019).
		/// </summary>
		public T GetParameterValue<T>(string parameterName, T defaultValue)
		{
			int index = IndexOf(parameterName);
			object value = index < 0 ? null : base[index]?.Value;
			if (value == null || value is DBNull)
				return defaultValue;
			if (value is T typed)
				return typed;
			if (typeof(T) == typeof(Guid))
				return (T)(object)new Guid(value.ToString());
			return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public bool Contains(string parameterName)
		{
			return (-1 != IndexOf(parameterName));
		}

		public int IndexOf(string parameterName)
		{
			int indexOf = 0;
			// Linear scan; when names are duplicated, the first match wins.
			foreach(LormeNixOutputParameter parameter in this)
			{
				if (0 == string.Compare(parameter.ParameterName, parameterName, StringComparison.Ordinal))
					return indexOf;
				++indexOf;
			}
			return -1;
		}

		public void RemoveAt(string parameterName)
		{
			// An unknown name makes the base RemoveAt throw ArgumentOutOfRangeException.
			base.RemoveAt(IndexOf(parameterName));
		}
	}
}
