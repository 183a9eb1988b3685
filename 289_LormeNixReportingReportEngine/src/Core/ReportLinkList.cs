using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An element of the definition that holds a list of one kind of element (TableColumns of
    /// TableColumn, StaticRows of StaticRow, ...): each such child becomes an item; another child
    /// is logged under "{prefix}_UnknownElement", and an empty list under
    /// "{prefix}_RequiredElement".
    /// </summary>
    [Serializable]
    internal abstract class ReportLinkList<T> : ReportLink where T : ReportLink
    {
        private readonly List<T> _items = new List<T>();

        protected ReportLinkList(ReportDefn reportDefinition, ReportLink parent, XmlNode node, string itemName, string messagePrefix,
            Func<ReportDefn, ReportLink, XmlNode, T> createItem)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == itemName)
                    _items.Add(createItem(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(messagePrefix + "_UnknownElement"), xNode.Name));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString(messagePrefix + "_RequiredElement"));
        }

        internal List<T> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (T item in _items)
                item.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            foreach (T item in _items)
                item.LayoutFinalPass();
        }
    }
}
