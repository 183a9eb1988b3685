using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// Local styles keyed by name. OrderSequence, not dictionary order, defines the order in which
    /// they are written out.
    /// </summary>
    [Serializable]
    public class DesignStyles : Dictionary<string, DesignStyle>, IDocumentMemento
    {
        private BaseDesignItem _designParent;
        private Styles _rdlStyles;

        internal DesignStyles(BaseDesignItem parent, Styles rdlStyles)
        {
            _designParent = parent;
            _rdlStyles = rdlStyles;

            // Values is empty at this point, so the list begins empty.
            List<DesignStyle> designStyles = new List<DesignStyle>(Values);

            foreach (Style style in _rdlStyles)
            {
                designStyles.Add(new DesignStyle(_designParent, style));
            }

            // Sort the styles to preserve the order they appeared in the file.
            designStyles.Sort(DesignStyleComparator.Instance);

            foreach (DesignStyle designStyle in designStyles)
            {
                // If two styles share a name, the later one in the sorted order overwrites the
                // earlier.
                this[designStyle.Name] = designStyle;
            }
        }

        /// <summary>
        /// Indicates whether any items have ever been added to this collection.
        /// </summary>
        internal bool IsPopulated
        {
            get
            {
                // True only when at least one style holds content; an empty dictionary gives
                // false.
                foreach (var item in this)
                {
                    if (item.Value.IsPopulated)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Only used by the property grid for style definition - ensures correct sequencing
        /// of styles in the serialised form to be retained.
        /// </summary>
        /// <returns>An ordered collection.</returns>
        public List<DesignStyle> GetUserOrderedStyles()
        {
            List<DesignStyle> userOrderedStyles = new List<DesignStyle>(Values);
            userOrderedStyles.Sort(DesignStyleComparator.Instance);
            return userOrderedStyles;
        }

        /// <summary>
        /// Update the sequence of items in the collection.
        /// </summary>
        public void UpdateStyleOrdering()
        {
            List<DesignStyle> userOrderedStyles = GetUserOrderedStyles();
            // Re-adding the styles after Clear puts the dictionary's enumeration order in line
            // with the sequence order.
            Clear();

            foreach (DesignStyle style in userOrderedStyles)
            {
                this[style.Name] = style;
            }
        }

        /// <summary>
        /// Get the index of the given style name in the list of user ordered styles.
        /// </summary>
        /// <param name="styleName">The name of the style to search for in the collection.</param>
        /// <returns>The index of the style, or -1 if not found.</returns>
        public int IndexOf(string styleName)
        {
            if (TryGetValue(styleName, out DesignStyle style))
            {
                // The position is taken within the sorted list, not the dictionary.
                return GetUserOrderedStyles().IndexOf(style);
            }

            return -1;
        }

        /// <summary>
        /// Insert the given style into the collection at the given index.
        /// </summary>
        /// <param name="index">The index to insert into.</param>
        /// <param name="style">The new style instance to add to the collection.</param>
        public void InsertStyle(int index, DesignStyle style)
        {
            // A style whose name already exists is ignored without any error.
            if (!ContainsKey(style.Name))
            {
                List<DesignStyle> userOrderedStyles = GetUserOrderedStyles();

                // index must be between 0 and Count, or List.Insert throws.
                userOrderedStyles.Insert(index, style);

                // Renumbers every style from 0, so that later sorts put the new style at the
                // requested index.
                for (int i = 0; i < userOrderedStyles.Count; ++i)
                {
                    userOrderedStyles[i].OrderSequence = i;
                }

                Add(style.Name, style);

                UpdateStyleOrdering();
            }
        }

        internal void ToXml(XmlWriter writer)
        {
            ToXml(writer, forceOutput: false);
        }

        /// <summary>
        /// forceOutput writes an empty Styles element even with no styles, so a memento always has
        /// a root for RestoreFromMemento to parse.
        /// </summary>
        internal void ToXml(XmlWriter writer, bool forceOutput)
        {
            ICollection<DesignStyle> orderedStyles = GetUserOrderedStyles();

            if (orderedStyles.Count > 0 || forceOutput)
            {
                writer.WriteStartElement(@"Styles");
                foreach (DesignStyle style in orderedStyles)
                {
                    // Styles with no content are left out, although the Styles element is still
                    // written.
                    if (style.IsPopulated)
                    {
                        style.ToXml(writer);
                    }
                }

                writer.WriteEndElement(); // </Styles>
            }
        }

        internal Styles RdlStyles => _rdlStyles;

        /// <summary>
        /// Build a memento string representing the local styles.
        /// </summary>
        /// <param name="context">The context in which the memento is requested.</param>
        /// <returns>The memento string of the current properties.</returns>
        public string BuildMemento(object context)
        {
            var result = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(result))
            {
                ToXml(writer, forceOutput: true);
            }

            return result.ToString();
        }

        /// <summary>
        /// Restore this object from the memento.
        /// </summary>
        /// <param name="memento">The memento to restore from.</param>
        /// <param name="result">Information about the effect of the update operation.</param>
        public void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            // Clearing first means an empty or whitespace memento leaves no local styles.
            Clear();

            if (!string.IsNullOrWhiteSpace(memento))
            {
                XmlNode xmlMemento = ObservableItem.CreateRDLFragment(memento);
                Styles newStyles = new Styles(_designParent.GetOwnerReport(), _designParent.Link, xmlMemento);

                foreach (Style style in newStyles)
                {
                    this.Add(style.Name, new DesignStyle(_designParent, style));
                }
            }

            // Set in every case, including when the memento was empty.
            result.LocalStylesUpdated = true;
        }

        /// <summary>
        /// Return a string representation of the assigned styles.
        /// </summary>
        /// <returns>A string representation of the collection.</returns>
        public override string ToString()
        {
            string result = string.Empty;

            foreach (string style in Keys)
            {
                if (result.Length != 0)
                {
                    result += @", ";
                }

                result += style;
            }

            if (result.Length == 0)
            {
                return ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignStyles_NoLocalStylesDefined");
            }

            return string.Format(ReportingResourceHelper.GetResourceString(@"DesignerModel_DesignStyles_LocalStylesDefined"), result);
        }

        /// <summary>
        /// Try to get the name of the given child node.
        /// </summary>
        /// <param name="child">The child to look for.</param>
        /// <param name="name">The output name of the child node if it is a child.</param>
        /// <returns>True if the output name is valid.</returns>
        public bool TryGetChildName(IDocumentPathNode child, out string name)
        {
            DesignStyle designStyle = child as DesignStyle;
            if (designStyle != null && TryGetValue(designStyle.Name, out DesignStyle trueChild) && trueChild == designStyle)
            {
                name = trueChild.Name;
                return true;
            }

            name = string.Empty;
            return false;
        }

        /// <summary>
        /// Sorts styles by ascending OrderSequence.
        /// </summary>
        private class DesignStyleComparator : IComparer<DesignStyle>
        {
            private static DesignStyleComparator _instance;

            private DesignStyleComparator()
            {
            }

            /// <summary>
            /// Get the singleton instance of the comparator.
            /// </summary>
            public static DesignStyleComparator Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new DesignStyleComparator();
                    }

                    return _instance;
                }
            }

            /// <summary>
            /// Comparator used for sorting by sequence within the design styles.
            /// </summary>
            /// <param name="Lhs">The left hand style to compare.</param>
            /// <param name="Rhs">The right hand style to compare.</param>
            /// <returns>Less than 0 if Lhs is before Rhs in ordering.
            /// 0 if Lhs and Rhs are at the same ordering.
            /// Greater than 0 if Lhs is after Rhs in ordering.</returns>
            public int Compare(DesignStyle Lhs, DesignStyle Rhs)
            {
                // The subtraction can overflow when the sequence values are extreme.
                return Lhs.OrderSequence - Rhs.OrderSequence;
            }
        }
    }
}
