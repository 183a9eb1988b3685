using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessLogic.OutputContext;
using LormeNix.Reporting.ReportEngine.Core;
using ParameterValue = LormeNix.Reporting.BusinessEntities.OutputContext.ParameterValue;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Represents an Active Preview item, for the whole report with a list of editable items in the pages.
    /// </summary>
    internal class ActivePreviewReport
    {
        /// <summary>
        /// The report id this preview report corresponds to.
        /// </summary>
        private Guid _reportId;

        /// <summary>
        /// The list of previews pages for this report.
        /// </summary>
        private List<ActivePreviewPage> _previewPages;
        
        /// <summary>
        /// The data store for the report which holds any user interactive changes, made on this report.
        /// </summary>
        private ActivePreviewDataStore _textDataStore;

        /// <summary>
        /// A value indicating whether we have resolved the scope of this page to either session or default scope.
        /// </summary>
        private bool _scopeResolved;

        /// <summary>
        /// Holds a value indicating whether we should use session scope.
        /// </summary>
        private bool _useSessionScope;

        /// <summary>
        /// Initializes a new instance of the ActivePreviewReport class.
        /// </summary>
        /// <param name="reportId">The report id of the report.</param>
        internal ActivePreviewReport(Guid reportId)
        {
            _reportId = reportId;
            _previewPages = new List<ActivePreviewPage>();
            _scopeResolved = false;
            _useSessionScope = false;
        }

        /// <summary>
        /// Gets the report id this preview report corresponds to.
        /// </summary>
        internal Guid ReportId
        {
            get
            {
                return _reportId;
            }
        }

        /// <summary>
        /// Gets the data store for the report which holds any user interactive changes, made on this report.
        /// </summary>
        internal ActivePreviewDataStore TextDataStore
        {
            get
            {
                return _textDataStore;
            }
        }

        /// <summary>
        /// Add an active preview page to this report.
        /// </summary>
        /// <param name="previewPage">The page to add.</param>
        internal void AddPreviewPage(ActivePreviewPage previewPage)
        {
            _previewPages.Add(previewPage);
            
            // Scan this page for the scope of the report.
            if (!_scopeResolved)
            {
                _scopeResolved = previewPage.TryResolveScope(out _useSessionScope);
            }
        }

        /// <summary>
        /// Creates all the editable text items associated with the report.
        /// </summary>
        internal void CreateEditableTextFields()
        {
            // Create the data store here, if we actually want to add text items.
            foreach(ActivePreviewPage page in _previewPages)
            {
                // Pass the field by ref so the store created by one page is reused by the
                // following pages.
                page.CreateEditableTextFields(_useSessionScope, ref _textDataStore);
            }
        }

        /// <summary>
        /// Validates and updates the text values for items on this page.
        /// </summary>
        /// <param name="validatedParameters">The parameters which have already been validated and so can be skipped.</param>
        /// <returns>A list of any new broken validation rules found for new entered parameter values.</returns>
        internal List<BrokenRule> ValidateAndUpdateTextValues(HashSet<Guid> validatedParameters)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            foreach (ActivePreviewPage page in this._previewPages)
            {
                // The same store and validated set are shared across pages, so a parameter
                // repeated on several pages is validated only once.
                brokenRules.AddRange(page.ValidateAndUpdateTextValues(_textDataStore, validatedParameters));
            }

            return brokenRules;
        }

        /// <summary>
        /// Saves any text changes made by text items in the file previews, into the context object.
        /// </summary>
        /// <param name="currentContext">The current context to save the modified text values into.</param>
        /// <param name="currentSessionId">The current session id of the currently logged in user context.</param>
        internal void CommitTextChangesToContext(Context currentContext, Guid currentSessionId)
        {
            if (_textDataStore != null)
            {
                // Always resave the (plug and aware) session information
                _textDataStore.SetSession(currentSessionId);
                string changedTextXml = _textDataStore.GetXml();
                // An empty serialization removes the context entry instead of storing an empty
                // value.
                if (!string.IsNullOrEmpty(changedTextXml))
                {
                    // Save the update parameter values back into the context for storage.
                    ParameterValue reportTextParamValue = ContextBC.GetTextActivePreviewParameterValue(currentContext, this._reportId, true);
                    reportTextParamValue.Value = changedTextXml;
                }
                else
                {
                    // Remove the active preview value for textbox changes.
                    ContextBC.RemoveTextActivePreviewParameterValue(currentContext, this._reportId);
                }
            }
        }

        /// <summary>
        /// Removes all text changes which have been applied by the user on this report.
        /// </summary>
        internal void RemoveAllTextChanges()
        {
            foreach (ActivePreviewPage page in this._previewPages)
            {
                // Pages reset their items against the old store first; it is replaced only
                // afterwards.
                page.ResetPageTextChanges(_textDataStore);
            }

            // Simply create a new object.
            _textDataStore = new ActivePreviewDataStore();
            _textDataStore.Clear();
        }
    }
}
