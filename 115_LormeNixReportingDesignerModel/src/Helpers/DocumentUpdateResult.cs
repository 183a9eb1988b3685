using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Tracks actions taken on document objects when a document is modified.
    /// </summary>
	public class DocumentUpdateResult
    {
        private IUiState _uiState;
        // track specific property paths that have updated values (relative to document root)
        private HashSet<string> _pathsToUpdatedProperties;

        // HINT: When adding new group types below, add update methods to: DesignEnvironment.OnDocumentUpdateCompleted

        // following properties are flags indicating that a major group
        // of objects changed and require specific updating actions

        public IUiState UiState
        {
            get { return this._uiState; }
        }

        /// <summary>
        /// Unlike the other flags, this one has a public setter, so code outside the assembly can
        /// also raise or clear it.
        /// </summary>
        public bool PropertyTargetsUpdated
        {
            get { return this._propertyTargetsUpdated; }
            set { this._propertyTargetsUpdated = value; }
        }

        public bool LocalStylesUpdated
        {
            get { return this._localStylesUpdated; }
            internal set { this._localStylesUpdated = value; }
        }

        public bool ModulesAndClassesUpdated
        {
            get { return this._modulesAndClassesUpdated; }
            internal set { this._modulesAndClassesUpdated = value; }
        }

        public bool SettingsDefinitionsUpdated
        {
            get { return this._settingsDefinitionsUpdated; }
            internal set { this._settingsDefinitionsUpdated = value; }
        }

        /// <remarks>
        /// This flag could go away in favor of the method in environment in favor of method
        /// in environment that simply calls UpdateVisuals() for all root DesignerItems.
        /// </remarks>
        public bool UpdateVisualsRequired
        {
            get { return this._updateVisualsRequired; }
            internal set { this._updateVisualsRequired = value; }
        }

        public bool ReportItemsChanged
        {
            get { return this._reportItemsChanged; }
            internal set { this._reportItemsChanged = value; }
        }

        public bool DocumentSummaryRootUpdated
        {
            get { return this._summaryRootUpdated; }
            internal set { this._summaryRootUpdated = value; }
        }

        public bool DataSourcesChanged
        {
            get { return this._dataSourcesChanged; }
            internal set { this._dataSourcesChanged = value; }
        }

        public bool DataSetsChanged
        {
            get { return this._dataSetsChanged; }
            internal set { this._dataSetsChanged = value; }
        }

        public bool ContextTypesChanged
        {
            get { return this._contextTypesChanged; }
            internal set { this._contextTypesChanged = value; }
        }

        private bool _propertyTargetsUpdated;
        private bool _localStylesUpdated;
        private bool _modulesAndClassesUpdated;
        private bool _settingsDefinitionsUpdated;
        private bool _updateVisualsRequired;
        private bool _reportItemsChanged;
        private bool _summaryRootUpdated;
        private bool _dataSourcesChanged;
        private bool _dataSetsChanged;
        private bool _contextTypesChanged;

        public DocumentUpdateResult(IUiState uiState = null)
        {
            this._uiState = uiState;
            this._pathsToUpdatedProperties = new HashSet<string>();
        }

        internal void AddUpdatedPropertyPath(string propertyPath)
        {
            // Null or whitespace paths are dropped, which matches WasPropertyUpdated always
            // returning false for them. Adding the same path twice has no effect.
            if(!string.IsNullOrWhiteSpace(propertyPath))
                this._pathsToUpdatedProperties.Add(propertyPath);
        }

        /// <summary>
        /// Determines if a property associated with <paramref name="propertyPath"/>
        /// was updated during the update operation which created this result.
        /// </summary>
        /// <remarks>If this result was sent from a different document (e.g. results can be aggregated)
        /// or a different document version, results are unspecified.
        /// </remarks>
        public bool WasPropertyUpdated(string propertyPath)
        {
            // The lookup is an exact, case-sensitive string comparison against the paths that were
            // recorded.
            return !string.IsNullOrWhiteSpace(propertyPath) && _pathsToUpdatedProperties.Contains(propertyPath);
        }
    }
}
