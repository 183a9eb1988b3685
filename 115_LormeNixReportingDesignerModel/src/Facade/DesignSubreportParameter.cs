using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System;
using System.Xml;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Provides design-time access to a (subreport) SubreportParameter element.  This element has a name and
    /// a value - where the name 'matches' the name of an INPUT-style report parameter, and the supplied value
    /// will be the value provided to the sub report when the report is invoked.  Typcially this will be a
    /// constant expression or will reference a (value-based) report parameter within the main report.
    /// </summary>
    public class DesignSubreportParameter : BaseDesignItem
    {
        private SubreportParameter _rdlParameter;
        private DesignExpression _value;


        /// <summary>
        /// Initialisation constructor for this facade class
        /// </summary>
        /// <param name="parent">The parent observable item to this instance</param>
        /// <param name="rdlParameter">The wrapped RD.NET type this instance will contain</param>
        internal DesignSubreportParameter(BaseDesignItem parent, SubreportParameter rdlParameter)
            : base(parent, rdlParameter)
        {
            _rdlParameter = rdlParameter;
            // A missing value is created as a string expression in the definition, so Value is
            // never null.
            if (_rdlParameter.Value == null)
            {
                _rdlParameter.Value = CreateRDLExpression(ExpressionType.String);
            }
            _value = new DesignExpression(this, _rdlParameter.Value);
        }


        /// <summary>
        /// Gets or sets the name of the internal (input-style) parameter within the sub report to which the
        /// allocated value will be applied.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string Name
        {
            // This assumes Name is non-null on the wrapped parameter. The getter reads Nm without
            // checking.
            get { return _rdlParameter.Name.Nm; }
            set { if (_rdlParameter.Name.Nm != value) { _rdlParameter.Name.Nm = value; OnPropertyChanged("Name"); } }
        }


        /// <summary>
        /// The value to be assigned to the internal (input-style) report parameter on invocation of the associated
        /// sub report.  Can be any valid RDL Expression, which will be inter-objected in the context of the main report
        /// (as the main report will have resolved the expression prior to invocation of the sub report).
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public DesignExpression Value
        {
            get { return _value; }
        }


        /// <inheritdoc />
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Both a name and a value are required, because a value without a target parameter
            // name cannot be applied.
            get { return _value.IsPopulated && !string.IsNullOrEmpty(Name); }
        }


        /// <inheritdoc />
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Parameter");
            writer.WriteAttributeString("Name", Name);
            RdlPersistenceHelper.Serialize(writer, "Value", _value);
            writer.WriteEndElement();
        }


        /// <inheritdoc />
        public override Object Clone()
        {
            DesignSubreportParameter designSubreportParameter = base.Clone() as DesignSubreportParameter;
            // After the base clone, the copy's expression type is set again from the original's
            // expected type so the clone keeps the same typing.
            designSubreportParameter.Value.UpdateExpressionType(Value.ExpectedType);
            return designSubreportParameter;
        }
    }
}
