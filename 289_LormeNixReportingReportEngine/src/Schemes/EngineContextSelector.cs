/*
 * Picks and, when needed, converts the primary and secondary data context parts that a packaged
 * scheme will run against. The constructor snapshots the incoming parts as the original context
 * and loads the context manager named by the primary part. A nested requirements class derives
 * from the scheme the context types it expects and the data providers its reports use.
 * TryGatherSchemeRequirements then makes the current parts match those requirements and switches
 * to the scheme's primary context manager. Callers should call TryGatherSchemeRequirements before
 * relying on ContextManager, SeatId or the converted contexts, since until then they reflect only
 * what was passed in.
 */
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

#nullable disable
namespace LormeNix.Reporting.ReportEngine.Schemes;

#nullable disable
public class EngineContextSelector
{
  private PackagedScheme _scheme;
  /// <summary>
  /// Built only when a scheme is supplied; the private properties below read through it, so they
  /// need a non-null scheme.
  /// </summary>
  private EngineContextSelector.PackagedSchemeRuntimeRequirements _runtimeRequirements;
  /// <summary>
  /// Manager currently in use: at first the one named by the primary part's type name, then the
  /// scheme's primary manager after TryGatherSchemeRequirements succeeds.
  /// </summary>
  private IContextManager _contextManager;
  /// <summary>
  /// Holds CommandLineDataProviderKey when no key could be derived from the incoming primary part.
  /// </summary>
  private string _dataProviderKey;
  private DataContextPart _primaryContext;
  private List<DataContextPart> _secondaryContext;
  /// <summary>
  /// Snapshot taken at construction and kept apart from the working fields, which conversion
  /// reassigns; it feeds OriginalContext.
  /// </summary>
  private DataContextPart _originalPrimaryContext;
  private List<DataContextPart> _originalSecondaryContext;
  private string _seatId;
  /// <summary>
  /// Marker stored in _dataProviderKey when the incoming context carries no usable manager, so
  /// EnsureContextManagersLoaded knows to retarget it to the scheme.
  /// </summary>
  private const string CommandLineDataProviderKey = "FromCommandLine";

  /// <summary>
  /// Secondary parts are copied into a new list, so later changes to the caller's sequence do not
  /// reach this selector.
  /// </summary>
  public EngineContextSelector(
    PackagedScheme scheme,
    DataContextPart primaryContext,
    IEnumerable<DataContextPart> secondaryContext)
  {
    this._scheme = scheme;
    if (scheme != null)
      this._runtimeRequirements = new EngineContextSelector.PackagedSchemeRuntimeRequirements(scheme);
    this._primaryContext = primaryContext;
    if (secondaryContext != null)
      this._secondaryContext = new List<DataContextPart>(secondaryContext);
    this.ApplyOriginalContextSelection();
  }

  public PackagedScheme Scheme => this._scheme;

  public IContextManager ContextManager => this._contextManager;

  public DataContextPart PrimaryContext => this._primaryContext;

  public ReadOnlyCollection<DataContextPart> SecondaryContext
  {
    // Returns null rather than an empty collection when no secondary parts were given or
    // conversion dropped them.
    get => this._secondaryContext != null ? this._secondaryContext.AsReadOnly() : (ReadOnlyCollection<DataContextPart>) null;
  }

  /// <summary>
  /// Primary first, then secondaries; null when there is no primary part, even if secondaries
  /// exist.
  /// </summary>
  public ReadOnlyCollection<DataContextPart> FullContext
  {
    get => EngineContextSelector.GetReadOnlyContextCollection(this._primaryContext, this._secondaryContext);
  }

  public ReadOnlyCollection<DataContextPart> OriginalContext
  {
    get
    {
      return EngineContextSelector.GetReadOnlyContextCollection(this._originalPrimaryContext, this._originalSecondaryContext);
    }
  }

  public EngineCollationFlow CollationFlow => this._scheme.CollationFlow;

  public string SeatId => this._seatId;

  public List<string> DataProviderConnections => this._runtimeRequirements.ConnectionStrings;

