using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.Resources;



namespace LormeNix.Reporting.ViewModel.Viewer
{
  /// <summary>
  /// Provides a view model for configuring a logical program.
  /// </summary>
  public class LogicalProgramConfigurationViewModel : BaseViewModel<OutputLogicalProgram>
  {
    
    /// <summary>
    /// Mode selects both the window title and which database validation Validate runs.
    /// </summary>
    public LogicalProgramConfigurationViewModel(OutputLogicalProgram outputLogicalProgram, EditMode mode)
      : base(outputLogicalProgram, mode)
    {
    }

    #region Properties

    /// <summary>
    /// Retrieves the window title
    /// based on mode.
    /// </summary>
    public string WindowTitle
    {
      get
      {
        if (Mode == EditMode.AddNew)
        {
          return ReportingResourceHelper.GetResourceString("LogicalProgram_AddNew_Title");
        }
        else
        {
          return ReportingResourceHelper.GetResourceString("LogicalProgram_Edit_Title");
        }
      }
    }

    public int NameMaxLength
    {
      get
      {
        return 50;
      }
    }

    public int DescriptionMaxLength
    {
      get
      {
        return 200;
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Determines if the window can close.
    /// Overridden here to add database update
    /// </summary>
    /// <returns>True if the window should be allowed to close.</returns>
    public override bool CanClose(bool closeResult)
    {
      // A cancel skips validation and saving.
      if (!closeResult) // No need to do anything.
      {
        return true;
      }


      // Base call will save the entity
      return base.CanClose(closeResult);
    }

    /// <summary>
    /// Validates the logical program.
    /// </summary>
    public override void Validate()
    {
      // Reset validation.
      this.Errors.Clear();

      // Run base validation rules.
      base.Validate();

      // Apply the database rules for the current mode.
      OutputLogicalProgramBC bc = (OutputLogicalProgramBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(OutputLogicalProgram).Name);

      List<BrokenRule> brokenRules = null;
      // Any mode other than Edit or AddNew adds no database rules, so brokenRules stays null.
      switch (this.Mode)
      {
        case EditMode.Edit:
          brokenRules = bc.ValidateForDatabaseUpdate(this.Entity);
          break;
        case EditMode.AddNew:
          brokenRules = bc.ValidateForDatabaseInsert(this.Entity);

          break;
      }

      if (brokenRules != null && brokenRules.Count > 0)
      {
        this.Errors.AddRange(brokenRules.ToArray());
      }
    }

    #endregion
  }
}
