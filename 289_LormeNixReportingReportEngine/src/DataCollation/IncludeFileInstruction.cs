using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Settings;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// Class containing information about a file that is referenced for inclusion by an instruction
  /// </summary>
  [Serializable]
  public class IncludeFileInstruction : BaseInstruction
  {
    private Guid _includeFileId;                        // Guid of the file referenced by the instruction
    private string _configuredValue;                    // The configured expression that was typed-in or specified after selecting from setting values
    private List<string> _runTimeInputValues;               // run-time overrides (provided on the print wizard Run Time Input page) from RunTimePromptValueSettingPairs
    private string _description;                        // The description of the file referenced
    private string _dataProviderConnectionString;       // ConnectionString for the ContextManager of the AncestorIncludeFileInstruction
    private bool _usesInheritedDeliveryType;            // Should use settings from IncludeFile instruction
    private bool _resolveMultiple;                      // Should execute once per context identifier
    private bool _treatLoadErrorsAsWarnings;            // If "Ignore Load Error" is checked
    private int? _resetPageNumber;                      // Reset the page number to this value

    /// <summary>
    /// Not serialized, so after deserialization this is Guid.Empty until the owner sets
    /// IncludeFileNodeId again.
    /// </summary>
    [NonSerialized]
    private Guid _includeFileNodeId;                              // Id of the corresponding Node (structure IncludeFile Node)

    public IncludeFileInstruction()
    {
      // The parameterless constructor defaults to inheriting the delivery type; the short
      // constructor below does not set this, so it stays false there.
      _usesInheritedDeliveryType = true;
    }

    /// <summary>
    /// Leaves description, run-time inputs, reset page number and the delivery and resolve flags at
    /// their field defaults; only the full constructor below sets them.
    /// </summary>
    public IncludeFileInstruction(Guid includeFileId, string configuredValue, bool treatLoadErrorsAsWarnings, string connectionString, IList<DataContextPart> currentDataSelection)
      :
      base(currentDataSelection)
    {
      _includeFileId = includeFileId;
      _configuredValue = configuredValue;
      _dataProviderConnectionString = connectionString;
      _treatLoadErrorsAsWarnings = treatLoadErrorsAsWarnings;
    }

    public IncludeFileInstruction(Guid id, Guid includeFileId, string configuredValue, string description, string connectionString, bool useInheritedDeliveryType, bool resolveMultiple, bool treatLoadErrorsAsWarnings, List<string> runTimeInputValues, int? resetPageNumber, int? originalInstructionIndex,
      IList<DataContextPart> currentDataSelection, IList<DataContextPart> originalUserDataSelection)
      :
      base(id, originalInstructionIndex, currentDataSelection, originalUserDataSelection)
    {
      _includeFileId = includeFileId;
      _configuredValue = configuredValue;
      _description = description;
      _dataProviderConnectionString = connectionString;
      _usesInheritedDeliveryType = useInheritedDeliveryType;
      _resolveMultiple = resolveMultiple;
      _treatLoadErrorsAsWarnings = treatLoadErrorsAsWarnings;
      // The caller's list is stored as given, so later changes to that list are visible through
      // RunTimeInputValues.
      _runTimeInputValues = runTimeInputValues;
      _resetPageNumber = resetPageNumber;
    }

    /// <summary>
    /// Gets the id of the file referenced by the instruction.
    /// </summary>
    public Guid IncludeFileId
    {
      get { return _includeFileId; }
    }

    /// <summary>
    /// Gets the configured expression that is typed or selected from a list.
    /// </summary>
    public string ConfiguredValue
    {
      get { return _configuredValue; }
    }

    /// <summary>
    /// Gets or sets the list of run-time input values provided from the "RunTimeInput" interface extension.
    /// </summary>
    public List<string> RunTimeInputValues
    {
      get { return _runTimeInputValues; }
      set { _runTimeInputValues = value; }
    }

    /// <summary>
    /// Gets or sets the description of the file referenced.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// Gets the connection string for the context manager.
    /// </summary>
    public string ConnectionString
    {
      get { return _dataProviderConnectionString; }
    }
    
    /// <summary>
    /// Gets or sets whether this instruction should inherit the delivery type or use its own.
    /// </summary>
    public bool IsDeliveryTypeInherited
    {
      get { return _usesInheritedDeliveryType; }
      set { _usesInheritedDeliveryType = value; }
    }

    /// <summary>
    /// Gets or sets whether this include file instruction should start once per context identifier.
    /// </summary>
    public bool ResolveMultiple
    {
      get { return _resolveMultiple; }
      set { _resolveMultiple = value; }
    }

    /// <summary>
    /// Gets if load errors will be ignored (or treated as warnings).
    /// </summary>
    public bool TreatLoadErrorsAsWarnings
    {
      get { return _treatLoadErrorsAsWarnings; }
    }

    /// <summary>
    /// Gets or sets the current Node for this instruction.
    /// </summary>
    public Guid IncludeFileNodeId
    {
      get { return _includeFileNodeId; }
      set { _includeFileNodeId = value; }
    }

    /// <summary>
    /// Gets or sets the page number to reset the document page number count from.
    /// </summary>
    public int? ResetPageNumber
    {
      get { return _resetPageNumber; }
      set { _resetPageNumber = value; }
    }
    
    /// <summary>
    /// Gets the Root Element Name used for serializing the IncludeFileInstruction.
    /// </summary>
    public override string RootElementName
    {
      get { return "IncludeFileInstruction"; }
    }
  }
}
