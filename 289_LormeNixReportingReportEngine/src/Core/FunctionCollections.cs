using System;
using System.Collections;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the collections an expression indexes by a name it works out: Fields("Name"),
    /// Parameters("Name") and the like. A constant name is resolved once, to the item's own
    /// function; another name at each evaluation, giving null when nothing has that name.
    /// </summary>
    [Serializable]
    internal abstract class FunctionCollection : IExpr
    {
        private IExpr _argument;
        private readonly string _nullArgumentKey;
        private readonly string _invalidArgumentKey;

        protected FunctionCollection(IExpr argument, string nullArgumentKey, string invalidArgumentKey)
        {
            _argument = argument;
            _nullArgumentKey = nullArgumentKey;
            _invalidArgumentKey = invalidArgumentKey;
        }

        /// <summary>
        /// The function of the named item, or null when the collection has none of that name.
        /// </summary>
        protected abstract IExpr Resolve(string name);

        public virtual TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public bool IsConstant()
        {
            return false;
        }

        public IExpr ConstantOptimization()
        {
            _argument = _argument.ConstantOptimization();
            if (!_argument.IsConstant())
                return this;
            string name = _argument.EvaluateString(null, null);
            if (name == null)
                throw new ParserException(EngineResourceHelper.GetResourceString(_nullArgumentKey));
            IExpr resolved = Resolve(name);
            if (resolved == null)
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(_invalidArgumentKey), name));
            return resolved;
        }

        private IExpr Item(Report report, Row row)
        {
            string name = _argument.EvaluateString(report, row);
            return name == null ? null : Resolve(name);
        }

        public object Evaluate(Report report, Row row)
        {
            return Item(report, row)?.Evaluate(report, row);
        }

        public string EvaluateString(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item == null ? null : item.EvaluateString(report, row);
        }

        public double EvaluateDouble(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item == null ? double.NaN : item.EvaluateDouble(report, row);
        }

        public decimal EvaluateDecimal(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item == null ? decimal.MinValue : item.EvaluateDecimal(report, row);
        }

        public int EvaluateInt32(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item == null ? int.MinValue : item.EvaluateInt32(report, row);
        }

        public DateTime EvaluateDateTime(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item == null ? DateTime.MinValue : item.EvaluateDateTime(report, row);
        }

        public bool EvaluateBoolean(Report report, Row row)
        {
            IExpr item = Item(report, row);
            return item != null && item.EvaluateBoolean(report, row);
        }
    }

    /// <summary>
    /// Fields("Name"), or ScopedFields(scope, "Name") for the fields of a given scope.
    /// </summary>
    [Serializable]
    internal class FunctionFieldCollection : FunctionCollection
    {
        private readonly Fields _fields;
        private readonly object _scope;

        public FunctionFieldCollection(Fields fields, IExpr argument)
            : base(argument, "RDLEngine_FunctionFieldCollection_NullArgument", "RDLEngine_FunctionFieldCollection_InvalidArgument")
        {
            _fields = fields;
        }

        public FunctionFieldCollection(IExpr argument, object scope, DataSetDefn dataSet)
            : this(dataSet == null ? null : dataSet.Fields, argument)
        {
            _scope = scope;
        }

        protected override IExpr Resolve(string name)
        {
            Field field = _fields == null ? null : _fields[name];
            if (field == null)
                return null;
            FunctionField function = new FunctionField(field);
            if (_scope != null)
                function.SetOverrideScope(_scope);
            return function;
        }
    }

    /// <summary>
    /// ParentFields("Name").
    /// </summary>
    [Serializable]
    internal class FunctionParentFieldCollection : FunctionCollection
    {
        private readonly Fields _fields;

        public FunctionParentFieldCollection(Fields fields, IExpr argument)
            : base(argument, "RDLEngine_FunctionFieldCollection_NullArgument", "RDLEngine_FunctionFieldCollection_InvalidArgument")
        {
            _fields = fields;
        }

        protected override IExpr Resolve(string name)
        {
            Field field = _fields == null ? null : _fields[name];
            return field == null ? null : new FunctionParentField(field);
        }
    }

    /// <summary>
    /// Parameters("Name").
    /// </summary>
    [Serializable]
    internal class FunctionParameterCollection : FunctionCollection
    {
        private readonly IDictionary _parameters;

        public FunctionParameterCollection(IDictionary parameters, IExpr argument)
            : base(argument, "RDLEngine_FunctionParameterCollection_NullArgument", "RDLEngine_FunctionParameterCollection_InvalidArgument")
        {
            _parameters = parameters;
        }

        protected override IExpr Resolve(string name)
        {
            return _parameters[name] is ReportParameter parameter ? new FunctionReportParameter(parameter) : null;
        }
    }

    /// <summary>
    /// ReportItems("Name"): the value of a text box.
    /// </summary>
    [Serializable]
    internal class FunctionReportItemCollection : FunctionCollection
    {
        private readonly IDictionary _reportItems;

        public FunctionReportItemCollection(IDictionary reportItems, IExpr argument)
            : base(argument, "RDLEngine_FunctionReportItemCollection_NullArgument", "RDLEngine_FunctionReportItemCollection_InvalidArgument")
        {
            _reportItems = reportItems;
        }

        protected override IExpr Resolve(string name)
        {
            return _reportItems[name] is Textbox textbox ? new FunctionTextbox(textbox, null) : null;
        }
    }

    /// <summary>
    /// Globals("Name"), such as PageNumber and TotalPages.
    /// </summary>
    [Serializable]
    internal class FunctionGlobalCollection : FunctionCollection
    {
        private readonly IDictionary _globals;

        public FunctionGlobalCollection(IDictionary globals, IExpr argument)
            : base(argument, "RDLEngine_FunctionGlobalCollection_NullArgument", "RDLEngine_FunctionGlobalCollection_InvalidArgument")
        {
            _globals = globals;
        }

        protected override IExpr Resolve(string name)
        {
            return _globals[name] as IExpr;
        }
    }

    /// <summary>
    /// User("Name"), such as UserAlias.
    /// </summary>
    [Serializable]
    internal class FunctionUserCollection : FunctionCollection
    {
        private readonly IDictionary _user;

        public FunctionUserCollection(IDictionary user, IExpr argument)
            : base(argument, "RDLEngine_FunctionUserCollection_NullArgument", "RDLEngine_FunctionUserCollection_InvalidArgument")
        {
            _user = user;
        }

        protected override IExpr Resolve(string name)
        {
            return _user[name] as IExpr;
        }
    }

    /// <summary>
    /// Globals!PageNumber: the number of the page being laid out or rendered.
    /// </summary>
    [Serializable]
    internal class FunctionPageNumber : FunctionBase
    {
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }

        public override object Evaluate(Report report, Row row)
        {
            return report == null ? 1 : report.PageNumber;
        }
    }

    /// <summary>
    /// Globals!TotalPages: the number of pages of the report.
    /// </summary>
    [Serializable]
    internal class FunctionTotalPages : FunctionBase
    {
        public override TypeCode GetTypeCode() { return TypeCode.Int32; }

        public override object Evaluate(Report report, Row row)
        {
            return report == null ? 1 : report.TotalPages;
        }
    }
}
