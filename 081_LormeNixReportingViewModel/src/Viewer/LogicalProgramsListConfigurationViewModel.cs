/*
 * Lists every output logical program sorted by name and offers add, edit and delete commands over
 * that list. Add and edit each open a LogicalProgramConfigurationWindow modally with its own
 * LogicalProgramConfigurationViewModel. When the dialog returns true, the list is rebuilt from the
 * manager rather than patched in place. Delete goes through DeleteHelper and also rebuilds the
 * list when it succeeds. The commands are created lazily and hold a reference back to this view
 * model, and edit and delete are enabled only while a program is selected.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Output;



namespace LormeNix.Reporting.ViewModel.Viewer
{
  public class LogicalProgramsListConfigurationViewModel : BaseListViewModel<OutputLogicalProgram>
  {
    public LogicalProgramsListConfigurationViewModel()
    {
      // Wraps the manager's full item list in a new view; the list is not filtered here, so it
      // shows every program the manager returns.
      _entityListView = new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetAllItems());
      // The Name sort is applied on the view, so the order the user sees does not depend on the
      // order GetAllItems returns.
      _entityListView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
    }
    /// <summary>
    /// The program bound to the list selection, which the edit and delete commands read;
    /// AddProgramCmd moves the view's current item instead of setting this property.
    /// </summary>
    public OutputLogicalProgram SelectedOutputLogicalProgram
    {
      get { return _selectedOutputLogicalProgram; }
      set
      {
        // Raises the change notification only when a different value is assigned.
        if (_selectedOutputLogicalProgram != value)
        {
          _selectedOutputLogicalProgram = value;
          OnNonEntityPropertyChanged("SelectedOutputLogicalProgram");
        }
      }
    }


    /// <summary>
    /// Created on first access and cached, so every binding gets the same command instance.
    /// </summary>
    public ICommand AddProgramCommand
    {
      get
      {
        if (this._addProgramCommand == null)
        {
          this._addProgramCommand = new AddProgramCmd(this);
        }

        return this._addProgramCommand;
      }
    }

    public ICommand EditProgramCommand
    {
      get
      {
        if (this._editProgramCommand == null)
        {
          this._editProgramCommand = new EditProgramCmd(this);
        }

        return this._editProgramCommand;
      }
    }

    public ICommand DeleteProgramCommand
    {
      get
      {
        if (this._deleteProgramCommand == null)
        {
          this._deleteProgramCommand = new DeleteProgramCmd(this);
        }

        return this._deleteProgramCommand;
      }
    }

    
    /// <summary>
    /// Determines if the window can close.
    /// </summary>
    public override bool CanClose(bool closeResult)
    {
      // Nothing is saved from the list window itself, so it closes whatever the result.
      return true;
    }


    /// <summary>
    /// Refreshes the programs list.
    /// </summary>
    public void RefreshProgramsList()
    {
      // A new view replaces the old one instead of refreshing it, so the sort has to be added
      // again and bindings are told through the EntityListView notification; the old view's
      // current position does not carry over.
      _entityListView = new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetAllItems());
      _entityListView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
      OnNonEntityPropertyChanged("EntityListView");
    }

    #region Private variables
    private OutputLogicalProgram _selectedOutputLogicalProgram;

    private ICommand _addProgramCommand;

    private ICommand _editProgramCommand;

    private ICommand _deleteProgramCommand;

    #endregion

    #region Commands Classes

    internal class AddProgramCmd : BaseCommand<LogicalProgramsListConfigurationViewModel>
    {

      public AddProgramCmd(LogicalProgramsListConfigurationViewModel viewModel) : base(viewModel)
      {
      }


      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute(object parameter)
      {
        LogicalProgramConfigurationWindow window = new LogicalProgramConfigurationWindow();

        // A fresh entity in AddNew mode, so the dialog's validation runs the insert rules.
        LogicalProgramConfigurationViewModel viewModel = new LogicalProgramConfigurationViewModel
          (new OutputLogicalProgram(), EditMode.AddNew);

        window.DataContext = viewModel;

        // ShowDialog blocks until the dialog closes; a null or false result means nothing was
        // saved and the list is left as it is.
        bool? windowResult = window.ShowDialog();
        if (windowResult != null)
        {
          if ((bool)(windowResult))
          {
            // refresh the programs list
            ViewModel.RefreshProgramsList();

            // find the added program in the (sorted) list
            foreach (OutputLogicalProgram item in ViewModel.EntityListView)
            {
              // The saved program is matched by name in the rebuilt view, because the dialog's
              // entity is not one of the newly loaded objects; the first program with that name
              // becomes the current item.
              if (item.Name == viewModel.Entity.Name)
              {
                ViewModel.EntityListView.MoveCurrentTo(item);
                break;
              }
            }
          }
        }
      }
    }

    internal class EditProgramCmd : BaseCommand<LogicalProgramsListConfigurationViewModel>
    {

      public EditProgramCmd(LogicalProgramsListConfigurationViewModel viewModel) : base(viewModel)
      {
      }

      /// <summary>
      /// Determines if the current editing entity can
      /// be edited.
      /// </summary>
      /// <param name="parameter">Command parameter.</param>
      public override bool CanExecute(object parameter)
      {
        // The command is enabled only while something is selected; Execute checks again in case it
        // is invoked directly.
        return ViewModel.SelectedOutputLogicalProgram != null;
      }

      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute(object parameter)
      {
        if (ViewModel.SelectedOutputLogicalProgram == null)
        {
          return;
        }

        LogicalProgramConfigurationWindow window = new LogicalProgramConfigurationWindow();

        // The dialog works on the object returned by Clone rather than the listed instance, in
        // Edit mode so the update rules apply.
        LogicalProgramConfigurationViewModel viewModel = new LogicalProgramConfigurationViewModel
          (ViewModel.SelectedOutputLogicalProgram.Clone() as OutputLogicalProgram, EditMode.Edit);

        // Owner is set only on the edit dialog, not on the add dialog.
        window.Owner = WindowHelper.GetActiveWindow();
        window.DataContext = viewModel;
        bool? windowResult = window.ShowDialog();
        if (windowResult != null)
        {
          // After a true result the list is reloaded so the shown data comes from the manager
          // again.
          if ((bool)(windowResult))
          {
            // refresh the programs list
            this.ViewModel.RefreshProgramsList();
          }
        }
      }
    }

    internal class DeleteProgramCmd : BaseCommand<LogicalProgramsListConfigurationViewModel>
    {

      public DeleteProgramCmd(LogicalProgramsListConfigurationViewModel viewModel) : base(viewModel)
      {
      }

      /// <summary>
      /// Determines if the current editing entity can
      /// be deleted.
      /// </summary>
      /// <param name="parameter">Command parameter.</param>
      public override bool CanExecute(object parameter)
      {
        // Same selection rule as editing.
        return ViewModel.SelectedOutputLogicalProgram != null;
        }

      /// <summary>
      /// Executes the command.
      /// </summary>
      public override void Execute(object parameter)
      {
        // The list is reloaded only when DeleteHelper reports that the delete happened; otherwise
        // the list and selection are left unchanged.
        if (DeleteHelper.TryDeleteLogicalProgram( ViewModel.SelectedOutputLogicalProgram))
        {
          ViewModel.RefreshProgramsList();
        }
      }
    }
    #endregion #Region Commands


  }

}
