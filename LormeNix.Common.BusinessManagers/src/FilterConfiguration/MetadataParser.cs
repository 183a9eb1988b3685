using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// What <see cref="MetadataParser.ParseXML"/> tells about the statement it made: the properties
    /// selected, the business property of each result column and the columns that hold enum values.
    /// </summary>
    public sealed class ParseXmlOutParameters
    {
        public IList<BusinessPropertyMetadata> SelectedProperties { get; } = new List<BusinessPropertyMetadata>();

        /// <summary>
        /// The enum columns by column name: the enum's assembly, its type and its converter type.
        /// </summary>
        public IDictionary<string, ThreeStrings> EnumColumnsList { get; } = new Dictionary<string, ThreeStrings>();

        /// <summary>
        /// The business property shown by each result column, key columns included.
        /// </summary>
        public IDictionary<string, BusinessPropertyMetadata> ColumnProperties { get; } = new Dictionary<string, BusinessPropertyMetadata>();

        /// <summary>
        /// The parameters the statement names (@p0, @p1, …): its filter values, typed as their
        /// properties, and the items of dynamic data it joins.
        /// </summary>
        public IList<DbParameter> SqlParameters { get; } = new List<DbParameter>();
    }

    /// <summary>
    /// Three strings kept together (an enum column's assembly, type and converter).
    /// </summary>
    public sealed class ThreeStrings
    {
        public ThreeStrings(string string1, string string2, string string3)
        {
            String1 = string1;
            String2 = string2;
            String3 = string3;
        }

        public string String1 { get; }

        public string String2 { get; }

        public string String3 { get; }
    }

    /// <summary>
    /// Finds the property a proxy property stands for and the proxy of a property: a proxy names
    /// its source through its SourcePropertyId.
    /// </summary>
    public sealed class ProxyPropertyService
    {
        public BusinessPropertyMetadata GetSourceProperty(BusinessPropertyMetadata proxyProperty)
        {
            return proxyProperty == null || proxyProperty.SourcePropertyId == Guid.Empty
                ? null
                : MetadataHelper.GetBusinessPropertyMetadata(proxyProperty.SourcePropertyId);
        }

        public BusinessPropertyMetadata GetProxyProperty(BusinessPropertyMetadata property)
        {
            return property == null
                ? null
                : MetadataHelper.AllBusinessObjects().SelectMany(bo => bo.Properties).FirstOrDefault(p => p.SourcePropertyId == property.Id);
        }
    }

    /// <summary>
    /// Reads and checks the query XML that <see cref="QueryPacket.BuildXML"/> writes and turns it
    /// into the SQL statement of a search over the business object metadata.
    /// </summary>
    public static class MetadataParser
    {
        /// <summary>
        /// The prefix of the columns that hold the keys of a row's business objects.
        /// </summary>
        internal const string KeyColumnPrefix = "__Key_";

        private static readonly ProxyPropertyService _proxyPropertyService = new ProxyPropertyService();

        /// <summary>
        /// The criteria that only apply to dates.
        /// </summary>
        public static readonly IEnumerable<QueryFilterCriterion> QueryDateCriteria = new[]
        {
            QueryFilterCriterion.Next, QueryFilterCriterion.Last, QueryFilterCriterion.Start, QueryFilterCriterion.End, QueryFilterCriterion.Current,
        };

        public static ProxyPropertyService ProxyPropertyService => _proxyPropertyService;

        /// <summary>
        /// The texts a user types for the filter tokens (the current date, user, home facility, …).
        /// </summary>
        public static IDictionary<string, QueryFilterToken> QueryResourceToTokenMap => new Dictionary<string, QueryFilterToken>
        {
            { Resource.QueryFilterValueToken_CurrentDate, QueryFilterToken.CurrentDate },
            { Resource.QueryFilterValueToken_CurrentUser, QueryFilterToken.CurrentUser },
            { Resource.QueryFilterValueToken_HomeFacility, QueryFilterToken.HomeFacility },
            { Resource.QueryFilterValueToken_CurrentProject, QueryFilterToken.CurrentProject },
            { Resource.QueryFilterValueToken_Day, QueryFilterToken.Day },
            { Resource.QueryFilterValueToken_Week, QueryFilterToken.Week },
            { Resource.QueryFilterValueToken_WorkWeek, QueryFilterToken.WorkWeek },
            { Resource.QueryFilterValueToken_Month, QueryFilterToken.Month },
            { Resource.QueryFilterValueToken_Year, QueryFilterToken.Year },
            { Resource.QueryFilterValueToken_FiscalYear, QueryFilterToken.FiscalYear },
            { Resource.QueryFilterValueToken_WorkDay, QueryFilterToken.WorkDay },
            { Resource.QueryFilterValueToken_CurrentMarket, QueryFilterToken.CurrentMarket },
            { Resource.QueryFilterValueToken_CurrentRegion, QueryFilterToken.CurrentRegion },
        };

        /// <summary>
        /// Whether a property holds dates.
        /// </summary>
        public static bool IsDateProperty(Guid businessObjectId, Guid businessPropertyId)
        {
            var property = BusinessEntities.Metadata.GetBusinessObjectMetadata(businessObjectId)?.Properties.FirstOrDefault(p => p.Id == businessPropertyId);
            return property != null && (property.DataType == typeof(DateTime) || property.DataType == typeof(DateTime?));
        }

        /// <summary>
        /// The name of a property's result column: its alias where one is given, else its name,
        /// with the item of dynamic data it belongs to.
        /// </summary>
        public static string GetPropertyName(BusinessPropertyMetadata property, string alias = null, bool quoted = false)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            string name = !string.IsNullOrEmpty(alias) ? alias
                : string.IsNullOrEmpty(property.DynamicId) ? property.Name : property.Name + "_" + property.DynamicId;
            return quoted ? "[" + name.Replace("]", "]]") + "]" : name;
        }

        /// <summary>
        /// The column names that more than one property of a query would take.
        /// </summary>
        public static IEnumerable<string> GetDuplicatedProperyNames(IEnumerable<QueryProperty> queryProperties)
        {
            return queryProperties
                .Where(qp => qp.BusinessProperty is BusinessPropertyMetadata)
                .Select(qp => GetPropertyName((BusinessPropertyMetadata)qp.BusinessProperty, qp.Alias, false))
                .GroupBy(name => name, StringComparer.OrdinalIgnoreCase)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList();
        }

        /// <summary>
        /// The column names that more than one property of a query would take, and those that a
        /// property would take from the names the caller reserves (compared without case).
        /// </summary>
        public static IEnumerable<string> GetDuplicatedProperyNames(IEnumerable<QueryProperty> queryProperties, IEnumerable<string> invalidPropertyNames)
        {
            var reserved = new HashSet<string>(invalidPropertyNames ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            IEnumerable<string> clashes = queryProperties
                .Where(qp => qp.BusinessProperty is BusinessPropertyMetadata)
                .Select(qp => GetPropertyName((BusinessPropertyMetadata)qp.BusinessProperty, qp.Alias, false))
                .Where(name => reserved.Contains(name));
            return GetDuplicatedProperyNames(queryProperties).Concat(clashes).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The business object and every object reached from it through relations.
        /// </summary>
        public static List<BusinessObjectMetadata> GetRelatedBusinessObjects(BusinessObjectMetadata businessObject)
        {
            if (businessObject == null)
            {
                throw new ArgumentNullException(nameof(businessObject));
            }

            var result = new List<BusinessObjectMetadata> { businessObject };
            for (int i = 0; i < result.Count; i++)
            {
                foreach (var relation in result[i].Relations.Where(r => r.BusinessObject != null && !result.Contains(r.BusinessObject)))
                {
                    result.Add(relation.BusinessObject);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the query XML into a packet: its properties (with their aliases, grouping, totals
        /// and sorting), its filters and the query's calculated values. Where validate is set, a
        /// property or filter that names no business property of the metadata is refused with an
        /// <see cref="InvalidSyntaxException"/>, else it is left out. A variableValue fills the
        /// filters whose value is a variable. Where castAlias is set, a property without an alias
        /// takes its business property's field name as its alias.
        /// </summary>
        public static QueryPacket GetPacketFromXML(string xmlContent, bool validate = true, string variableValue = null, IEnumerable<CalculatedValue> calculatedValues = null, bool castAlias = false)
        {
            var packet = new QueryPacket();
            if (!string.IsNullOrWhiteSpace(xmlContent))
            {
                var document = new XmlDocument();
                document.LoadXml(xmlContent);
                var root = document.DocumentElement;

                var groupBy = PropertyKeys(root.SelectNodes("GroupBy/Property"));
                var aggregate = PropertyKeys(root.SelectNodes("Aggregate/Property"));
                var sort = new Dictionary<string, SortCondition>();
                foreach (XmlElement node in root.SelectNodes("Sort/SortCondition"))
                {
                    sort[PropertyKey(node)] = (SortCondition)Enum.Parse(typeof(SortCondition), node.GetAttribute("SortDirection"));
                }

                foreach (XmlElement node in root.SelectNodes("Select/Property"))
                {
                    var property = FindProperty(node);
                    if (property == null)
                    {
                        if (validate)
                        {
                            throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveSelectPhrase);
                        }

                        continue;
                    }

                    string key = PropertyKey(node);
                    string alias = node.GetAttribute("Alias");
                    var queryProperty = new QueryProperty(property, ReadBool(node, "Selected", true))
                    {
                        Alias = castAlias && string.IsNullOrWhiteSpace(alias) ? property.FieldName : alias,
                        IsEditable = ReadBool(node, "IsEditable", false),
                        UseMobileSummaryView = ReadBool(node, "UseMobileSummaryView", false),
                        UseMobileGroupBy = ReadBool(node, "UseMobileGroupBy", false),
                        IsGroup = groupBy.Contains(key),
                        IsSumOrCount = aggregate.Contains(key),
                    };
                    if (sort.TryGetValue(key, out var sortCondition))
                    {
                        queryProperty.SortCondition = sortCondition;
                    }

                    packet.QueryProperties.Add(queryProperty);
                }

                var parser = new DisplayNameParser();
                foreach (XmlElement node in root.SelectNodes("Filters/Filter"))
                {
                    var filter = QueryFilter.CreateFromXml(parser, node);
                    if (filter.BusinessProperty == null && validate)
                    {
                        throw new InvalidSyntaxException(filter.Error ?? Resource.InvalidSyntax_CannotResolveBPInWhere);
                    }

                    if (variableValue != null && filter.IsValueVariable)
                    {
                        filter.Value = variableValue;
                    }

                    packet.QueryFilters.Add(filter);
                }
            }

            foreach (var calculatedValue in (calculatedValues ?? Enumerable.Empty<CalculatedValue>()).OrderBy(cv => cv.ItemOrderInQuery))
            {
                packet.QueryProperties.Add(new QueryProperty(calculatedValue));
            }

            return packet;
        }

        /// <summary>
        /// Checks a packet's filters: each names a business property, the parentheses match, every
        /// filter but the last is joined to the next by an operand and the last is not. A fault
        /// is refused with an <see cref="InvalidSyntaxException"/>; a packet that passes gives true.
        /// </summary>
        public static bool IsValidPacket(IConditionsPacket packet)
        {
            if (packet == null)
            {
                throw new InvalidSyntaxException(Resource.InvalidSyntax_QueryCannotBeNull);
            }

            var filters = packet.Filters.ToList();
            int depth = 0;
            for (int i = 0; i < filters.Count; i++)
            {
                var filter = filters[i];
                if (filter.BusinessProperty == null || !string.IsNullOrEmpty(filter.Error))
                {
                    throw new InvalidSyntaxException(filter.Error ?? Resource.InvalidSyntax_CannotResolveBPInWhere);
                }

                depth += (int)filter.OpenParenthesis - (int)filter.CloseParenthesis;
                if (depth < 0)
                {
                    throw new InvalidSyntaxException(Resource.InvalidSyntax_OpenCloseParenthesisNotCorrectInWhere);
                }

                bool isLast = i == filters.Count - 1;
                if (isLast && filter.Operand != QueryFilterOperand.None)
                {
                    throw new InvalidSyntaxException(Resource.InvalidSyntax_LastFilterConditionCannotHaveOperand);
                }

                if (!isLast && filter.Operand == QueryFilterOperand.None)
                {
                    throw new InvalidSyntaxException(Resource.InvalidSyntax_MissingOperandInFilterCondition);
                }
            }

            if (depth != 0)
            {
                throw new InvalidSyntaxException(Resource.InvalidSyntax_OpenCloseParenthesisNotCorrectInWhere);
            }

            return true;
        }

        /// <summary>
        /// Turns query XML into the SELECT statement of a search on a business object: the
        /// selected properties of the objects reached from it (joined through their relations),
        /// the key columns of its rows (of every object where the results are edited), the filters
        /// of the query and of filterContent, grouping with totals, sorting and a row limit.
        /// A distinct statement gives one row a primary record (queryResultsForPrimaryDisplay); a
        /// container statement counts the rows of each group of the selected columns. The history,
        /// preview and advanced-gadget flags do not change the statement: their rows and formats are
        /// handled by the stored data and the caller.
        /// </summary>
        public static string ParseXML(string xmlString, BusinessObjectMetadata rootBusinessObject, bool includeKeys, out ParseXmlOutParameters outParameters,
            bool queryResultsForPrimaryDisplay = false, string filterContent = null, bool isEditable = false, bool isContainerFormat = false,
            bool includeHistory = false, bool isPreview = false, int? maxNumberOfResultsToReturn = null, bool isAdvancedGadget = false,
            bool includeParenthesisAroundExpressions = false)
        {
            return ParseXML(xmlString, rootBusinessObject, includeKeys, out outParameters, queryResultsForPrimaryDisplay, new[] { filterContent }, isEditable,
                isContainerFormat, maxNumberOfResultsToReturn, includeParenthesisAroundExpressions, null, null, null);
        }

        /// <summary>
        /// The form the management APIs call (part 153): the statement with its WHERE conditions
        /// apart, as the form above with out clauses. userId stands for the current user token
        /// ([Current User]) and facilityId for the home facility token ([Home Facility]) in the
        /// filter values, as Guid parameters; without them a token stays text. A variableValue fills
        /// the filters whose value is a variable, a secondaryFilterContent (filter XML, like
        /// filterContent) narrows the rows further, and maxNumberOfResultsToReturn limits them. The
        /// mobile portal's statement is the desktop's (the portal groups and sums the rows itself,
        /// by the fields' group-by and summary flags), and the history and preview flags do not
        /// change the statement either, as above.
        /// </summary>
        public static string ParseXML(string xmlString, BusinessObjectMetadata rootBusinessObject, bool includeKeys, out ParseXmlOutParameters outParameters,
            out string whereClauses, out string havingClauses, bool queryResultsForPrimaryDisplay, string filterContent, bool isEditable, bool fromMobilePortal,
            bool includeHistory, Guid? userId, bool isPreview = false, int? maxNumberOfResultsToReturn = null, string variableValue = null,
            string secondaryFilterContent = null, Guid? facilityId = null)
        {
            string statement = ParseXML(xmlString, rootBusinessObject, includeKeys, out outParameters, queryResultsForPrimaryDisplay, new[] { filterContent, secondaryFilterContent },
                isEditable, false, maxNumberOfResultsToReturn, false, variableValue, userId, facilityId);
            whereClauses = GetWhereClauses(statement);
            havingClauses = string.Empty;
            return statement;
        }

        private static string ParseXML(string xmlString, BusinessObjectMetadata rootBusinessObject, bool includeKeys, out ParseXmlOutParameters outParameters,
            bool queryResultsForPrimaryDisplay, IEnumerable<string> filterContents, bool isEditable, bool isContainerFormat, int? maxNumberOfResultsToReturn,
            bool includeParenthesisAroundExpressions, string variableValue, Guid? userId, Guid? facilityId)
        {
            if (rootBusinessObject == null)
            {
                throw new ArgumentNullException(nameof(rootBusinessObject));
            }

            var packet = GetPacketFromXML(xmlString, true, variableValue);
            foreach (string filterContent in filterContents.Where(content => !string.IsNullOrWhiteSpace(content)))
            {
                var extra = GetPacketFromXML(filterContent.Replace("FilterContent", "QueryContent"), true, variableValue);
                if (packet.QueryFilters.Any() && extra.QueryFilters.Any())
                {
                    ((QueryFilter)packet.QueryFilters.Last()).Operand = QueryFilterOperand.And;
                }

                foreach (var filter in extra.QueryFilters)
                {
                    packet.QueryFilters.Add(filter);
                }
            }

            IsValidPacket(packet);
            var selected = packet.QueryProperties.Where(qp => qp.IsSelected && qp.BusinessProperty is BusinessPropertyMetadata).ToList();
            outParameters = new ParseXmlOutParameters();
            var builder = new StatementBuilder(rootBusinessObject, outParameters.SqlParameters, userId, facilityId);

            var columns = new List<string>();
            var groupColumns = new List<string>();
            bool isGrouped = selected.Any(qp => qp.IsGroup) || isContainerFormat;
            foreach (var queryProperty in selected)
            {
                var property = (BusinessPropertyMetadata)queryProperty.BusinessProperty;
                string column = GetPropertyName(property, queryProperty.Alias, false);
                string expression = builder.Column(property);
                outParameters.SelectedProperties.Add(property);
                outParameters.ColumnProperties[column] = property;
                var enumType = MetadataHelper.GetEnumType(property);
                if (enumType != null)
                {
                    outParameters.EnumColumnsList[column] = new ThreeStrings(enumType.Assembly.FullName, enumType.FullName, property.EnumConverter);
                }

                if (isGrouped && !queryProperty.IsGroup && (queryProperty.IsSumOrCount || !isContainerFormat))
                {
                    expression = (property.IsNumeric ? "SUM(" : "COUNT(") + expression + ")";
                }
                else if (isGrouped)
                {
                    groupColumns.Add(expression);
                }

                columns.Add(expression + " AS " + GetPropertyName(property, queryProperty.Alias, true));
            }

            if (isContainerFormat)
            {
                columns.Add("COUNT(*) AS [Count]");
            }
            else if (includeKeys || isEditable)
            {
                var keyObjects = isEditable ? builder.JoinedObjects.ToList() : new List<BusinessObjectMetadata> { rootBusinessObject };
                foreach (var businessObject in keyObjects)
                {
                    AddKeyColumn(builder, columns, outParameters, businessObject, businessObject.UniqueIdentifierProperty, "UniqueId");
                    AddKeyColumn(builder, columns, outParameters, businessObject, businessObject.PrimaryKeyProperty, "Id");
                }
            }

            string where = builder.Where(packet.QueryFilters.Cast<QueryFilter>().ToList(), includeParenthesisAroundExpressions);

            var sql = new StringBuilder("SELECT ");
            if (queryResultsForPrimaryDisplay && !isGrouped)
            {
                sql.Append("DISTINCT ");
            }

            if (maxNumberOfResultsToReturn.HasValue)
            {
                sql.Append("TOP (").Append(maxNumberOfResultsToReturn.Value.ToString(CultureInfo.InvariantCulture)).Append(") ");
            }

            sql.Append(columns.Any() ? string.Join(", ", columns) : "*");
            sql.Append(" FROM ").Append(builder.From());
            if (where.Length > 0)
            {
                sql.Append(" WHERE ").Append(where);
            }

            if (isGrouped && groupColumns.Any())
            {
                sql.Append(" GROUP BY ").Append(string.Join(", ", groupColumns));
            }

            var orderBy = selected.Where(qp => qp.SortCondition != SortCondition.None)
                .Select(qp => GetPropertyName((BusinessPropertyMetadata)qp.BusinessProperty, qp.Alias, true) + (qp.SortCondition == SortCondition.Descending ? " DESC" : " ASC"))
                .ToList();
            if (orderBy.Any())
            {
                sql.Append(" ORDER BY ").Append(string.Join(", ", orderBy));
            }

            return sql.ToString();
        }

        /// <summary>
        /// The statement of the query as above, with the conditions of its WHERE clause (the
        /// filters; empty where there are none) apart. The statements this parser writes filter no
        /// totals, so they have no HAVING clause and havingClauses is empty.
        /// </summary>
        public static string ParseXML(string xmlString, BusinessObjectMetadata rootBusinessObject, bool includeKeys, out ParseXmlOutParameters outParameters,
            out string whereClauses, out string havingClauses, bool queryResultsForPrimaryDisplay = false, string filterContent = null, bool isEditable = false)
        {
            string statement = ParseXML(xmlString, rootBusinessObject, includeKeys, out outParameters, queryResultsForPrimaryDisplay, filterContent, isEditable);
            whereClauses = GetWhereClauses(statement);
            havingClauses = string.Empty;
            return statement;
        }

        /// <summary>
        /// The conditions of a statement's WHERE clause; empty where it has none.
        /// </summary>
        private static string GetWhereClauses(string statement)
        {
            int whereIndex = statement.IndexOf(" WHERE ", StringComparison.Ordinal);
            if (whereIndex < 0)
            {
                return string.Empty;
            }

            int start = whereIndex + " WHERE ".Length;
            int end = statement.Length;
            foreach (string clause in new[] { " GROUP BY ", " ORDER BY " })
            {
                int index = statement.IndexOf(clause, start, StringComparison.Ordinal);
                if (index >= 0 && index < end)
                {
                    end = index;
                }
            }

            return statement.Substring(start, end - start);
        }

        /// <summary>
        /// The rows of a multi-context selection on the original context object: the rows of the
        /// contexts selected (by their unique id) where the selection was made on that object,
        /// else the contexts whose keys the search results hold. No contexts give no statement and
        /// a null table.
        /// </summary>
        public static DataTable CreateMultiContextSearchResults(BusinessObjectMetadata originalContextObject, IEnumerable<QueryProperty> queryProperties,
            ISelectedQueryResultsProvider queryResultsProvider, out ParseXmlOutParameters outParameters)
        {
            if (originalContextObject == null)
            {
                throw new ArgumentNullException(nameof(originalContextObject));
            }

            if (queryResultsProvider == null)
            {
                throw new ArgumentNullException(nameof(queryResultsProvider));
            }

            outParameters = null;
            var ids = queryResultsProvider.SelectedQueryResultEntityIdInfo.Select(ce => ce.Id).Where(id => id != Guid.Empty).Distinct().ToList();
            var keyProperty = originalContextObject.UniqueIdentifierProperty;
            if (!ids.Any() || keyProperty == null)
            {
                return null;
            }

            var packet = new QueryPacket();
            foreach (var queryProperty in queryProperties)
            {
                packet.QueryProperties.Add(queryProperty);
            }

            for (int i = 0; i < ids.Count; i++)
            {
                packet.QueryFilters.Add(new QueryFilter(i == 0 ? QueryFilterOpenParenthesis.Single : QueryFilterOpenParenthesis.None, keyProperty,
                    QueryFilterCriterion.Equals, ids[i].ToString(), i == ids.Count - 1 ? QueryFilterCloseParenthesis.Single : QueryFilterCloseParenthesis.None,
                    i == ids.Count - 1 ? QueryFilterOperand.None : QueryFilterOperand.Or, false, false));
            }

            string sql = ParseXML(packet.BuildXML(), originalContextObject, true, out outParameters);
            return ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(sql, outParameters);
        }

        /// <summary>
        /// Gives each result column the business property it shows (see
        /// <see cref="DataColumnPropertyInfo"/>).
        /// </summary>
        internal static DataTable ProcessResults(DataTable table, ParseXmlOutParameters parameters)
        {
            if (table == null)
            {
                return null;
            }

            foreach (DataColumn column in table.Columns)
            {
                if (parameters.ColumnProperties.TryGetValue(column.ColumnName, out var property))
                {
                    new DataColumnPropertyInfo(column.ColumnName, property).ApplyTo(column);
                }
            }

            return table;
        }

        private static void AddKeyColumn(StatementBuilder builder, List<string> columns, ParseXmlOutParameters outParameters, BusinessObjectMetadata businessObject, BusinessPropertyMetadata keyProperty, string kind)
        {
            if (keyProperty == null)
            {
                return;
            }

            string column = KeyColumnName(businessObject, kind);
            if (!outParameters.ColumnProperties.ContainsKey(column))
            {
                columns.Add(builder.Column(keyProperty) + " AS [" + column + "]");
                outParameters.ColumnProperties[column] = keyProperty;
            }
        }

        internal static string KeyColumnName(BusinessObjectMetadata businessObject, string kind)
        {
            return KeyColumnPrefix + businessObject.Name + "_" + kind;
        }

        private static BusinessPropertyMetadata FindProperty(XmlElement node)
        {
            var businessObject = BusinessEntities.Metadata.GetBusinessObjectMetadata(new Guid(node.GetAttribute("BusinessObjectId")));
            if (businessObject == null)
            {
                return null;
            }

            var id = new Guid(node.GetAttribute("BusinessPropertyId"));
            string dynamicId = node.GetAttribute("DynamicId");
            string dynamicType = node.GetAttribute("DynamicDataBusinessObjectType");
            return businessObject.Properties.FirstOrDefault(p => p.Id == id && (p.DynamicId ?? string.Empty) == dynamicId
                && (string.IsNullOrEmpty(dynamicType) || Convert.ToString(p.DynamicDataBusinessObjectType) == dynamicType));
        }

        private static string PropertyKey(XmlElement node)
        {
            return node.GetAttribute("BusinessObjectId") + "|" + node.GetAttribute("BusinessPropertyId") + "|" + node.GetAttribute("DynamicId");
        }

        private static HashSet<string> PropertyKeys(XmlNodeList nodes)
        {
            return new HashSet<string>(nodes.Cast<XmlElement>().Select(PropertyKey));
        }

        private static bool ReadBool(XmlElement node, string attribute, bool defaultValue)
        {
            return bool.TryParse(node.GetAttribute(attribute), out bool value) ? value : defaultValue;
        }

        /// <summary>
        /// Names a property for the error texts of <see cref="QueryFilter.CreateFromXml"/>.
        /// </summary>
        private sealed class DisplayNameParser : IMetadataParser
        {
            public string GetPropertyName(BusinessPropertyMetadata property)
            {
                return MetadataHelper.GetBusinessPropertyLocalizedName(property, true);
            }
        }

        /// <summary>
        /// The FROM and WHERE parts of a statement: each business object (and each item of dynamic
        /// data) that the statement reads gets a table alias, joined to the root object along the
        /// shortest path of relations.
        /// </summary>
        private sealed class StatementBuilder
        {
            private readonly BusinessObjectMetadata _root;
            private readonly Dictionary<string, string> _aliases = new Dictionary<string, string>();
            private readonly List<string> _joins = new List<string>();
            private readonly List<BusinessObjectMetadata> _joined = new List<BusinessObjectMetadata>();
            private readonly IList<DbParameter> _parameters;
            private readonly Guid? _userId;
            private readonly Guid? _facilityId;

            public StatementBuilder(BusinessObjectMetadata root, IList<DbParameter> parameters, Guid? userId = null, Guid? facilityId = null)
            {
                _root = root;
                _parameters = parameters;
                _userId = userId;
                _facilityId = facilityId;
                _aliases[Key(root.Id, null)] = "T0";
                _joined.Add(root);
            }

            public IEnumerable<BusinessObjectMetadata> JoinedObjects => _joined;

            public string From()
            {
                return Table(_root) + " AS [T0]" + (_joins.Any() ? " " + string.Join(" ", _joins) : string.Empty);
            }

            public string Column(BusinessPropertyMetadata property)
            {
                string alias = Alias(property);
                return string.IsNullOrEmpty(property.SQLExpr)
                    ? "[" + alias + "].[" + property.FieldName + "]"
                    : property.SQLExpr.Replace("{0}", alias);
            }

            // With parenthesizeConditions each filter's condition stands in parentheses of its own
            // (the management production API, part 153, runs the statement with them).
            public string Where(IList<QueryFilter> filters, bool parenthesizeConditions = false)
            {
                var where = new StringBuilder();
                foreach (var filter in filters)
                {
                    where.Append('(', (int)filter.OpenParenthesis);
                    where.Append(parenthesizeConditions ? "(" + Condition(filter) + ")" : Condition(filter));
                    where.Append(')', (int)filter.CloseParenthesis);
                    if (filter.Operand != QueryFilterOperand.None)
                    {
                        where.Append(filter.Operand == QueryFilterOperand.And ? " AND " : " OR ");
                    }
                }

                return where.ToString();
            }

            private string Condition(QueryFilter filter)
            {
                string column = Column(filter.BusinessProperty);
                Type type = filter.BusinessProperty.DataType;
                string value = filter.Value ?? string.Empty;
                switch (filter.Criterion)
                {
                    case QueryFilterCriterion.Equals:
                        return string.IsNullOrEmpty(value) ? column + " IS NULL" : column + " = " + Parameter(value, type);
                    case QueryFilterCriterion.DoesNotEqual:
                        return string.IsNullOrEmpty(value) ? column + " IS NOT NULL" : "(" + column + " <> " + Parameter(value, type) + " OR " + column + " IS NULL)";
                    case QueryFilterCriterion.LessThan:
                        return column + " < " + Parameter(value, type);
                    case QueryFilterCriterion.GreaterThan:
                        return column + " > " + Parameter(value, type);
                    case QueryFilterCriterion.LessThanOrEqual:
                        return column + " <= " + Parameter(value, type);
                    case QueryFilterCriterion.GreaterThanOrEqual:
                        return column + " >= " + Parameter(value, type);
                    case QueryFilterCriterion.Like:
                        return column + " LIKE " + Text(value.Replace('*', '%'));
                    case QueryFilterCriterion.Contains:
                        return column + " LIKE " + Text("%" + value + "%");
                    case QueryFilterCriterion.In:
                        return "(" + string.Join(" OR ", value.Split(',').Select(v => column + " = " + Parameter(v.Trim(), type))) + ")";
                    default:
                        return DateCondition(filter.Criterion, column, value);
                }
            }

            /// <summary>
            /// Next and Last take a count and a unit ("3 Day"); Start, End and Current take a unit.
            /// </summary>
            private string DateCondition(QueryFilterCriterion criterion, string column, string value)
            {
                var parts = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int count = 1;
                string unitText = parts.LastOrDefault() ?? string.Empty;
                if (parts.Length > 1 && !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
                {
                    throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveCompareValueInWhere);
                }

                string unit = DateUnit(unitText);
                string today = "CAST(GETDATE() AS date)";
                switch (criterion)
                {
                    case QueryFilterCriterion.Next:
                        return "(" + column + " >= " + today + " AND " + column + " < DATEADD(" + unit + ", " + Parameter(DbType.Int32, count) + ", " + today + "))";
                    case QueryFilterCriterion.Last:
                        return "(" + column + " > DATEADD(" + unit + ", -" + Parameter(DbType.Int32, count) + ", " + today + ") AND " + column + " <= " + today + ")";
                    case QueryFilterCriterion.Start:
                        return column + " = DATEADD(" + unit + ", DATEDIFF(" + unit + ", 0, " + today + "), 0)";
                    case QueryFilterCriterion.End:
                        return column + " = DATEADD(day, -1, DATEADD(" + unit + ", DATEDIFF(" + unit + ", 0, " + today + ") + 1, 0))";
                    default:
                        return "DATEDIFF(" + unit + ", " + column + ", " + today + ") = 0";
                }
            }

            private static string DateUnit(string text)
            {
                if (QueryResourceToTokenMap.TryGetValue(text, out var token) || Enum.TryParse(text, true, out token))
                {
                    switch (token)
                    {
                        case QueryFilterToken.Day:
                        case QueryFilterToken.WorkDay:
                            return "day";
                        case QueryFilterToken.Week:
                        case QueryFilterToken.WorkWeek:
                            return "week";
                        case QueryFilterToken.Month:
                            return "month";
                        case QueryFilterToken.Year:
                        case QueryFilterToken.FiscalYear:
                            return "year";
                    }
                }

                throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveCompareValueInWhere);
            }

            /// <summary>
            /// A value as a parameter of the property's type; the current date token reads the
            /// server's date, the current user and home facility tokens stand for the ids given.
            /// </summary>
            private string Parameter(string value, Type type)
            {
                if (QueryResourceToTokenMap.TryGetValue(value, out var token) && token == QueryFilterToken.CurrentDate)
                {
                    return "CAST(GETDATE() AS date)";
                }

                if (token == QueryFilterToken.CurrentUser && _userId.HasValue)
                {
                    return Parameter(DbType.Guid, _userId.Value);
                }

                if (token == QueryFilterToken.HomeFacility && _facilityId.HasValue)
                {
                    return Parameter(DbType.Guid, _facilityId.Value);
                }

                type = Nullable.GetUnderlyingType(type ?? typeof(string)) ?? type ?? typeof(string);
                if (type == typeof(bool))
                {
                    return bool.TryParse(value, out bool b) ? Parameter(DbType.Boolean, b) : throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveCompareValueInWhere);
                }

                if (type.IsEnum)
                {
                    return Parameter(DbType.Int64, Convert.ToInt64(Enum.Parse(type, value), CultureInfo.InvariantCulture));
                }

                if (type == typeof(DateTime))
                {
                    return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date)
                        ? Parameter(DbType.DateTime, date)
                        : throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveCompareValueInWhere);
                }

                if (type.IsPrimitive || type == typeof(decimal))
                {
                    return decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal number)
                        ? Parameter(DbType.Decimal, number)
                        : throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveCompareValueInWhere);
                }

                return Text(value);
            }

            private string Text(string value)
            {
                return Parameter(DbType.String, value);
            }

            /// <summary>
            /// Adds the next parameter (@p0, @p1, …) of the statement and gives its name.
            /// </summary>
            private string Parameter(DbType type, object value)
            {
                string name = "@p" + _parameters.Count.ToString(CultureInfo.InvariantCulture);
                _parameters.Add(new SqlParameter { ParameterName = name, DbType = type, Value = value });
                return name;
            }

            private static string Table(BusinessObjectMetadata businessObject)
            {
                return string.Join(".", businessObject.TableName.Split('.').Select(part => "[" + part.Trim('[', ']') + "]"));
            }

            private static string Key(Guid businessObjectId, string dynamicId)
            {
                return businessObjectId + "|" + dynamicId;
            }

            private string Alias(BusinessPropertyMetadata property)
            {
                var target = BusinessEntities.Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId)
                    ?? throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveBOInWhere);
                string dynamicId = string.IsNullOrEmpty(target.DynamicFieldName) ? null : property.DynamicId;
                string key = Key(target.Id, dynamicId);
                if (_aliases.TryGetValue(key, out string alias))
                {
                    return alias;
                }

                string parentAlias = "T0";
                foreach (var relation in Path(target))
                {
                    var parent = BusinessEntities.Metadata.GetBusinessObjectMetadata(relation.ParentBusinessObjectId);
                    var child = relation.BusinessObject;
                    string childKey = Key(child.Id, child == target ? dynamicId : null);
                    if (!_aliases.TryGetValue(childKey, out string childAlias))
                    {
                        childAlias = "T" + _aliases.Count.ToString(CultureInfo.InvariantCulture);
                        _aliases[childKey] = childAlias;
                        _joined.Add(child);
                        var foreign = relation.ForeignProperty;
                        string on = foreign.BusinessObjectMetadataId == child.Id
                            ? "[" + childAlias + "].[" + foreign.FieldName + "] = [" + parentAlias + "].[" + parent.PrimaryKeyProperty.FieldName + "]"
                            : "[" + parentAlias + "].[" + foreign.FieldName + "] = [" + childAlias + "].[" + child.PrimaryKeyProperty.FieldName + "]";
                        if (child == target && dynamicId != null)
                        {
                            on += " AND [" + childAlias + "].[" + child.DynamicFieldName + "] = " + Text(dynamicId);
                        }

                        _joins.Add((relation.UseInnerJoin || child.OverrideUseInnerJoin ? "INNER JOIN " : "LEFT JOIN ") + Table(child) + " AS [" + childAlias + "] ON " + on);
                    }

                    parentAlias = childAlias;
                }

                return _aliases[key];
            }

            /// <summary>
            /// The relations from the root object to the target, shortest first found.
            /// </summary>
            private List<BusinessRelationMetadata> Path(BusinessObjectMetadata target)
            {
                var path = new List<BusinessRelationMetadata>();
                if (target == _root)
                {
                    return path;
                }

                var previous = new Dictionary<BusinessObjectMetadata, BusinessRelationMetadata>();
                var queue = new Queue<BusinessObjectMetadata>(new[] { _root });
                var seen = new HashSet<BusinessObjectMetadata> { _root };
                while (queue.Count > 0 && !seen.Contains(target))
                {
                    var current = queue.Dequeue();
                    foreach (var relation in current.Relations.Where(r => r.BusinessObject != null && seen.Add(r.BusinessObject)))
                    {
                        previous[relation.BusinessObject] = relation;
                        queue.Enqueue(relation.BusinessObject);
                    }
                }

                for (var node = target; node != _root; node = BusinessEntities.Metadata.GetBusinessObjectMetadata(previous[node].ParentBusinessObjectId))
                {
                    if (!previous.ContainsKey(node))
                    {
                        throw new InvalidSyntaxException(Resource.InvalidSyntax_CannotResolveJoinPhrase);
                    }

                    path.Insert(0, previous[node]);
                }

                return path;
            }
        }

        /// <summary>
        /// The metadata of a business object's property, by the object's id and the property's id
        /// (the ids <see cref="BusinessEntities.Metadata"/> names); null where the object has no such
        /// property.
        /// </summary>
        public static BusinessPropertyMetadata GetProperty(Guid businessObjectId, Guid businessPropertyId)
        {
            return BusinessEntities.Metadata.GetBusinessObjectMetadata(businessObjectId)?.Properties.FirstOrDefault(p => p.Id == businessPropertyId);
        }

        /// <summary>
        /// The form the archive and purge jobs screen calls: the statement of the query with the
        /// key columns of its rows. With processFilterProperties the query's filters (and the
        /// secondary filter, query XML of filters like filterContent above) narrow the rows;
        /// without, every row of the business object is read. With strictFilterCheck the query's
        /// XML is checked before it is parsed (a broken filter throws). This parser keeps neither
        /// business units nor favourites, so includeBusinessUnit and userFavorites narrow nothing.
        /// </summary>
        public static string ParseXML(string xmlString, BusinessObjectMetadata rootBusinessObject, out ParseXmlOutParameters parseXmlOutParameters,
            bool processFilterProperties, bool includeBusinessUnit, string secondaryFilterClause, bool userFavorites, bool strictFilterCheck)
        {
            if (strictFilterCheck)
            {
                GetPacketFromXML(xmlString, true);
            }

            string queryXml = xmlString;
            if (!processFilterProperties)
            {
                var document = new XmlDocument();
                document.LoadXml(xmlString);
                foreach (XmlNode filters in document.DocumentElement.SelectNodes("Filters").Cast<XmlNode>().ToList())
                {
                    filters.ParentNode.RemoveChild(filters);
                }

                queryXml = document.OuterXml;
            }

            return ParseXML(queryXml, rootBusinessObject, true, out parseXmlOutParameters,
                filterContent: processFilterProperties ? secondaryFilterClause : null);
        }
    }
}
