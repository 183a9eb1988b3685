using System.Windows;
using System.Windows.Controls;

using Unity;

namespace LormeNix.TransferCenter.Logic.UI
{
  [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
  public partial class AdminUsersView : TabItem
  {
    /// <summary> Constructor </summary>
    public AdminUsersView()
    {
      InitializeComponent();
    }

    /// <summary> Returns the instance of <see cref="AdminUsersViewModel"/> and removes its cast </summary>
    [Dependency]
    internal AdminUsersViewModel ViewModel
    {
      get => DataContext as AdminUsersViewModel;
      set => DataContext = value;
    }
  }
}
