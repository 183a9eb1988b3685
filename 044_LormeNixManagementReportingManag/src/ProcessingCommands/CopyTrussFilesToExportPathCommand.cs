namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  using LormeNix.Foundation.Utilities.Files;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;

  /// <summary>
  /// This command copies the tre files of corresponding structures of the selection to the export path.
  /// </summary>
  public class CopyTrussFilesToExportPathCommand : ProcessingCommand
  {
    #region public methods

    /// <summary>
    /// Copies the model files for each structure in the selection to its export folder, once per
    /// structure.
    /// </summary>
    public CopyTrussFilesToExportPathCommand()
      : base(new Guid("7D816860-B32C-4D04-BAED-8AE20B90EAFF"),
             ResourceHelper.GetResourceString("Command_DisplayName_CopyTrussFilesToExportPath"), DataContextType.Structure,
             ProcessingCommandRunningMode.StaticPerRun, false)
    {
    }

    /// <summary>
    /// Executes the command with specified data.
    /// </summary>
    /// <param name="configurationData">The Serialized string representing a command.</param>
    /// <param name="runtimeInputValue">The Runtime input value.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <returns>
    /// True is the execution performed successfully; false otherwise.
    /// </returns>
    public override bool Execute(string configurationData, string runtimeInputValue, 
                                 ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // Records only structures copied successfully, so a structure whose paths match is checked
      // again for each part pointing at it.
      var executedStructureIds = new List<long>();

      currentDataSelection = DataProviderManagerBC.Instance.CorrectDataSelection(currentDataSelection);

      foreach(var dataContextPart in currentDataSelection)
      {
        var structurePathProvider = new StructurePathProvider(dataContextPart);

        var structureId = structurePathProvider.StructureId;

        if (!executedStructureIds.Contains(structureId))
        {
          var sourcePath = structurePathProvider.ModelPath;

          // A blank model path ends the whole command with false, even if earlier structures were
          // already copied.
          if (!string.IsNullOrWhiteSpace(sourcePath))
          {
            var targetPath = structurePathProvider.ExportPath.FullPath;

            // Copying is skipped when source and target are the same folder, compared
            // case-insensitively in the current culture.
            if(String.Compare(targetPath, sourcePath, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
              try
              {
                // Only ".tre" files are copied; a false result or any exception stops the command
                // with false, leaving files copied so far in place.
                if (FileHelper.CopyFilesInDirectory(sourcePath, targetPath, false, 
                                                    new List<string> { ".tre",}, null))
                {
                  executedStructureIds.Add(structureId);
                }
                else
                {
                  return false;
                }
              }
              catch
              {
                return false;
              }
            }
          }
          else
          {
            // something went wrong when revision was generated sourcePath should be return
            return false;
          }
        }
      }

      return true;
    }

    #endregion public methods
  }
}
