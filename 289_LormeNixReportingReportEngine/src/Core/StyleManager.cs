using System;
using System.Xml;

using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Helpers;
namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class StyleManager : ReportLink
    {
        private Styles _globalStyles;
        private Styles _localStyles;
        private Styles _combinedStyles;

        public StyleManager(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            // Only the first Styles element is used. Without one, _localStyles stays null.
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element ||
                    xNodeLoop.Name.Equals("Styles") == false)
                    continue;

                this._localStyles = new Styles(reportDefinition, this, xNodeLoop);
                break;
            }

            this._globalStyles = ReportingDataProvider.GetGlobalStyles();
        }
        /// <summary>
        /// Gets the local styles for the report.
        /// </summary>
        internal Styles LocalStyles
        {
            get { return this._localStyles; }
            set { this._localStyles = value; }
        }

        /// <summary>
        /// Gets the global styles for the report.
        /// </summary>
        internal Styles GlobalStyles
        {
            get { return this._globalStyles; }
            set { this._globalStyles = value; }
        }

        /// <summary>
        /// Gets the combined styles for the report.
        /// </summary>
        internal Styles CombinedStyles
        {
            get { return this._combinedStyles; }
        }

        /// <summary>
        /// Both sides must be finalized before CombineStyles reads their items.
        /// </summary>
        internal override void FinalPass()
        {
            if (this._localStyles != null)
                this._localStyles.FinalPass();
            if (this._globalStyles != null)
                this._globalStyles.FinalPass();

            // Consolidate the style collections
            this.CombineStyles();
        }

        /// <summary>
        /// Rebuild the set of styles for a referenced item changed its style.
        /// </summary>
        /// <param name="source">Indicates whether the shared or local styles should be rebuilt.</param>
        /// <param name="updatedStyles">The set of referenced styles.</param>
        public void Rebuild(StyleChangedSource source, Styles updatedStyles)
        {
            // A null set is ignored and the current combined styles are kept. A source other than
            // Shared or Report still finalizes and recombines without replacing either side.
            if (updatedStyles != null)
            {
                updatedStyles.FinalPass();
                switch (source)
                {
                    case StyleChangedSource.Shared:
                        this._globalStyles = updatedStyles;
                        break;
                    case StyleChangedSource.Report:
                        this._localStyles = updatedStyles;
                        break;
                }
                this.CombineStyles();

            }
        }

        /// <summary>
        /// Returns a particular style based upon the named key. The matching is found by name and
        /// report specific.
        /// This method performs a deep copy on the style reference to cache the style -- the style
        /// is not meant to be shared between the caller and the method.
        /// </summary>
        /// <param name="name">The name of the style to find.</param>
        /// <returns>Null if the style could not be found, otherwise the referenced style.</returns>
        public Style GetStyleByName(string name)
        {
            // Builds the set lazily. If neither local nor global styles exist, _combinedStyles
            // stays null and FinalPass runs again on every call.
            if (this._combinedStyles == null) this.FinalPass();

            if (this._combinedStyles != null)
            {
                Style styleReference = this._combinedStyles.GetStyleByName(name);
                // Returns a clone so that caller edits cannot alter the combined set.
                if (styleReference != null) return styleReference.CloneForReport(this.OwnerReport);
            }
            return null;
        }

        /// <summary>
        /// Returns the currently active list of styles for the specified report.
        /// </summary>
        /// <returns>The set of styles in use by the report.</returns>
        public Styles GetAllStyles()
        {
            // Unlike GetStyleByName, this does not trigger FinalPass. It returns null until
            // FinalPass or Rebuild has run, or when neither side exists.
            return this._combinedStyles;
        }

        /// <summary>
        /// Private method that creates the combined set of styles from the local and global configurations.
        /// </summary>
        private void CombineStyles()
        {
            if (this._localStyles != null && this._globalStyles != null)
            {
                // Re-parses the global XML, so entries found there are new Style objects, and
                // merging local settings into them leaves _globalStyles unchanged. Combine then
                // adds only global names that the re-parse did not produce.
                this._combinedStyles = new Styles(null, null, this._globalStyles.RootNode);
                this._combinedStyles.Combine(this._globalStyles);
                this._combinedStyles.FinalPass();
                
                // Combine the two
                foreach (Style styleLoop in this._localStyles.Items.Values)
                {
                    // A local style whose name already exists is merged into the combined entry.
                    // Otherwise the local instance itself is added and stays shared with
                    // _localStyles.
                    if (this._combinedStyles.GetStyleByName(styleLoop.Name) != null)
                    {
                        (this._combinedStyles.Items[styleLoop.Name] as Style).CombineOutputStyle(styleLoop);
                    }                      
                    else
                    {
                        // The styles to be applied locally take all priority and override the global style definition.
                        this._combinedStyles.Items.Add(styleLoop.Name, styleLoop);
                    }
                }
            }
            else if(this._globalStyles != null)
            {
                // When only one side is present, the combined set is that same instance, not a
                // copy.
                this._combinedStyles = this._globalStyles;
            }
            else if (this._localStyles != null)
            {
                this._combinedStyles = this._localStyles;
            }
        }
    }
}