  private bool IsCommandLineSelection => this._dataProviderKey == CommandLineDataProviderKey;

  private IContextManager TargetContextManager => this._runtimeRequirements.PrimaryContextManager;

  private DataContextType InferredPrimaryContextType
  {
    get => this._runtimeRequirements.InferredPrimaryContextType;
  }

  private IList<DataContextType> AllowedContextTypes => this._runtimeRequirements.AllowedContextTypes;

  private DataContextType InferredSecondaryContextType
  {
    get => this._runtimeRequirements.InferredSecondaryContextType;
  }

  /// <summary>
  /// Returns false with a localized failure message when there is no scheme or conversion fails; on
  /// success the fields describe the scheme's data provider and converted contexts.
  /// </summary>
  public bool TryGatherSchemeRequirements(out OperationResult result)
  {
    if (this._scheme == null)
    {
      result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_NoSchemeError");
      return false;
    }
    // A scheme whose reports infer no primary type skips conversion entirely and keeps the current
    // parts.
    DataContextType primaryContextType = this.InferredPrimaryContextType;
    if (primaryContextType != DataContextType.None && !this.TryConvertCurrentContext(out result))
      return false;
    // Hands the target manager the original, unconverted context; the previously stored value it
    // returns is not used here.
    EngineContextSelector.ReplaceContextManagerOriginalContext(this.TargetContextManager, this.OriginalContext);
    this._contextManager = this.TargetContextManager;
    this._dataProviderKey = this._runtimeRequirements.PrimaryDataProviderKey;
    // Seat id is loaded only on success, so it stays null after a failed call.
    this._seatId = Connector.Current.LoadEnvironmentSeatId();
    result = OperationResult.CreateOkResult();
    return true;
  }

  /// <summary>
  /// Runs from the constructor: clones the incoming parts as the original context and tries to load
  /// their manager.
  /// </summary>
  private void ApplyOriginalContextSelection()
  {
    if (this._primaryContext != null)
    {
      this._originalPrimaryContext = this._primaryContext.Clone();
      this._originalSecondaryContext = EngineContextSelector.CopyContextCollection((IList<DataContextPart>) this._secondaryContext);
      // With no manager type name on the primary part, no manager is loaded and the key falls back
      // to the command-line marker.
      if (!string.IsNullOrWhiteSpace(this._primaryContext.ContextManagerTypeName))
      {
        IContextManager andLoadContextManager;
        // A load failure is logged and treated like an unknown manager rather than thrown out of
        // the constructor.
        try
        {
          andLoadContextManager = DataProviderHelper.LoadContextManagerFromAdapater(this._primaryContext);
        }
        catch (Exception ex)
        {
          Connector.LogException(ex);
          andLoadContextManager = (IContextManager) null;
        }
        if (andLoadContextManager != null)
        {
          if (andLoadContextManager is IUsesOriginalUserDataContext originalUserDataContext)
            originalUserDataContext.SetOriginalUserContext(this.OriginalContext);
          // The out argument may be left in any state on failure, so it is reset to null, which
          // then leads to the command-line marker below.
          if (!DataProviderHelper.TryGetDataProviderKeyFromContextManagerType(this._primaryContext.ContextManagerTypeName, out this._dataProviderKey))
            this._dataProviderKey = (string) null;
          this._contextManager = andLoadContextManager;
        }
      }
    }
    // Also reached when there is no primary part at all, giving the command-line marker in that
    // case too.
    if (!string.IsNullOrWhiteSpace(this._dataProviderKey))
      return;
    this._dataProviderKey = CommandLineDataProviderKey;
  }

