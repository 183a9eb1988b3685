using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The names an expression can refer to where it stands: fields of its data set and of the
    /// data set around that, parameters, report items, globals, user values, scopes, settings
    /// and code.
    /// </summary>
    internal class NameLookup
    {
        private static readonly object _nothingScope = new object();

        private readonly Expression _expression;
        private readonly ReportDefn _definition;
        private readonly Fields _fields;
        private readonly Fields _parentFields;
        private readonly object _defaultScope;
        private readonly DataRegion _dataRegion;
        private readonly IDictionary _parameters;
        private readonly IDictionary _reportItems;
        private readonly IDictionary _globals;
        private readonly IDictionary _user;
        private readonly IDictionary _reportSettings;
        private readonly IDictionary _sharedSettings;

        private NameLookup(Expression expression)
        {
            _expression = expression;
            _definition = expression == null ? null : expression.OwnerReport;

            DataRegion inner = null;
            DataRegion outer = null;
            object defaultScope = null;
            for (ReportLink link = expression == null ? null : expression.Parent; link != null; link = link.Parent)
            {
                if (defaultScope == null)
                {
                    if (link is TableGroup tableGroup)
                        defaultScope = tableGroup.Grouping;
                    else if (link is Details details && details.Grouping != null)
                        defaultScope = details.Grouping;
                    else if (link is DataRegion region)
                        defaultScope = region;
                }
                if (link is DataRegion dataRegion)
                {
                    if (inner == null)
                        inner = dataRegion;
                    else if (outer == null)
                        outer = dataRegion;
                }
            }
            _dataRegion = inner;
            _defaultScope = defaultScope;

            DataSetDefn dataSet = inner == null ? ScopeDataSet(null) : ScopeDataSet(inner.DataSetName);
            _fields = dataSet == null ? null : dataSet.Fields;
            DataSetDefn parentDataSet = outer == null ? null : ScopeDataSet(outer.DataSetName);
            _parentFields = parentDataSet == null ? null : parentDataSet.Fields;

            _parameters = new ListDictionary();
            if (_definition != null && _definition.ReportParameters != null)
            {
                foreach (DictionaryEntry entry in _definition.ReportParameters.Items)
                    _parameters[entry.Key] = entry.Value;
            }

            _reportItems = new ListDictionary();
            if (_definition != null)
            {
                foreach (KeyValuePair<string, ReportItem> item in _definition.LUReportItems)
                {
                    if (item.Value is Textbox)
                        _reportItems[item.Key] = item.Value;
                }
            }

            _globals = new ListDictionary
            {
                { "PageNumber", new FunctionPageNumber() },
                { "TotalPages", new FunctionTotalPages() }
            };
            _user = new ListDictionary
            {
                { "UserAlias", new FunctionUserAlias() }
            };

            _reportSettings = new ListDictionary();
            _sharedSettings = new ListDictionary();
            if (_definition != null && _definition.ReportSettingDefinitions != null)
            {
                foreach (ReportSettingDefinition setting in _definition.ReportSettingDefinitions)
                {
                    IDictionary target = setting.IsShared ? _sharedSettings : _reportSettings;
                    if (!target.Contains(setting.Name))
                        target.Add(setting.Name, setting);
                }
            }
        }

        internal static NameLookup Create(Expression expression)
        {
            return new NameLookup(expression);
        }

        internal Fields Fields { get { return _fields; } }

        internal Fields ParentFields { get { return _parentFields; } }

        internal IDictionary Parameters { get { return _parameters; } }

        internal IDictionary ReportItems { get { return _reportItems; } }

        internal IDictionary Globals { get { return _globals; } }

        internal IDictionary User { get { return _user; } }

        internal IDictionary ReportSettings { get { return _reportSettings; } }

        internal IDictionary SharedSettings { get { return _sharedSettings; } }

        /// <summary>
        /// The scope an aggregate without a scope argument works over: the innermost group or
        /// data region around the expression, or null outside them.
        /// </summary>
        internal object DefaultAggregateScope { get { return _defaultScope; } }

        /// <summary>
        /// The scope named Nothing: every row of the outermost data region, or of the data set.
        /// </summary>
        internal object NothingAggregateScope { get { return _nothingScope; } }

        internal static bool IsNothingScope(object scope)
        {
            return ReferenceEquals(scope, _nothingScope);
        }

        /// <summary>
        /// A unique name of the expression, which report item references are recorded under.
        /// </summary>
        internal string ExpressionName
        {
            get
            {
                ReportItem item = _expression == null ? null : _expression.ReportItem;
                if (item == null)
                    return null;
                return item.SourcePath() + "#" + _expression.ObjectNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        internal Type CodeClassType
        {
            get { return _definition == null || _definition.Code == null ? null : _definition.Code.CodeType; }
        }

        internal CodeModules CodeModules { get { return _definition == null ? null : _definition.CodeModules; } }

        internal Field LookupField(string name)
        {
            return _fields == null ? null : _fields[name];
        }

        internal Field LookupParentField(string name)
        {
            return _parentFields == null ? null : _parentFields[name];
        }

        internal ReportParameter LookupParameter(string name)
        {
            return name == null ? null : _parameters[name] as ReportParameter;
        }

        internal Textbox LookupReportItem(string name)
        {
            return name == null ? null : _reportItems[name] as Textbox;
        }

        internal IExpr LookupGlobal(string name)
        {
            return name == null ? null : _globals[name] as IExpr;
        }

        internal IExpr LookupUser(string name)
        {
            return name == null ? null : _user[name] as IExpr;
        }

        internal ReportSettingDefinition LookupReportSetting(string name)
        {
            return name == null ? null : _reportSettings[name] as ReportSettingDefinition;
        }

        internal ReportSettingDefinition LookupSharedSetting(string name)
        {
            return name == null ? null : _sharedSettings[name] as ReportSettingDefinition;
        }

        /// <summary>
        /// A data set, data region or grouping by name.
        /// </summary>
        internal object LookupScope(string name)
        {
            if (string.IsNullOrEmpty(name) || _definition == null)
                return null;
            if (_definition.LUAggrScope.TryGetValue(name, out ReportLink scope))
                return scope;
            return _definition.DataSetsDefn == null ? null : _definition.DataSetsDefn[name];
        }

        /// <summary>
        /// The data set of that name; with no name, the data set of the data region around the
        /// expression, or the only data set of the report.
        /// </summary>
        internal DataSetDefn ScopeDataSet(string name)
        {
            if (_definition == null || _definition.DataSetsDefn == null)
                return null;
            if (string.IsNullOrEmpty(name))
            {
                if (_dataRegion != null && !string.IsNullOrEmpty(_dataRegion.DataSetName))
                    return _definition.DataSetsDefn[_dataRegion.DataSetName];
                return _definition.DataSetsDefn.ReportDataSetCount <= 1 ? _definition.DataSetsDefn.First : null;
            }
            return _definition.DataSetsDefn[name];
        }

        internal ReportClass LookupInstance(string name)
        {
            return _definition == null || _definition.Classes == null ? null : _definition.Classes[name];
        }

        /// <summary>
        /// A class of the report's code modules, by name.
        /// </summary>
        internal Type LookupType(string className)
        {
            if (_definition == null || _definition.CodeModules == null || string.IsNullOrEmpty(className))
                return null;
            return _definition.CodeModules[className];
        }
    }
}
