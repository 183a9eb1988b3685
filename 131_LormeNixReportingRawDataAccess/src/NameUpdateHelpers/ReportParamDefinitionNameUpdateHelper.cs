using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.NameUpdateHelpers
{
    /// <summary>
    /// Report parameter definitions are unique by name, compared without case. Templates and other
    /// definitions refer to a parameter by its name, so a renamed parameter's name is replaced
    /// where it stands as a whole word in those texts.
    /// </summary>
    internal class ReportParamDefinitionNameUpdateHelper : IComplexNameUpdateHelper
    {
        public static readonly ReportParamDefinitionNameUpdateHelper Instance = new ReportParamDefinitionNameUpdateHelper();

        private static readonly string[] _fieldNames = { "Name" };

        private ReportParamDefinitionNameUpdateHelper()
        {
        }

        public string[] FieldNames
        {
            get { return _fieldNames; }
        }

        public ComplexNameDescriptor ExtractComplexNameData(IList<string> fieldValues)
        {
            string name = fieldValues[0] ?? string.Empty;
            return new ComplexNameDescriptor(this, name, name.ToUpperInvariant(), new[] { name }, null);
        }

        public ComplexNameDescriptor UpdateNameFields(string newName, ComplexNameDescriptor data)
        {
            return new ComplexNameDescriptor(this, newName, newName.ToUpperInvariant(), new[] { newName }, data.PreviousName ?? data.Name);
        }

        public bool TryUpdateReferences(SqlIdentifier tableId, string fieldName, string currentValue, ComplexNameDescriptor updatedName, out string updatedValue)
        {
            updatedValue = currentValue;
            if (string.IsNullOrEmpty(currentValue) || string.IsNullOrEmpty(updatedName.PreviousName))
            {
                return false;
            }

            string pattern = string.Format(CultureInfo.InvariantCulture, @"\b{0}\b", Regex.Escape(updatedName.PreviousName));
            updatedValue = Regex.Replace(currentValue, pattern, updatedName.Name.Replace("$", "$$"));
            return updatedValue != currentValue;
        }
    }
}
