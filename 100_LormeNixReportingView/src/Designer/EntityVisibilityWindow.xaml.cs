namespace LormeNix.Reporting.View.Designer
{
  #region References

  // 3rd party

  // WPF
  using System.Windows;
  using System.Windows.Controls;

  // LormeNix
  using LormeNix.Reporting.Helper;
  using LormeNix.Reporting.SystemHelper;

  #endregion

  /// <summary>
  /// Interaction logic for EntityVisibilityWindow.xaml
  /// </summary>
  public partial class EntityVisibilityWindow : BaseWindow
  {
    #region Fields
    #region _cursorOverride
    /// <summary>
    /// Cursor override.
    /// </summary>
    private WindowWaitCursorOverride _cursorOverride;
    #endregion
    #endregion

    #region Constructors
    #region EntityVisibilityWindow()
    /// <summary>
    /// Constructor.
    /// </summary>
    public EntityVisibilityWindow()
    {
      // The override is created before InitializeComponent because XAML loading calls BeginInit,
      // which uses it.
      _cursorOverride = new WindowWaitCursorOverride(this);
      // Loaded is hooked before the XAML loads so the wait cursor is always restored once the
      // window is shown.
      this.Loaded += new RoutedEventHandler(OnLoaded);
      InitializeComponent();
      // Dialog styling is applied after InitializeComponent, so it acts on the window as the XAML
      // configured it.
      WindowHelper.MakeDialogWindow(this);
    }
    #endregion
    #endregion

    #region Methods
    #region BeginInit()
    /// <overloads>
    /// <summary>
    /// Begins the Init process.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Begins the Init process.
    /// </summary>
    public override void BeginInit()
    {
      // The wait cursor is shown before base initialization so it covers the whole XAML load.
      _cursorOverride.ApplyWaitCursor();
      base.BeginInit();
    }
    #endregion
    #region OnLoaded(object sender, RoutedEventArgs e)
    /// <summary>
    /// Occurs when the window is loaded.
    /// </summary>
    /// <overloads>
    /// <summary>
    /// Occurs when the window is loaded.
    /// </summary>
    /// </overloads>
    /// <param name="sender">The event source.</param>
    /// <param name="e">A <see cref="RoutedEventArgs"/> that passes data.</param>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // The null check and the reset make the restore run only once, even if Loaded fires again.
      if (_cursorOverride != null)
      {
        _cursorOverride.RestoreOriginalCursor();
        _cursorOverride = null;
      }
    }
    #endregion
    #endregion
  }
}
