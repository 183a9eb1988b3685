using System;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public partial class PackagedSettingDefinition
    {
        /// <summary>
        /// A value is valid when it reads as the setting's data type and, where the setting
        /// offers values to select from, is one of them. An empty value is valid.
        /// </summary>
        public bool Validate(string value, out string errorMessage)
        {
            errorMessage = null;
            if (string.IsNullOrEmpty(value))
                return true;
            bool valid;
            switch (DataType)
            {
                case SettingValueType.Boolean:
                    valid = bool.TryParse(value, out _);
                    break;
                case SettingValueType.Integer:
                    valid = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
                    break;
                case SettingValueType.Real:
                    valid = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                    break;
                case SettingValueType.DateTime:
                    valid = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
                    break;
                default:
                    valid = true;
                    break;
            }
            if (valid && SelectFromValues != null && SelectFromValues.Count > 0 && !IsMultivalue)
                valid = SelectFromValues.ContainsKey(value);
            if (!valid)
                errorMessage = string.Format(CultureInfo.CurrentCulture, "'{0}' is not a valid value of {1}.", value, DisplayName ?? Name);
            return valid;
        }
    }
}
