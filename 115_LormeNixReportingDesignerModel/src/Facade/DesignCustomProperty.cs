/*
 * Wraps one engine CustomProperty as a pair of designer expressions, one for its name and one for
 * its value. The constructor fills in a missing name or value in the engine object before wrapping
 * it. A CRI flag supplied by the owner marks the property as always populated, which decides
 * whether ToXml writes it at all.
 */
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using MC = LormeNix.Reporting.ReportEngine.Core;
using DC = LormeNix.Reporting.DesignerModel;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignCustomProperty : ObservableItem
    {
        #region Member Variables

        MC.CustomProperty _rdlCustomProperty;
        DesignExpression _name;
        DesignExpression _value;
        bool _isCriProperty;

        #endregion // Member Variables

        internal DesignCustomProperty(BaseDesignItem parent, MC.CustomProperty rdlCustomProperty, bool isCriProperty)
            : base(parent)
        {
            _rdlCustomProperty = rdlCustomProperty;

            _isCriProperty = isCriProperty;

            // Missing parts are created on the engine object itself: a String expression for the
            // name and a Variant expression for the value.
            if (_rdlCustomProperty.Name == null)
                _rdlCustomProperty.Name = CreateRDLExpression(MC.ExpressionType.String);
            // Both expressions are parented to the owner's DesignParent rather than to this
            // property.
            _name = new DesignExpression(this.DesignParent, _rdlCustomProperty.Name);

            if (_rdlCustomProperty.Value == null)
                _rdlCustomProperty.Value = CreateRDLExpression(MC.ExpressionType.Variant);
            _value = new DesignExpression(this.DesignParent, _rdlCustomProperty.Value);
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignExpression Name
        {
            get { return _name; }
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignExpression Value
        {
            get { return _value; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal MC.CustomProperty RdlCustomProperty
        {
            get { return _rdlCustomProperty; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // A CRI property is always populated; any other property needs both a populated
                // name and a populated value.
                return _isCriProperty || (_name.IsPopulated && _value.IsPopulated);
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsCriProperty
        {
            get { return _isCriProperty; }
        }

        /// <summary>
        /// Serializes the custom property to xml
        /// </summary>
        /// <param name="writer"> Reference to the lowest element that contains our values. </param>
        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            // An unpopulated property writes nothing, so an ordinary property with an empty value
            // is left out of the XML.
            if (IsPopulated)
            {
                writer.WriteStartElement("CustomProperty");
                writer.WriteElementString("Name", _name.Expression);
                writer.WriteElementString("Value", _value.Expression);
                writer.WriteEndElement();
            }
        }

        #region IDocumentPathNode Members

        public override string DocumentNodeName
        {
            get
            {
                // The node name is the raw name expression text, the same text the owning
                // collection uses to find, remove and insert properties by name.
                return _name.Expression;
            }
        }

        #endregion
    }
}