  /// <summary>
  /// Converts the primary part to the scheme's manager and type if needed, then the secondary
  /// parts, and only writes the results back once every step has succeeded.
  /// </summary>
  private bool TryConvertCurrentContext(out OperationResult result)
  {
    // Checks the snapshot rather than the working part because a null primary at construction
    // leaves both null.
    if (this._originalPrimaryContext == null)
    {
      result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_NoPrimaryContextError");
      return false;
    }
    // The result set inside the call is replaced with a single manager-unloaded message.
    if (!this.EnsureContextManagersLoaded(out result))
    {
      result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_PrimaryContextManagerUnloadedError");
      return false;
    }
    bool originalContextSet = false;
    // Reference comparison: true only when the manager in use is the very instance the scheme
    // loaded.
    bool isTargetManager = (object) this._contextManager == (object) this.TargetContextManager;
    DataContextPart part = (DataContextPart) null;
    // Conversion is skipped only when the manager is already the target and the primary type is
    // the inferred one or in the allowed list.
    if (!isTargetManager || !this.CanUsePrimaryContext())
    {
      try
      {
        // The target manager is given the original context before it converts anything; the flag
        // keeps this to one call per pass.
        if (isTargetManager)
          this.EnsureOriginalContextSet(ref originalContextSet);
        if (!DataProviderHelper.TryConvertContextPart(this._primaryContext, EngineContextSelector.GetContextManagerTypeName(this.TargetContextManager), this.InferredPrimaryContextType, this.AllowedContextTypes, out part))
        {
          result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_PrimaryContextConversionError");
          return false;
        }
      }
      catch (Exception ex)
      {
        Connector.LogException(ex);
        result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_PrimaryContextConversionError");
        return false;
      }
    }
    ReadOnlyCollection<DataContextPart> newSecondaryContext = (ReadOnlyCollection<DataContextPart>) null;
    // The decision uses the converted primary when there is one, since conversion may change its
    // type.
    if (this.NeedsSecondaryContext(this.GetPrimaryContext(part)))
    {
      if (CollectionHelper.IsNullOrEmpty<DataContextPart>((ICollection<DataContextPart>) this._secondaryContext))
      {
        result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_NoSecondaryContextError");
        return false;
      }
      // Secondaries are reused without conversion only when the manager is already the target and
      // the first secondary has the inferred secondary type.
      if (isTargetManager && this.InferredSecondaryContextType == EngineContextSelector.GetSafeContextType(this._secondaryContext[0]))
      {
        // Nothing changed on either side, so the method returns early and leaves the working parts
        // untouched.
        if (part == null)
        {
          result = OperationResult.CreateOkResult();
          return true;
        }
        // New list over the same part objects, so setting Parent below changes the parts in place.
        newSecondaryContext = this._secondaryContext.ToList<DataContextPart>().AsReadOnly();
        EngineContextSelector.RetargetSecondaryContextParent(newSecondaryContext, part);
      }
      else
      {
        if (isTargetManager)
          this.EnsureOriginalContextSet(ref originalContextSet);
        // Passes the converted primary, or the current one when no conversion ran, so converted
        // secondaries can refer to it.
        if (!this.TryConvertSecondaryContext(this.GetPrimaryContext(part), out newSecondaryContext))
        {
          result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_SecondaryContextConversionError");
          return false;
        }
      }
    }
    // A converted primary gets the target manager's type name only if it has none, then replaces
    // the working primary.
    if (part != null)
    {
      EngineContextSelector.UpdateContextManagerTypeName(part, EngineContextSelector.GetContextManagerTypeName(this.TargetContextManager));
      this.UpdatePrimaryContext(part);
    }
    // A null collection here, when no secondary context is needed, clears the working secondary
    // list to null.
    this.UpdateSecondaryContext((IEnumerable<DataContextPart>) newSecondaryContext);
    result = OperationResult.CreateOkResult();
    return true;
  }

