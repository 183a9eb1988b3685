using System;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// The class being serialized in regards to a ProcessingCommand is the ProcessingCommandContainer class 
  /// ProcessingCommand and its derived classes are not serialized, only the ProcessingCommandContainer is
  /// If you add things to the ProcessingCommand, remember to handle it inside that class
  /// </summary>
  [Serializable]
  public class ProcessingCommand : ICloneable
  {
    #region Member Variables

    private Guid _id;
    private string _name;
    private bool _isConfigurable;
    private DataContextType _supportedContextType;
    private ProcessingCommandRunningMode _runningMode;
    private ProcessingCommandExecutionMode _executionMode;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the id of the processing command.
    /// </summary>
    /// <value>The id.</value>
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Gets or sets the name of the processing command.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get { return _name; }
      protected set { _name = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this processing command is configurable.
    /// </summary>
    public bool IsConfigurable
    {
      get { return _isConfigurable; }
    }

    /// <summary>
    /// Gets the supported context type.
    /// </summary>
    public DataContextType SupportedContextType
    {
      get { return _supportedContextType; }
    }

    /// <summary>
    /// Gets the running mode.
    /// </summary>
    public ProcessingCommandRunningMode RunningMode
    {
      get { return _runningMode; }
    }

    /// <summary>
    /// Gets or sets the Execution mode.
    /// </summary>
    public ProcessingCommandExecutionMode ExecutionMode
    {
      get { return _executionMode; }
      set { _executionMode = value; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingCommand"/> class.
    /// </summary>
    public ProcessingCommand()
    {
      // The default constructor always makes a new id; Clone keeps the source id.
      _id = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingCommand"/> class.
    /// </summary>
    /// <param name="id">The id of the processing command.</param>
    /// <param name="name">The name of the processing command.</param>
    /// <param name="supportedContextType">Data context type this command supports.</param>
    /// <param name="runningMode">The running mode of the command.</param>
    /// <param name="isConfigurable">if set to <c>true</c> the command is configurable.</param>
    public ProcessingCommand(Guid id, string name, DataContextType supportedContextType, ProcessingCommandRunningMode runningMode, bool isConfigurable)
    {
      _id = id;
      _name = name;
      _isConfigurable = isConfigurable;
      _supportedContextType = supportedContextType;
      _runningMode = runningMode;
    }
    #endregion

    #region Methods

    /// <summary>
    /// The default returns the configuration unchanged, meaning the command has no editor.
    /// </summary>
    public virtual string EditConfiguration(Window ownerWindow, string currentConfiguration) { return currentConfiguration; }
    
    /// <summary>
    /// The base command always reports that it can execute and that execution succeeded; derived
    /// commands override these.
    /// </summary>
    public virtual bool CanExecute(string configurationData, string inputValue, ReadOnlyCollection<DataContextPart> currentDataSelection) { return true; }
    public virtual bool Execute(string configurationData, string runtimeInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection) { return true; }

    /// <summary>
    /// Takes the settings an instruction gives the command (its setting values, as saved with the
    /// instruction) before it runs, as the engine's settings helper applies them.
    /// </summary>
    public void ApplyProcessingCommandSettings(string settingValues) =>
        CustomReportItems.CriSettingsHelper.ApplyProcessingCommandSettings(this, settingValues);

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new object that is a copy of this instance.
    /// </returns>
    public object Clone()
    {
      // Returns a copy of the same runtime type with all fields, including ExecutionMode.
      return MemberwiseClone();
    }

    #endregion
  }


}
