using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows.Markup;
using System.Xml;
using DevExpress.Xpf.Grid;


namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    /// <summary>
    /// Contains logic to generate a DevExpress GridColumns for grids
    /// like in the Production Group view.
    /// </summary>
    public static class ProductionGroupColumnGenerator 
    {
        #region Public Static Methods
        /// <summary>
        /// Generates the DevExpress GridControl DateEdit GridColumn.
        /// </summary>
        /// <param name="header">The Tracking Point Header.</param>
        /// <param name="listOrder">The Tracking Point ListOrder.</param>
        /// <param name="configureTrackingPointsId">The id of the Tracking Point.</param>
        public static GridColumn CreateDateEditGridColumn(
            string header,
            int listOrder,
            Guid configureTrackingPointsId)
        {
            // The header is escaped before insertion, but list order and name are not, because
            // they are an int and a hex-only identifier.
            return LoadGridColumn(
                GetGridColumnString("ProductionGroupDatePickerGridColumn.xaml")
                    .Replace("__HEADER__", EscapeXamlValue($"{header} - Date"))
                    .Replace("__LISTORDER__", listOrder.ToString())
                    .Replace("__NAME__", $"{CreateUniqueColumnName(configureTrackingPointsId)}Date"));
        }

        /// <summary>
        /// Generates the DevExpress GridControl CheckEdit GridColumn.
        /// </summary>
        /// <param name="header">The Tracking Point Header.</param>
        /// <param name="listOrder">The Tracking Point ListOrder.</param>
        /// <param name="configureTrackingPointsId">The id of the Tracking Point.</param>
        public static GridColumn CreateCheckEditGridColumn(
            string header,
            int listOrder,
            Guid configureTrackingPointsId)
        {
            return LoadGridColumn(
                GetGridColumnString("ProductionGroupCheckBoxGridColumn.xaml")
                    .Replace("__HEADER__", EscapeXamlValue($"{header} - Completed"))
                    .Replace("__LISTORDER__", listOrder.ToString())
                    .Replace("__NAME__", $"{CreateUniqueColumnName(configureTrackingPointsId)}CheckBox"));
        }

        /// <summary>
        /// Generates the Cut Percentages GridColumn.
        /// </summary>
        public static GridColumn CreateCutPercentageGridColumn(string header)
        {
            return LoadGridColumn(
                GetGridColumnString("ProductionGroupCutGridColumn.xaml")
                    .Replace("__HEADER__", EscapeXamlValue(header)));
        }

        /// <summary>
        /// Generates the Built Percentages GridColumn.
        /// </summary>
        public static GridColumn CreateBuiltPercentageGridColumn(string header)
        {
            return LoadGridColumn(
                GetGridColumnString("ProductionGroupBuiltGridColumn.xaml")
                    .Replace("__HEADER__", EscapeXamlValue(header)));
        }
        #endregion Public Static Methods

        #region Private Static Methods
        /// <summary>
        /// Loads the Grid Column from the xaml string.
        /// </summary>
        /// <param name="xamlString">string to use to load.</param>
        private static GridColumn LoadGridColumn(string xamlString)
        {
            using (StringReader stringReader = new StringReader(xamlString))
            {
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    // The cast yields null when the template's root element is not a GridColumn.
                    return XamlReader.Load(reader) as GridColumn;
                }
            }
        }

        /// <summary>
        /// Gets the xaml string from the file.
        /// </summary>
        /// <param name="filePath">path to the file.</param>
        private static string GetGridColumnString(string filePath)
        {
            string xamlString = string.Empty;
            var assembly = Assembly.GetExecutingAssembly();

            // Matches the first resource whose name contains filePath, so a template name that is
            // a substring of another resource name could pick the wrong one. First throws when
            // nothing matches.
            var resourceName = assembly.GetManifestResourceNames()
                .First(resource => resource.Contains(filePath));
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    xamlString = reader.ReadToEnd();
                }
            }

            return xamlString;
        }

        /// <summary>
        /// Encodes text so it is read as a literal XAML attribute value.
        /// </summary>
        private static string EscapeXamlValue(string value)
        {
            // Null or empty headers pass through unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Escapes &, <, >, " and ' so a header containing them cannot break the attribute or
            // inject markup into the template.
            string escaped = SecurityElement.Escape(value);
            // A leading "{" would make XAML parse the value as a markup extension; the "{}" prefix
            // forces it to be read as literal text.
            return escaped.StartsWith("{", StringComparison.Ordinal) ? "{}" + escaped : escaped;
        }

        /// <summary>
        /// Creates a unique column name
        /// </summary>
        private static string CreateUniqueColumnName(Guid configureTrackingPointId)
        {
            // Hyphens are removed and "_" is prepended so the name is a valid XAML identifier,
            // which cannot start with a digit. Example: a GUID starting "3f2a..." becomes
            // "_3f2a...".
            return "_" + configureTrackingPointId.ToString().Replace("-", string.Empty);
        }
        #endregion Private Static Methods
    }
}