  /// <summary>
  /// Acts only for a command-line selection or when no manager is loaded; otherwise the loaded
  /// manager is kept as is.
  /// </summary>
  private bool EnsureContextManagersLoaded(out OperationResult result)
  {
    if (this.IsCommandLineSelection || this._contextManager == null)
    {
      // The caller replaces this result with its own message, so the resource key passed here does
      // not reach the user.
      if (this.TargetContextManager == null)
      {
        result = EngineContextSelector.CreateFailedSelectionResult("");
        return false;
      }
      // Retargets the parts to the scheme's manager; afterwards _dataProviderKey holds the
      // scheme's key, so this runs once per selector.
      if (this.IsCommandLineSelection)
        this.UpdateContextToMatchScheme();
      if (this._contextManager == null)
        this._contextManager = this.TargetContextManager;
      // Managers that can resolve command-line parts get the full context, primary then
      // secondaries, before any conversion.
      if (this._contextManager is IResolvesCommandLineContext contextManager)
      {
        try
        {
          contextManager.ResolveCommandLineContexts(this.FullContext);
        }
        catch (Exception ex)
        {
          Connector.LogException(ex);
          result = EngineContextSelector.CreateFailedSelectionResult("HeadlessProcessingHelper_PrimaryContextConversionError");
          return false;
        }
      }
    }
    result = OperationResult.CreateOkResult();
    return true;
  }

  /// <summary>
  /// Adopts the scheme's provider key and stamps the target manager's type name onto every part
  /// that has none, leaving names already set.
  /// </summary>
  private void UpdateContextToMatchScheme()
  {
    this._dataProviderKey = this._runtimeRequirements.PrimaryDataProviderKey;
    string contextManagerTypeName = EngineContextSelector.GetContextManagerTypeName(this.TargetContextManager);
    EngineContextSelector.UpdateContextManagerTypeName(this._primaryContext, contextManagerTypeName);
    if (this._secondaryContext == null)
      return;
    foreach (DataContextPart part in this._secondaryContext)
      EngineContextSelector.UpdateContextManagerTypeName(part, contextManagerTypeName);
  }

  /// <summary>
  /// The ref flag is shared across the steps of one TryConvertCurrentContext pass so the original
  /// context is set at most once.
  /// </summary>
  private void EnsureOriginalContextSet(ref bool originalContextSet)
  {
    if (originalContextSet)
      return;
    if (this.TargetContextManager is IUsesOriginalUserDataContext contextManager)
      contextManager.SetOriginalUserContext(this.OriginalContext);
    originalContextSet = true;
  }

  /// <summary>
  /// Example: inferred primary A with allowed types [A, B] accepts a primary of type B; with an
  /// empty allowed list only A is accepted.
  /// </summary>
  private bool CanUsePrimaryContext()
  {
    DataContextType safeContextType = EngineContextSelector.GetSafeContextType(this._primaryContext);
    return safeContextType == this.InferredPrimaryContextType || !CollectionHelper.IsNullOrEmpty<DataContextType>((ICollection<DataContextType>) this.AllowedContextTypes) && this.AllowedContextTypes.Contains(safeContextType);
  }

  private DataContextPart GetPrimaryContext(DataContextPart convertedPrimaryContext)
  {
    return convertedPrimaryContext ?? this._primaryContext;
  }

  /// <summary>
  /// Example: inferred secondary B and primary of type A needs a secondary; a primary already of
  /// type B needs none.
  /// </summary>
  private bool NeedsSecondaryContext(DataContextPart primaryContext)
  {
    return !this._scheme.SuppressSecondaryContext && this.InferredSecondaryContextType != DataContextType.None && this.InferredSecondaryContextType != EngineContextSelector.GetSafeContextType(primaryContext);
  }

  /// <summary>
  /// Wraps the helper call so an exception is logged and reported as a plain false with a null
  /// collection.
  /// </summary>
  private bool TryConvertSecondaryContext(
    DataContextPart convertedPrimaryPart,
    out ReadOnlyCollection<DataContextPart> newSecondaryContext)
  {
    newSecondaryContext = (ReadOnlyCollection<DataContextPart>) null;
    try
    {
      IEnumerable<DataContextPart> contexts;
      // Passes the type name of the manager currently in use, not the target's, together with the
      // already converted primary.
      if (DataProviderHelper.TryConvertSecondaryContextParts(this._secondaryContext, EngineContextSelector.GetContextManagerTypeName(this._contextManager), convertedPrimaryPart, this.InferredSecondaryContextType, out contexts))
      {
        newSecondaryContext = contexts.ToList<DataContextPart>().AsReadOnly();
        return true;
      }
    }
    catch (Exception ex)
    {
      Connector.LogException(ex);
      newSecondaryContext = (ReadOnlyCollection<DataContextPart>) null;
      return false;
    }
    return false;
  }

