using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Helpers of the designer: connections and query columns of a data set, the commands a data
    /// source offers, the standard colour and format lists and named colours, the kinds of item the
    /// result set search finds, a background image's source as an image source, and walking the
    /// elements of a fragment; the expression editor's lists, context type names, pasted items,
    /// fonts, and what a data source's provider offers.
    /// </summary>
    public static class DesignerUtility
    {
        /// <summary>
        /// How the stored fields of a data set compare with the columns its query gives.
        /// </summary>
        public enum DesignDataSetStatus
        {
            Unknown,
            Ok,
            NeedsRefresh,
            Missing
        }

        /// <summary>
        /// A column a query gives: its name and the type code of its values.
        /// </summary>
        public class QueryColumn
        {
            public QueryColumn(string name, Type dataType)
                : this(name, dataType, null, null)
            {
            }

            /// <summary>
            /// A column with the description and display name its provider gives (the suite's own
            /// provider describes its columns; others give none).
            /// </summary>
            public QueryColumn(string name, Type dataType, string description, string displayName)
            {
                Name = name;
                DataType = dataType;
                Description = description;
                DisplayName = displayName;
            }

            public string Name { get; }

            public Type DataType { get; }

            public string Description { get; }

            /// <summary>The provider's display name of the column; the name when it gives none.</summary>
            public string DisplayName { get; }

            /// <summary>
            /// A new field of the data set's fields for this column (not yet added to them): bound
            /// to the column, with its display name, description and type.
            /// </summary>
            public DesignField CreateField(DesignFields fields)
            {
                DesignField field = fields.CreateDesignField(Name);
                field.DataField = Name;
                if (!string.IsNullOrEmpty(DisplayName) && DisplayName != Name)
                    field.DisplayName = DisplayName;
                if (!string.IsNullOrEmpty(Description))
                    field.Description = Description;
                field.Type = DataType == null ? TypeCode.Object : Type.GetTypeCode(DataType);
                field.TypeNameText = DataType == null ? TypeCode.Object.ToString() : DataType.FullName;
                return field;
            }

            /// <summary>
            /// True when the field has this column's name and the type code of its values.
            /// </summary>
            public bool SameAs(DesignField field)
            {
                return field != null && string.Equals(field.Name, Name, StringComparison.Ordinal) && field.Type == Type.GetTypeCode(DataType);
            }
        }

        /// <summary>
        /// A table (or view) of a database: its name and the schema (namespace) it belongs to.
        /// </summary>
        public class SchemaInfo
        {
            public SchemaInfo(string nameSpace, string name)
            {
                Namespace = nameSpace;
                Name = name;
            }

            public string Namespace { get; }

            public string Name { get; }
        }

        /// <summary>
        /// The standard values offered for colours and formats.
        /// </summary>
        public static class StaticLists
        {
            public static readonly string[] ColorList = Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>()
                .Select(Color.FromKnownColor).Where(c => !c.IsSystemColor && c.A == 255).Select(c => c.Name).ToArray();

            public static readonly string[] FormatList = { string.Empty, "#,##0", "#,##0.00", "0", "0.00", "0%", "0.00%", "C", "d", "D", "t", "T", "g", "G" };

            /// <summary>The colour names of ColorList in colour order: by hue, then saturation, then brightness.</summary>
            public static readonly string[] ColorListColorSort = ColorList.Select(Color.FromName)
                .OrderBy(c => c.GetHue()).ThenBy(c => c.GetSaturation()).ThenBy(c => c.GetBrightness()).Select(c => c.Name).ToArray();

            public static readonly string[] UserList = { "User!UserAlias" };

            public static readonly string[] GlobalsList = { "Globals!PageNumber", "Globals!TotalPages" };

            /// <summary>A query parameter is worked out before any page exists, so it has no page globals.</summary>
            public static readonly string[] QueryParameterGlobalsList = new string[0];

            public static readonly string[] OperatorList =
            {
                " & ", " + ", " - ", " * ", " / ", " ^ ", " mod ", " and ", " or ", " not ",
                " = ", " <> ", " > ", " >= ", " < ", " <= "
            };

            public static readonly string[] FunctionList = { "Iif()", "Choose()", "Switch()", "Format()" };

            /// <summary>The engine's own functions (beyond those of report definition language).</summary>
            public static readonly string[] LormeNixFunctionList =
            {
                "ApplyUnits()", "UnitsString()", "ApplySuiteUnits()", "SuiteUnitsString()", "ApplyLocalization()",
                "AlphanumericKey()", "ContextSort()", "ContextFilter()", "GetValue()", "AddValue()", "SetValue()",
                "HasValue()", "GetSchemeValue()", "AddSchemeValue()", "SetSchemeValue()", "HasSchemeValue()",
                "SetRuntimeSymbol()", "LogError()", "GetAssemblyVersion()", "GetOutputUnitsData()", "GetDataSetData()",
                "DateDiff()", "PadL()", "PadR()", "ChartToken()", "ColumnNumber()", "ColumnKey()", "Join()", "RSize()"
            };

            public static readonly string[] AggrFunctionList =
            {
                "Sum()", "Avg()", "Min()", "Max()", "Mode()", "First()", "Last()", "Next()", "Previous()", "Level()",
                "Aggregate()", "Count()", "CountRows()", "CountDistinct()", "RowNumber()", "RowRepeat()", "RunningValue()",
                "StDev()", "StDevP()", "Var()", "VarP()", "Lookup()", "LookupAvg()", "LookupCount()",
                "LookupCountDistinct()", "LookupFirst()", "LookupMax()", "LookupMin()", "LookupStDev()", "LookupStDevP()",
                "LookupSum()", "LookupVar()", "LookupVarP()"
            };
        }

        /// <summary>The named WPF colours, each as a frozen brush, by name in the order WPF lists them.</summary>
        public static class StaticDictionaries
        {
            public static readonly Dictionary<string, System.Windows.Media.SolidColorBrush> ColoursByName = typeof(System.Windows.Media.Colors)
                .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .ToDictionary(p => p.Name, p =>
                {
                    var brush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)p.GetValue(null));
                    brush.Freeze();
                    return brush;
                });
        }

        /// <summary>The kinds of item the result set search of the designer finds.</summary>
        public enum ResultSetSearchableItemType
        {
            ResultSet,
            ResultSetField,
            Column,
            Field,
            Command,
            Parameter,
            QueryParameter,
            QueryParamField
        }

        /// <summary>The image source a style background image names, as the source of an image; the style's own kinds (inherited, no value, an expression) give None.</summary>
        public static ImageSourceEnum ConvertBackgroundImageSource(StyleBackgroundImageSourceEnum source)
        {
            switch (source)
            {
                case StyleBackgroundImageSourceEnum.External: return ImageSourceEnum.External;
                case StyleBackgroundImageSourceEnum.Embedded: return ImageSourceEnum.Embedded;
                case StyleBackgroundImageSourceEnum.Database: return ImageSourceEnum.Database;
                case StyleBackgroundImageSourceEnum.Shared: return ImageSourceEnum.Shared;
                default: return ImageSourceEnum.None;
            }
        }

        /// <summary>
        /// A connection of the data provider to the connect string, not yet opened; null for a
        /// provider the engine does not know.
        /// </summary>
        public static IDbConnection GetConnection(string dataProvider, string connectString)
        {
            return RdlEngineConfig.GetConnection(dataProvider, connectString);
        }

        /// <summary>
        /// The columns the command gives, read from its schema. For an interactive call
        /// (<paramref name="promptUserForDynamicParameters"/>) each parameter takes the constant value
        /// the user gave it, else null; a value given as an expression is only known when the report
        /// runs and goes as null. With <paramref name="warnUserOfExecutionTime"/> a read that takes
        /// longer than five seconds is traced as a warning. A command that cannot be run gives null.
        /// </summary>
        internal static List<QueryColumn> GetQueryColumns(string dataProvider, string connectString, string commandText,
            IEnumerable<DesignQueryParameter> parameters, bool promptUserForDynamicParameters, bool warnUserOfExecutionTime)
        {
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            return ReadSchema(dataProvider, connectString, commandText, parameters, promptUserForDynamicParameters, reader =>
            {
                List<QueryColumn> columns = new List<QueryColumn>();
                LormeNixOutputDataReader described = reader as LormeNixOutputDataReader;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    string displayName = described?.GetDisplayName(i);
                    columns.Add(new QueryColumn(name, reader.GetFieldType(i), described?.GetDescription(i),
                        string.IsNullOrEmpty(displayName) ? name : displayName));
                }
                if (warnUserOfExecutionTime && watch.Elapsed > TimeSpan.FromSeconds(5))
                    System.Diagnostics.Trace.TraceWarning("{0}: {1}", watch.Elapsed, commandText);
                return columns;
            });
        }

        /// <summary>
        /// Runs the command for its schema only (each parameter with its constant value when
        /// <paramref name="withValues"/>, else null) and reads the reader it gives. A provider not
        /// known, an empty command or a failure gives the default of T (the failure is traced).
        /// </summary>
        private static T ReadSchema<T>(string dataProvider, string connectString, string commandText,
            IEnumerable<DesignQueryParameter> parameters, bool withValues, Func<IDataReader, T> read)
        {
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    if (connection == null || string.IsNullOrEmpty(commandText))
                        return default(T);
                    connection.Open();
                    using (IDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = commandText;
                        foreach (DesignQueryParameter parameter in parameters ?? Enumerable.Empty<DesignQueryParameter>())
                        {
                            IDbDataParameter dbParameter = command.CreateParameter();
                            dbParameter.ParameterName = parameter.Name;
                            dbParameter.Value = withValues ? ConstantValue(parameter) : DBNull.Value;
                            command.Parameters.Add(dbParameter);
                        }
                        using (IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                            return read(reader);
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                return default(T);
            }
        }

        /// <summary>
        /// The constant value of a query parameter (its expression when that is not a formula);
        /// null (DBNull) for a formula or no value.
        /// </summary>
        private static object ConstantValue(DesignQueryParameter parameter)
        {
            string expression = parameter.Value?.Expression;
            if (string.IsNullOrEmpty(expression) || expression.TrimStart().StartsWith("=", StringComparison.Ordinal))
                return DBNull.Value;
            return expression;
        }

        /// <summary>
        /// The commands the data source's connector offers.
        /// </summary>
        internal static List<DataCommandDescriptor> GetAvailableCommands(DesignDataSourceDefn dataSource)
        {
            return DataProviderHelper.GetAvailableCommands(dataSource.ConnectionProperties.ConnectString.Expression) ?? new List<DataCommandDescriptor>();
        }

        /// <summary>
        /// The first element child of the node; null when it has none.
        /// </summary>
        public static XmlElement GetFirstElement(XmlNode node)
        {
            return NextElement(node?.FirstChild);
        }

        /// <summary>
        /// The next element sibling of the element; null when it has none.
        /// </summary>
        public static XmlElement GetNextElement(XmlElement element)
        {
            return NextElement(element?.NextSibling);
        }

        private static XmlElement NextElement(XmlNode node)
        {
            while (node != null && !(node is XmlElement))
                node = node.NextSibling;
            return (XmlElement)node;
        }

        private const string DefaultColumnsQueryFormat = "SELECT * FROM {0}";

        /// <summary>The expression editor's names of the engine's collection functions, which it lists after the items of their group.</summary>
        public static class StaticFunctionNames
        {
            public static readonly ReadOnlyCollection<string> CollectionFunctions = new ReadOnlyCollection<string>(new[]
            {
                "Fields(name)", "ParentFields(name)", "ScopedFields(scope, name)", "Parameters(name)",
                "SharedSettings(name)", "ReportSettings(name)", "ReportItems(name)", "Globals(name)", "User(name)"
            });
        }

        /// <summary>
        /// The display name of a context type (its localized name, e.g. "&lt;Truss&gt;"); without the
        /// angle brackets when <paramref name="trimBrackets"/> is set.
        /// </summary>
        public static string GetDisplayContextType(DataContextType contextType, bool trimBrackets)
        {
            string name = ContextTypeConverter.LookupLocalizedName(contextType) ?? contextType.ToString();
            return trimBrackets ? name.Trim().TrimStart('<').TrimEnd('>') : name;
        }

        /// <summary>The display names of the context types, in order, separated by commas; empty for none.</summary>
        public static string DefineDisplayListContextTypes(IEnumerable<DataContextType> contextTypes)
        {
            if (contextTypes == null)
                return string.Empty;
            return string.Join(", ", contextTypes.Select(type => GetDisplayContextType(type, false)));
        }

        /// <summary>
        /// The installed font family after the named one, by name (after the last comes the
        /// first). False when no fonts are installed.
        /// </summary>
        public static bool TryGetNextFontName(string fontName, out string nextFontName)
        {
            List<string> names = System.Windows.Media.Fonts.SystemFontFamilies.Select(family => family.Source)
                .Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase).ToList();
            nextFontName = null;
            if (names.Count == 0)
                return false;
            int index = names.FindIndex(name => string.Equals(name, fontName, StringComparison.OrdinalIgnoreCase));
            nextFontName = names[(index + 1) % names.Count];
            return true;
        }

        /// <summary>
        /// The area (in WPF units) the report items of a pasted fragment cover: the union of each
        /// item's Left, Top, Width and Height (a missing size counts as zero); an empty rectangle at
        /// the origin for a fragment with no items.
        /// </summary>
        public static Rect CalculateRdlExtents(XmlElement items, ReportLink link)
        {
            Rect extents = Rect.Empty;
            foreach (XmlElement item in ItemElements(items))
            {
                double left = ReadSize(item, "Left", link, RelativeTo.Width);
                double top = ReadSize(item, "Top", link, RelativeTo.Height);
                Rect bounds = new Rect(left, top, Math.Max(0, ReadSize(item, "Width", link, RelativeTo.Width)),
                    Math.Max(0, ReadSize(item, "Height", link, RelativeTo.Height)));
                extents.Union(bounds);
            }
            return extents.IsEmpty ? new Rect(0, 0, 0, 0) : extents;
        }

        /// <summary>
        /// Moves the report items of a pasted fragment so that the corner of their extents lands
        /// at (x, y) of the parent (WPF units); an item without Left or Top gets the element.
        /// </summary>
        public static void TranslateAndExtendRdlItems(XmlElement items, ReportLink link, Rect extents, double x, double y)
        {
            foreach (XmlElement item in ItemElements(items))
            {
                double left = ReadSize(item, "Left", link, RelativeTo.Width) - extents.Left + x;
                double top = ReadSize(item, "Top", link, RelativeTo.Height) - extents.Top + y;
                WriteSize(item, "Left", left);
                WriteSize(item, "Top", top);
            }
        }

        private static IEnumerable<XmlElement> ItemElements(XmlElement items)
        {
            return items == null ? Enumerable.Empty<XmlElement>() : items.ChildNodes.OfType<XmlElement>().ToList();
        }

        private static double ReadSize(XmlElement item, string name, ReportLink link, RelativeTo relativeTo)
        {
            XmlElement size = item[name, item.NamespaceURI];
            if (size == null || string.IsNullOrWhiteSpace(size.InnerText))
                return 0;
            return RSize.Evaluate(size.InnerText.Trim(), link, RSizeUnit.WpfUnits, relativeTo);
        }

        private static void WriteSize(XmlElement item, string name, double wpfUnits)
        {
            XmlElement size = item[name, item.NamespaceURI];
            if (size == null)
            {
                size = item.OwnerDocument.CreateElement(name, item.NamespaceURI);
                item.PrependChild(size);
            }
            size.InnerText = RSize.Format(wpfUnits, RSizeUnit.WpfUnits, RSizeUnit.Points, CultureInfo.InvariantCulture);
        }

        /// <summary>The MIME type of an image file by its extension; throws for a file that is not of an image type the report can hold.</summary>
        public static string ImageMimeTypeFromFilename(string fileName)
        {
            switch ((Path.GetExtension(fileName) ?? string.Empty).ToLowerInvariant())
            {
                case ".bmp": return "image/bmp";
                case ".gif": return "image/gif";
                case ".jpg":
                case ".jpeg":
                case ".jpe": return "image/jpeg";
                case ".png": return "image/png";
                case ".tif":
                case ".tiff": return "image/tiff";
                case ".ico": return "image/x-icon";
                case ".wmf": return "image/x-wmf";
                case ".emf": return "image/x-emf";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not an image file the report can hold.", fileName), nameof(fileName));
            }
        }

        /// <summary>
        /// Asks the provider, for the command run with the query parameters' values, the valid
        /// values of each parameter it describes, and puts them on the descriptors (a descriptor
        /// the provider gives none for keeps its own). Nothing changes when the provider offers no
        /// valid values or the command cannot be run.
        /// </summary>
        public static void UpdateQueryParameterValidValues(string commandDisplayName, string dataProvider, string connectString, string commandText,
            IEnumerable<DesignQueryParameter> queryParameters, IList<QueryParameterDescriptor> descriptors)
        {
            if (descriptors == null || descriptors.Count == 0)
                return;
            ReadSchema(dataProvider, connectString, commandText, queryParameters, true, reader =>
            {
                IQueryParameterValidValueProvider provider = (reader as LormeNixOutputDataReader)?.GetQueryParameterValidValueProvider();
                if (provider == null)
                    return false;
                foreach (QueryParameterDescriptor descriptor in descriptors)
                {
                    List<string> values = provider.ProvideValidValues(descriptor.Name);
                    if (values != null)
                        descriptor.ValidValues = values.ToArray();
                }
                return true;
            });
        }

        /// <summary>
        /// Asks the provider whether it can apply the external filter to the data set's command
        /// (run with the query parameters' values). NotAvailable when the provider does not
        /// validate filters; Exception (with the message) when the command cannot be run.
        /// </summary>
        public static ExternalFilterValidationResult ValidateExternalFilter(string dataSetName, string dataProvider, string connectString, string commandText,
            IEnumerable<DesignQueryParameter> queryParameters, string filterExpression, FilterOperatorEnum filterOperator, IList<object> filterValues,
            out string additionalInformation)
        {
            string information = null;
            ExternalFilterValidationResult result = ExternalFilterValidationResult.Exception;
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    if (connection == null)
                    {
                        additionalInformation = null;
                        return ExternalFilterValidationResult.NotAvailable;
                    }
                    connection.Open();
                    using (IDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = commandText;
                        foreach (DesignQueryParameter parameter in queryParameters ?? Enumerable.Empty<DesignQueryParameter>())
                        {
                            IDbDataParameter dbParameter = command.CreateParameter();
                            dbParameter.ParameterName = parameter.Name;
                            dbParameter.Value = ConstantValue(parameter);
                            command.Parameters.Add(dbParameter);
                        }
                        using (IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                        {
                            IExternalFilterValidation validation = (reader as LormeNixOutputDataReader)?.GetExternalFilterValidation();
                            result = validation == null
                                ? ExternalFilterValidationResult.NotAvailable
                                : validation.ValidateFilter(filterExpression, filterOperator, filterValues, out information);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                information = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", dataSetName, exception.Message);
                result = ExternalFilterValidationResult.Exception;
            }
            additionalInformation = information;
            return result;
        }

        /// <summary>True when the data source's provider lets the user configure result sets.</summary>
        public static bool CanConfigureResultSets(DesignDataSourceDefn dataSource)
        {
            string connectString = dataSource?.ConnectionProperties?.ConnectString?.Expression;
            return !string.IsNullOrEmpty(connectString) && DataProviderHelper.CanConfigureResultSets(connectString);
        }

        /// <summary>The categories of result sets the data source's provider lets the user configure; null when it has none.</summary>
        public static List<string> GetConfigurableResultSetCategoryNames(DesignDataSourceDefn dataSource)
        {
            string connectString = dataSource?.ConnectionProperties?.ConnectString?.Expression;
            return string.IsNullOrEmpty(connectString) ? null : DataProviderHelper.GetConfigurableResultSetCategoryNames(connectString);
        }

        /// <summary>
        /// Tests a connection: makes it and, when <paramref name="open"/> is set, opens and closes
        /// it. Empty when it works; otherwise the reason.
        /// </summary>
        public static string CheckConnectionString(string dataProvider, string connectString, bool open)
        {
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    if (connection == null)
                        return string.Format(CultureInfo.CurrentCulture, "The data provider '{0}' is not known.", dataProvider);
                    if (open)
                    {
                        connection.Open();
                        connection.Close();
                    }
                }
                return string.Empty;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        /// <summary>
        /// Hands the setting the report's data sets while its configuration window is open (for a
        /// setting that reads them).
        /// </summary>
        public static void SupplySettingConfigurationData(DesignReport report, IDataProviderReportSettingConfigurable setting)
        {
            IDataSetDescriptorConsumer consumer = setting as IDataSetDescriptorConsumer;
            if (consumer == null || report == null)
                return;
            List<DataSetDescriptor> dataSets = new List<DataSetDescriptor>();
            foreach (DesignDataSetDefn dataSet in report.DataSetDefinitions)
            {
                DataSetDescriptor descriptor = dataSet.BuildDataSetDescriptor();
                if (descriptor != null)
                    dataSets.Add(descriptor);
            }
            consumer.SupplyDataSetDescriptors(dataSets);
        }

        /// <summary>Takes back from the setting what <see cref="SupplySettingConfigurationData"/> handed it.</summary>
        public static void ClearSettingConfigurationData(IDataProviderReportSettingConfigurable setting)
        {
            (setting as IDataSetDescriptorConsumer)?.ClearDataSetDescriptors();
        }

        /// <summary>
        /// The tables of the data source's database, by schema and name: a provider's UDX
        /// connection lists them with its tables query (schema and name, or the name alone); a
        /// database connection from its schema. Null when neither can be read.
        /// </summary>
        public static List<SchemaInfo> GetsSchemaInfo(string dataProvider, string connectString)
        {
            UdxDescriptor udx = FindUdxDescriptor(connectString);
            if (udx != null && !string.IsNullOrEmpty(udx.TablesQuery))
                return ReadTables(dataProvider, connectString, udx.TablesQuery);
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    DbConnection database = connection as DbConnection;
                    if (database == null)
                        return null;
                    database.Open();
                    DataTable tables = database.GetSchema("Tables");
                    List<SchemaInfo> result = new List<SchemaInfo>();
                    foreach (DataRow row in tables.Rows)
                    {
                        string schema = tables.Columns.Contains("TABLE_SCHEMA") ? row["TABLE_SCHEMA"] as string : null;
                        string name = tables.Columns.Contains("TABLE_NAME") ? row["TABLE_NAME"] as string : null;
                        if (!string.IsNullOrEmpty(name))
                            result.Add(new SchemaInfo(schema, name));
                    }
                    return result;
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                return null;
            }
        }

        /// <summary>
        /// The query (a format taking the table's full name as {0}) that gives a table's columns:
        /// the UDX connection's own format, else a plain select of every column.
        /// </summary>
        public static string GetTableColumnsQuery(string dataProvider, string connectString)
        {
            UdxDescriptor udx = FindUdxDescriptor(connectString);
            return udx != null && !string.IsNullOrEmpty(udx.ColumnsQueryFormat) ? udx.ColumnsQueryFormat : DefaultColumnsQueryFormat;
        }

        private static List<SchemaInfo> ReadTables(string dataProvider, string connectString, string tablesQuery)
        {
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    if (connection == null)
                        return null;
                    connection.Open();
                    using (IDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = tablesQuery;
                        using (IDataReader reader = command.ExecuteReader())
                        {
                            List<SchemaInfo> result = new List<SchemaInfo>();
                            while (reader.Read())
                            {
                                if (reader.FieldCount > 1)
                                    result.Add(new SchemaInfo(Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture), Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture)));
                                else
                                    result.Add(new SchemaInfo(null, Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture)));
                            }
                            return result;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                return null;
            }
        }

        /// <summary>The UDX connection a report connection string names, from its region's provider; null when it names none.</summary>
        private static UdxDescriptor FindUdxDescriptor(string connectString)
        {
            string udxName = RdlEngineConfig.GetUdxNameFromConnectionString(connectString);
            if (string.IsNullOrEmpty(udxName))
                return null;
            try
            {
                IUdxProvider provider = DataProviderHelper.LoadDataProvider(connectString) as IUdxProvider;
                return provider?.LoadDescriptor(udxName);
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine(exception.Message);
                return null;
            }
        }
    }
}
