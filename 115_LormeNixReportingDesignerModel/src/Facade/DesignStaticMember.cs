using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using System.Xml;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design-time representation of a StaticMember element
    /// </summary>
    public class DesignStaticMember : BaseDesignItem
    {
        private StaticMember _rdlStaticMember;
        private DesignExpression _label;


        /// <summary>
        /// Wrapping constructor.
        /// </summary>
        /// <param name="rdlStaticMember">RD.NET <see cref="StaticMember"/> instance wrapped by the created model item.</param>
        /// <param name="parent">Parent <see cref="BaseDesignItem"/> for the item being created</param>
        internal DesignStaticMember(BaseDesignItem parent, StaticMember rdlStaticMember)
            : base(parent, rdlStaticMember)
        {
            _rdlStaticMember = rdlStaticMember;

            // A missing label is created as an empty string expression in the definition, so the
            // wrapper always has an expression to bind.
            if (_rdlStaticMember.Label == null)
            {
                _rdlStaticMember.Label = CreateRDLExpression(ExpressionType.String);
            }
            _label = new DesignExpression(this, _rdlStaticMember.Label);
        }


        /// <inheritdoc />
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A static member is populated only when its label expression is.
            get { return _label.IsPopulated; }
        }


        /// <inheritdoc />
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("StaticMember");
            RdlPersistenceHelper.Serialize(writer, "Label", _label);
            writer.WriteEndElement();
        }
    }
}
