/*
 * Wraps an engine DynamicSeries item, made of a grouping, a sort list and label and colour
 * expressions, for editing in the designer. The constructor creates any part the engine object
 * lacks, so all four wrappers always exist. CreateInstance builds a new series with a uniquely
 * named, empty grouping and an empty label, and UpdateSorts swaps in a rebuilt sort list and
 * announces the change.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    ///
    /// The DesignDynamicSeries is a wrapper around the DynamicSeries class in the ReportEngine.
    /// It is a DynamicItem which is linked to 
    ///     DataSetDefn/DynamicSeries
    ///
    ///          <DynamicSeries>
    ///            <Grouping Name=?>?</Grouping>
    ///            <Sorting>?</Sorting>
    ///            <Label>?</Label> 
    ///            <Colour>?</Colour>
    ///          </DynamicSeries>
    ///
    /// </summary>
    public class DesignDynamicSeries : BaseDesignItem
    {
        #region Instance data

        /// <summary>
        /// Engine object whose Grouping, Sorting, Label and Colour are filled in when missing;
        /// UpdateSorts replaces its Sorting.
        /// </summary>
        DynamicSeries _rdlDynamicSeries;
        DesignGrouping _grouping;
        DesignSorting _sorting;
        DesignExpression _label;
        DesignExpression _colour;
        #endregion

        #region Constructor

        internal DesignDynamicSeries(BaseDesignItem parent, DynamicSeries rdlDynamicSeries)
            : base(parent, rdlDynamicSeries)
        {
            this._rdlDynamicSeries = rdlDynamicSeries;

            // The parameter and the field refer to the same object here, so the grouping created
            // through the parameter is the one the field's wrapper uses.
            if (rdlDynamicSeries.Grouping == null)
            {
                rdlDynamicSeries.Grouping = CreateRDLGrouping();
            }
            _grouping = new DesignGrouping(this, _rdlDynamicSeries.Grouping);

            if (_rdlDynamicSeries.Sorting == null)
            {
                _rdlDynamicSeries.Sorting = CreateRDLSorting();
            }
            _sorting = new DesignSorting(this, _rdlDynamicSeries.Sorting);

            if (_rdlDynamicSeries.Label == null)
            {
                _rdlDynamicSeries.Label = CreateRDLExpression(ExpressionType.Variant);
            }
            _label = new DesignExpression(this, _rdlDynamicSeries.Label);

            // Colour, like Label, starts as an empty Variant expression when the engine object has
            // none.
            if (_rdlDynamicSeries.Colour == null)
            {
                _rdlDynamicSeries.Colour = CreateRDLExpression(ExpressionType.Variant);
            }
            _colour = new DesignExpression(this, _rdlDynamicSeries.Colour);
        }
        
        #endregion

        #region Public properties

        [Comparable(ExpansionMode.ExpandedOnly)]
        public DesignGrouping Grouping
        {
            get { return _grouping; }
        }

        [Comparable(ExpansionMode.NotVisible)]
        public System.Collections.ObjectModel.ObservableCollection<DesignSortBy> Sorting
        {
            get { return _sorting; }
        }

        public DesignExpression Label
        {
            get { return _label; }
        }

        public DesignExpression Colour
        {
            get { return _colour; }
        }
        #endregion

        #region Internal methods for Document Map support

        /// <summary>
        /// True when any of the four parts is populated.
        /// </summary>
        internal override bool IsPopulated
        {
            get
            {
                return _grouping.IsPopulated ||
                       _sorting.IsPopulated ||
                       _label.IsPopulated ||
                       _colour.IsPopulated;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Parts are written in the order Grouping, Sorting, Label, Colour; the two expressions go
        /// through RdlPersistenceHelper under those element names.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DynamicSeries");

            _grouping.ToXml(writer);
            _sorting.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, "Label", _label);
            RdlPersistenceHelper.Serialize(writer, "Colour", _colour);

            writer.WriteEndElement();
        }

        /// <summary>
        /// The default grouping name comes from a resource string, is made unique by the report's
        /// DesignGroupingNames, and is put into the template's Name attribute.
        /// </summary>
        internal static DesignDynamicSeries CreateInstance(BaseDesignItem parent)
        {
            const string xmlBase = "<DynamicSeries>\r\n            " +
                                   "<Grouping Name=\"{0}\">\r\n               " +
                                   "<GroupExpressions>\r\n                  " +
                                   "<GroupExpression/>\r\n               " +
                                   "</GroupExpressions>\r\n            " +
                                   "</Grouping>\r\n            " +
                                   "<Label/>\r\n         " +
                                   "</DynamicSeries>";

            DesignReport report = parent.GetDesignReport();

            string name = ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName");
            name = report.DesignGroupingNames.GenerateName(name);
            XmlNode rdlNode = CreateRDLFragment(String.Format(xmlBase, name));

            DynamicSeries rdlObj = new DynamicSeries(parent.GetOwnerReport(), parent.Link, rdlNode);
            // The template's placeholder group expression is cleared after parsing, so the new
            // grouping starts with no group expressions; the empty Label element from the template
            // stays.
            rdlObj.Grouping.GroupExpressions.Items.Clear();

            return new DesignDynamicSeries(parent, rdlObj);
        }

        /// <summary>
        /// Builds a new Sorting node from sortCriteria, sets it on the engine object and replaces
        /// the DesignSorting wrapper. Code still holding the previous Sorting collection keeps the
        /// old instance, so PropertyChanged is raised for Sorting to prompt a re-read.
        /// </summary>
        internal void UpdateSorts(ICollection<DesignSortBy> sortCriteria)
        {
            XmlNode rdlNode = CreateRDLCollection("Sorting", sortCriteria);
            Sorting rdlSorting = new Sorting(this.GetOwnerReport(), this.Link, rdlNode);
            _rdlDynamicSeries.Sorting = rdlSorting;
            _sorting = new DesignSorting(this, rdlSorting);
            OnPropertyChanged("Sorting");
        }

        #endregion
    }
}
