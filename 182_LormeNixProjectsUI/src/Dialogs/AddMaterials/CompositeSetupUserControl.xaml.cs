/*
 * WPF user control whose view model is read and written through its DataContext.
 */
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials;

public partial class CompositeSetupUserControl : UserControl, ICompositeSetupUserControl
{
    #region Constructor

    public CompositeSetupUserControl()
    {
        InitializeComponent();
    }

    #endregion

    #region Properties

    public CompositeSetupUserControlViewModel ViewModel
    {
        // A direct cast, so a DataContext of any other type throws, while a null DataContext
        // yields null.
        get => (CompositeSetupUserControlViewModel) DataContext;
        set
        {
            // Reference comparison against object, so setting the same view model instance again
            // leaves DataContext untouched.
            if (value != DataContext)
            {
                DataContext = value;
            }
        }
    }

    #endregion

    #region Methods

    #endregion

    #region Event Handlers

    #endregion
}
