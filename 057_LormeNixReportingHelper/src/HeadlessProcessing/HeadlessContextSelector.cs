using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Reporting.BusinessExceptions.DataCollation;

namespace LormeNix.Reporting.Helper.HeadlessProcessing
{
    using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;
    using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;

    public class HeadlessContextSelector
    {
        #region Fields

        // Command line data provider key
        private const string CommandLineDataProviderKey = "FromCommandLine";

        // Constructor parameters
        private OutputScheme _scheme;
        private OutputSchemeRuntimeRequirements _runtimeRequirements;

        // Selected context source
        private IContextManager _contextManager;
        private string _dataProviderKey;

        // Selected primary context and its parameter context
        private DataContextPart _primaryContext;
        private Context _parameterContext;

        // Selected secondary context
        private List<DataContextPart> _secondaryContext;

        // Original selected primary context and its parameter context
        private DataContextPart _originalPrimaryContext;

        // Original selected secondary context
        private List<DataContextPart> _originalSecondaryContext;

        // Other fields
        private string _seatId;

        #endregion

        #region Constructors

        public HeadlessContextSelector(OutputScheme scheme, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext)
        {
            _scheme = scheme;

            if (scheme != null)
            {
                _runtimeRequirements = new OutputSchemeRuntimeRequirements(scheme);
            }

            _primaryContext = primaryContext;

            if (secondaryContext != null)
            {
                _secondaryContext = new List<DataContextPart>(secondaryContext);
            }

            // Must run after the primary and secondary fields are set, because it clones them and
            // loads the context manager from the primary part.
            ApplyOriginalContextSelection();
        }

        #endregion

        #region Public Properties

        public OutputScheme Scheme
        {
            get { return _scheme; }
        }

        public IContextManager ContextManager
        {
            get { return _contextManager; }
        }

        public DataContextPart PrimaryContext
        {
            get { return _primaryContext; }
        }

        public ReadOnlyCollection<DataContextPart> SecondaryContext
        {
            get { return (_secondaryContext != null) ? _secondaryContext.AsReadOnly() : null; }
        }

        public ReadOnlyCollection<DataContextPart> FullContext
        {
            get { return GetReadOnlyContextCollection(_primaryContext, _secondaryContext); }
        }

        public ReadOnlyCollection<DataContextPart> OriginalContext
        {
            get { return GetReadOnlyContextCollection(_originalPrimaryContext, _originalSecondaryContext); }
        }

        public Context ParameterContext
        {
            get { return _parameterContext; }
        }

        public CollationFlow CollationFlow
        {
            get { return _scheme.CollationFlow; }
        }

        public string SeatId
        {
            get { return _seatId; }
        }

        #endregion

        #region Private Properties

        private bool IsCommandLineSelection
        {
            get { return _dataProviderKey == CommandLineDataProviderKey; }
        }

        private IContextManager TargetContextManager
        {
            get { return _runtimeRequirements.PrimaryContextManager; }
        }

        private DataContextType InferredPrimaryContextType
        {
            get { return _runtimeRequirements.InferredPrimaryContextType; }
        }

        private IList<DataContextType> AllowedContextTypes
        {
            get { return _runtimeRequirements.AllowedContextTypes; }
        }

        private DataContextType InferredSecondaryContextType
        {
            get { return _runtimeRequirements.InferredSecondaryContextType; }
        }

        #endregion

        #region Private Methods

