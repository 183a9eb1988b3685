using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined.Material
{
    /// <summary>
    /// Interaction logic for CloneMaterialWindow.xaml
    /// </summary>
    public partial class CloneMaterialWindow : Window
    {
        /// <summary>
        /// Gets the view model cast to a clone material view model.
        /// May return null if the DataContext has not been set yet.
        /// </summary>
        public CloneMaterialViewModel ViewModel => DataContext as CloneMaterialViewModel;

        /// <summary>
        /// Main constructor
        /// </summary>
        public CloneMaterialWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Convenience constructor for setting data context
        /// </summary>
        /// <param name="parentViewModel"></param>
        /// <param name="windowTitle"></param>
        /// <param name="matCats"></param>
        public CloneMaterialWindow(UserDefinedViewModel parentViewModel, string windowTitle,
            IEnumerable<MaterialCategoryHandle> matCats)
        {
            InitializeComponent();

            // The view model needs this window to reach the grids, so it is created after
            // InitializeComponent.
            DataContext = new CloneMaterialViewModel(parentViewModel, windowTitle, matCats, this);
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The model is filled only once loaded, when the grid Columns collections exist. The
        /// parameterless constructor sets no DataContext, so ViewModel would be null here.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitModel();
        }

        /// <summary>
        /// A double click adds whatever rows are currently selected, just like the Add button.
        /// </summary>
        private void OnMaterialDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.AddMaterialCommand.Execute();
        }

        private void OnOKButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
