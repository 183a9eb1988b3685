using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.Helper.OutputContext;
using IncludeFileDefinition = LormeNix.Reporting.ReportEngine.DataCollation.IncludeFileDefinition;
using IInteractiveIncludeFile = LormeNix.Reporting.ReportEngine.DataCollation.IInteractiveIncludeFile;
using IInteractiveIncludeMultipleFiles = LormeNix.Reporting.ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.UI.SelectionAPI
{
    /// <summary>
    /// Implementation of <see cref="IReportingHeadlessProcessingApi"/>
    /// </summary>
    public partial class ReportingHeadlessProcessingApi : IReportingHeadlessProcessingApi
    {
        //---- PUBLIC ----------------------------------------------

        /// <summary>
        /// Initialise headless processing
        /// </summary>
        public void InitialiseHeadlessProcessing()
        {
            // Prepares validation, infrastructure, report engine and security support. It is
            // needed before any headless validation or queuing call.
            FusionIntegrationHelper.InitializeValidation();
            FusionIntegrationHelper.InitializeInfrastructure();
            FusionIntegrationHelper.InitializeReportEngine();
            FusionIntegrationHelper.InitializeSecurity();
        }

        /// <summary>
        /// Validate the given selection for headless processing
        /// </summary>
        /// <param name="selectedSchemeId"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        public HeadlessValidationResult ValidateForHeadlessProcessing(Guid selectedSchemeId, bool failQuickly, out IEnumerable<string> messages)
        {
            // By default, assume we're valid, do no messages hae been added
            var isValid = true;
            // Warnings go into the same list as errors. Only isValid tells them apart when the
            // result is picked at the end.
            var messageList = new List<string>();

            // Disable automatic pop-ups as we aren't doing this interactively - we don't want stuff in Taskbar
            ProgressHelper.IsProcessingHeadless = true;

            // Try and get a scheme
            string errorMessage;
            SelectionRuntimeData schemeData;
            // The headless flag is already set here, so any progress shown while loading or
            // validating avoids pop-ups. It is cleared again before the method returns.
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectedSchemeId, out schemeData, out errorMessage))
            {
                // Only a scheme can run headless. A plain report is always reported as Invalid.
                if (schemeData.IsScheme)
                {
                    // Is scheme, do validation
                    var scheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().GetByName(schemeData.Name);
                    // ValidateScheme appends to messageList. With failQuickly it stops at the
                    // first failing step; without it, every problem is listed.
                    isValid = ValidateScheme(scheme, failQuickly, messageList);
                }
                else
                {
                    // Is report, user error
                    isValid = false;
                    messageList.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_SelectedReportError"));
                }
            }
            else
            {
                // Failed to read selection, set message as error
                isValid = false;
                messageList.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_ErrorLoadingSelectionMessage"));
                // The loader's own error text follows the generic message, so callers see both.
                messageList.Add(errorMessage);
            }

            // Reset automatic pop-ups
            ProgressHelper.IsProcessingHeadless = false;

            // Return the result
            messages = messageList;
            
            // Valid with no messages gives Valid, and valid with messages gives Warnings. Any
            // failure gives Invalid, even if warnings were also recorded.
            if (isValid && messageList.Count == 0)
            {
                return HeadlessValidationResult.Valid;
            }
            if (isValid)
            {
                return HeadlessValidationResult.Warnings;
            }
            return HeadlessValidationResult.Invalid;
        }

        /// <summary>
        /// Process the given selection in headless mode, with the given context
        /// </summary>
        /// <param name="selectionId"></param>
        /// <param name="primaryContext"></param>
        /// <param name="secondaryContext"></param>
        /// <param name="headlessProcessingRequestId"></param>
        /// <param name="message"></param>
        public bool ProcessHeadless(Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out Guid headlessProcessingRequestId, out string message)
        {
            // By default we have not processed anything
            message = string.Empty;
            // The defaults hold on every failure path: an empty request id and false. On a failed
            // lookup, message carries the loader's error text.
            headlessProcessingRequestId = Guid.Empty;
            var processSucceeded = false;

            // Disable automatic pop-ups as we aren't doing this interactively
            ProgressHelper.IsProcessingHeadless = true;

            // Try and get a scheme
            SelectionRuntimeData schemeData;
            if (SelectionRuntimeData.TryGetSelectionRuntimeData(selectionId, out schemeData, out message))
            {
                if (schemeData.IsScheme)
                {
                    // Get the scheme
                    var scheme = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>().GetByName(schemeData.Name);

                    // Do a simple validation which returns as soon as a problem is found
                    var messages = new List<string>();
                    // Validation runs with failQuickly set. Warnings alone do not block queuing;
                    // only a false result does.
                    if (ValidateScheme(scheme, true, messages))
                    {
                        // Queue the scheme for processing
                        headlessProcessingRequestId = Helper.HeadlessProcessing.HeadlessProcessingQueue.Instance.QueueScheme(scheme, primaryContext, secondaryContext);
                        message = ReportingResourceHelper.GetResourceString("ReportingHeadlessProcessingApi_SchemeQueuedMessage");
                        processSucceeded = true;
                    }
                    else
                    {
                        // Use the reason of failure as message text
                        message = string.Format(ReportingResourceHelper.GetResourceString("ReportingHeadlessProcessingApi_SchemeQueuingErrorFormat"), messages[messages.Count-1]);
                    }
                }
                else
                {
                    // Can't process a report, set abort message
                    message = ReportingResourceHelper.GetResourceString("ReportingHeadlessProcessingApi_ProcessReportError");
                }
            }

            // If queueing fails, reset automatic pop-ups
            if (!processSucceeded && !HeadlessProcessingHelper.IsProcessingHeadless)
            {
                // After a successful queue the flag stays set. After a failure it is cleared only
                // when HeadlessProcessingHelper.IsProcessingHeadless is false.
                ProgressHelper.IsProcessingHeadless = false;
            }
            
            // Let calling code know if we succeeded
            return processSucceeded;
        }

        /// <summary>
        /// Process the given selection in headless mode, with no provided context. Essentially, this operation is designed
        /// for selections that contain no input requirement. The usefulness of this method is limited. You are highly 
        /// recommended to used other overloads of this method in production code, not this method.
        /// </summary>
        /// <param name="selectionId">The selection id to process</param>
        /// <param name="headlessProcessingRequestId">If the queue succeeds, the id of the request is returned here</param>
        /// <param name="message">Informational and/or error message</param>
        public bool ProcessHeadless(Guid selectionId, out Guid headlessProcessingRequestId, out string message)
        {
            return ProcessHeadless(selectionId, null, null, out headlessProcessingRequestId, out message);
        }

        /// <summary>
        /// Determines the <see cref="HeadlessProcessingStatus"/> for the request with the given id
        /// </summary>
        /// <param name="headlessProcessingRequestId">The id of the request</param>
        /// <param name="message">More information on the request status</param>
        public HeadlessProcessingStatus GetRequestStatus(Guid headlessProcessingRequestId, out string message)
        {
            var requestStatus = HeadlessProcessingHelper.GetRequestStatus(headlessProcessingRequestId, out message);
            // Only the Queued status is refined. Every other status and its message pass straight
            // through.
            if (requestStatus == HeadlessProcessingStatus.Queued)
            {
                var index = HeadlessProcessingQueue.Instance.GetQueueIndex(headlessProcessingRequestId);
                if (index != -1)
                {
                    // The position is the raw value from GetQueueIndex, formatted as is.
                    message = string.Format(ReportingResourceHelper.GetResourceString("ReportingHeadlessProcessingApi_QueuePositionFormat"), index);
                    return requestStatus;
                }
                // An index of -1 means the request has left the queue since the first check, so
                // the status is read again.
                return HeadlessProcessingHelper.GetRequestStatus(headlessProcessingRequestId, out message);
            }
            return requestStatus;
        }

        /// <summary>
        /// Flush any finished requests in the headless processing queue. This method will check all in
        /// progress requests and flush any that are finished.
        /// </summary>
        /// <returns>True if any request were successfully flushed/removed</returns>
        public bool FlushFinisihedRequests()
        {
            return HeadlessProcessingHelper.FlushFinishedRequests();
        }

        /// <summary>
        /// Shuts down the headless processing queue
        /// </summary>
        public void ShutdownQueue()
        {
            HeadlessProcessingQueue.Shutdown();
        }

        //---- PRIVATE ---------------------------------------------

        /// <summary>
        /// Validate the given scheme for headless processing
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        private static bool ValidateScheme(OutputScheme scheme, bool failQuickly, List<string> messages)
        {
            // By default we are valid
            var isValid = true;

            // First, report definitions
            // --------------------------
            // Validate all report definition delivery requirements in turn
            var promptsForFileNames = false;
            // isValid accumulates with &=, so one failing report keeps the whole scheme invalid.
            // promptsForFileNames becomes true if any report's delivery inherits from the scheme.
            foreach (var outputReport in scheme.OutputReports)
            {
                bool promptsForFileName;
                isValid &= ValidateDeliveryDefinition(outputReport.DeliveryDefinition, failQuickly, messages, out promptsForFileName);
                promptsForFileNames |= promptsForFileName;
                // With failQuickly the loop stops at the first invalid report. Otherwise every
                // report is checked so all errors are listed.
                if (!CanContinue(isValid, failQuickly))
                {
                    break;
                }
            }

            // Now scheme level requirements
            // ------------------------------
            // Validate scheme output definition
            if (CanContinue(isValid, failQuickly) && promptsForFileNames)
            {
                bool inheritsFromScheme;
                // The scheme's own delivery definition is checked only when at least one report
                // inherits it. Its out flag is not used.
                isValid &= ValidateDeliveryDefinition(scheme.DeliveryDefinition, failQuickly, messages, out inheritsFromScheme);
            }

            // Now scheme requirements
            // ------------------------

            // Validate data collation
            if (CanContinue(isValid, failQuickly) && scheme.CollationFlow != null)
            {
                // A scheme with no collation flow skips this step.
                isValid &= ValidateCollationFlow(scheme.CollationFlow, scheme, failQuickly, messages);
            }

            // Validate scheme input
            if (CanContinue(isValid, failQuickly))
            {
                // Realise templates to ensure we can get hold of the DTD structure correctly
                ReportDefinitionManagerBC.RealiseTemplatesForEntity<OutputScheme>(null, scheme, false);

                // Check for library context
                AddSchemeContextWarnings(scheme, messages);

                // Check for parameters
                if (PromptsForParameterInput(scheme))
                {
                    // Context and parameter checks only add warnings; nothing in this block
                    // changes isValid. With failQuickly they are skipped once an error has been
                    // found.
                    messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_ParametersWarning"));
                }
            }

            // Return whether we are ok to continue
            return isValid;
        }

        /// <summary>
        /// Validate the given delivery definition for headless processing
        /// </summary>
        /// <param name="deliveryDefinition"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <param name="inheritsFromScheme">
        /// Set to true if the delivery definition is set to inherit from scheme output definition
        /// </param>
        /// <returns></returns>
        private static bool ValidateDeliveryDefinition(DeliveryDefinition deliveryDefinition, bool failQuickly, List<string> messages, out bool inheritsFromScheme)
        {
            var isValid = true;
            inheritsFromScheme = false;

            // Use target type to step through validation...
            switch (deliveryDefinition.TargetType)
            {
                // Target types not listed here pass with no messages. Inherited also passes; it
                // only sets the out flag.
                case TargetType.Printer:
                    // Printer validation records at most one message and returns at once, so it
                    // takes no failQuickly.
                    isValid = ValidatePrinterDeliveryDefinition(deliveryDefinition, messages);
                    break;

                case TargetType.File:
                    isValid = ValidateFileDeliveryDefinition(deliveryDefinition, failQuickly, messages);
                    break;

                case TargetType.EmailAttach:
                case TargetType.EmailDistribution:
                    isValid = ValidateEmailDeliveryDefinition(deliveryDefinition, failQuickly, messages);
                    break;

                case TargetType.Inherit:
                    inheritsFromScheme = true;
                    break;
            }

            // Return our validity
            return isValid;
        }

        /// <summary>
        /// Validate a printer based delivery definition for headless processing
        /// </summary>
        /// <param name="deliveryDefinition"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        private static bool ValidatePrinterDeliveryDefinition(DeliveryDefinition deliveryDefinition, List<string> messages)
        {
            // A missing printer selection type, or any type other than the two below, passes with
            // no messages.
            if (deliveryDefinition.PrinterSelectionType.HasValue)
            {
                var printerSelectionType = deliveryDefinition.PrinterSelectionType.GetValueOrDefault();
                switch (printerSelectionType)
                {
                    case PrinterSelectionType.UseASpecificLogicalPrinter:

                        // A logical printer will work if single company
                        if (LoggedInUserHelper.IsSingleCompanyOrganization)
                        {
                            // Include warning as it may fail at runtime
                            messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_LogicalPrintersSingleFacilityWarning"));
                            return true;
                        }

                        // Is not single facility, so won't work
                        messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_UsesLogicalPrintersError"));
                        return false;

                    case PrinterSelectionType.PromptUserForPrinter:

                        // A prompt option will never work
                        messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_PromptForPrintersError"));
                        return false;
                }
            }

            // Is ok
            return true;
        }

        /// <summary>
        /// Validate a file based delivery definition for headless processing
        /// </summary>
        /// <param name="deliveryDefinition"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        private static bool ValidateFileDeliveryDefinition(DeliveryDefinition deliveryDefinition, bool failQuickly, List<string> messages)
        {
            var isValid = true;

            // File output to user document library normally works fine, except
            // that it is not a path, so is not a valid file name.
            if (deliveryDefinition.FilePath != null && OutputContextHelper.FileDeliveryDefinitionTargetsDocumentsFolder(deliveryDefinition))
            {
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_TargetsDocumentsFolderError"));
                isValid = false;
            }

            // Do additional checks
            if (CanContinue(isValid, failQuickly))
            {
                // Check what we do with the file (if anyting) after creation
                if (deliveryDefinition.FileOpenWithType.HasValue)
                {
                    // After a documents-folder error with failQuickly, these checks are skipped.
                    // Without failQuickly they still run and may add more messages.
                    switch (deliveryDefinition.FileOpenWithType.GetValueOrDefault())
                    {
                        case FileOpenWithType.LogicalProgram:

                            // A logical program will work if single company
                            if (LoggedInUserHelper.IsSingleCompanyOrganization)
                            {
                                // Include warning as it may fail at runtime
                                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_LogicalProgramsSingleFacilityWarning"));
                            }
                            else
                            {
                                // Is not single facility, so won't work
                                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_UsesLogicalProgramsError"));
                                isValid = false;
                            }
                            break;

                        case FileOpenWithType.PhysicalProgram:

                            // This will often fail as the physical program only works on the originators machine
                            // So we should warn the user
                            messages.Add(string.Format(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_PhysicalProgramsWarningFormat"), deliveryDefinition.FilePhysicalProgram));
                            break;

                        case FileOpenWithType.AssociatedProgram:

                            // This should work...
                            messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_AssociatedProgramsWarning"));
                            // Even this case adds a message. A scheme using it is therefore
                            // reported as Warnings rather than Valid.
                            break;
                    }
                }
            }

            // Return whether we are Ok to continue
            return isValid;
        }

        /// <summary>
        /// Validate an email delivery definition for headless processing
        /// </summary>
        /// <param name="deliveryDefinition"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        private static bool ValidateEmailDeliveryDefinition(DeliveryDefinition deliveryDefinition, bool failQuickly, List<string> messages)
        {
            var isValid = true;

            // Look through additional attachments to see if we prompt for files
            foreach (var attachment in DeliveryDefinition.AdditionalAttachmentsFromXml(deliveryDefinition.AdditionalAttachments))
            {
                // Attachments are loaded from the definition's XML. Only the first prompting
                // attachment is reported, since one makes the definition invalid.
                if (attachment.PromptForAttachments)
                {
                    // This is always an error
                    messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_PromptsForAttachmentsError"));
                    isValid = false;
                    break;
                }
            }

            // Email to file normally works fine, except we cannot email from the users document library folder, as this
            // is not typically a valid automation context.
            if (CanContinue(isValid, failQuickly) && OutputContextHelper.EmailDeliveryDefinitionTargetsDocumentsFolder(deliveryDefinition))
            {
                // The same documents-folder check covers both email target types. It is skipped
                // after an attachment error when failQuickly is set.
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_TargetsDocumentsFolderError"));
                isValid = false;
            }

            // Return whether we are ok to continue
            return isValid;
        }

        /// <summary>
        /// Validate the given collation flow for headless processing
        /// </summary>
        /// <param name="collationFlow"></param>
        /// <param name="scheme"></param>
        /// <param name="failQuickly"></param>
        /// <param name="messages"></param>
        /// <returns></returns>
        private static bool ValidateCollationFlow(CollationFlow collationFlow, OutputScheme scheme, bool failQuickly, List<string> messages)
        {
            // Validate the flow, collating info as we go
            var hasInfo = new CollationFlowInfo();
            // Node validation decides the result and fills hasInfo. The four flags below only add
            // messages and never change isValid, so they move the result between Valid and
            // Warnings.
            var isValid = ValidateCollationFlowNode(collationFlow.Root, scheme, failQuickly, messages, hasInfo);

            // If dynamic contributions present, we notify user in case it is a concern.
            if (hasInfo.HasDynamicInclusion)
            {
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_DynamicInclusionWarning"));
            }
            if (hasInfo.HasDynamicRepeat)
            {
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_DynamicRepeatWarning"));
            }

            // Warn user that interactive additional files will cause problems
            if (hasInfo.HasInteractiveIncludeFile)
            {
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_InteractiveIncludeFileError"));
            }
            if (hasInfo.HasInteractiveProcessingCommand)
            {
                messages.Add(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_InteractiveProcessingCommandError"));
            }
            return isValid;
        }

        /// <summary>
        /// Validate a node of the collation flow and the nodes beneath it: an include file that
        /// asks the user for its files, or a processing command that asks for input, can't run
        /// headless. Dynamic inclusion and repeat are only collated into hasInfo.
        /// </summary>
        private static bool ValidateCollationFlowNode(CollationFlowNode node, OutputScheme scheme, bool failQuickly, List<string> messages, CollationFlowInfo hasInfo)
        {
            if (node == null)
            {
                return true;
            }

            var isValid = true;
            foreach (var modifier in node.Modifiers)
            {
                var dynamicModifier = modifier as DynamicModifier;
                if (dynamicModifier != null)
                {
                    hasInfo.HasDynamicInclusion |= dynamicModifier.HasDynamicInclusion;
                    hasInfo.HasDynamicRepeat |= dynamicModifier.HasDynamicRepeat;
                }
            }

            var includeFileNode = node as IncludeFileNode;
            IncludeFileDefinition includeFileDefinition;
            if (includeFileNode != null
                && EntityDataProviderHelper.TryFindIncludeFileDefinition(includeFileNode.IncludeFileId, scheme, null, out includeFileDefinition)
                && (includeFileDefinition is IInteractiveIncludeFile || includeFileDefinition is IInteractiveIncludeMultipleFiles))
            {
                hasInfo.HasInteractiveIncludeFile = true;
                isValid = false;
            }

            var processingCommandNode = node as ProcessingCommandNode;
            if (processingCommandNode != null && processingCommandNode.InteractiveCommand)
            {
                hasInfo.HasInteractiveProcessingCommand = true;
                isValid = false;
            }

            foreach (var child in node.Children)
            {
                if (!isValid && failQuickly)
                {
                    break;
                }
                isValid &= ValidateCollationFlowNode(child, scheme, failQuickly, messages, hasInfo);
            }
            return isValid;
        }

        /// <summary>
        /// Add context warnings for the given scheme
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="messages"></param>
        private static void AddSchemeContextWarnings(OutputScheme scheme, List<string> messages)
        {
            // Look for warnings
            var requirements = new OutputSchemeRuntimeRequirements(scheme);
            // A Library primary context needs no input, so no message is added, even when
            // secondary input is needed. Otherwise the primary type is named, plus the secondary
            // type when secondary input is also needed.
            if (requirements.InferredPrimaryContextType != DataContextType.Library && requirements.NeedsSecondaryContextInput)
            {
                // Set appropriate warning that both primary and secondary context is required
                messages.Add(string.Format(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_PrimaryAndSecondaryContextWarningFormat"), GetDisplayDataContextType(requirements.InferredPrimaryContextType), GetDisplayDataContextType(requirements.InferredSecondaryContextType)));
            }
            else if (requirements.InferredPrimaryContextType != DataContextType.Library)
            {
                // Just alert them that primary is required
                messages.Add(string.Format(ReportingResourceHelper.GetResourceString("HeadlessProcessingValidation_PrimaryContextRequiredWarningFormat"), GetDisplayDataContextType(requirements.InferredPrimaryContextType)));
            }
        }

        /// <summary>
        /// Does the scheme prompt for parameters
        /// </summary>
        private static bool PromptsForParameterInput(OutputScheme scheme)
        {
            // Check each report in turn
            var promptsForParameters = false;
            foreach (var outputReport in scheme.OutputReports)
            {
                // Look for parameters to satisfy
                var report = new RDLParser(outputReport.ReportDefinition.Template, outputReport.ReportDefinition.EntityId).Parse();
                var requiredParameters = report.ReportDefinition.RequiredParameters;
                if (requiredParameters != null)
                {
                    foreach (var requiredParameter in requiredParameters)
                    {
                        // A parameter forces a prompt only when it allows neither blank nor null,
                        // and has no default or an invalid default.
                        if (!requiredParameter.AllowBlank && !requiredParameter.Nullable)
                        {
                            if (!requiredParameter.HasDefaultValue || !requiredParameter.IsDefaultValueValid(report))
                            {
                                promptsForParameters = true;
                                // This break leaves only the inner loop. The remaining reports are
                                // still parsed after a prompt is found.
                                break;
                            }
                        }
                    }
                }
            }

            return promptsForParameters;
        }

        /// <summary>
        /// Are we ok to continue
        /// </summary>
        /// <returns></returns>
        private static bool CanContinue(bool isValid, bool failQuickly)
        {
            // Valid: continue. Invalid with failQuickly: stop. Invalid without failQuickly:
            // continue, so every message is collected.
            return isValid || !failQuickly;
        }

        /// <summary>
        /// Get the display string for the given data context type.
        /// </summary>
        /// <param name="contextType">The data context type</param>
        /// <returns>The human readable description</returns>
        private static string GetDisplayDataContextType(DataContextType contextType)
        {
            // The resource key is built from the enum name, e.g. Library gives
            // "DesignerModel_DataContextType_Library". A new enum member needs a matching
            // resource.
            return ReportingResourceHelper.GetResourceString("DesignerModel_DataContextType_" + contextType);
        }

        /// <summary>
        /// Helper class to collate info for collation flow validation
        /// </summary>
        private class CollationFlowInfo
        {
            /// <summary>
            /// All flags start false. Node validation sets them, and ValidateCollationFlow only
            /// reads them afterwards.
            /// </summary>
            private bool _hasDynamicInclusion;
            private bool _hasDynamicRepeat;
            private bool _hasInteractiveIncludeFile;
            private bool _hasInteractiveProcessingCommand;

            /// <summary>
            /// Does the collation flow contain a dynamic inclusion item?
            /// </summary>
            public bool HasDynamicInclusion
            {
                get { return _hasDynamicInclusion; }
                set { _hasDynamicInclusion = value; }
            }

            /// <summary>
            /// Does the collation flow contain a dynamic repeat settings?
            /// </summary>
            public bool HasDynamicRepeat
            {
                get { return _hasDynamicRepeat; }
                set { _hasDynamicRepeat = value; }
            }

            /// <summary>
            /// Does the collation flow contain an interactive include file?
            /// </summary>
            public bool HasInteractiveIncludeFile
            {
                get { return _hasInteractiveIncludeFile; }
                set { _hasInteractiveIncludeFile = value; }
            }

            /// <summary>
            /// Does the collation flow contain an interactive processing command?
            /// </summary>
            public bool HasInteractiveProcessingCommand
            {
                get { return _hasInteractiveProcessingCommand; }
                set { _hasInteractiveProcessingCommand = value; }
            }
        }
    }
}
