/*
 * Dialog window whose DataContext is the edit view model, supplied through Unity property
 * injection. A wait cursor is applied when XAML initialization begins and restored on the first
 * Loaded event, and Ctrl+F opens the search panel of the items selection control.
 */
using System.Windows;
using Unity;
using LormeNix.Reporting.BusinessEntities.Common;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel;

namespace LormeNix.Reporting.UI.OutputTasks
{
  public partial class EditOutputTaskWindow : Window, IEditOutputTaskWindow
  {
    #region Members

    private WindowWaitCursorOverride _cursorOverride;

    #endregion

    #region Constructors

    public EditOutputTaskWindow()
    {
      // Created before InitializeComponent because loading the XAML calls BeginInit, which
      // dereferences this field.
      _cursorOverride = new WindowWaitCursorOverride(this);

      Loaded += OnLoaded;

      InitializeComponent();

      this.MakeDialogWindow();
    }

    #endregion

    #region Overriden Methods

    public override void BeginInit()
    {
      _cursorOverride.ApplyWaitCursor();

      base.BeginInit();
    }

    protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
    {
      // Marking the event handled stops later handlers that check Handled from also acting on
      // Ctrl+F, while base.OnKeyDown still runs.
      if (e.Key == System.Windows.Input.Key.F && e.KeyboardDevice.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control))
      {
        _itemsSelectionUC.ShowSearchPanel();

        e.Handled = true;
      }

      base.OnKeyDown(e);
    }

    #endregion Overriden Methods

    #region Private Methods

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      if (_cursorOverride != null)
      {
        // Assign the originally scoped cursor
        _cursorOverride.RestoreOriginalCursor();
        // Nulling the field limits the restore to the first Loaded event.
        _cursorOverride = null;
      }
    }

    #endregion

    #region IEditOutputTaskWindow Members

    [Dependency]
    public EditOutputTaskViewModel ViewModel
    {
      get
      {
        // Returns null when the DataContext holds any other type.
        return DataContext as EditOutputTaskViewModel;
      }
      set
      {
        DataContext = value;
      }
    }

    #endregion

  }
}
