/*
 * Code-behind for two XAML views: a ribbon tab that only loads its markup, and an image-category
 * editing window that loads its markup and is then set up as a dialog through WindowHelper.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Primitives;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class ViewerHomeTab : Tab
  {
    #region Constructors...

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ViewerHomeTab()
    {
      InitializeComponent();
    }

    #endregion //Constructors...
  }

  public partial class EditImageCategoryWindow : BaseWindow
  {
    /// <summary>
    /// Initializes a new instance of the EditImageCategoryWindow class.
    /// </summary>
    public EditImageCategoryWindow()
    {
      InitializeComponent();
      // Runs after InitializeComponent, so the dialog setup applies to the window once its XAML
      // content is loaded.
      WindowHelper.MakeDialogWindow(this);
    }
  }
}
