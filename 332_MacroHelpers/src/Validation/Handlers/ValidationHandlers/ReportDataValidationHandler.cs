/*
 * Builds reporting-scheme validation for a whole job or for its selected items.
 * GenerateValidationNodes walks the runtime report resources and yields one category node for each
 * category that holds qualifying schemes. Each child scheme node carries a ReportingSchemeData and
 * a post-selection handler. When a scheme node is selected, the handler asks the user to confirm,
 * submits the scheme through ReportingValidation.GetReportingInfo and replaces the node's data
 * with a ReportingValidationData, which groups the flattened field info by data set key.
 * ValidationFileName turns that data into baseline file text, and CreateValidation builds a
 * ReportingValidation only once a baseline path and at least one data set exist.
 */
using MacroHelpers.Scripting.Utilities;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.Reporting;
using Daldaren.Shared;
using static Daldaren.Shared.CommandStep.MessageSettings;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class ReportDataValidationHandler : BaseValidationHandler
    {
        #region Nested Classes
        /// <summary>
        /// Data held by a scheme node before it is selected. IsMyValidation does not match it, so a
        /// scheme node counts as this handler's validation only after GenerateReportingData has
        /// overridden its data.
        /// </summary>
        internal class ReportingSchemeData
        {
            #region Properties/Indexers

            public RuntimeReportResourceData ReportResourceData { get; private set; }

            public IJobPortalEx Portal { get; private set; }

            #endregion

            #region Constructors, Destructors, and Initialization

            public ReportingSchemeData(RuntimeReportResourceData reportData, IJobPortalEx portal)
            {
                ReportResourceData = reportData;
                Portal = portal;
            }

            #endregion

            #region Public and Internal Methods and Properties

            public override string ToString()
            {
                return "Scheme data: " + ReportResourceData.Name;
            }

            #endregion
        }

        /// <summary>
        /// Replaces ReportingSchemeData on a scheme node after the scheme is submitted. It holds
        /// one entry per generated data set, and that list is empty when nothing was generated.
        /// </summary>
        internal class ReportingValidationData
        {
            #region Fields/Constants

            /// <summary>
            /// Exposed read-only through GeneratedDataSets. AddDataSet is the only member that
            /// grows it.
            /// </summary>
            private readonly List<ReportingValidationDataSetData> _generatedDataSets;

            #endregion

            #region Properties/Indexers

            public string ReportName { get; private set; }

            public bool SelectedOnly { get; private set; }

            public IEnumerable<ReportingValidationDataSetData> GeneratedDataSets => _generatedDataSets;

            #endregion

            #region Constructors, Destructors, and Initialization

            public ReportingValidationData(string report, bool selectedOnly)
            {
                ReportName = report;
                _generatedDataSets = new List<ReportingValidationDataSetData>();
                SelectedOnly = selectedOnly;
            }

            #endregion

            #region Public and Internal Methods and Properties

            public override string ToString()
            {
                return string.Format("Reporting validation for {0} items", _generatedDataSets.Count);
            }

            /// <summary>
            ///     Used to add additional data sets to the existing collection
            /// </summary>
            public void AddDataSet(ReportingValidationDataSetData newData)
            {
                _generatedDataSets.Add(newData);
            }

            #endregion
        }

        /// <summary>
        /// One data set key paired with its field list. CreateValidationData makes one of these for
        /// each dictionary entry it receives.
        /// </summary>
        internal class ReportingValidationDataSetData
        {
            #region Properties/Indexers

            public string DataSetKey { get; private set; }

            public List<IMacroReportingFieldInfo> FlattenedReportingValidationData { get; private set; }

            #endregion

            #region Constructors, Destructors, and Initialization

            public ReportingValidationDataSetData(string dataSetKey, List<IMacroReportingFieldInfo> flattenedReportingData)
            {
                DataSetKey = dataSetKey;
                FlattenedReportingValidationData = flattenedReportingData;
            }

            #endregion

            #region Public and Internal Methods and Properties

            public override string ToString()
            {
                return "Report validation data for: " + DataSetKey;
            }

            #endregion
        }
        #endregion

        #region Properties/Indexers
        public override ValidationCategory Category => ValidationCategory.Reporting;

        public override bool UtilizesBaselineFile => true;

        #endregion

        #region Interface and class implementations
        /// <summary>
        /// Matches only nodes whose data has already been replaced by GenerateReportingData.
        /// Category nodes and unselected scheme nodes return false.
        /// </summary>
        public override bool IsMyValidation(IMacroValidationNode node)
        {
            return node.ValidationData is ReportingValidationData;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return GenerateValidationNodes(view, false);
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            return GenerateValidationNodes(view, true);
        }

        /// <summary>
        /// Only the first node's data is read, and First throws on an empty sequence. A report
        /// named Sales yields "Report_Scheme_Sales_FieldValidation". Any other data type gives a
        /// null name and null fileData.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.First().ValidationData is ReportingValidationData node)
            {
                fileData = GenerateReportingFileData(node);
                return "Report_Scheme_" + node.ReportName + "_FieldValidation";
            }

            fileData = null;
            return null;
        }

        /// <summary>
        /// Returns null when the path is blank, when the first node holds other data, or when no
        /// data sets exist. The last case covers a submit that produced nothing, because the node
        /// then holds an empty ReportingValidationData.
        /// </summary>
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            if (!string.IsNullOrWhiteSpace(baselineFilePath))
            {
                var node = nodes.First().ValidationData as ReportingValidationData;

                if (node != null && node.GeneratedDataSets.Any())
                {
                    return new ReportingValidation(baselineFilePath, node.ReportName, node.SelectedOnly);
                }
            }                

            return null;
        }
        #endregion

        #region Private and Internal Methods and Properties

        /// <summary>
        /// This is an iterator, so the resources are read only when the result is enumerated. A
        /// scheme qualifies only if it is an ActiveXQueryReport with a Preview command and
        /// LaunchPreview turned off.
        /// </summary>
        private IEnumerable<IMacroValidationNode> GenerateValidationNodes(IViewRouter view, bool selectedItems)
        {
            var jobPortalEx = view.JobPortalEx();
            var runtimeReportResources = ReportDisplayUtility.GetRuntimeReportResources();  //Get the custom assembly scheme resources

            foreach (RuntimeCategoryResourceData node in runtimeReportResources)
            {
                if (node.ContainsSchemes)
                {
                    var runtimeReportResourceData = new List<ValidationNode>();
                    foreach (RuntimeReportResourceData curReport in node.ContainedReports)
                    {
                        if (curReport.ResourceType == ReportResourceType.ActiveXQueryReport
                            && curReport.CommandType == ReportCommandTypeEnum.Preview &&
                            !curReport.LaunchPreview)
                        {
                            var validationNode = new ValidationNode(curReport.Name,
                                $"Validate the reporting data for the {curReport.Name} scheme.", new ReportingSchemeData(curReport, jobPortalEx));

                            // In selected mode with no items selected, no handler is attached and
                            // the scheme is dropped. If every scheme in a category is dropped this
                            // way, the category node is not yielded either.
                            bool validationAdded = false;
                            if (selectedItems && jobPortalEx.Job.SelectedItems.Count > 0)
                            {
                                validationNode.PostSelectionLoad += GetSelectedReportingValidationInfo;
                                validationAdded = true;
                            }
                            else if (!selectedItems)
                            {
                                validationNode.PostSelectionLoad += GetJobReportingValidationInfo;
                                validationAdded = true;
                            }

                            if (validationAdded)
                            {
                                runtimeReportResourceData.Add(validationNode);
                            }
                        }
                    }

                    // Categories with no qualifying schemes produce no node at all.
                    if (runtimeReportResourceData.Any())
                    {
                        yield return new ValidationNode(node.Name,
                            $"The schemes associated with the {node.Name} category.", runtimeReportResourceData);
                    }
                }
            }
        }

        private IEnumerable<IMacroValidationNode> GetJobReportingValidationInfo(IMacroValidationNode node, IUIMacroCallbacks callbacks)
        {
            return GenerateReportingData(node, false, callbacks);                        
        }

        private IEnumerable<IMacroValidationNode> GetSelectedReportingValidationInfo(IMacroValidationNode node, IUIMacroCallbacks callbacks)
        {
            return GenerateReportingData(node, true, callbacks);
        }

        /// <summary>
        /// This is an iterator that never yields. Its whole effect is the OverrideValidationData
        /// side effect, so the prompt and the submit run only when a caller enumerates the result.
        /// </summary>
        private IEnumerable<IMacroValidationNode> GenerateReportingData(IMacroValidationNode node, bool selectionOnly, IUIMacroCallbacks callbacks)
        {
            if (node.ValidationData is ReportingSchemeData reportingValidation)
            {
                // The type test runs before the prompt, so a node that is not a ValidationNode is
                // never prompted. Pressing Cancel leaves the node holding its ReportingSchemeData.
                if (node is ValidationNode validationNode &&
                    (DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
                        "This will submit the selected scheme to allow us to get the generated data." + Environment.NewLine +
                        "Continue?",
                        "Submit Scheme", MessageButtons.ShowOKCancel, "ShowJobReportGeneration") == MessageButtons.OK))
                {
                    //Important that we turn the waiting cursor on or we will spin until the submit has completed. 
                    callbacks?.Cursor?.Invoke();
                    // Returns a dictionary of field lists keyed by data set. A null or empty
                    // result leads to the error message below.
                    var flattenedData =
                        ReportingValidation.GetReportingInfo(reportingValidation.ReportResourceData.Name, selectionOnly, reportingValidation.Portal);
                    // The empty data object is built first so that the node is overridden even
                    // when generation fails. CreateValidation then rejects it because it has no
                    // data sets.
                    var newData = new ReportingValidationData(reportingValidation.ReportResourceData.Name, selectionOnly);
                    if (flattenedData != null && flattenedData.Count > 0)
                    {                        
                        newData = CreateValidationData(flattenedData, reportingValidation.ReportResourceData.Name, selectionOnly);
                    }
                    else
                    {
                        DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
                            "No data was generated for the report.",
                            "Error Generating Scheme", MessageButtons.OK, "ErrorGeneratingScheme");
                    }

                    // After this, IsMyValidation accepts the node and ValidationFileName can build
                    // its baseline.
                    validationNode.OverrideValidationData(newData);
                }
            }
            // No child nodes are ever returned.
            yield break;
        }

        /// <summary>
        /// Gives callers that already hold the flattened dictionary the same file text that
        /// ValidationFileName produces.
        /// </summary>
        internal static string GenerateReportingFileData(Dictionary<string, List<IMacroReportingFieldInfo>> flattenedData,
            string reportResource, bool selectionOnly)
        {
            return GenerateReportingFileData(CreateValidationData(flattenedData, reportResource, selectionOnly));
        }
        #endregion

        #region Private and Internal Methods and Properties
        /// <summary>
        /// Each key/value pair becomes one data set. The value lists are stored by reference rather
        /// than rebuilt.
        /// </summary>
        private static ReportingValidationData CreateValidationData(Dictionary<string, List<IMacroReportingFieldInfo>> flattenedData,
            string reportResource, bool selectionOnly)
        {
            var reportData = new ReportingValidationData(reportResource, selectionOnly);
            foreach (KeyValuePair<string, List<IMacroReportingFieldInfo>> curData in flattenedData)
            {
                var dataSetData = new ReportingValidationDataSetData(curData.Key, curData.Value);
                reportData.AddDataSet(dataSetData);
            }

            return reportData;
        }

        /// <summary>
        /// Each field produces a row with DataSet, Description, DisplayName, FieldName and Type,
        /// followed by one row for each of its values that has only DataSet, FieldName and Value. A
        /// field with values "A" and "B" therefore yields three rows.
        /// </summary>
        private static string GenerateReportingFileData(ReportingValidationData reportData)
        {
            var curLines = new List<Dictionary<ReportingValidation.ReportingValidationItems, string>>();
            foreach (ReportingValidationDataSetData curDataSet in reportData.GeneratedDataSets)
            {
                foreach (IMacroReportingFieldInfo reportingFieldInfo in curDataSet.FlattenedReportingValidationData)
                {
                    //Add the Data Field
                    var values = new Dictionary<ReportingValidation.ReportingValidationItems, string>();
                    values.Add(ReportingValidation.ReportingValidationItems.DataSet, reportingFieldInfo.DataSet);
                    values.Add(ReportingValidation.ReportingValidationItems.Description, reportingFieldInfo.Description);
                    values.Add(ReportingValidation.ReportingValidationItems.DisplayName, reportingFieldInfo.DisplayName);
                    values.Add(ReportingValidation.ReportingValidationItems.FieldName, reportingFieldInfo.InternalName);
                    values.Add(ReportingValidation.ReportingValidationItems.Type, reportingFieldInfo.Type.ToString());                    
                    curLines.Add(values);

                    //Add the invidivual values (if applicable)
                    foreach (string value in reportingFieldInfo.Values)
                    {
                        var curValues = new Dictionary<ReportingValidation.ReportingValidationItems, string>();
                        curValues.Add(ReportingValidation.ReportingValidationItems.DataSet, reportingFieldInfo.DataSet);
                        curValues.Add(ReportingValidation.ReportingValidationItems.FieldName, reportingFieldInfo.InternalName);
                        curValues.Add(ReportingValidation.ReportingValidationItems.Value, value);
                        curLines.Add(curValues);
                    }
                }
            }

            // The strings returned by GenerateBaselineFileData are concatenated with no separator
            // added here.
            return string.Join("", BaseValidation.GenerateBaselineFileData("ReportFieldData", curLines));
        }
        #endregion
    }
}
