/*
 * Groups preview values in two levels, first by a name and then by a row key. Add creates the
 * inner dictionary for a name on first use, and Names, the indexer and ContainsName read the
 * groups back.
 */
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    ///<summary>
    /// An ActivePreviewDataMap describes an object the provides an integration point for selecting data
    /// between the host/designer and data sources during report execution.
    ///</summary>
    internal class ActivePreviewDataMap
    {
        Dictionary<string, ActivePreviewDictionary> _dataMap;

        internal IEnumerable<string> Names { get { return _dataMap.Keys; } }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name, so callers can check ContainsName
        /// first.
        /// </summary>
        internal ActivePreviewDictionary this[string key] { get { return _dataMap[key]; } }

        /// <summary>
        /// True once any Add has run, because Add always creates or reuses a group for the name.
        /// </summary>
        internal bool HasData { get { return ((_dataMap != null) && (_dataMap.Count > 0)); } }

        internal ActivePreviewDataMap()
        {
            _dataMap = new Dictionary<string, ActivePreviewDictionary>();
        }

        internal void Add(string name, string rowKey, object value)
        {
            ActivePreviewDictionary rowContainer;

            if (_dataMap.TryGetValue(name, out rowContainer) == false)
            {
                rowContainer = new ActivePreviewDictionary();
                _dataMap[name] = rowContainer;
            }

            // Dictionary.Add throws ArgumentException if the same row key is added twice under one
            // name.
            rowContainer.Add(rowKey, value);
        }

        internal bool ContainsName(string name)
        {
            return _dataMap.ContainsKey(name);
        }
    }//End class

    internal class ActivePreviewDictionary : Dictionary<string,object>
    {
        internal ActivePreviewDictionary()
        { }

        internal ActivePreviewDictionary(int capacity) : base(capacity)
        { }
    }//End class

}
