/*
 * Hosts a results grid for an ITractReleasesData and limits which cells may be edited. Setting
 * ReleasesData copies it into DataContext and, but only after the first Loaded, rebuilds the
 * grid's column source. The first Loaded builds the columns and subscribes to CurrentItemChanging.
 * ShowingEditor and HiddenEditor keep ReleasesData.IsEditingCell in step with whether an editor is
 * open.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Management.Common.UI;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    /// Interaction logic for TractReviewControl.xaml
    /// </summary>
    public partial class TractReviewControl : UserControl
    {
        /// <summary>
        /// Edit checks skip this row, so editors on the auto-filter row are never cancelled here.
        /// </summary>
        private const int ExcludedRowHandle = DataControlBase.AutoFilterRowHandle;

        private bool _hasLoaded;

        public static readonly DependencyProperty ReleasesDataProperty =
            DependencyProperty.Register("ReleasesData",
                                        typeof(ITractReleasesData),
                                        typeof(TractReviewControl),
                                        new PropertyMetadata(null, ViewModelChanged));
        public ITractReleasesData ReleasesData
        {
            get { return (ITractReleasesData)GetValue(ReleasesDataProperty); }
            set { SetValue(ReleasesDataProperty, value); }
        }

        private static void ViewModelChanged(DependencyObject owner, DependencyPropertyChangedEventArgs e)
        {
            var control = owner as TractReviewControl;
            if (control != null)
            {
                control.DataContext = e.NewValue;

                // Before the first Loaded only DataContext changes; OnLoaded then builds the
                // columns from whatever data is current at that point.
                if (control._hasLoaded)
                {
                    control.ResetColumnsSource();
                }
            }
        }

		public TractReviewControl()
		{
			InitializeComponent();
		}

		private void CurrentItemChanging(object sender, CurrentItemChangingEventArgs e)
		{
			// Block the current item changing event, otherwise entity validation will fail
			ReleasesData.AcceptChanges();
			e.Handled = true;
		}

		/// <summary>
		/// OnLoaded event. Need to set up the grid using the view model.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The _hasLoaded guard keeps the CurrentItemChanging handler from being added again if
			// Loaded fires more than once.
			if (!_hasLoaded)
			{
				ResetColumnsSource();

				// Block current item changing to avoid validation issues
				_resultGrid.CurrentItemChanging += CurrentItemChanging;
                _hasLoaded = true;
            }
		}

		private void ResetColumnsSource()
		{
            // Use a shared ICollectionViewFactory instead of binding directly to avoid row selection bug
			var factory = this.TryFindResource("_columnsCollection") as ICollectionViewFactory;
			if(factory != null)
				_resultGrid.ColumnsSource = factory.CreateView();
			else
				_resultGrid.ColumnsSource = ReleasesData?.Columns;
		}

		private void TableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
		{
			if (ReleasesData != null && e.RowHandle != ExcludedRowHandle)
			{
				// Editing is denied unless the column's Tag is BusinessPropertyGridColumnData and
				// CanEdit approves its Column; for example, a plain column keeps cancel true and
				// clears IsEditingCell.
				var cancel = true;
				var column = e.Column.Tag as BusinessPropertyGridColumnData;
				if (column != null)
				{
					cancel = !ReleasesData.CanEdit(column.Column);
					if (!cancel)
					{
						ReleasesData.IsEditingCell = true;
					}
					else
						ReleasesData.IsEditingCell = false;
				}
				else if (e.Column != null)
				{
					cancel = true;
					ReleasesData.IsEditingCell = false;
				}
				e.Cancel = cancel;
			}
		}

		private void TableView_HiddenEditor(object sender, EditorEventArgs e)
		{
			// Clears the flag that ShowingEditor set when it allowed an editor to open.
			if (ReleasesData != null)
			{
				ReleasesData.IsEditingCell = false;
			}
		}
	}
}
