using System.ComponentModel;

using LormeNix.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
  /// <summary>
  /// Tree node for one package; it inherits the report group folders that hide while empty.
  /// </summary>
  public class PackageViewModel : ReportGroupContainerViewModel
  {
    #region Fields

    /// <summary>
    /// The property name for the <see cref="Name"/> property.
    /// </summary>
    private const string NameProperty = "Name";
    /// <summary>
    /// A reference to the associated <see cref="Package"/>.
    /// </summary>
    private readonly Package _package;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates a new instance of the <see cref="PackageViewModel"/> class
    /// using the specified <see cref="Package"/>.
    /// </summary>
    /// <param name="package">The package to encapsulate.</param>
    /// <param name="parent">The parent view model.</param>
    public PackageViewModel(Package package, TreeViewModel parent)
      : base(package, parent)
    {
      // Kept so the name can be read and its change events listened to; the base holds it only as
      // a model entity.
      _package = package;
    }

    #endregion

    #region PackageViewModel Properties

    /// <summary>
    /// Gets the name of the package.
    /// </summary>
    public string Name
    {
      get
      {
        return _package.Name;
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Initializes any events necessary.
    /// </summary>
    protected override void InitializeEvents()
    {
      // Only a change to the package's name is forwarded, so bindings to Name refresh when the
      // package is renamed.
      EventManager.AddPropertyChangedListener(_package, OnPackagePropertyChanged);
    }

    /// <summary>
    /// Releases the unmanaged resources and disposes of the managed resources
    /// of the specified type.
    /// </summary>
    /// <param name="disposing"><b>true</b> to release both managed and
    /// unmanaged resources; <b>false</b> to release only unmanaged
    /// resources.</param>
    protected override void Dispose(bool disposing)
    {
      // Listeners are only removed on explicit disposal, so the package stops holding this node
      // once it leaves the tree.
      if (disposing)
      {
        EventManager.RemoveListeners(_package);
      }

      base.Dispose(disposing);
    }

    #endregion

    /// <summary>
    /// Called when a property is changed on the package.
    /// </summary>
    /// <param name="sender">The object firing the event.</param>
    /// <param name="e">Arguments for the event.</param>
    private void OnPackagePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Other package properties are ignored because Name is the only one this node exposes.
      switch (e.PropertyName)
      {
        case NameProperty:
          OnPropertyChanged(NameProperty);
          break;
      }
    }   	
  }
}
