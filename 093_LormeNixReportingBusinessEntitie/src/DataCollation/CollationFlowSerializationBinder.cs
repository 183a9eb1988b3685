using System;
using LormeNix.Foundation.Utilities.Serialization;
using SerializationBinder = System.Runtime.Serialization.SerializationBinder;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
	/// <summary>
	/// Maps types from Business Entities to types in the Report Engine
	/// </summary>
	public sealed class CollationFlowSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Stores the type name mappings.
		/// </summary>
		private static TypeNameMap _typeNameMap;

		/// <summary>
		/// Singleton instance.
		/// </summary>
		private static CollationFlowSerializationBinder _instance;

		/// <summary>
		/// Static constructor for class CollationFlowSerializationBinder.
		/// </summary>
		static CollationFlowSerializationBinder()
		{
			_typeNameMap = new TypeNameMap();
			_typeNameMap.Add("LormeNix.Reporting.BusinessEntities.Output.TargetType, LormeNix.Reporting.BusinessEntities",
				"LormeNix.Reporting.ReportEngine.Constants.TargetType, LormeNix.Reporting.ReportEngine");
			_typeNameMap.Add("LormeNix.Reporting.BusinessEntities.Output.CsvQuoteMode, LormeNix.Reporting.BusinessEntities",
				"LormeNix.Reporting.ReportEngine.Constants.CsvQuoteMode, LormeNix.Reporting.ReportEngine");
			_typeNameMap.Add("LormeNix.Reporting.BusinessEntities.Output.CsvLineEnding, LormeNix.Reporting.BusinessEntities",
				"LormeNix.Reporting.ReportEngine.Constants.CsvLineEnding, LormeNix.Reporting.ReportEngine");
			_typeNameMap.Add("LormeNix.Reporting.BusinessEntities.DataContext.DataContextType, LormeNix.Reporting.BusinessEntities",
				"LormeNix.Reporting.ReportEngine.DataContext.DataContextType, LormeNix.Reporting.ReportEngine");
			_typeNameMap.Add(
				"LormeNix.Reporting.BusinessEntities.DataCollation.DataSortOrder, LormeNix.Reporting.BusinessEntities",
				"LormeNix.Reporting.ReportEngine.DataCollation.DataSortOrder, LormeNix.Reporting.ReportEngine");
			_typeNameMap.Add(
				"System.Collections.Generic.List`1[[LormeNix.Reporting.BusinessEntities.DataContext.DataContextType, LormeNix.Reporting.BusinessEntities]], mscorlib",
				"System.Collections.Generic.List`1[[LormeNix.Reporting.ReportEngine.DataContext.DataContextType, LormeNix.Reporting.ReportEngine]], mscorlib");
			_typeNameMap.Add(
				"System.Collections.Generic.Dictionary`2[[System.Guid, mscorlib],[LormeNix.Reporting.BusinessEntities.DataCollation.DataSortOrder, LormeNix.Reporting.BusinessEntities]], mscorlib",
				"System.Collections.Generic.Dictionary`2[[System.Guid, mscorlib],[LormeNix.Reporting.ReportEngine.DataCollation.DataSortOrder, LormeNix.Reporting.ReportEngine]], mscorlib");
			_typeNameMap.Add(
				"System.Collections.Generic.KeyValuePair`2[[System.Guid, mscorlib],[LormeNix.Reporting.BusinessEntities.DataCollation.DataSortOrder, LormeNix.Reporting.BusinessEntities]], mscorlib",
				"System.Collections.Generic.KeyValuePair`2[[System.Guid, mscorlib],[LormeNix.Reporting.ReportEngine.DataCollation.DataSortOrder, LormeNix.Reporting.ReportEngine]], mscorlib");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollationFlowSerializationBinder"/> class.
		/// </summary>
		private CollationFlowSerializationBinder()
		{
		}

		/// <summary>
		/// Gets the binder.
		/// </summary>
		/// <value>
		/// The binder.
		/// </value>
		public static CollationFlowSerializationBinder Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CollationFlowSerializationBinder();
				}

				return _instance;
			}
		}

		/// <summary>
		/// When overridden in a derived class, controls the binding of a serialized object to a type.
		/// </summary>
		/// <param name="assemblyName">Specifies the <see cref="T:System.Reflection.Assembly" /> name of the serialized object.</param>
		/// <param name="typeName">Specifies the <see cref="T:System.Type" /> name of the serialized object.</param>
		/// <returns>
		/// The type of the object the formatter creates a new instance of.
		/// </returns>
		public override Type BindToType(string assemblyName, string typeName)
		{
			var key = string.Format("{0}, {1}", typeName, assemblyName);
			string value;
			if (_typeNameMap.TryGetValue(key, out value))
			{
				return Type.GetType(value);
			}

			return null;
		}
	}
}
