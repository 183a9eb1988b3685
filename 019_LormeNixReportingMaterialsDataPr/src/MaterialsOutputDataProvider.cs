/*
 * Serves the reporting engine's materials data. ProcessCommand uppercases a command's text and
 * passes it, with the schemaOnly flag and the current data selection, to the Create method of a
 * matching result type in DataResults. The constructor runs the materials API initializer and
 * fills DefinedCommands with the names the dispatch accepts. ShowListCommandsResult is given the
 * provider itself. Most material-category commands share MaterialCostResult and differ only in the
 * category test and cost-data builder delegates taken from ResultsHelper. The scheme hooks do
 * nothing, display-name lookup returns a fixed string, and no select-from value sets are offered.
 */
namespace LormeNix.Reporting.MaterialsDataProvider
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Windows.Forms;

  using LormeNix.Infrastructure.InfrastructureAPI;
  using LormeNix.Materials.API;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.ReportEngine.DataProvider;
  using LormeNix.Reporting.MaterialsDataProvider.DataResults;
  using Initializer = LormeNix.Materials.API.Initializer;

  /// <summary>
  /// Besides the base output-provider behavior, it implements ICompositeItemDataProvider by naming
  /// composite providers in CompositeDataProviders.
  /// </summary>
  public class MaterialsOutputDataProvider : BaseOutputDataProvider, ICompositeItemDataProvider
  {
    #region Fields
    
    private const string _rootPath = @"C:\ReportingTestData\";

    /// <summary>
    /// Initialize fills this once with mixed-case names, and each name must match a switch label in
    /// ProcessCommand once uppercased. For example, "DimensionLumber" becomes "DIMENSIONLUMBER", so
    /// adding a command means changing both places.
    /// </summary>
    List<string> _definedCommands;      //!< The list of commands supported by this data provider

    #endregion

    #region Constructor(s)

    public MaterialsOutputDataProvider()
      : base()
    {
      // Initialize runs here so DefinedCommands is non-null before any caller reads it; the base
      // constructor has already run by this point.
      Initialize();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Get the path where the data is located
    /// </summary>
    public static string RootPath
    {
      get { return MaterialsOutputDataProvider._rootPath; }
    }

    public List<string> DefinedCommands
    {
      // Returns the live list rather than a copy, so a change made by one caller is seen by later
      // callers and by the provider.
      get { return _definedCommands; }
    }

    #endregion

    #region Implementation of ICompositeItemDataProvider

    public string[] CompositeDataProviders
    {
      get
      {
        // A new array is built on each read, so a caller editing the returned array does not
        // change what later reads return.
        return new string[] { "SAPPHIRE" };
      }
    }
    #endregion
    #region Implementation of IOutputDataProvider

    /// <summary>
    /// Execute this command
    /// </summary>
    /// <param name="command">The command to execute</param>
    /// <param name="schemaOnly">Determines if we want the schema ourly or the data for the schema</param>
    /// <param name="outputJobId">The output job id for this execution</param>
    /// <param name="currentDataSelection">the current data context selection</param>
    /// <returns>a data result containing the data and schema</returns>
    public override LormeNixDataResult ProcessCommand(
      LormeNixOutputCommand command,
      bool schemaOnly,
      Guid outputJobId,
      ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // Runs before any command is matched, including the source listing, so every result is built
      // after this reset check on the materials API.
      MaterialApi.Instance.CheckForReset();

      // Matching is case-insensitive because the text is uppercased with the invariant culture, so
      // "materials" and "Materials" both reach the MATERIALS case. A null command or null
      // CommandText throws here.
      String commandString = command.CommandText.ToUpperInvariant();
      // The source listing is answered before the selection is inspected, so it never shows the
      // message box below and does not depend on any data context.
      if (commandString == "SHOW AVAILABLE SOURCES")
      {
        return DataResults.ShowListCommandsResult.Create(this, command, schemaOnly, currentDataSelection);
      }
      // Only the first part of the selection is inspected; a null or empty selection skips this
      // block and still reaches the dispatch.
      if ( currentDataSelection != null && currentDataSelection.Count > 0 )
      {
        DataContextPart context = currentDataSelection[0];
        if (context.ApplicationData != null)
        {
          // The as cast yields null for ApplicationData of any other type, so only
          // TestApplicationData parts produce the message.
          TestApplicationData testData = context.ApplicationData as TestApplicationData; 
          if (testData != null)
          {
            // MessageBox.Show is modal, so command processing waits here until the box is
            // dismissed, and it needs a thread that can show Windows Forms UI.
            MessageBox.Show(testData.Name, "Data Context Application Data");
          }
        }
      }

      // Each label is the uppercased form of one DefinedCommands entry, and every case returns
      // directly, so there is no fall-through between cases.
      switch ( commandString )
      {
        case "MATERIALS":
          // The plain MATERIALS command uses the overload without delegates, unlike the category
          // commands below.
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection);
        case "COSTINGBLOCK":
          return CostingBlockResult.Create(this, command, schemaOnly, currentDataSelection);
        case "ORGANIZATIONS":
          return OrganizationResult.Create(this, command, schemaOnly, currentDataSelection);
        case "MATERIALCOSTCATEGORIES":
          return MaterialCostCategoryResult.Create(this, command, schemaOnly, currentDataSelection);
        case "MATERIALCATEGORIES":
          return MaterialCategoryResult.Create(this, command, schemaOnly, currentDataSelection);
        case "MATERIALLIST":
          return MaterialListResult.Create(this, command, schemaOnly, currentDataSelection);
        case "EFFECTIVEDATES":
          return EffectiveDateResult.Create(this, command, schemaOnly, currentDataSelection);
        case "DIMENSIONLUMBER":
          // From here on, each case passes two delegates: a category test from ResultsHelper and a
          // cost-data builder. DIMENSIONLUMBER, HYBRID, ODDSIZE, ISHAPEEWP, RECTANGULAREWP, STEEL
          // and USERDEFINEDSTOCKLENGTH all share CreateStockLengthMaterialCostData.
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsDimensional), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "HYBRID":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsHybrid), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "ODDSIZE":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsOddSize), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "CONNECTORPLATE":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsConnectorPlate), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateConnectorPlateCostData));
        case "ISHAPEEWP":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsIShapeEWP), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "RECTANGULAREWP":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsRectangularEWP), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "FASTENER":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsFastener), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateFastenerCostData));
        case "HANGER":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsHanger), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateHangerCostData));
        case "HANGERASSEMBLY":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsHangerAssembly), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateHangerAssemblyCostData));
        case "METALWEB":
          // METALWEB, STABILIZER and USERDEFINEDNONSTOCKLENGTH share CreateMiscCostData while
          // keeping separate category tests.
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsMetalweb), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateMiscCostData));
        case "SHEARPANEL":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsShearPanel), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateShearPanelCostData));
        case "STABILIZER":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsStabilizer), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateMiscCostData));
        case "SHEET":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsSheet), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateSheetCostData));
        case "STEEL":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsSteel), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "USERDEFINEDSTOCKLENGTH":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsStockLengthUDM), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateStockLengthMaterialCostData));
        case "USERDEFINEDNONSTOCKLENGTH":
          return MaterialCostResult.Create(this, command, schemaOnly, currentDataSelection, new MaterialCostResult.MaterialCategoryTestDelegate(ResultsHelper.IsNonStockLengthUDM), new MaterialCostResult.MaterialCostDataDelegate(ResultsHelper.CreateMiscCostData));
      }

      // Reached by any text not matched above; the message quotes the command text as given, not
      // its uppercased form.
      throw new NotImplementedException("Command " + command.CommandText + " is not implemented.");
    }

    /// <summary>
    /// Executed before the scheme is processed so we can do any setup
    /// </summary>
    /// <param name="outputJobId">The output job id for this execution</param>
    public override void BeforeProcessScheme(
      Guid outputJobId)
    {
    }

    /// <summary>
    /// Executed after the scheme is processed so we can cleanup
    /// </summary>
    /// <param name="outputJobId">The output job id for this execution</param>
    public override void AfterProcessScheme(
      Guid outputJobId)
    {
    }

    /// <summary>
    /// Given a display name for a given name group, return the actual name
    /// </summary>
    /// <param name="nameGroup">The name of the group</param>
    /// <param name="displayName">The name of the column or group to retrieve</param>
    /// <returns>the name assigned to this item for the group</returns>
    public override string LookupDisplayName(string nameGroup, string displayName)
    {
      // Returns the same fixed string for every nameGroup and displayName; neither argument is
      // read.
      return "DummyName";
    }

    public override List<string> SelectFromValuesSetsNames
    {
      // A new empty list is built on each read, so no value-set names are advertised and additions
      // made by a caller are not kept.
      get {return new List<string>();}
    }

    /// <summary>
    /// Get the select-from values set with the given name
    /// </summary>
    /// <param name="setName">The name of the values set</param>
    public override SettingSelectFromValuesDictionary GetSelectFromValuesSet(string setName)
    {
      SettingSelectFromValuesDictionary returnDictionary = new SettingSelectFromValuesDictionary();
      
      // Every setName reaches this throw, so callers get ArgumentException whatever name they
      // pass.
      throw new ArgumentException("Unrecognized list name");
    }
    #endregion

    #region utility methods

    /// <summary>
    /// Initialize the Output provider (only called from a constructor)
    /// </summary>
    private void Initialize()
    {
        // Runs the initializer named by the Initializer alias before the command list is built;
        // because the constructor calls Initialize, this happens on every construction of the
        // provider.
        SystemInitializer.Initialize<Initializer>();
        
      // Each instance gets its own list, and its order is the order in which the names are added
      // below.
      _definedCommands = new List<string>();

      _definedCommands.Add("Materials");
      _definedCommands.Add("CostingBlock");
      _definedCommands.Add("Organizations");
      _definedCommands.Add("MaterialCostCategories");
      _definedCommands.Add("MaterialCategories");
      _definedCommands.Add("MaterialList");
      _definedCommands.Add("EffectiveDates");
      _definedCommands.Add("DimensionLumber");
      _definedCommands.Add("Hybrid");
      _definedCommands.Add("OddSize");
      _definedCommands.Add("ConnectorPlate");
      _definedCommands.Add("IShapeEWP");
      _definedCommands.Add("RectangularEWP");
      _definedCommands.Add("Fastener");
      _definedCommands.Add("Hanger");
      _definedCommands.Add("HangerAssembly");
      _definedCommands.Add("MetalWeb");
      _definedCommands.Add("ShearPanel");
      _definedCommands.Add("Stabilizer");
      _definedCommands.Add("Sheet");
      _definedCommands.Add("Steel");
      _definedCommands.Add("UserDefinedStockLength");
      _definedCommands.Add("UserDefinedNonStockLength");
    }

    #endregion
  }
}
