/*
 * Copies a LormeNixDataResult's field names, types, descriptions and display names into four new
 * lists when constructed. Later changes to the source do not reach these lists, but the properties
 * return the lists themselves, so callers can modify them.
 */
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    internal class LaborFields
    {
		private readonly List<string> fieldNames;
		private readonly List<System.Type> fieldTypes;
		private readonly List<string> fieldDescriptions;
		private readonly List<string> fieldDisplayNames;

		public List<string> FieldNames { get { return fieldNames; } }
		public List<System.Type> FieldTypes { get { return fieldTypes; } }
		public List<string> FieldDescriptions { get { return fieldDescriptions; } }
		public List<string> FieldDisplayNames { get { return fieldDisplayNames; } }
		public LaborFields(LormeNixDataResult data)
        {
			// Each list constructor throws ArgumentNullException if the matching source collection
			// is null.
			fieldNames =  new List<string>(data.FieldNames);
			fieldTypes = new List<System.Type>(data.FieldTypes);
			fieldDescriptions = new List<string>(data.FieldDescriptions);
			fieldDisplayNames = new List<string>(data.FieldDisplayNames);

		}
    }
}
