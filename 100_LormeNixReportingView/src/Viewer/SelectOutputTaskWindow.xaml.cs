/*
 * Lets the user pick an output task from a popup gallery, either as the application's main window
 * or as a dialog. The constructor stores an optional category name. Each time the gallery's
 * binding target updates, every task item is assigned a category, and the gallery is then filtered
 * to the stored category or shown unfiltered.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.BusinessLogic.Plugin;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// The main window for selecting an output task
    /// </summary>
    public partial class SelectOutputTaskWindow : BaseWindow
	{
		/// <summary>
		/// Parameterless form opens as a dialog with no category filter.
		/// </summary>
		public SelectOutputTaskWindow()
			: this(false, string.Empty)
		{
		}

        /// <summary>
        /// An empty value means the gallery shows every category.
        /// </summary>
        string _filterCategoryName = string.Empty;
        
        /// <summary>
        /// Create a new instance
        /// </summary>
		public SelectOutputTaskWindow(bool asMainWindow, string filterCategoryName)
			: base()
		{
			// Required to initialize variables
			this.InitializeComponent();

			if (asMainWindow) 
			{
                // The main window
				WindowHelper.MakeMainWindow(this);
			}
			else 
			{
                // In a dialog
				WindowHelper.MakeDialogWindow(this);
			}

            // Kept until the gallery's binding target updates, because the categories only exist
            // once its items are bound.
            _filterCategoryName = filterCategoryName;
		}

        private void OnTargetUpdated_TaskGallery(object sender, DataTransferEventArgs e)
        {
            PopupGallery gallery = sender as PopupGallery;

            foreach (object obj in gallery.Items)
            {
                OutputTaskDependencyObject task = obj as OutputTaskDependencyObject;

                // Gives each task the category name it computes itself, so the gallery can group
                // and filter by it.
                PopupGallery.SetCategory(task, task.MakeGalleryCategoryName());
            }

            // Select the provided category

            if (!string.IsNullOrEmpty(_filterCategoryName))
            {
                gallery.FilterCategory = _filterCategoryName;
            }
            else
            {
                // Assigning a different value first makes the later null assignment a real change,
                // even when FilterCategory already held null.
                gallery.FilterCategory = "All";
                gallery.FilterCategory = null;
            }
        }
	}
}
