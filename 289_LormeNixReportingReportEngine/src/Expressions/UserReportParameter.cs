using System;
using System.Collections;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Expressions
{
    /// <summary>
    /// A report parameter as a user is asked for it at run time: the definition's prompt, type and
    /// rules, with its values (the stored runtime value, else the default) and valid values worked
    /// out against the report it belongs to.
    /// </summary>
    public class UserReportParameter
    {
        private readonly Report _report;
        private readonly ReportParameter _parameter;

        public UserReportParameter(Report report, ReportParameter parameter)
        {
            _report = report;
            _parameter = parameter;
        }

        public string Name => _parameter.Name.Nm;

        public string Prompt => _parameter.Prompt;

        public TypeCode DataTypeCode => _parameter.DataTypeCode;

        public bool Nullable => _parameter.Nullable;

        public bool AllowBlank => _parameter.AllowBlank;

        public bool MultiValue => _parameter.MultiValue;

        public bool IsMultiLine => _parameter.IsMultiLine;

        public bool InputRequired => _parameter.IsInputRequired;

        public bool PromptWhenEmpty => _parameter.PromptWhenEmpty;

        public TrueFalseAutoEnum UsedInQuery => _parameter.UsedInQuery;

        public SettingAndParameterMode SettingAndParameterMode => _report.SettingAndParameterMode;

        /// <summary>The value given for this run, else the parameter's default.</summary>
        public object Value => _parameter.GetRuntimeValue(_report);

        /// <summary>The values of a multi-value parameter, given for this run or by default.</summary>
        public ArrayList Values => _parameter.GetRuntimeValues(_report);

        public string[] DisplayValues => _parameter.ValidValues?.DisplayValues(_report);

        public object[] DataValues => _parameter.ValidValues?.DataValues(_report);

        public IValidParameterValueProvider ValidValueProvider => _parameter.GetValidValueProvider(_report);

        /// <summary>The parameter's values are file names, picked in a file selection dialog.</summary>
        public bool UseFileSelectMode => _parameter.ValidValues != null && _parameter.ValidValues.ValuesSourceType == ValueSourceType.FileName;

        /// <summary>The file selection dialog of a file-name parameter: titled by its prompt, several files for a multi-value one.</summary>
        public PathHelper.OpenFileDialogData OpenFileDialogData => UseFileSelectMode ? new PathHelper.OpenFileDialogData(null, Prompt, null, MultiValue) : null;
    }
}