        private void ApplyOriginalContextSelection()
        {
            if (_primaryContext != null)
            {
                // Record the original contexts in case we need to convert them later
                _originalPrimaryContext = _primaryContext.Clone();
                // Each part is cloned, so later conversion or retargeting of the live contexts
                // never alters this copy; an empty or null secondary list is recorded as null.
                _originalSecondaryContext = CopyContextCollection(_secondaryContext);

                // Create the context manager from the primary context
                if (!String.IsNullOrWhiteSpace(_primaryContext.ContextManagerTypeName))
                {
                    IContextManager contextManager = null;

                    try
                    {
                        // A load failure is reported but not rethrown; _contextManager then stays
                        // null and EnsureContextManagersLoaded later substitutes the scheme's
                        // target manager.
                        contextManager = DataProviderHelper.LoadContextManagerFromAdapater(_primaryContext);
                    }
                    catch (Exception exception)
                    {
                        ExceptionHelper.Instance.ProcessException(exception);
                    }

                    if (contextManager != null)
                    {
                        // Set the original user context if the context manager supports it
                        IUsesOriginalUserDataContext usesOriginalUserContext = contextManager as IUsesOriginalUserDataContext;
                        if (usesOriginalUserContext != null)
                        {
                            usesOriginalUserContext.SetOriginalUserContext(this.OriginalContext);
                        }

                        // When the manager type maps to no known key, the key is cleared so the
                        // fallback below selects the command line provider.
                        if (!DataProviderHelper.TryGetDataProviderKeyFromContextManagerType(_primaryContext.ContextManagerTypeName, out _dataProviderKey))
                        {
                            _dataProviderKey = null;
                        }

                        _contextManager = contextManager;
                    }
                }
            }

            // The fallback also applies when there is no primary context or the manager failed to
            // load, so IsCommandLineSelection is true in all those cases.
            if (String.IsNullOrWhiteSpace(_dataProviderKey))
            {
                // When the context manager could not be loaded from the context,
                // fall back to the command line data provider behavior.
                // We cannot do any better than this here in the headless processing helper.

                _dataProviderKey = CommandLineDataProviderKey;
            }
        }

        public void TryGatherSchemeRequirements()
        {
            if (_scheme == null)
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_NoSchemeError");
            }

            // Check that the scheme is not targeting the documents folder
            // (since the user cannot browse for the folder or for a filename).
            if (HeadlessProcessingHelper.IsProcessingHeadless && OutputContextHelper.SchemeTargetsDocumentsFolder(_scheme))
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_FileTargetsDocumentsFolderError");
            }

            // Update the current context's data provider to match the user specified data provider
            if (this.InferredPrimaryContextType != DataContextType.None)
            {
                TryConvertCurrentContext();
            }