  private void UpdatePrimaryContext(DataContextPart newPrimaryContext)
  {
    this._primaryContext = newPrimaryContext;
  }

  /// <summary>
  /// Reuses the existing list object when there is one, clearing it before adding the new parts.
  /// </summary>
  private void UpdateSecondaryContext(IEnumerable<DataContextPart> newSecondaryContext)
  {
    if (newSecondaryContext == null)
    {
      this._secondaryContext = (List<DataContextPart>) null;
    }
    else
    {
      if (this._secondaryContext == null)
        this._secondaryContext = new List<DataContextPart>();
      else
        this._secondaryContext.Clear();
      this._secondaryContext.AddRange(newSecondaryContext);
    }
  }

  /// <summary>
  /// Returns the manager's previous original context, or null when the manager does not take one.
  /// </summary>
  private static ReadOnlyCollection<DataContextPart> ReplaceContextManagerOriginalContext(
    IContextManager contextManager,
    ReadOnlyCollection<DataContextPart> newOriginalUserContext)
  {
    ReadOnlyCollection<DataContextPart> userContext = (ReadOnlyCollection<DataContextPart>) null;
    if (contextManager is IUsesOriginalUserDataContext originalUserDataContext)
    {
      userContext = originalUserDataContext.GetOriginalUserContext();
      originalUserDataContext.SetOriginalUserContext(newOriginalUserContext);
    }
    return userContext;
  }

  private static void RestoreContextManagerOriginalContext(
    IContextManager contextManager,
    ReadOnlyCollection<DataContextPart> savedOriginalUserContext)
  {
    if (!(contextManager is IUsesOriginalUserDataContext originalUserDataContext))
      return;
    originalUserDataContext.SetOriginalUserContext(savedOriginalUserContext);
  }

  /// <summary>
  /// Null or empty input gives null, not an empty list; otherwise each part is cloned in the same
  /// order.
  /// </summary>
  private static List<DataContextPart> CopyContextCollection(
    IList<DataContextPart> contextCollection)
  {
    List<DataContextPart> dataContextPartList = (List<DataContextPart>) null;
    if (!CollectionHelper.IsNullOrEmpty<DataContextPart>((ICollection<DataContextPart>) contextCollection))
    {
      dataContextPartList = new List<DataContextPart>(contextCollection.Count);
      foreach (DataContextPart dataContextPart in (IEnumerable<DataContextPart>) contextCollection)
        dataContextPartList.Add(dataContextPart.Clone());
    }
    return dataContextPartList;
  }

  /// <summary>
  /// Never overwrites a name that is already set; a null part is ignored.
  /// </summary>
  private static void UpdateContextManagerTypeName(
    DataContextPart contextPart,
    string newContextManagerTypeName)
  {
    if (contextPart == null || !string.IsNullOrWhiteSpace(contextPart.ContextManagerTypeName))
      return;
    contextPart.ContextManagerTypeName = newContextManagerTypeName;
  }

  /// <summary>
  /// Only parts that already have a parent are moved to the converted primary; parts with no parent
  /// stay unparented.
  /// </summary>
  private static void RetargetSecondaryContextParent(
    ReadOnlyCollection<DataContextPart> newSecondaryContext,
    DataContextPart convertedPrimaryPart)
  {
    if (newSecondaryContext == null)
      return;
    foreach (DataContextPart dataContextPart in newSecondaryContext)
    {
      if (dataContextPart.Parent != null)
        dataContextPart.Parent = convertedPrimaryPart;
    }
  }

  private static DataContextType GetSafeContextType(DataContextPart contextPart)
  {
    return contextPart == null ? DataContextType.None : contextPart.ContextType;
  }

