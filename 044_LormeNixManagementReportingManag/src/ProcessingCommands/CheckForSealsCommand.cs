/*
 * Warns the user about selected items that lack seal files and lets them continue or cancel. Both
 * services come in through the constructor. SelectInputValue asks the seals service for the items
 * without seals, lists their references in a Yes/No warning, and throws ProcessingAbortException
 * when the answer is No.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.ProcessingCommands
{
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;

  using LormeNix.Common.UI.Services;
  using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
  using LormeNix.Management.Reporting.Entities;
  using LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility;
  using LormeNix.Reporting.ReportEngine.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.ReportEngine.Exceptions;

  using ResourceHelper = LormeNix.Management.Reporting.Entities.ResourceHelper;

  /// <summary>
  /// This command returns true/false based on whether there are all seal files available for design sheet generation.
  /// </summary>
  public class CheckForSealsCommand : ProcessingCommand, IInteractiveCommand
  {
    /// <summary>
    /// Supplied by the constructor and used only in SelectInputValue; neither service is
    /// null-checked here.
    /// </summary>
    private readonly ISealsDataProviderService _sealsDataProviderService;
    private readonly IMessageBoxService _messageBoxService;

    #region public methods

    public CheckForSealsCommand(ISealsDataProviderService sealsDataProviderService, IMessageBoxService messageBoxService)
      : base(new Guid("60D5C6FF-1F6E-4B75-A3D9-5C5F4678347F"),
             ResourceHelper.GetResourceString("Command_DisplayName_CheckForSeals"), DataContextType.Structure,
             ProcessingCommandRunningMode.StaticPerRun, false)
    {
      _sealsDataProviderService = sealsDataProviderService;
      _messageBoxService = messageBoxService;
    }

    public string SelectInputValue(string configurationData, string initialInputValue, 
                                   ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // The selection is passed as received, without the CorrectDataSelection step that the other
      // commands apply.
      var structureInformation = _sealsDataProviderService.GetItemsWithoutSeals(currentDataSelection);

      if (structureInformation.Any())
      {
        // References are joined with a comma and a space; e.g. items A1 and B2 give "A1, B2" in
        // the message.
        var itemsWithoutSeals = string.Join(", ", structureInformation.Select(x => x.ItemCommonData.ItemBaseData.Reference));

        var messageResult = _messageBoxService.ShowWarningMessage(string.Format(ResourceHelper.GetResourceString("Command_CheckForSeals_MissingSealsMessage"), itemsWithoutSeals),
                                                                  ResourceHelper.GetResourceString("Continue_Question"),
                                                                  MessageBoxExButton.YesNo);

        // Only an explicit No aborts; any other result lets processing continue.
        if (messageResult == ResultValue.No)
        {
          throw new ProcessingAbortException(ResourceHelper.GetResourceString("Command_ProcessingCanceled"));
        }
      }

      // Returns "True" whether or not a warning was shown.
      return Boolean.TrueString;
    }

    #endregion public methods
  }
}