            // Validate and transform input parameters
            if (!ValidateInputParameters())
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptParameterInputError");
            }

            // Check that all targets have a mapping
            ValidateMappedPrintersAndPrograms();

            // Replace the context manager's original user context context
            ReplaceContextManagerOriginalContext(this.TargetContextManager, this.OriginalContext);

            // Update the data provider key based on the final context
            _contextManager = this.TargetContextManager;
            // After this the key always comes from the scheme requirements, even for a command
            // line selection.
            _dataProviderKey = _runtimeRequirements.PrimaryDataProviderKey;

            // Update the parameter context based on the final context
            _parameterContext = GetParameterContext(_primaryContext);

            // Cache the seat id here so we don't calculate it back in the middle of the object tree
            _seatId = LoggedInUserHelper.SeatId;
        }

        private void TryConvertCurrentContext()
        {
            if (_originalPrimaryContext == null)
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_NoPrimaryContextError");
            }

            // Make sure the current context manager is loaded
            if (!EnsureContextManagersLoaded())
            {
                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PrimaryContextManagerUnloadedError");
            }

            // Determine if it is necessary to convert the primary context
            bool originalContextSet = false;
            // Reference comparison: a manager loaded from the context is a different instance from
            // the scheme's target even when both are the same type, so in that case the primary
            // context is always converted.
            bool usingCurrentPrimaryContextManager = (_contextManager == this.TargetContextManager);
            DataContextPart primaryContext = null; // in case conversion is not necessary

            // Conversion is skipped only when the current manager is already the target and the
            // primary part's type is the inferred type or one of the allowed types; primaryContext
            // then stays null, meaning "unchanged".
            if (!usingCurrentPrimaryContextManager || !CanUsePrimaryContext())
            {
                try
                {
                    // Set the original user context
                    if (usingCurrentPrimaryContextManager)
                    {
                        // The original user context is pushed into the target manager at most
                        // once, before the first conversion, because conversion with the current
                        // manager may read it.
                        EnsureOriginalContextSet(ref originalContextSet);
                    }

                    // Convert the current primary context
                    if (!DataProviderHelper.TryConvertContextPart(_primaryContext, GetContextManagerTypeName(this.TargetContextManager), this.InferredPrimaryContextType, this.AllowedContextTypes, out primaryContext))
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PrimaryContextConversionError");
                    }
                }
                catch (HeadlessProcessingException)
                {
                    // Let these exceptions propagate
                    throw;
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);

                    HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PrimaryContextConversionError");
                }
            }

            ReadOnlyCollection<DataContextPart> newSecondaryContext = null;

            // Check if it is necessary to convert the secondary context
            if (NeedsSecondaryContext(GetPrimaryContext(primaryContext)))
            {
                // Check if a current secondary context exists
                if (CollectionHelper.IsNullOrEmpty(_secondaryContext))
                {
                    HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_NoSecondaryContextError");
                }
                // Check to see if the current secondary context is already in the desired format
                else if (usingCurrentPrimaryContextManager && this.InferredSecondaryContextType == GetSafeContextType(_secondaryContext[0]))
                {
                    // Nothing to change when the primary context was not converted
                    if (primaryContext == null)
                    {
                        // Returning here also skips the substitution steps below, so the primary
                        // and secondary contexts are left exactly as they were.
                        return;
                    }

                    // Update the current secondary context to use the new primary context as its parent
                    newSecondaryContext = _secondaryContext.ToList().AsReadOnly();

                    // Only secondary parts that already have a parent are repointed to the
                    // converted primary part; parts with a null parent are left unparented.
                    RetargetSecondaryContextParent(newSecondaryContext, primaryContext);
                }
                else
                {
                    // Set the original user context
                    if (usingCurrentPrimaryContextManager)
                    {
                        EnsureOriginalContextSet(ref originalContextSet);
                    }

                    // Conversion passes the current manager's type name, not the target's, because
                    // the secondary parts still belong to the current data provider.
                    if (!TryConvertSecondaryContext(GetPrimaryContext(primaryContext), out newSecondaryContext))
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_SecondaryContextConversionError");
                    }
                }
            }

            // Substitute converted primary context
            if (primaryContext != null)
            {
                // Only fills in a missing manager type name; a name the converter already set is
                // kept.
                UpdateContextManagerTypeName(primaryContext, GetContextManagerTypeName(this.TargetContextManager));

                UpdatePrimaryContext(primaryContext);
            }

            // A null result clears the secondary context, which happens whenever no secondary
            // context is needed.
            UpdateSecondaryContext(newSecondaryContext);
        }

        /// <summary>
        /// Checks if the current context manager is populated and loads it from the primary context if it is not.
        /// Also resolves the command line context for the context if it needs it.
        /// </summary>
        private bool EnsureContextManagersLoaded()
        {
            // Check if the context manager is loaded
            if (this.IsCommandLineSelection || _contextManager == null)
            {
                // Cannot created a context manager from the target data provider
                if (this.TargetContextManager == null)
                {
                    return false;
                }

                if (this.IsCommandLineSelection)
                {
                    // This occurs whenever all the context parts are specified on the command line.

                    UpdateContextToMatchScheme();
                }

                // Assign the context manager to the target context manager
                if (_contextManager == null)
                {
                    // A manager already loaded from the context is kept; only a missing one is
                    // replaced by the target.
                    _contextManager = this.TargetContextManager;
                }

                // Check if the context manager needs to resolve command line contexts
                IResolvesCommandLineContext resolvesCommandLineContext = _contextManager as IResolvesCommandLineContext;
                if (resolvesCommandLineContext != null)
                {
                    try
                    {
                        // FullContext is rebuilt from the current fields, so it includes the
                        // manager type names set by UpdateContextToMatchScheme just above.
                        resolvesCommandLineContext.ResolveCommandLineContexts(this.FullContext);
                    }
                    catch (Exception exception)
                    {
                        ExceptionHelper.Instance.ProcessException(exception);

                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PrimaryContextConversionError");
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the selected primary and secondary contexts to match the data provider required by the current scheme.
        /// </summary>
        /// <remarks>
        /// This is only useful when the current context was created from the command line arguments.
        /// </remarks>
        private void UpdateContextToMatchScheme()
        {
            // Determine the primary data provider key from the target context manager
            _dataProviderKey = _runtimeRequirements.PrimaryDataProviderKey;

            // Update the selected primary and secondary contexts
            string dataProviderName = GetContextManagerTypeName(this.TargetContextManager);
            UpdateContextManagerTypeName(_primaryContext, dataProviderName);

            if (_secondaryContext != null)
            {
                foreach (DataContextPart secondaryContext in _secondaryContext)
                {
                    UpdateContextManagerTypeName(secondaryContext, dataProviderName);
                }
            }
        }

        private void EnsureOriginalContextSet(ref bool originalContextSet)
        {
            if (!originalContextSet)
            {
                IUsesOriginalUserDataContext usesOriginalUserContext = this.TargetContextManager as IUsesOriginalUserDataContext;
                if (usesOriginalUserContext != null)
                {
                    usesOriginalUserContext.SetOriginalUserContext(this.OriginalContext);
                }

                // Set even when the target manager does not use an original user context, so the
                // check is done only once per conversion.
                originalContextSet = true;
            }
        }

        private bool CanUsePrimaryContext()
        {
            DataContextType primaryContextType = GetSafeContextType(_primaryContext);
            // A null primary part reports None, so it passes only when the inferred type is also
            // None.
            if (primaryContextType == this.InferredPrimaryContextType)
            {
                return true;
            }
            else if (!CollectionHelper.IsNullOrEmpty(this.AllowedContextTypes))
            {
                if (this.AllowedContextTypes.Contains(primaryContextType))
                {
                    return true;
                }
            }

            return false;
        }

        private DataContextPart GetPrimaryContext(DataContextPart convertedPrimaryContext)
        {
            return (convertedPrimaryContext != null) ? convertedPrimaryContext : _primaryContext;
        }

        private bool NeedsSecondaryContext(DataContextPart primaryContext)
        {
            // A secondary context is needed only when the scheme does not suppress it, a secondary
            // type is inferred, and that type differs from the primary part's type; a null primary
            // part counts as None.
            return !_scheme.SuppressSecondaryContext &&
                    this.InferredSecondaryContextType != DataContextType.None &&
                    this.InferredSecondaryContextType != GetSafeContextType(primaryContext);
        }

        private bool TryConvertSecondaryContext(DataContextPart convertedPrimaryPart, out ReadOnlyCollection<DataContextPart> newSecondaryContext)
        {
            newSecondaryContext = null;

            try
            {
                IEnumerable<DataContextPart> convertedSecondaryParts;
                if (DataProviderHelper.TryConvertSecondaryContextParts(_secondaryContext, GetContextManagerTypeName(_contextManager), convertedPrimaryPart, this.InferredSecondaryContextType, out convertedSecondaryParts))
                {
                    newSecondaryContext = convertedSecondaryParts.ToList().AsReadOnly();
                    return true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);

                newSecondaryContext = null;
                return false;
            }

            // The converter declined without throwing; the caller treats this the same as a
            // failure.
            return false;
        }

        private void UpdatePrimaryContext(DataContextPart newPrimaryContext)
        {
            _primaryContext = newPrimaryContext;
            // The parameter context is keyed by the primary context string, so it must be reloaded
            // each time the primary part changes.
            _parameterContext = GetParameterContext(_primaryContext);
        }

        private void UpdateSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
        {
            // Clear the current secondary context if there is no secondary context
            if (newSecondaryContext == null)
            {
                _secondaryContext = null;
                return;
            }

            // Initialize secondary context member
            if (_secondaryContext == null)
            {
                _secondaryContext = new List<DataContextPart>();
            }
            else
            {
                // The list is cleared and refilled rather than replaced, so callers holding a
                // SecondaryContext view see the new parts.
                _secondaryContext.Clear();
            }

            _secondaryContext.AddRange(newSecondaryContext);
        }

        /// <summary>
        /// Looks up the parameter context saved under the specified context part.
        /// </summary>
        private static Context GetParameterContext(DataContextPart primaryContext)
        {
            string contextString = DataContextHelper.MakePrimaryContextPart(primaryContext);

            return ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().GetByContextString(contextString);
        }

        /// <summary>
        /// Validates and transforms input parameters for the specified scheme and context.
        /// </summary>
        private bool ValidateInputParameters()
        {
            Context inputContext = null;
            ReadOnlyCollection<DataContextPart> savedOriginalUserContext = null;

            // Use the context explicitly; this ensures that job ids and batch ids are correctly set
            if (_primaryContext != null)
            {
                // Clones are passed in, so the manager's original user context cannot be changed
                // through the live primary and secondary parts.
                ReadOnlyCollection<DataContextPart> originalContext = GetReadOnlyContextCollection(_primaryContext.Clone(), CopyContextCollection(_secondaryContext));
                // Returns the manager's previous original context so it can be restored after
                // validation.
                savedOriginalUserContext = ReplaceContextManagerOriginalContext(this.TargetContextManager, originalContext);

                // Ensure to set the parameter context to the primary context of the full context
                inputContext = GetParameterContext(_primaryContext);
            }
            // If using the active context, just reload that context; open context is tacitly assumed to be the main context in this case
            else
            {
                inputContext = ManagerBCMapper.Instance.GetManagerBC<ContextManagerBC, Context>().MainContext;
            }

            // Validate input parameters
            if (!ValidateParameterContext(inputContext))
            {
                // Returning early skips the restore below; the target manager keeps the temporary
                // original context, and the caller then fails the submission.
                return false;
            }

            // Re-apply saved original user context if it was changed
            RestoreContextManagerOriginalContext(this.TargetContextManager, savedOriginalUserContext);

            return true;
        }

        /// <summary>
        /// Validates and transforms input parameters for the specified scheme and input context.
        /// </summary>
        /// <remarks>
        /// The input context should already be correctly set up to match the primary context.
        /// </remarks>
        private bool ValidateParameterContext(Context inputContext)
        {
            // A clone is passed so that building the parameter groups does not change the cached
            // context instance.
            List<InputParameterGroup> parameters = OutputContextHelper.BuildInputParameterGroups(inputContext.Clone() as Context, _scheme, null, _primaryContext);

            // Passes when there are no parameter groups at all, or when none of them needs or
            // requires user input.
            return CollectionHelper.IsNullOrEmpty(parameters) || (!OutputContextHelper.IsInputNeeded(parameters) && !OutputContextHelper.IsInputRequired(parameters, false));
        }

        private void ValidateMappedPrintersAndPrograms()
        {
            IReadOnlyList<OutputReport> outputReports = CollationProcessor.FindUsedOutputReports(_scheme, this.CollationFlow);
            bool hasPrintedDeliveries = false;

            Guid userId = LoggedInUserHelper.UserId;
            Guid facilityId = LoggedInUserHelper.FacilityIdFromUserId(userId);
            if (HeadlessProcessingHelper.IsProcessingHeadless && !LoggedInUserHelper.IsSingleCompanyOrganization)
            {
                // Ignore facility ids when outputting multi company batches in headless processing
                facilityId = Guid.Empty;
            }

            // Check delivery definitions for all scheme nodes
            foreach (OutputReport report in outputReports)
            {
                DeliveryDefinition delivery;
                if (OutputReportBC.TryGetDeliveryDefinition(report, out delivery))
                {
                    // Only the Printer target type counts toward this flag; an OutputPrinter
                    // target on a report does not set it.
                    hasPrintedDeliveries |= (delivery.TargetType == TargetType.Printer);

                    switch (delivery.TargetType)
                    {
                        case TargetType.Printer:
                            // A printer chosen at run time needs a user, so it fails at once
                            // whatever mappings exist.
                            if (delivery.PrinterSelectionType == PrinterSelectionType.PromptUserForPrinter)
                            {
                                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrintersError");
                            }
                            else if (delivery.PrinterSelectionType == PrinterSelectionType.UseASpecificLogicalPrinter &&
                                    delivery.OutputLogicalPrinterId != null &&
                                    NeedsPrinterMapping(delivery.OutputLogicalPrinterId.Value, userId, facilityId))
                            {
                                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrinterMappingsError");
                            }
                            break;

                        case TargetType.File:
                            // Only a program chosen by the user for opening the file needs a
                            // mapping; other open-with types are not checked.
                            if (delivery.FileOpenWithType == FileOpenWithType.LogicalProgram &&
                                delivery.OutputLogicalProgramId != null &&
                                NeedsProgramMapping(delivery.OutputLogicalProgramId.Value, userId, facilityId))
                            {
                                HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptProgramMappingsError");
                            }
                            break;
                    }
                }
            }

            // Check delivery definitions for scheme
            DeliveryDefinition schemeDelivery;
            // The scheme level delivery is checked only when at least one report delivers to a
            // printer.
            if (hasPrintedDeliveries && OutputSchemeBC.TryGetDeliveryDefinition(_scheme, out schemeDelivery))
            {
                switch (schemeDelivery.TargetType)
                {
                    case TargetType.Printer:
                        if (schemeDelivery.PrinterSelectionType == PrinterSelectionType.PromptUserForPrinter)
                        {
                            HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrintersError");
                        }
                        else if (schemeDelivery.PrinterSelectionType == PrinterSelectionType.UseASpecificLogicalPrinter &&
                                schemeDelivery.OutputLogicalPrinterId != null &&
                                NeedsPrinterMapping(schemeDelivery.OutputLogicalPrinterId.Value, userId, facilityId))
                        {
                            HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptPrinterMappingsError");
                        }
                        break;

                    case TargetType.File:
                        if (schemeDelivery.FileOpenWithType == FileOpenWithType.LogicalProgram &&
                            schemeDelivery.OutputLogicalProgramId != null &&
                            NeedsProgramMapping(schemeDelivery.OutputLogicalProgramId.Value, userId, facilityId))
                        {
                            HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptProgramMappingsError");
                        }
                        break;
                }
            }
        }

        private static bool NeedsPrinterMapping(Guid printerId, Guid userId, Guid facilityId)
        {
            OutputPrinterMapping mapping;
            // A mapping is needed when no best mapping exists for this printer, user and facility
            // combination.
            return !ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>().
                        TryGetBestPrinterMapping(printerId, userId, facilityId, out mapping);
        }

        private static bool NeedsProgramMapping(Guid logicalProgramId, Guid userId, Guid facilityId)
        {
            string realPath;
            return !ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>().
                        TryGetBestProgramPath(logicalProgramId, userId, facilityId, out realPath);
        }

        private static ReadOnlyCollection<DataContextPart> ReplaceContextManagerOriginalContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> newOriginalUserContext)
        {
            ReadOnlyCollection<DataContextPart> savedOriginalUserContext = null;

            // Save and replace original context without consequence
            IUsesOriginalUserDataContext usesOriginalUserContext = contextManager as IUsesOriginalUserDataContext;
            if (usesOriginalUserContext != null)
            {
                // The previous value is returned so the caller can restore it; a manager without
                // this interface returns null and nothing is changed.
                savedOriginalUserContext = usesOriginalUserContext.GetOriginalUserContext();

                // Replace original context
                usesOriginalUserContext.SetOriginalUserContext(newOriginalUserContext);
            }

            return savedOriginalUserContext;
        }
        
        private static void RestoreContextManagerOriginalContext(IContextManager contextManager, ReadOnlyCollection<DataContextPart> savedOriginalUserContext)
        {
            IUsesOriginalUserDataContext usesOriginalUserContext = contextManager as IUsesOriginalUserDataContext;
            if (usesOriginalUserContext != null)
            {
                // Restore original user context
                usesOriginalUserContext.SetOriginalUserContext(savedOriginalUserContext);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, for null or empty input, so callers must handle a null
        /// secondary collection.
        /// </summary>
        private static List<DataContextPart> CopyContextCollection(IList<DataContextPart> contextCollection)
        {
            List<DataContextPart> newContextCollection = null;

            if (!CollectionHelper.IsNullOrEmpty(contextCollection))
            {
                newContextCollection = new List<DataContextPart>(contextCollection.Count);
                foreach (DataContextPart contextPart in contextCollection)
                {
                    newContextCollection.Add(contextPart.Clone());
                }
            }

            return newContextCollection;
        }

        private static void UpdateContextManagerTypeName(DataContextPart contextPart, string newContextManagerTypeName)
        {
            if (contextPart != null && String.IsNullOrWhiteSpace(contextPart.ContextManagerTypeName))
            {
                contextPart.ContextManagerTypeName = newContextManagerTypeName;
            }
        }

        /// <summary>
        /// Parts are changed in place, so the live secondary list also points at the converted
        /// primary part.
        /// </summary>
        private static void RetargetSecondaryContextParent(ReadOnlyCollection<DataContextPart> newSecondaryContext, DataContextPart convertedPrimaryPart)
        {
            if (newSecondaryContext != null)
            {
                foreach (DataContextPart secondaryContextPart in newSecondaryContext)
                {
                    if (secondaryContextPart.Parent != null)
                    {
                        secondaryContextPart.Parent = convertedPrimaryPart;
                    }
                }
            }
        }

        private static DataContextType GetSafeContextType(DataContextPart contextPart)
        {
            return (contextPart != null) ? contextPart.ContextType : DataContextType.None;
        }

        /// <summary>
        /// The primary part always comes first, since callers treat index 0 as the primary context.
        /// With no primary part the result is null even if secondary parts exist; for example, a
        /// primary and 2 secondaries give a count of 3.
        /// </summary>
        private static ReadOnlyCollection<DataContextPart> GetReadOnlyContextCollection(DataContextPart primaryContextPart, List<DataContextPart> secondaryContextParts)
        {
            int count = 0;
            if (primaryContextPart != null)
            {
                count = 1;
                if (secondaryContextParts != null)
                {
                    count += secondaryContextParts.Count;
                }
            }

            if (count > 0)
            {
                List<DataContextPart> fullContext = new List<DataContextPart>(count);

                // NOTE: add the primary context first!

                fullContext.Add(primaryContextPart);
                if (secondaryContextParts != null)
                {
                    foreach (DataContextPart contextPart in secondaryContextParts)
                    {
                        fullContext.Add(contextPart);
                    }
                }

                return fullContext.AsReadOnly();
            }

            return null;
        }

        private static string GetContextManagerTypeName(IContextManager contextManager)
        {
            // The full type name is what the context parts store as their manager type name.
            return (contextManager != null) ? contextManager.GetType().FullName : null;
        }

        #endregion
    }
}
