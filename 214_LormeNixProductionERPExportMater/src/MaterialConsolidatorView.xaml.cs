using System.ComponentModel;
using LormeNix.Common.UI.Services;
using LormeNix.Production.ERPExport.MaterialConsolidator;
using System.Windows;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
	/// <summary>
	/// Interaction logic for MaterialConsolidator.xaml
	/// </summary>
	public partial class MaterialConsolidatorView
	{
        /// <summary>
        /// Customization service for the user layout.
        /// </summary>
        private readonly CustomizationControlService _customizationControlService;

        #region Constructors

        /// <summary>
        /// Constructor for MaterialConsolidatorView.
        /// </summary>
        public MaterialConsolidatorView()
        {
            InitializeComponent();
            // Created after InitializeComponent so the named controls already exist for the
            // customization service.
            _customizationControlService = new CustomizationControlService(this);
            // Loading is deferred to Loaded because column widths are not yet evaluated in the
            // constructor.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // This needs to occur after the view is opened or the data grid 
            // widths wont have been evaluated yet. Dimensions are ignored on loadup.
            _customizationControlService.LoadCustomizations();
        }

        /// <summary>
        /// Custom Method for saving the Window layout information on close.
        /// </summary>
        /// <param name="e">The cancel event args used when closing a window.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The layout is saved even if a handler cancels the close, because the cancel flag is
            // not checked.
            base.OnClosing(e);
            _customizationControlService.SaveCustomizations();
        }

        #endregion

        /// <summary>
        /// Property to be able to get and set the view model.
        /// </summary>
        public MaterialConsolidatorViewModel MaterialConsolidatorViewModel
        {
            get
            {
                // Returns null when the DataContext is not a MaterialConsolidatorViewModel.
                return DataContext as MaterialConsolidatorViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