  /// <summary>
  /// Example: a primary and two secondaries give capacity 3 and a list of [primary, s1, s2]; a null
  /// primary gives 0 and a null result.
  /// </summary>
  private static ReadOnlyCollection<DataContextPart> GetReadOnlyContextCollection(
    DataContextPart primaryContextPart,
    List<DataContextPart> secondaryContextParts)
  {
    int capacity = 0;
    if (primaryContextPart != null)
    {
      capacity = 1;
      if (secondaryContextParts != null)
        capacity += secondaryContextParts.Count;
    }
    if (capacity <= 0)
      return (ReadOnlyCollection<DataContextPart>) null;
    List<DataContextPart> dataContextPartList = new List<DataContextPart>(capacity);
    dataContextPartList.Add(primaryContextPart);
    if (secondaryContextParts != null)
    {
      foreach (DataContextPart secondaryContextPart in secondaryContextParts)
        dataContextPartList.Add(secondaryContextPart);
    }
    return dataContextPartList.AsReadOnly();
  }

  /// <summary>
  /// Uses the runtime type's full name; this is the form stored in a part's ContextManagerTypeName.
  /// </summary>
  private static string GetContextManagerTypeName(IContextManager contextManager)
  {
    return contextManager == null ? (string) null : contextManager.GetType().FullName;
  }

  /// <summary>
  /// Looks up the localized text for the key and wraps it as the single message of a failed result.
  /// </summary>
  private static OperationResult CreateFailedSelectionResult(string resourceKey)
  {
    return OperationResult.CreateFailedResult(new string[1]
    {
      EngineResourceHelper.GetResourceString(resourceKey)
    });
  }

  /// <summary>
  /// Derives from a packaged scheme the context types it expects and the data providers,
  /// connections and context manager its reports need.
  /// </summary>
  internal class PackagedSchemeRuntimeRequirements
  {
    private PackagedScheme _scheme;
    private IOutputDataProvider _primaryDataProvider;
    private IContextManager _primaryContextManager;
    private string _otherDataProviderNames;
    private List<string> _connectionStrings;
    private IList<DataContextType> _allowedContextTypes;
    private DataContextType _inferredPrimaryContextType;
    private DataContextType _inferredSecondaryContextType;
    private bool _needsSecondaryContextInput;

    /// <summary>
    /// Context types are worked out before the providers, and the secondary-input flag last from
    /// the inferred secondary type.
    /// </summary>
    public PackagedSchemeRuntimeRequirements(PackagedScheme scheme)
    {
      this._scheme = scheme;
      this._connectionStrings = new List<string>();
      this.InitializeContextTypes();
      this.InitializeDataProviderData();
      this._needsSecondaryContextInput = this.HasSecondaryContext && !scheme.SuppressSecondaryContext;
    }

    public PackagedScheme Scheme => this._scheme;

    public IList<DataContextType> AllowedContextTypes
    {
      get => this._allowedContextTypes;
      set => this._allowedContextTypes = value;
    }

    public DataContextType InferredPrimaryContextType
    {
      get => this._inferredPrimaryContextType;
      set => this._inferredPrimaryContextType = value;
    }

    public DataContextType InferredSecondaryContextType
    {
      get => this._inferredSecondaryContextType;
      set => this._inferredSecondaryContextType = value;
    }

    public bool HasSecondaryContext
    {
      // Counts a secondary only when the inferred type is neither None nor the enum's default
      // value.
      get => this.InferredSecondaryContextType != DataContextType.None && this.InferredSecondaryContextType != default(DataContextType);
    }

    public bool NeedsSecondaryContextInput => this._needsSecondaryContextInput;

    public IOutputDataProvider PrimaryDataProvider
    {
      get => this._primaryDataProvider;
      set => this._primaryDataProvider = value;
    }

    /// <summary>
    /// Empty when no provider loaded; otherwise the provider's runtime type name, compared against
    /// keys stored by the outer class.
    /// </summary>
    public string PrimaryDataProviderKey
    {
      get => this._primaryDataProvider != null ? this._primaryDataProvider.GetType().ToString() : string.Empty;
    }

    public IContextManager PrimaryContextManager
    {
      get => this._primaryContextManager;
      set => this._primaryContextManager = value;
    }

    public string OtherDataProviderNames
    {
      get => this._otherDataProviderNames;
      set => this._otherDataProviderNames = value;
    }

