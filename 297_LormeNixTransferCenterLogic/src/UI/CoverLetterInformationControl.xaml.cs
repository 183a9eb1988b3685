/*
 * Code-behind for a WPF user control whose constructor loads the control's XAML-defined content
 * through InitializeComponent; it adds no behavior of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;

namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// Interaction logic for CoverLetterInformationControl.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal sealed partial class CoverLetterInformationControl : UserControl
  {
    /// <summary>
    /// Each of these three fields holds its own new object, so no two of them are equal by
    /// reference.
    /// </summary>
    public static readonly object CoverLetterInformationImage = new object();
    public static readonly object NullToBooleanConverter = new object();
    public static readonly object InvertedBooleanConverter = new object();

    public CoverLetterInformationControl()
    {
      InitializeComponent();
    }
  }
}
