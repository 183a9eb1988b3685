/*
 * Shows a window whose view model Unity injects and keeps as its DataContext. When the user tries
 * to close the window, the view model can veto it.
 */
using System.ComponentModel;
using System.Windows;
using Unity;

namespace LormeNix.Projects.UI.Dialogs.ReviewMaterials
{
        public partial class ReviewMaterials : Window
        {
                public ReviewMaterials()
                {
                        InitializeComponent();
                        Closing += ReviewMaterials_Closing;
                }

                /// <summary>
                /// Unity sets this property when it resolves the window, so bindings in the markup
                /// see the injected view model.
                /// </summary>
                [Dependency]
                public ReviewMaterialsViewModel ViewModel
                {
                        get
                        {
                                return (ReviewMaterialsViewModel)DataContext;
                        }
                        set
                        {
                                if (DataContext != value)
                                {
                                        DataContext = value;
                                }
                        }
                }

                void ReviewMaterials_Closing(object sender, CancelEventArgs e)
                {
                        var vm = ViewModel;
                        // With no view model set, the window closes; otherwise a false answer
                        // keeps it open.
                        if (vm != null && !vm.CanCloseWindow())
                        {
                                e.Cancel = true; // Cancel window close
                        }
                }
        }
}
