namespace LormeNix.Reporting.ViewModel.Designer
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Input;
  using LormeNix.Infrastructure.BC;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
  using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
  using LormeNix.Reporting.Helper;
  using LormeNix.Reporting.Resources;
  using LormeNix.Reporting.ViewModel;
  using LormeNix.Reporting.ViewModel.Commands;

  /// <summary>
  /// View model for the report block category configuration dialog.
  /// </summary>
  public class ReportBlockCategoryConfigurationViewModel : BaseViewModel<ReportBlockCategory>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportBlockCategoryConfigurationViewModel"/> class.
    /// </summary>
    /// <param name="category">The report block Category.</param>
    /// <param name="mode">The edit mode.</param>
    public ReportBlockCategoryConfigurationViewModel(ReportBlockCategory category, EditMode mode)
      : base((category as ReportBlockCategory).Clone() as ReportBlockCategory, mode)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the window title.
    /// </summary>
    public string WindowTitle
    {
      get
      {
        if (this.Mode == EditMode.AddNew)
        {
          return ReportingResourceHelper.GetResourceString("ReportBlockCategory_AddNew_Title");
        }

        return ReportingResourceHelper.GetResourceString("ReportBlockCategory_Edit_Title");
      }
    }
    #endregion

    #region Command Propertys

    /// <summary>
    /// Gets the name max length.
    /// </summary>
    public int NameMaxLength
    {
      // Limits offered to the view for input length; the database rules in Validate still apply
      // separately.
      get { return 50; }
    }

    /// <summary>
    /// Gets the description max length.
    /// </summary>
    public int DescriptionMaxLength
    {
      get { return 200; }
    }

    /// <summary>
    /// Gets the change image command.
    /// </summary>
    public ICommand ChangeImageCommand
    {
      get
      {        
        if (this._changeImageCommand == null)
        {
          this._changeImageCommand = new ChangeImageCmd(this);
        }

        return this._changeImageCommand;
      }
    }

    /// <summary>
    /// Gets the cancel command.
    /// </summary>
    public ICommand CancelCommand
    {
      get
      {        
        if (this._cancelCommand == null)
        {
          this._cancelCommand = new CancelCmd(this);
        }

        return this._cancelCommand;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Validate the view model.
    /// </summary>
    public override void Validate()
    {
      base.Errors.Clear();
      base.Validate();

      // Validate the category against the database rules of the business component.
      var blockCategory = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, "ReportBlockCategory") as ReportBlockCategoryBC;

      List<LormeNix.Foundation.Validation.BrokenRule> validationRules = null;

      // Only Edit and AddNew have database rules; any other mode leaves validationRules null and
      // adds nothing.
      switch (this.Mode)
      {
        case EditMode.Edit:
          validationRules = blockCategory.ValidateForDatabaseUpdate(this.Entity);
          break;

        case EditMode.AddNew:
          validationRules = blockCategory.ValidateForDatabaseInsert(this.Entity);
          break;
      }

      if ((validationRules != null) && (validationRules.Count > 0))
      {
        this.Errors.AddRange(validationRules.ToArray());
      }
    }

    /// <summary>
    /// Commit the Changes to the View Model into the Model.
    /// </summary>
    /// <returns>A value indicating success.</returns>
    public override bool Save()
    {
      if (base.Save())
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Can the window close.
    /// </summary>
    /// <param name="closeResult">Close result of the window. Determines if commit is necessary.</param>
    /// <returns>A value indicating whether the window can close.</returns>
    public override bool CanClose(bool closeResult)
    {
      // Only an accepting close runs the base check; cancelling is always allowed and discards the
      // clone.
      if (closeResult)
      {
        return base.CanClose(true);
      }

      return true;
    }

    #endregion Public Methods

    #region Nested Classes

    /// <summary>
    /// Change image command.
    /// </summary>
    internal class ChangeImageCmd : BaseCommand<ReportBlockCategoryConfigurationViewModel>
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="ChangeImageCmd"/> class.
      /// </summary>
      /// <param name="viewModel">The view model.</param>
      public ChangeImageCmd(ReportBlockCategoryConfigurationViewModel viewModel)
        : base(viewModel)
      {
      }

      /// <summary>
      /// The execute method.
      /// </summary>
      /// <param name="parameter">command parameters.</param>
      public override void Execute(object parameter)
      {
        LormeNix.Reporting.View.Viewer.SelectSharedImageWindow window = new LormeNix.Reporting.View.Viewer.SelectSharedImageWindow();
        var viewModel = new LormeNix.Reporting.ViewModel.Viewer.SharedImageViewModel();
        window.Owner = WindowHelper.GetActiveWindow();
        window.DataContext = viewModel;
        viewModel.SetInitialSelection(this.ViewModel.Entity.SharedImage);

        // A dialog cancelled or closed without a result leaves the current image unchanged.
        if (window.ShowDialog().GetValueOrDefault(false))
        {
          this.ViewModel.Entity.SharedImage = viewModel.CurrentSharedImage;
        }
      }
    }

    internal class CancelCmd : BaseCommand<ReportBlockCategoryConfigurationViewModel>
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="CancelCmd"/> class.
      /// </summary>
      /// <param name="viewModel">The view model.</param>
      public CancelCmd(ReportBlockCategoryConfigurationViewModel viewModel)
        : base(viewModel)
      {
      }

      /// <summary>
      /// The execute method.
      /// </summary>
      /// <param name="parameter">command parameters.</param>
      public override void Execute(object parameter)
      {
        this.ViewModel.Close();
      }
    }
    #endregion Nested Classes

    #region Private / Protected Fields

    /// <summary>
    /// The below are ICommands to handle events.
    /// </summary>
    private ICommand _changeImageCommand;
    private ICommand _cancelCommand;
    #endregion
  }
}
