namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Implementation of the IPropertyGridController interface that doesn't modify how the properties are shown in the grid
  /// </summary>
  /// <remarks>This is the OriginalGridStyle of the PropertyGrid</remarks>
  internal class DefaultGridStyleController : IPropertyGridController
  {
    private static readonly DefaultGridStyleController _instance;

    static DefaultGridStyleController()
    {
      // There is a single shared instance, created once by the static constructor.
      _instance = new DefaultGridStyleController();
    }

    /// <summary>
    /// Gets the instance of the controller
    /// </summary>
    public static IPropertyGridController Instance
    {
      get { return _instance; }
    }

    /// <summary>
    /// The private constructor keeps Instance as the only way to get this controller.
    /// </summary>
    private DefaultGridStyleController() { }

    /// <summary>
    /// Notifies the controller of the properties selected to be displayed
    /// </summary>
    public event PropertiesSelectedHandler PropertiesSelected
    {
      // Handlers are accepted and then discarded, so subscribers to this controller are never
      // notified.
      add {}
      remove { }
    }

    /// <summary>
    /// Sets the selected properties
    /// </summary>
    /// <param name="selectedProperties">The properties selected to be displayed</param>
    public void SetSelectedProperties(DisplayPropertiesBase selectedProperties) {}
  }
}
