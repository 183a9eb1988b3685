/*
 * Code-behind for the user-defined material view. It receives its view model from Unity and keeps
 * it as the DataContext. When loaded, it passes itself to that view model. It also sorts the items
 * of grid filter popups.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Materials.View;
using Unity;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for UserDefinedView.xaml
	/// </summary>
    [FusionInjection("User Defined Material", 0)]
    public partial class UserDefinedView
    {
        #region Public Properties

        [Dependency]
        public UserDefinedViewModel ViewModel
        {
            get { return (UserDefinedViewModel)DataContext; }
            set
            {
                // Only set the data context if a new value has been set
                // otherwise it will be reset
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDefinedView" /> class.
        /// </summary>
        public UserDefinedView()
		{
			InitializeComponent();
			Loaded += OnViewLoaded;
		}

		private void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			// ViewModel reads DataContext, so it must have been injected before the view loads;
			// InitModel runs on every Loaded event.
			ViewModel.InitModel(this);
		}

        internal void SetFocusOnCategoryName()
        {
            // Selecting all text before taking focus lets typing replace the whole category name.
            _txtBoxCategoryName.SelectAll();
            System.Windows.Input.Keyboard.Focus(_txtBoxCategoryName);
        }
        #endregion

        #region Private Methods

        private void OnShowFilterPopup(object sender, FilterPopupEventArgs e)
        {
            // Only CustomComboBoxItem entries are kept; they are sorted by their display values as
            // text under the current culture ignoring case, and the sorted copy replaces the
            // popup's items.
            var list = ((System.Collections.IEnumerable)e.ComboBoxEdit.ItemsSource).OfType<CustomComboBoxItem>().ToList();
            list.Sort((ccbi1, ccbi2) =>
                IntelligentStringComparer.Compare((ccbi1.DisplayValue).ToString(), (ccbi2.DisplayValue).ToString(), System.StringComparison.CurrentCultureIgnoreCase)
            );
            e.ComboBoxEdit.ItemsSource = list;
        }

        #endregion
    }
}
