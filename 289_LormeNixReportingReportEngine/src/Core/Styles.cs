using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.Resources;
namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class Styles : ReportLink, ICollection
    {
        private IDictionary _items; // name element -> Style element
        /// <summary>
        /// Not serialized, so after deserialization RootNode is null and ToXml returns an empty
        /// string.
        /// </summary>
        [NonSerialized]
        private XmlNode _rootNode;

        public Styles(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            // The count includes non-element children such as whitespace or comments. Small sets
            // use ListDictionary's linear lookup, larger ones a presized Hashtable.
            if (node.ChildNodes.Count < 10)
                _items = new ListDictionary();
            else
                _items = new Hashtable(node.ChildNodes.Count);

            _rootNode = node;

            // Styles with a negative OrderSequence are numbered in document order. An explicit
            // value resets the counter to follow it, so values -1, 5, -1 become 0, 5, 6.
            int sequence = 0;
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;
                if (xNodeLoop.Name == "Style")
                {
                    Style s = new Style(reportDefinition, this, xNodeLoop);
                    // Unnamed styles are not stored but still receive a sequence number. A
                    // repeated name makes Add throw ArgumentException.
                    if (s.Name != null)
                        _items.Add(s.Name, s);

                    // if a sequence number is present in a shared style node; 
                    // override the base sequence number
                    if (s.OrderSequence < 0)
                        s.OrderSequence = sequence++;
                    else
                        sequence = s.OrderSequence + 1;

                }
                else if (OwnerReport != null)
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLMStyle_UnknownElement"), xNodeLoop.Name));
                }
            }
        }

        /// <summary>
        /// Returns a reference to the original root node of the style configuration.
        /// </summary>
        internal XmlNode RootNode
        {
            get { return this._rootNode; }
        }
        public IDictionary Items
        {
            get { return this._items; }
        }

        internal override void FinalPass()
        {
            foreach (Style s in this._items.Values)
            {
                s.FinalPass();
            }
            return;
        }

        /// <summary>
        /// Returns a particular reference based upon the named key.
        /// </summary>
        /// <param name="name">The key of the named style.</param>
        /// <returns>Null cannot be referenced, else the style configuration is returned.</returns>
        public Style GetStyleByName(string name)
        {
            if (this._items != null)
                return this._items[name] as Style;
            return null;
        }

        /// <summary>
        /// Adds the parameters from the combined styles to the existing and returns the complete list.
        /// </summary>
        /// <param name="stylesToCombine">The list of the requested parameters to combine.</param>
        public void Combine(Styles stylesToCombine)
        {
            foreach (Style styleLoop in stylesToCombine.Items.Values)
            {
                // Existing entries win. Added styles are the same instances as in stylesToCombine,
                // not copies.
                if (!this._items.Contains(styleLoop.Name))
                    this._items.Add(styleLoop.Name, styleLoop);
            }
        }

        /// <summary>
        /// Returns the serialized version of the style as an XML string.
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            if (_rootNode != null)
            {
                return _rootNode.OuterXml;
            }

            return string.Empty;
        }

        #region ICollection Members

        public bool IsSynchronized
        {
            get { return this._items.IsSynchronized; }
        }

        public int Count
        {
            get { return this._items.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            this._items.Values.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return this._items.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumeration yields Style values, as CopyTo copies them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this._items.Values.GetEnumerator();
        }

        #endregion
    }
}
