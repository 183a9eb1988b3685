/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace LormeNix.Reporting.UI.OutputTasks
{
  public partial class OutputTaskGalleriesUC : UserControl
  {
    #region Constructors

    public OutputTaskGalleriesUC()
    {
      InitializeComponent();
    }

    #endregion
  }
}
