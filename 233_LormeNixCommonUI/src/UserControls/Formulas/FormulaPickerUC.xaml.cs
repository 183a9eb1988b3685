/*
 * Code-behind for the formula picker view, which only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  /// <summary>
  /// Interaction logic for FormulaPickerUC.xaml
  /// </summary>
  public partial class FormulaPickerUC : UserControl
  {
    #region Public Constructors

    public FormulaPickerUC()
    {
      InitializeComponent();
    }
    #endregion Public Constructors
  }
}
