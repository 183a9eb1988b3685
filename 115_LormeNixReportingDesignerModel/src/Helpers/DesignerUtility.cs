using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Helpers of the designer: connections and query columns of a data set, the commands a data
    /// source offers, the standard colour and format lists and named colours, the kinds of item the
    /// result set search finds, a background image's source as an image source, and walking the
    /// elements of a fragment.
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
            {
                Name = name;
                DataType = dataType;
            }

            public string Name { get; }

            public Type DataType { get; }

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
        /// The columns the command gives, read from its schema with each parameter set to null.
        /// A command that cannot be run gives null, or throws when <paramref name="throwOnError"/> is set.
        /// </summary>
        internal static List<QueryColumn> GetQueryColumns(string dataProvider, string connectString, string commandText,
            IEnumerable<DesignQueryParameter> parameters, bool throwOnError, bool keyInfo)
        {
            try
            {
                using (IDbConnection connection = GetConnection(dataProvider, connectString))
                {
                    if (connection == null || string.IsNullOrEmpty(commandText))
                        return null;
                    connection.Open();
                    using (IDbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = commandText;
                        foreach (DesignQueryParameter parameter in parameters ?? Enumerable.Empty<DesignQueryParameter>())
                        {
                            IDbDataParameter dbParameter = command.CreateParameter();
                            dbParameter.ParameterName = parameter.Name;
                            dbParameter.Value = DBNull.Value;
                            command.Parameters.Add(dbParameter);
                        }
                        CommandBehavior behavior = keyInfo ? CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo : CommandBehavior.SchemaOnly;
                        using (IDataReader reader = command.ExecuteReader(behavior))
                        {
                            List<QueryColumn> columns = new List<QueryColumn>();
                            for (int i = 0; i < reader.FieldCount; i++)
                                columns.Add(new QueryColumn(reader.GetName(i), reader.GetFieldType(i)));
                            return columns;
                        }
                    }
                }
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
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
    }
}
