/*
 * Wraps RDL custom colour entries for the designer and groups them in an observable collection.
 * Each DesignCustomColour makes sure its RDL entry has a Color-type expression, wraps it, and
 * listens to that wrapper so that editing the expression text raises change notices for both
 * ColourExpression and DesignTimeColor. DesignTimeColor resolves the expression through
 * Style.GetDesignTimeColourValue, or returns Transparent when no expression is set.
 * DesignCustomColours wraps each RDL entry through CreateItem and renders itself as a
 * comma-separated list of the colour expressions.
 */
using System;
using system = System;
using System.Text;
using rde=LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.DesignerModel.Facade;
using rtc=LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using DesignCustomColours = LormeNix.Reporting.DesignerModel.Facade.DesignCustomColours;
using BaseDesignItem = LormeNix.Reporting.DesignerModel.BaseDesignItem;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Wrapper class for the RDL CustomColour Class
    /// </summary>
    [Serializable]
    public class DesignCustomColour : BaseDesignItem
    {
        /// <summary>
        /// The RDL entry being wrapped; the ColourExpression setter keeps its ColourExpression
        /// pointing at the current wrapper's link.
        /// </summary>
        private rde.Core.CustomColour _rdlCustomColour;
        /// <summary>
        /// The wrapper this colour is subscribed to; the subscription moves with it whenever it is
        /// replaced.
        /// </summary>
        private DesignExpression _colourExpression;

        internal DesignCustomColour(BaseDesignItem parent, rde.Core.CustomColour rdlCustomColour)
            : base(parent, rdlCustomColour)
        {
            this._rdlCustomColour = rdlCustomColour;

            if (this._rdlCustomColour.ColourExpression == null)
            {
                this._rdlCustomColour.ColourExpression = CreateRDLExpression(rde.Core.ExpressionType.Color);
            }

            this._colourExpression = new DesignExpression(this, this._rdlCustomColour.ColourExpression);

            // Subscribing lets edits made inside the expression surface as changes of this colour
            // item.
            this._colourExpression.PropertyChanged += this.ColourExpressionPropertyChanged;
        }

        /// <summary>
        /// Colour expression
        /// </summary>
        [Attributes.Expandable((Attributes.ExpansionMode.NotVisible))]
        [Attributes.Comparable(Attributes.ExpansionMode.VisibleOnly)]
        public DesignExpression ColourExpression
        {
            get
            {
                return this._colourExpression;
            }

            set
            {
                // Only a different instance raises a change notice; the RDL expression object is
                // swapped along with it, so DesignTimeColor reads the new expression.
                if (this._colourExpression != value)
                {
                    // Unhooking the old wrapper first stops a replaced expression from still
                    // raising notices on this colour.
                    if (this._colourExpression != null)
                    {
                        this._colourExpression.PropertyChanged -= this.ColourExpressionPropertyChanged;
                    }

                    this._colourExpression = value;
                    // The link is cast with as, so a link that is not an rtc.Expression leaves the
                    // RDL entry with a null expression.
                    this._rdlCustomColour.ColourExpression = value == null ? null : value.Link as rtc.Expression;

                    if (this._colourExpression != null)
                    {
                        this._colourExpression.PropertyChanged += this.ColourExpressionPropertyChanged;
                    }

                    this.OnPropertyChanged("ColourExpression");
                    this.OnPropertyChanged("DesignTimeColor");
                }
            }
        }

        /// <summary>
        /// Colour without expression
        /// </summary>
        [Attributes.Comparable(Attributes.ExpansionMode.NotVisible)]
        public system.Drawing.Color DesignTimeColor
        {
            get
            {
                // An unpopulated expression gives Transparent; otherwise the RDL expression is
                // resolved with Color.Empty passed as the fallback value.
                if (this._colourExpression.IsPopulated)
                {
                    return rde.Core.Style.GetDesignTimeColourValue(this._rdlCustomColour.ColourExpression, system.Drawing.Color.Empty);
                }
                else
                {
                    return system.Drawing.Color.Transparent;
                }
            }
        }

        [Attributes.Expandable(Attributes.ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A custom colour has no content of its own beyond its expression.
            get { return this._colourExpression.IsPopulated; }
        }

        /// <summary>
        /// Write RDL element
        /// </summary>
        /// <param name="writer"></param>
        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            // Produces a CustomColour element with the expression written under an Expression
            // child.
            writer.WriteStartElement("CustomColour");
            RdlPersistenceHelper.Serialize(writer, "Expression", this._colourExpression);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Convenience method for creating a DesignCustomColour
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DesignCustomColour CreateInstance(BaseDesignItem parent)
        {
            // Builds an empty CustomColour fragment, binds it to the parent's owner report and RDL
            // link, and wraps it; the constructor then adds the missing Color expression.
            system.Xml.XmlNode rdlNode = CreateRDLFragment("<CustomColour/>");
            rde.Core.CustomColour rdlItem = new rde.Core.CustomColour(parent.GetOwnerReport(), parent.Link, rdlNode);
            return new DesignCustomColour(parent, rdlItem);
        }

        private void ColourExpressionPropertyChanged(object sender, system.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the expression's Expression property are forwarded; any other notice
            // from the wrapper is ignored.
            if (e.PropertyName == "Expression")
            {
                this.OnPropertyChanged("ColourExpression");
                this.OnPropertyChanged("DesignTimeColor");
            }
        }
    }

    /// <summary>
    /// Represents a collection of <see cref="CustomColour"/> instances
    /// </summary>
    [Serializable]
    public class DesignCustomColours : ObservableFacadeCollection<DesignCustomColour, rtc.CustomColour>
    {
        private rtc.CustomColours _rdlCustomColours;

        /// <summary>
        /// The base collection is given the name "CustomColours" and the RDL item list, while the
        /// whole RDL collection is kept in the field.
        /// </summary>
        internal DesignCustomColours(BaseDesignItem parent, rde.Core.CustomColours rdlCustomColours)
            : base("CustomColours", parent, rdlCustomColours.Items)
        {
            this._rdlCustomColours = rdlCustomColours;
        }

        /// <summary>
        /// Create a wrapper around the equivalent RDL element
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="rdlItem"></param>
        /// <returns></returns>
        protected internal override DesignCustomColour CreateItem(BaseDesignItem parent, rtc.CustomColour rdlItem)
        {
            return new DesignCustomColour(parent, rdlItem);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An empty collection returns an empty string before any builder is created.
            if (this.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            foreach (DesignCustomColour sr in this.Items)
            {
                // The separator goes before every entry except the first; for example, expressions
                // Red and Blue give "Red, Blue".
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(sr.ColourExpression.Expression);
            }

            return sb.ToString();
        }
    }
}