    public List<string> ConnectionStrings
    {
      get => this._connectionStrings;
      set => this._connectionStrings = value;
    }

    /// <summary>
    /// Fixed at true; no scheme data changes it.
    /// </summary>
    public bool AllowMultiplePrimarySelection => true;

    /// <summary>
    /// Recomputes all derived data from the current scheme, for use after the scheme has changed.
    /// </summary>
    public void RefreshSchemeData()
    {
      this.InitializeContextTypes();
      this._needsSecondaryContextInput = this.HasSecondaryContext && !this._scheme.SuppressSecondaryContext;
      this.InitializeDataProviderData();
    }

    /// <summary>
    /// Reports drive the result when there is no collation flow or the flow is the default one;
    /// otherwise the flow's top-level nodes do.
    /// </summary>
    private void InitializeContextTypes()
    {
      List<DataContextType> allowedContextTypes = (List<DataContextType>) null;
      DataContextType primaryContextType = DataContextType.None;
      DataContextType secondaryContextType = DataContextType.None;
      if (this._scheme.CollationFlow == null || this._scheme.CollationFlow.DefaultFlow)
        this.InitializeContextTypesFromReports(ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
      else
        CollationFlowHelper<EngineCollationFlowNode, EngineNodeModifier>.InitializeContextTypesFromCollationFlow(this._scheme.CollationFlow.Root.Children, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
      this.UpdateContextData(allowedContextTypes, primaryContextType, secondaryContextType);
    }

    /// <summary>
    /// Walks the reports in sorted order: the first non-None primary and secondary types win, and
    /// the allowed list becomes the intersection of the reports' allowed sets.
    /// </summary>
    private void InitializeContextTypesFromReports(
      ref List<DataContextType> allowedContextTypes,
      ref DataContextType primaryContextType,
      ref DataContextType secondaryContextType)
    {
      List<DataContextType> dataContextTypeList = new List<DataContextType>();
      foreach (PackagedOutputReport sortedOutputReport in this._scheme.SortedOutputReports)
      {
        DataContextType reportPrimaryType = sortedOutputReport.PrimaryDataContextType ?? DataContextType.None;
        DataContextType reportSecondaryType = sortedOutputReport.SecondaryDataContextType ?? DataContextType.None;
        IList<DataContextType> dataContextTypes;
        // Without a multi-context value a report allows just its own primary type, or nothing when
        // that type is None.
        if (string.IsNullOrWhiteSpace(sortedOutputReport.MultiContext))
        {
          dataContextTypes = (IList<DataContextType>) new List<DataContextType>();
          if (reportPrimaryType != DataContextType.None)
            dataContextTypes.Add(reportPrimaryType);
        }
        else
          dataContextTypes = DataContextHelper.DefineAllowedContextTypes(sortedOutputReport.MultiContext);
        // Later reports fill a type only while it is still None, so the earliest report that
        // declares one decides it.
        if (primaryContextType == DataContextType.None)
          primaryContextType = reportPrimaryType;
        if (secondaryContextType == DataContextType.None)
          secondaryContextType = reportSecondaryType;
        // The first report with a non-empty allowed set seeds the list; reports before it with
        // empty sets do not take part.
        if (allowedContextTypes == null)
        {
          if (dataContextTypes.Count > 0)
            allowedContextTypes = new List<DataContextType>((IEnumerable<DataContextType>) dataContextTypes);
        }
        else
        {
          // Example: current list [A, B] and report allowing [B, C] removes A, leaving [B]; a
          // later report allowing nothing empties the list.
          dataContextTypeList.Clear();
          foreach (DataContextType allowedContextType in allowedContextTypes)
          {
            if (!dataContextTypes.Contains(allowedContextType))
              dataContextTypeList.Add(allowedContextType);
          }
          foreach (DataContextType dataContextType in dataContextTypeList)
          {
            if (allowedContextTypes.Contains(dataContextType))
              allowedContextTypes.Remove(dataContextType);
          }
        }
      }
    }

    /// <summary>
    /// Stores the final context data, filling gaps in the allowed list from the primary type.
    /// </summary>
    private void UpdateContextData(
      List<DataContextType> allowedContextTypes,
      DataContextType primaryContextType,
      DataContextType secondaryContextType)
    {
      // A null or empty list falls back to the primary type alone, or stays empty when the primary
      // is None.
      if (allowedContextTypes == null || allowedContextTypes.Count == 0)
      {
        if (allowedContextTypes == null)
          allowedContextTypes = new List<DataContextType>();
        if (primaryContextType != DataContextType.None)
          allowedContextTypes.Add(primaryContextType);
      }
      // A secondary of the same type as the primary is dropped, so no separate secondary context
      // is asked for.
      if (primaryContextType == secondaryContextType)
        secondaryContextType = DataContextType.None;
      this.AllowedContextTypes = (IList<DataContextType>) allowedContextTypes;
      this.InferredPrimaryContextType = primaryContextType;
      this.InferredSecondaryContextType = secondaryContextType;
    }

    /// <summary>
    /// Clears and refills the connection list in place; the outer DataProviderConnections returns
    /// this same list object.
    /// </summary>
    private void InitializeDataProviderData()
    {
      List<string> connections;
      List<IOutputDataProvider> providersFromScheme = this.GetDataProvidersFromScheme(out connections);
      this.ConnectionStrings.Clear();
      if (providersFromScheme.Count > 0)
      {
        // The first loaded provider becomes primary and supplies the context manager used as the
        // conversion target.
        this.PrimaryDataProvider = providersFromScheme[0];
        this.PrimaryContextManager = DataProviderHelper.LoadDataProviderContextManager(providersFromScheme[0]);
        this.ConnectionStrings.AddRange((IEnumerable<string>) connections);
        if (providersFromScheme.Count > 1)
        {
          // Example: with extra providers B and C and a list separator of ",", the names read "B,
          // C".
          StringBuilder stringBuilder = new StringBuilder();
          for (int index = 1; index < providersFromScheme.Count; ++index)
          {
            if (stringBuilder.Length > 0)
            {
              stringBuilder.Append(CultureInfo.CurrentUICulture.TextInfo.ListSeparator);
              stringBuilder.Append(" ");
            }
            stringBuilder.Append(DataProviderHelper.GetDataProviderDisplayName(providersFromScheme[index]));
          }
          this.OtherDataProviderNames = stringBuilder.ToString();
        }
        else
          this.OtherDataProviderNames = string.Empty;
      }
      else
      {
        this.PrimaryDataProvider = (IOutputDataProvider) null;
        this.PrimaryContextManager = (IContextManager) null;
        this.OtherDataProviderNames = string.Empty;
      }
    }

    /// <summary>
    /// Returns loaded providers and, through connections, the matching connection keys at the same
    /// indexes.
    /// </summary>
    private List<IOutputDataProvider> GetDataProvidersFromScheme(out List<string> connections)
    {
      connections = new List<string>();
      Dictionary<string, string> keyValues = new Dictionary<string, string>();
      // The dictionary collects connections from all report templates, so a key shared by several
      // reports is loaded once.
      foreach (PackagedOutputReport sortedOutputReport in this._scheme.SortedOutputReports)
        DataProviderHelper.GetDataProviderConnectionsFromReport(sortedOutputReport.Template, sortedOutputReport.ReportDefinitionId, keyValues);
      List<IOutputDataProvider> providersFromScheme = new List<IOutputDataProvider>();
      foreach (string connection in keyValues.Keys)
      {
        IOutputDataProvider dataProvider;
        try
        {
          dataProvider = DataProviderHelper.LoadDataProvider(connection);
        }
        catch (Exception ex)
        {
          dataProvider = (IOutputDataProvider) null;
          Connector.LogException(ex);
        }
        // A provider that fails to load or returns null is left out of both lists, keeping them
        // aligned.
        if (dataProvider != null)
        {
          connections.Add(connection);
          providersFromScheme.Add(dataProvider);
        }
      }
      return providersFromScheme;
    }
  }
}
