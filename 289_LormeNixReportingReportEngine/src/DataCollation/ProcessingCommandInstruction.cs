using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// Instruction to report engine informing it it must execute a processing command instruction
  /// </summary>
  [Serializable]
  public class ProcessingCommandInstruction : BaseInstruction
  {
    #region Member Variables

    private Guid _commandId;
    private string _contextManagerConnectionString;
    private string _configuredValue;
    private string _runtimeInputValue;
    /// <summary>
    /// Null means no override was sent; the extension then supplies its own default.
    /// </summary>
    private string _settingValues;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the command id.
    /// </summary>
    public Guid CommandId
    {
      get { return _commandId; }
    }

    /// <summary>
    /// Gets the connection string for the Context Manager.
    /// </summary>
    public string ContextManagerConnectionString
    {
      get { return _contextManagerConnectionString; }
    }
    /// <summary>
    /// Configuration of the Run Processing Command - i.e., the configured value that is either typed in or selected from a list (with embedded data colation field references)
    /// </summary>
    public string ConfiguredValue
    {
      get { return _configuredValue; }
    }

    /// <summary>
    /// Gets or sets the run time value.
    /// </summary>
    /// <value>The run time value.</value>
    public string RuntimeInputValue
    {
      get { return _runtimeInputValue; }
      set { _runtimeInputValue = value; }
    }

    /// <summary>
    /// Allows the reporting engine to send in overrides if the setting has been previously edited.
    /// <para>A default will be supplied by the extension if this is not supplied.</para>
    /// </summary>
    public string SettingValues
    {
      get { return _settingValues; }
      set { _settingValues = value; }
    }

    /// <summary>
    /// Gets the Root Element Name used for serializing the ProcessingCommandInstruction.
    /// </summary>
    public override string RootElementName
    {
      get { return "ProcessingCommandInstruction"; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingCommandInstruction"/> class.
    /// </summary>
    public ProcessingCommandInstruction() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingCommandInstruction"/> class.
    /// </summary>
    /// <param name="commandId">The command id.</param>
    /// <param name="contextManagerConnectionString">The connection string for the Context Manager used by the node holding this instruction.</param>
    /// <param name="configuredValue">The configured value.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    public ProcessingCommandInstruction(Guid commandId, string contextManagerConnectionString, string configuredValue, IList<DataContextPart> currentDataSelection)
      :
      base(currentDataSelection)
    {
      _commandId = commandId;
      _contextManagerConnectionString = contextManagerConnectionString;
      _configuredValue = configuredValue;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingCommandInstruction"/> class.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="commandId">The command id.</param>
    /// <param name="connectionString">The connection string.</param>
    /// <param name="configuredValue">The configured value.</param>
    /// <param name="runtimeInputValue">The user input value.</param>
    /// <param name="settingValues">Override login (i.e. from a Prompt User or equiv) which could be helper settings or one time only settings</param>
    /// <param name="originalInstructionIndex">The original instruction index.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <param name="originalUserDataSelection">The original user data selection.</param>
    public ProcessingCommandInstruction(Guid id, Guid commandId, string connectionString, string configuredValue, string runtimeInputValue, string settingValues, int? originalInstructionIndex,
      IList<DataContextPart> currentDataSelection, IList<DataContextPart> originalUserDataSelection)
      :
      base(id, originalInstructionIndex, currentDataSelection, originalUserDataSelection)
    {
      _commandId = commandId;
      _contextManagerConnectionString = connectionString;
      _configuredValue = configuredValue;
      _runtimeInputValue = runtimeInputValue;
      _settingValues = settingValues;
    }   

    #endregion
  }
}
