/*
 * Holds a read-only snapshot of one RDL report parameter that does not change once built. The
 * constructor copies the name, prompt, localization key, type code, public flag and a single
 * default value from the parsed ReportParameter. BlockMetadata builds one of these for each report
 * parameter that has no Id, and ToString gives a short label for display.
 */
using System;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// This is intended to be a read-only class that represents a parameter as an author would have supplied in the ReportBlock XML,
    /// then as already read by ParametersXmlLoader.
    /// </summary>
    public class BlockParameter
    {
        private string _name;
        private string _prompt;
        private string _promptLocalizationKey;
        private TypeCode _dataType;
        private string _default;
        private bool _isPublic;

        /// <summary>
        /// BlockMetadata keys its parameter dictionary by this Name, so two parameters with the
        /// same Name in one block would make its Dictionary.Add throw.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public string Prompt
        {
            get { return _prompt; }
        }

        public string PromptLocalizationKey
        {
            get { return _promptLocalizationKey; }
        }

        public TypeCode DataType
        {
            get { return _dataType; }
        }

        public string Default
        {
            get { return _default; }
        }

        public bool IsPublic
        {
            get { return _isPublic; }
        }

        public BlockParameter(ReportParameter rdlReportParameter)
        {
            _name = rdlReportParameter.Name.Nm;
            _prompt = rdlReportParameter.Prompt;
            _promptLocalizationKey = rdlReportParameter.PromptLocalizationKey;
            _dataType = rdlReportParameter.DataTypeCode;
            _isPublic = rdlReportParameter.IsPublic;

            // Default stays an empty string, never null, when there is no DefaultValue, no Values
            // list, or an empty list.
            _default = string.Empty;

            if (rdlReportParameter.DefaultValue != null)
            {
                if (rdlReportParameter.DefaultValue.Values != null)
                {
                    if (rdlReportParameter.DefaultValue.Values.Count > 0)
                    {
                        // Only the first default value's Source is kept, so any later entries of a
                        // multi-value default are dropped.
                        _default = rdlReportParameter.DefaultValue.Values[0].Source;
                    }
                }
            }
        }

        private void InterpretDataType(string dataTypeText)
        {
            if (dataTypeText.StartsWith("System.", StringComparison.Ordinal))
            {
                dataTypeText = dataTypeText.Substring("System.".Length);
            }

            if (Enum.TryParse<TypeCode>(dataTypeText, out TypeCode parsedDataType))
            {
                _dataType = parsedDataType;
            }
            else
            {
                _dataType = TypeCode.Object;
            }
        }

        public override string ToString()
        {
            // For example, a private parameter Title of TypeCode.String gives "Private: Title
            // (String)".
            return string.Format("{0}: {1} ({2})", _isPublic ? "Public" : "Private", _name, _dataType.ToString());
        }
    }
}
