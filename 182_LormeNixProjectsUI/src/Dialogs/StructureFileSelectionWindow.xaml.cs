using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Dialogs;

/// <summary>
/// Interaction logic for StructureFileSelectionWindow.xaml
/// </summary>
public partial class StructureFileSelectionWindow : Window
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StructureFileSelectionWindow"/> class.
    /// </summary>
    public StructureFileSelectionWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the ViewModel.
    /// </summary>
    [Dependency]
    public StructureFileSelectionWindowViewModel ViewModel
    {
        // The cast throws if DataContext holds any other type.
        get { return (StructureFileSelectionWindowViewModel)this.DataContext; }
        set
        {
            // Unity injects the view model here; all XAML bindings resolve against it through
            // DataContext.
            if (value != this.DataContext)
                this.DataContext = value;
        }
    }
}
