/*
 * Edits the file-target settings of a delivery definition for a WPF view. The constructor fills in
 * entity defaults and sorts the report's symbols into three lists, one each for the path, name and
 * command-line input fields. It also turns the stored CSV delimiter into the DelimiterType and
 * DelimiterCharacter pair, and Validate writes that pair back before running the business rules.
 * Property changes raised through OnPropertyChanged recompute the shell-associated program for the
 * current extension. On a confirmed close, CleanData clears settings that do not apply to the
 * chosen file type and open-with mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Data;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using FileNameType = LormeNix.Reporting.BusinessEntities.Output.FileNameType;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using ImageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression;
using CommandRunType = LormeNix.Reporting.BusinessEntities.Output.CommandRunType;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  public class ConfigureFileDeliveryTargetUCViewModel : BaseViewModel<DeliveryDefinition>
  {
    private static readonly List<FileType> _fileTypes;
    private static readonly List<FileNameType> _fileNameTypes;
    private static readonly List<FileExistsAction> _fileExistsActions;
    private static readonly List<FileOpenWithType> _fileOpenWithTypes;
    private static readonly IList<NamedSelectFromValue> _runModeValues;
    private static readonly Dictionary<CsvLineEnding, string> _csvEndLineCharacters;
    private static readonly Dictionary<ImageCompression, string> _pdfImageCompressions;
    /// <summary>
    /// Symbol lists offered to the path, name and command-line fields; they are filled once by the
    /// constructor.
    /// </summary>
    private List<DataContextSymbol> _contextPathSymbols;
    private List<DataContextSymbol> _contextNameSymbols;
    private List<DataContextSymbol> _commandLineSymbols;
    /// <summary>
    /// Shared placeholder mapping, used only when checking file names and paths for invalid
    /// characters.
    /// </summary>
    private static readonly FileSymbolMapping _fileSymbolMapping;
    private TextInputFieldHelper _filePathField;
    private readonly TextInputFieldHelper _fileNameField;
    private readonly TextInputFieldHelper _commandLineField;
    private readonly ListCollectionView _outputLogicalProgramsList;
    private string _associatedProgram;
    private readonly string _defaultXmlFileExtension;
    /// <summary>
    /// Working copy of the CSV delimiter; it reaches Entity.CsvDelimiter only through
    /// CopyDelimiterToEntity during Validate.
    /// </summary>
    private CsvDelimiterType _delimiterType;
    private string _delimiterCharacter;
    private readonly bool _allowUnmappedLogicalPrograms;

    static ConfigureFileDeliveryTargetUCViewModel()
    {
      // Builds the run-mode choices from the enum's display names and drops
      // CommandRunType.Unassigned so it cannot be picked.
      IList<NamedSelectFromValue> huh = EnumHelper<CommandRunType>.GetDisplayList("{1}_{0}_DisplayName", false);
      List<NamedSelectFromValue> runModeValues = new List<NamedSelectFromValue>(huh.Count);
      foreach (NamedSelectFromValue value in huh)
      {
        if (!value.Value.Equals(CommandRunType.Unassigned))
          runModeValues.Add(value);
      }
      // Stored as an array, so the list exposed by CommandRunModes is fixed-size and throws
      // NotSupportedException on add or remove.
      _runModeValues = runModeValues.ToArray();

      _fileSymbolMapping = new FileSymbolMapping();

      _fileTypes = EnumHelper<FileType>.GetValuesList();
      _fileNameTypes = EnumHelper<FileNameType>.GetValuesList();
      _fileExistsActions = EnumHelper<FileExistsAction>.GetValuesList();
      _fileOpenWithTypes = EnumHelper<FileOpenWithType>.GetValuesList();
      _csvEndLineCharacters = EnumHelper<CsvLineEnding>.ValueTextMapping;
      _pdfImageCompressions = EnumHelper<ImageCompression>.ValueTextMapping;
    }

    public ConfigureFileDeliveryTargetUCViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> reportSymbols, string reportXmlFileExtension, bool allowUnmappedLogicalPrograms)
      : base(deliveryDefinition, EditMode.Edit)
    {
      // A null, empty or whitespace report extension falls back to "xml".
      _defaultXmlFileExtension = string.IsNullOrWhiteSpace(reportXmlFileExtension) ? "xml" : reportXmlFileExtension;
      _allowUnmappedLogicalPrograms = allowUnmappedLogicalPrograms;

      // For any type other than Xml, a previously stored XML extension is replaced by the default
      // rather than kept.
      if (Entity.FileType != FileType.Xml)
        Entity.XmlFileExtension = _defaultXmlFileExtension;

      _contextPathSymbols = new List<DataContextSymbol>();
      _contextNameSymbols = new List<DataContextSymbol>();
      _commandLineSymbols = new List<DataContextSymbol>();

      // The command-line list starts with the helper's built-in symbols, and the path list starts
      // with the user-folder symbol; the name list starts empty.
      _commandLineSymbols.AddRange(OutputCommandLineHelper.CommandLineSymbols);
      UserFolderSymbol userFolderSymbol = new UserFolderSymbol();
      _contextPathSymbols.Add(userFolderSymbol);

      if (reportSymbols != null)
      {
        foreach (DataContextSymbol symbol in reportSymbols)
        {
          // A runtime symbol reaches the name and path lists only when it is of type ReportName.
          // Other symbols go to the path list if they are paths and to the name list otherwise.
          RuntimeSymbol runtimeSymbol = symbol as RuntimeSymbol;
          if (runtimeSymbol != null)
          {
            if (runtimeSymbol.Type == RuntimeSymbolType.ReportName)
            {
              _contextNameSymbols.Add(symbol);
              _contextPathSymbols.Add(symbol);
            }
          }
          else if (symbol.IsPath)
          {
            _contextPathSymbols.Add(symbol);
          }
          else
          {
            _contextNameSymbols.Add(symbol);
          }
          
          // Every report symbol except one named "ReportName" is also offered on the command line,
          // including runtime symbols of other types.
          if (symbol.Name != "ReportName")
          {
            _commandLineSymbols.Add(symbol);
          }
        }
      }

      // Each helper is bound by property name to the entity and inserts symbol tokens into that
      // property.
      _filePathField = new ContextSymbolInputFieldHelper(Entity, "FilePath");
      _fileNameField = new ContextSymbolInputFieldHelper(Entity, "FileName");
      _commandLineField = new ContextSymbolInputFieldHelper(Entity, "FileCommandLine");

      // Initialises AssociatedProgram from the entity as loaded.
      UpdateAssociatedProgram();

      _outputLogicalProgramsList = GetLogicalProgramsList();

      if (string.IsNullOrWhiteSpace(Entity.XmlFileExtension))
      {
        Entity.XmlFileExtension = _defaultXmlFileExtension;
      }

      // Maps the stored delimiter to the UI pair. For example, null gives Character with ",", the
      // two-character text backslash-t gives Tab, an empty string gives Space, and ";" gives
      // Character with ";". Tab and Space leave _delimiterCharacter null.
      switch (Entity.CsvDelimiter)
      {
        case null:
          _delimiterType = CsvDelimiterType.Character;
          _delimiterCharacter = ",";
          break;
        case "\\t":
          _delimiterType = CsvDelimiterType.Tab;
          break;
        case "":
          _delimiterType = CsvDelimiterType.Space;
          break;
        default:
          _delimiterType = CsvDelimiterType.Character;
          _delimiterCharacter = Entity.CsvDelimiter;
          break;
      }

      // A missing CSV extension defaults to "csv"; CleanData uses the same default.
      if (string.IsNullOrEmpty(Entity.FileExtension))
      {
        Entity.FileExtension = "csv";
      }

      SelectFilePathCommand = new DelegateCommand(SelectFilePath);
      SelectPhysicalProgramCommand = new DelegateCommand(SelectPhysicalProgram);
      MapLogicalProgramsCommand = new DelegateCommand(ManageProgramMappings);
      ResetXmlFileExtensionCommand = new DelegateCommand(OnResetXmlFileExtension);
    }

    public ListCollectionView OutputLogicalProgramList
    {
      get
      {
        return _outputLogicalProgramsList;
      }
    }

    public TextInputFieldHelper FilePathField
    {
      get
      {
        return _filePathField;
      }
    }

    public TextInputFieldHelper FileNameField
    {
      get
      {
        return _fileNameField;
      }
    }

    public TextInputFieldHelper CommandLineField
    {
      get
      {
        return _commandLineField;
      }
    }

    public ICollection<DataContextSymbol> PathContextSymbols
    {
      get
      {
        return _contextPathSymbols;
      }
    }

    /// <summary>
    /// False when no report symbol qualified for the name list, because that list, unlike the path
    /// list, starts empty.
    /// </summary>
    public bool AreFileNameSymbolsAvailable
    {
      get
      {
        return _contextNameSymbols.Count > 0;
      }
    }

    public ICollection<DataContextSymbol> FilenameContextSymbols
    {
      get
      {
        return _contextNameSymbols;
      }
    }

    public ICollection<DataContextSymbol> CommandLineSymbols
    {
      get
      {
        return _commandLineSymbols;
      }
    }

    public string AssociatedProgram
    {
      get
      {
        return _associatedProgram;
      }
      set
      {
        // Raises the notification only on an actual change.
        if (_associatedProgram != value)
        {
          _associatedProgram = value;
          OnNonEntityPropertyChanged("AssociatedProgram");
        }
      }
    }

    public CsvDelimiterType DelimiterType
    {
      get
      {
        return _delimiterType;
      }
      set
      {
        if (_delimiterType != value)
        {
          _delimiterType = value;
          // Raised through the overridden OnPropertyChanged, so a delimiter change also refreshes
          // AssociatedProgram.
          OnPropertyChanged("DelimiterType");
        }
      }
    }

    public string DelimiterCharacter
    {
      get
      {
        return _delimiterCharacter;
      }
      set
      {
        if (_delimiterCharacter != value)
        {
          _delimiterCharacter = value;
          OnPropertyChanged("DelimiterCharacter");
        }
      }
    }

    public static List<FileType> FileTypes
    {
      get
      {
        return _fileTypes;
      }
    }

    public static List<FileNameType> FileNameTypes
    {
      get
      {
        return _fileNameTypes;
      }
    }

    public static List<FileExistsAction> FileExistsActions
    {
      get
      {
        return _fileExistsActions;
      }
    }

    public static List<FileOpenWithType> FileOpenWithTypes
    {
      get
      {
        return _fileOpenWithTypes;
      }
    }

    public static IList<NamedSelectFromValue> CommandRunModes
    {
      get
      {
        return _runModeValues;
      }
    }

    public static Dictionary<ImageCompression, string> PDFImageCompressions
    {
      get
      {
        return _pdfImageCompressions;
      }
    }

    public static Dictionary<CsvLineEnding, string> CsvEndLineCharacters
    {
      get
      {
        return _csvEndLineCharacters;
      }
    }

    public ICommand SelectFilePathCommand { get; private set; }

    public ICommand SelectPhysicalProgramCommand { get; private set; }

    public ICommand MapLogicalProgramsCommand { get; private set; }

    public ICommand ResetXmlFileExtensionCommand { get; private set; }

    /// <summary>
    /// Recomputes the associated program after each notification, because the file type, open-with
    /// mode or extension may have changed.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
      
      UpdateAssociatedProgram();
    }

    /// <summary>
    /// Closing is never blocked here; problems are reported through Validate instead.
    /// </summary>
    public override bool CanClose(bool closeResult)
    {
      return true;
    }

    /// <summary>
    /// Clears irrelevant settings only when the dialog is confirmed; a cancelled close leaves the
    /// entity as it is.
    /// </summary>
    public override void Close(bool closeResult)
    {
      if (closeResult)
      {
        CleanData();
      }

      base.Close(closeResult);
    }

    /// <summary>
    /// The delimiter is copied first so the rules check the current UI choice. Errors is cleared
    /// before the base validation, and the file-target, name and path results are appended after
    /// it. The logical-program mapping check runs only when unmapped programs are not allowed.
    /// </summary>
    public override void Validate()
    {
      CopyDelimiterToEntity();

      Errors.Clear();
      base.Validate();
      List<BrokenRule> tempResult = DeliveryDefinitionBC.ValidateFileTarget(Entity, Entity, null);
      tempResult.AddRange(ValidateFileNameAndPath(Entity));
      if (!_allowUnmappedLogicalPrograms)
      {
        tempResult.AddRange(ValidateOutputLogicalProgram(Entity));
      }
      if (tempResult != null && tempResult.Count > 0)
      {
        Errors.AddRange(tempResult.ToArray());
      }
    }

    /// <summary>
    /// Loads every logical program into a new list and exposes it through a view sorted by Name,
    /// ascending.
    /// </summary>
    private ListCollectionView GetLogicalProgramsList()
    {
      List<OutputLogicalProgram> logicalPrograms = new List<OutputLogicalProgram>();
      foreach (OutputLogicalProgram program in ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetAllItems())
      {
        logicalPrograms.Add(program);
      }

      return new ListCollectionView(logicalPrograms)
      {
        SortDescriptions = { new SortDescription("Name", ListSortDirection.Ascending) }
      };
    }

    /// <summary>
    /// Looks up the shell association only in AssociatedProgram mode with a file type set. For
    /// example, Csv with FileExtension "txt" queries ".txt", Xml uses XmlFileExtension, and other
    /// types use the enum member's name. In every other case the program name becomes an empty
    /// string.
    /// </summary>
    private void UpdateAssociatedProgram()
    {
      if (Entity.FileOpenWithType.GetValueOrDefault() == FileOpenWithType.AssociatedProgram)
      {
        if (Entity.FileType.HasValue)
        {
          string extension;
          switch (Entity.FileType.Value)
          {
            case FileType.Xml:
              extension = Entity.XmlFileExtension;
              break;
            case FileType.Csv:
              extension = Entity.FileExtension;
              break;
            default:
              extension = Entity.FileType.Value.ToString();
              break;
          }

          AssociatedProgram = ShellHelper.GetAssociationAppName("." + extension);
          return;
        }
      }

      AssociatedProgram = string.Empty;
    }

    /// <summary>
    /// Resets whichever extension does not apply to the chosen type: Xml keeps its XML extension,
    /// Csv keeps its CSV extension, and any other type resets both to their defaults.
    /// </summary>
    private void CleanData()
    {
      switch (Entity.FileType.GetValueOrDefault())
      {
        case FileType.Xml:
          Entity.FileExtension = "csv";
          break;
        case FileType.Csv:
          Entity.XmlFileExtension = _defaultXmlFileExtension;
          break;
        default:
          Entity.FileExtension = "csv";
          Entity.XmlFileExtension = _defaultXmlFileExtension;
          break;
      }

      // The logical program survives only in LogicalProgram mode, and the physical program only in
      // PhysicalProgram mode.
      if (Entity.FileOpenWithType.GetValueOrDefault() != FileOpenWithType.LogicalProgram)
      {
        Entity.OutputLogicalProgram = null;
      }

      if (Entity.FileOpenWithType.GetValueOrDefault() != FileOpenWithType.PhysicalProgram)
      {
        Entity.FilePhysicalProgram = string.Empty;
      }
    }

    /// <summary>
    /// Symbols delimited by '%' are first replaced through FileSymbolMapping with a fixed
    /// placeholder, so only the literal text is checked for invalid characters. Values that
    /// evaluate to empty pass.
    /// </summary>
    private List<BrokenRule> ValidateFileNameAndPath(DeliveryDefinition deliveryDefinition)
    {
      List<BrokenRule> result = new List<BrokenRule>();

      string filePathEvaluated = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FilePath, _fileSymbolMapping, '%');
      // Path characters are not checked for e-mail distribution targets.
      if (deliveryDefinition.TargetType != TargetType.EmailDistribution && !string.IsNullOrEmpty(filePathEvaluated) && !PathHelper.IsValidPath(filePathEvaluated))
        result.Add(new BrokenRule(deliveryDefinition, "FilePath", "FileTargetConfigurationViewModel_FilePath_ContainsInvalidCharacters"));

      string fileNameEvaluated = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FileName, _fileSymbolMapping, '%');
      if (!string.IsNullOrEmpty(fileNameEvaluated) &&  !PathHelper.IsValidFileName(fileNameEvaluated))
        result.Add(new BrokenRule(deliveryDefinition, "FileName", "FileTargetConfigurationViewModel_FileName_ContainsInvalidCharacters"));

      return result;
    }

    /// <summary>
    /// Adds a broken rule only for a File target in LogicalProgram mode whose program id is set and
    /// non-empty but has no mapping for the current user.
    /// </summary>
    private List<BrokenRule> ValidateOutputLogicalProgram(DeliveryDefinition deliveryDefinition)
    {
      List<BrokenRule> result = new List<BrokenRule>();

      if (deliveryDefinition.TargetType == TargetType.File)
      {
        if (deliveryDefinition.FileOpenWithType == FileOpenWithType.LogicalProgram)
        {
          if (deliveryDefinition.OutputLogicalProgramId != null && deliveryDefinition.OutputLogicalProgramId != Guid.Empty)
          {
            if (!IsProgramMappedForUser(deliveryDefinition.OutputLogicalProgramId.Value))
            {
              result.Add(new BrokenRule(deliveryDefinition, "OutputLogicalProgram", "FileTargetConfigurationViewModel_LogicalProgram_IsNotMapped"));
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Resolves the mapping for the logged-in user and that user's facility. The best program path
    /// found is discarded, and only whether one exists matters.
    /// </summary>
    private bool IsProgramMappedForUser(Guid outputLogicalProgramId)
    {
      Guid userId = LoggedInUserHelper.UserId;
      Guid facilityId = LoggedInUserHelper.FacilityIdFromUserId(userId);

      string dummy;

      return ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>().TryGetBestProgramPath(outputLogicalProgramId, userId, facilityId, out dummy);
    }

    /// <summary>
    /// Inverse of the constructor's switch: Space writes an empty string, Tab writes the
    /// two-character text backslash-t, and Character writes the typed character as is.
    /// </summary>
    private void CopyDelimiterToEntity()
    {
      if (DelimiterType == CsvDelimiterType.Space)
      {
        Entity.CsvDelimiter = string.Empty;
      }
      else if (DelimiterType == CsvDelimiterType.Tab)
      {
        Entity.CsvDelimiter = "\\t";
      }
      else
      {
        Entity.CsvDelimiter = _delimiterCharacter;
      }
    }

    /// <summary>
    /// The folder browser opens at the current path. The chosen folder goes through the field
    /// helper rather than straight to the entity.
    /// </summary>
    private void SelectFilePath(object parameter)
    {
      using (FolderBrowserDialog dialog = new FolderBrowserDialog())
      {
        dialog.SelectedPath = Entity.FilePath;

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          _filePathField.OverwriteField(dialog.SelectedPath);
        }
      }
    }

    /// <summary>
    /// With a program already set, the dialog opens on its file name, and the starting folder is
    /// taken from its path after resolving it against the program folder. Otherwise the starting
    /// folder is the last executable folder saved in settings. Both are passed through
    /// CheckInitialDirectory with ProgramFilesFolder.
    /// </summary>
    private void SelectPhysicalProgram(object parameter)
    {
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        if (!string.IsNullOrWhiteSpace(Entity.FilePhysicalProgram))
        {
          dialog.FileName = Path.GetFileName(Entity.FilePhysicalProgram);
          dialog.InitialDirectory = PathHelper.CheckInitialDirectory(Path.GetDirectoryName(PathHelper.ResolveProgramFolderRelativePath(Entity.FilePhysicalProgram)), PathHelper.ProgramFilesFolder);
        }
        else
        {
          dialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousExecutableSelectionPath, PathHelper.ProgramFilesFolder);
        }

        dialog.Multiselect = false;
        dialog.Filter = ReportingResourceHelper.GetResourceString("DeliveryDefinition_ProgramFileFilter");
        dialog.RestoreDirectory = true;

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          string program = dialog.FileName;
          // Remembers the chosen folder for the next selection, and stores the program path
          // relative to the program folder.
          ReportDesignerSettings.Instance.PreviousExecutableSelectionPath = Path.GetDirectoryName(program);
          Entity.FilePhysicalProgram = PathHelper.MakeRelativeToProgramFolder(program);
        }
      }
    }

    /// <summary>
    /// Opens the mapping window modally, preselecting the entity's logical program when one is set;
    /// nothing is read back from the window afterwards.
    /// </summary>
    private void ManageProgramMappings(object parameter)
    {
      ProgramMappingViewModel viewModel = new ProgramMappingViewModel();
      if (Entity.OutputLogicalProgram != null)
      {
        viewModel.CurrentLogicalProgram = Entity.OutputLogicalProgram;
      }
      ProgramMappingWindow window = new ProgramMappingWindow(false);
      window.DataContext = viewModel;
      window.ShowDialog();
    }

    /// <summary>
    /// Restores the XML extension worked out in the constructor.
    /// </summary>
    private void OnResetXmlFileExtension(object parameter)
    {
      Entity.XmlFileExtension = _defaultXmlFileExtension;
    }

    /// <summary>
    /// Input-field helper that replaces the current selection with a symbol token and selects the
    /// inserted text.
    /// </summary>
    private class ContextSymbolInputFieldHelper : TextInputFieldHelper
    {
      public ContextSymbolInputFieldHelper(DeliveryDefinition source, string property)
        : base(source, property, TextInsertionMode.OverwriteSelectionAndSelect)
      {
      }

      /// <summary>
      /// Only DataContextSymbol parameters produce a token; anything else yields null.
      /// </summary>
      protected override string TextFromInsertCommandParameter(object parameter)
      {
        DataContextSymbol dataSymbol = parameter as DataContextSymbol;
        if (dataSymbol != null)
        {
          return DeliveryDefinitionManagerBC.CreateSymbolToken(dataSymbol);
        }

        return null;
      }
    }

    /// <summary>
    /// Maps every symbol name to the same placeholder text and always reports success, so
    /// validation can evaluate any symbol string.
    /// </summary>
    internal class FileSymbolMapping : ISymbolMapping
    {
      public bool TryMapSymbol(string symbolName, out string symbolValue)
      {
        symbolValue = "ContextSymbol";
        return true;
      }
    }
  }
}
