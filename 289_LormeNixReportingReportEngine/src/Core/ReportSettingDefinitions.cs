using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Encapsulates the list of settings for a report.
    /// </summary>
    [Serializable]
    public class ReportSettingDefinitions : ReportLink, ICollection, IEnumerable
    {
        private IDictionary _items;
        [NonSerialized]
        private XmlNode _rootNode;
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ReportSettingDefinitions class.
        /// </summary>
        /// <param name="reportDefinition"></param>
        /// <param name="reportLink"></param>
        /// <param name="node"></param>
        public ReportSettingDefinitions(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            // The node must not be null. Capacity counts all child nodes, including comments and
            // text, so it can exceed the final item count.
            _items = new HybridDictionary(node.ChildNodes.Count);
            _rootNode = node;

            var count = 1;
            foreach (XmlNode node2 in node.ChildNodes)
            {
                if (node2.NodeType != XmlNodeType.Element)
                    continue;

                if (node2.Name == "ReportSettingDefinition")
                {
                    var s = new ReportSettingDefinition(reportDefinition, this, node2);
                    // Definitions without a name are dropped without logging.
                    if (!string.IsNullOrEmpty(s.Name))
                    {
                        // Any SortOrder attribute is overwritten with the 1-based position among
                        // named settings. Skipped entries leave no gaps.
                        s.SortOrder = count++;
                        // A repeated name makes Add throw an ArgumentException, which aborts
                        // construction. Lookup by name is case-sensitive.
                        _items.Add(s.Name, s);
                    }
                }
                else
                {
                    // Unknown elements are only logged when an owner report exists, and are
                    // otherwise ignored.
                    if (OwnerReport != null)
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture,
                            EngineResourceHelper.GetResourceString("RDLEngine_RDLMReportSettingDefinitions_UnknownElement"), node2.Name));
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the raw XML node of the ReportSettingDefinitions.
        /// </summary>
        internal XmlNode RootNode { get { return _rootNode; } }

        /// <summary>
        /// Return the collection of ReportSettingDefinitions in the collection.
        /// </summary>
        public IDictionary Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Return a report setting based on its name.
        /// </summary>
        public ReportSettingDefinition this[string name]
        {
            get
            {
                if (_items != null)
                    return (ReportSettingDefinition)_items[name];
                else
                    return null;
            }
        }

        #endregion

        #region Public Methods

        internal override void FinalPass()
        {
            // Resolve the data provider now that we have parsed the settings.
            foreach (object item in _items.Values)
            {
                var setting = ((ReportSettingDefinition)item);
                setting.FinalPass();
            }
        }

        /// <summary>
        /// Returns the raw XML representation of the ReportSettingDefinitions.
        /// </summary>
        public string ToXml()
        {
            // This returns the XML as loaded. Later property changes are not reflected.
            return _rootNode != null ? _rootNode.OuterXml : string.Empty;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Enumeration order need not match SortOrder. Sort with
            // ReportSettingDefinition.CompareBySortOrder when order matters.
            return _items.Values.GetEnumerator();
        }
        #endregion // IEnumerable Members

        #region ICollection Members

        /// <private/>
        public bool IsSynchronized
        {
            get { return _items.IsSynchronized; }
        }

        /// <private/>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <private/>
        public void CopyTo(Array array, int index)
        {
            _items.Values.CopyTo(array, index);
        }

        /// <private/>
        public object SyncRoot
        {
            get { return _items.SyncRoot; }
        }

        #endregion // ICollection Members
        #endregion
    }
}
