/*
 * Presents one RDL SortBy as a design item with a sort expression and a direction. The constructor
 * makes sure the RDL object has a sort expression, creating an empty string expression if needed,
 * and wraps it in a DesignExpression. Direction reads and writes straight through to the RDL
 * object. CreateInstance builds a new SortBy from an empty fragment under a parent, and ToXml
 * writes a SortBy element with both children.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignSortBy : BaseDesignItem
    {
        #region Member variables
        private SortBy _rdlSortBy;
        private DesignExpression _SortExpression;
        #endregion

        #region Constructors
        internal DesignSortBy(BaseDesignItem parent, SortBy rdlSortBy) : base(parent, rdlSortBy)
        {
            _rdlSortBy = rdlSortBy;
            // Creating the expression up front means the DesignExpression is never built over
            // null.
            if (_rdlSortBy.SortExpression == null)
            {
                _rdlSortBy.SortExpression = CreateRDLExpression(ExpressionType.String);
            }
            _SortExpression = new DesignExpression(this, _rdlSortBy.SortExpression);
        }
        #endregion

        #region Properties
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public DesignExpression SortExpression
        {
            get { return _SortExpression; }
            set
            {
                // A new value is stored and announced only when the reference differs.
                if (_SortExpression != value)
                {
                    _SortExpression = value;
                    this.OnPropertyChanged(nameof(SortExpression));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public SortDirectionEnum Direction
        {
            get { return _rdlSortBy.Direction; }
            set
            {
                // Writes straight to the RDL object and notifies only when the value changes.
                if (_rdlSortBy.Direction != value)
                {
                    _rdlSortBy.Direction = value;
                    this.OnPropertyChanged(nameof(Direction));
                }
            }
        }
        #endregion
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // A sort whose expression is unpopulated counts as empty, whatever its direction.
                return _SortExpression.IsPopulated;
            }
  
        }

        #region Methods

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("SortBy");
            DesignerModel.Helpers.RdlPersistenceHelper.Serialize(writer, "SortExpression", _SortExpression);
            // The direction is written as its enum name.
            writer.WriteElementString("Direction", _rdlSortBy.Direction.ToString());
            writer.WriteEndElement();
        }
       

        #endregion
        public static DesignSortBy CreateInstance(BaseDesignItem parent)
        {
            // Starts from an empty SortBy fragment tied to the parent's owner report and link. The
            // constructor then fills in the expression.
            var newSortByItemNode = CreateRDLFragment("<SortBy/>");
            var rdlSortBy = new SortBy(parent.GetOwnerReport(), parent.Link, newSortByItemNode);
            return new DesignSortBy(parent, rdlSortBy);
        }
    }
}
