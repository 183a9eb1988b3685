/*
 * Code-behind for a window whose view model is injected by Unity and stored as its data context.
 */
using LormeNix.Common.UI.Utility;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Personnel;

/// <summary>
/// Interaction logic for EmployeeWindow.xaml
/// </summary>
public partial class EmployeeWindow
{
    public EmployeeWindow()
    {
        this.InitializeComponent();
        new ChangeDetector().Initialize(this, false);
    }

    /// <summary>
    /// Unity property injection assigns this after construction.
    /// </summary>
    [Dependency]
    public EmployeeWindowViewModel ViewModel
    {
        get
        {
            // Returns null when no data context is set, and throws if it holds another type.
            return (EmployeeWindowViewModel)this.DataContext;
        }
        set
        {
            // Reassigns only when a different instance arrives.
            if (!ReferenceEquals(value, this.DataContext))
            {
                this.DataContext = value;
            }
        }
    }
}
