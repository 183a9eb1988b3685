/*
 * Wraps an engine DynamicCategories item, made of a grouping, a sort list and a label expression,
 * for editing in the designer. The constructor creates any part the engine object lacks, so all
 * three wrappers always exist. CreateInstance builds a new item with a uniquely named, empty
 * grouping, and UpdateSorts swaps in a rebuilt sort list.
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
    /// The DesignDynamicCategories is a wrapper around the DynamicCategories class in the ReportEngine.
    /// It is a DynamicItem which is linked to 
    ///     DataSetDefn/DynamicCategories
    ///
    ///          <DynamicCategories>
    ///            <Grouping Name=?>?</Grouping>
    ///            <Sorting>?</Sorting>
    ///            <Label>?</Label>
    ///          </DynamicCategories>
    /// </summary>
    public class DesignDynamicCategories : BaseDesignItem
    {
        #region Instance data

        /// <summary>
        /// Engine object whose Grouping, Sorting and Label are filled in when missing; UpdateSorts
        /// replaces its Sorting.
        /// </summary>
        DynamicCategories _rdlDynamicCategories;
        DesignGrouping _grouping;
        DesignSorting _sorting;
        DesignExpression _label;

        #endregion

        #region Constructor

        internal DesignDynamicCategories(BaseDesignItem parent, DynamicCategories rdlDynamicCategories)
            : base(parent, rdlDynamicCategories)
        {
            this._rdlDynamicCategories = rdlDynamicCategories;

            // Each missing part is created and stored on the engine object before it is wrapped,
            // so the wrapper and the engine object share it.
            if (_rdlDynamicCategories.Grouping == null)
            {
                _rdlDynamicCategories.Grouping = CreateRDLGrouping();
            }
            _grouping = new DesignGrouping(this, _rdlDynamicCategories.Grouping);

            if (_rdlDynamicCategories.Sorting == null)
            {
                _rdlDynamicCategories.Sorting = CreateRDLSorting();
            }
            _sorting = new DesignSorting(this, _rdlDynamicCategories.Sorting);

            if (_rdlDynamicCategories.Label == null)
            {
                _rdlDynamicCategories.Label = CreateRDLExpression(ExpressionType.Variant);
            }
            _label = new DesignExpression(this, _rdlDynamicCategories.Label);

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
        #endregion

        #region Internal IsPopulated (for DocumentMap)
        /// <summary>
        /// True when any of the three parts is populated.
        /// </summary>
        internal override bool IsPopulated
        {
            get
            {
                return _grouping.IsPopulated ||
                       _sorting.IsPopulated ||
                       _label.IsPopulated;
            }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Parts are written in the order Grouping, Sorting, Label; Label goes through
        /// RdlPersistenceHelper under that element name.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DynamicCategories");

            _grouping.ToXml(writer);
            _sorting.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, "Label", _label);

            writer.WriteEndElement();
        }

        /// <summary>
        /// The default grouping name comes from a resource string, is made unique by the report's
        /// DesignGroupingNames, and is put into the template's Name attribute.
        /// </summary>
        internal static DesignDynamicCategories CreateInstance(BaseDesignItem parent)
        {
            const string xmlBase = "<DynamicCategories>\r\n            "+
                                   "<Grouping Name=\"{0}\">\r\n               "+
                                   "<GroupExpressions>\r\n                  "+
                                   "<GroupExpression/>\r\n               "+
                                   "</GroupExpressions>\r\n            " +
                                   "</Grouping>\r\n         " +
                                   "</DynamicCategories>";


            DesignReport report = parent.GetDesignReport();

            string name = ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName");
            name = report.DesignGroupingNames.GenerateName(name);

            XmlNode rdlNode = CreateRDLFragment(String.Format(xmlBase, name));

            DynamicCategories rdlObj = new DynamicCategories(parent.GetOwnerReport(), parent.Link, rdlNode);
            // The template's placeholder group expression is cleared after parsing, so the new
            // grouping starts with no group expressions.
            rdlObj.Grouping.GroupExpressions.Items.Clear();
            return new DesignDynamicCategories(parent, rdlObj);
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
            _rdlDynamicCategories.Sorting = rdlSorting;
            _sorting = new DesignSorting(this, rdlSorting);
            OnPropertyChanged("Sorting");
        }

        #endregion
    }
}
