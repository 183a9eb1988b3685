/*
 * Validator that derives a report's HasPrerequisiteSettings value from its RDL template when the
 * stored value is not a byte 1 or 2. A single shared instance is created on first access.
 * ValidateValue reads the template from the row's field values, parses it as XML and looks for a
 * HasCommandSettings flag under the report's extension element.
 */
using System.Diagnostics;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.Validators
{
    internal class HasPrerequisiteSettingsValidator : IDataValueValidator
    {
        private const string _templateColumnName = "RDLTEMPLATE";
        private const string _reportingNamespacePrefix = "r";
        private const string _hasCommandSettingsXPath = "/r:Report/r:LormeNixExtensions/r:ReportPrerequisiteCommand/r:HasCommandSettings";

        private static HasPrerequisiteSettingsValidator _instance;

        private HasPrerequisiteSettingsValidator()
        {
        }

        public static HasPrerequisiteSettingsValidator Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HasPrerequisiteSettingsValidator();
                }

                return _instance;
            }
        }

        public bool ValidateValue(TableSchema schema, string columnName, object value, object[] fieldValues, out object newValue)
        {
            // newValue is left null on every path that returns false.
            newValue = null;

            if (!(value is byte hasPrerequisiteSettingsValue) || (hasPrerequisiteSettingsValue != 1 && hasPrerequisiteSettingsValue != 2))
            {
                // The value should be either 1 or 2. Otherwise derive it from the report's RDL template:
                // 2 if its "HasCommandSettings" element is "true", else 1.

                int templateColumnIndex;
                // A schema without the template column returns false.
                if (schema.TryGetColumnIndexFromName(_templateColumnName, out templateColumnIndex))
                {
                    string rdlTemplate = fieldValues[templateColumnIndex] as string;
                    // A null template gives 0 rather than 1 or 2.
                    if (rdlTemplate == null)
                    {
                        Trace.WriteLine("No RdlTemplate value found for report, setting HasPrerequisiteSettings to 0.");
                        newValue = 0;
                        return true;
                    }

                    bool hasCommandSettingsValue = false;
                    if (TryGetHasCommandSettingsNode(rdlTemplate, out XmlNode hasCommandSettingsNode))
                    {
                        // bool.TryParse ignores case and surrounding whitespace, so "True" counts;
                        // unparsable text or a missing node gives 1.
                        if (!bool.TryParse(hasCommandSettingsNode.InnerText, out hasCommandSettingsValue))
                        {
                            hasCommandSettingsValue = false;
                        }
                    }

                    newValue = hasCommandSettingsValue ? 2 : 1;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Parses the whole template, so malformed XML throws out of ValidateValue. The prefix r is
        /// bound to the root element's namespace, so the path matches whatever namespace the report
        /// declares, as long as every element on the path shares it.
        /// </summary>
        private bool TryGetHasCommandSettingsNode(string template, out XmlNode hasCommandSettingsNode)
        {
            hasCommandSettingsNode = null;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external resources such as DTDs.
            doc.XmlResolver = null;
            doc.LoadXml(template);

            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);

            manager.AddNamespace(_reportingNamespacePrefix, doc.DocumentElement.NamespaceURI);

            hasCommandSettingsNode = doc.SelectSingleNode(_hasCommandSettingsXPath, manager);
            return hasCommandSettingsNode != null;
        }
    }
}
