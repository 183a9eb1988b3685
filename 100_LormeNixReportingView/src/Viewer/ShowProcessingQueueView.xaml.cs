using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using System.Windows;
using System.Windows.Controls;

using LormeNix.Reporting.Controls;
using WindowStates = LormeNix.Reporting.Controls.WindowStates;

using LormeNix.Reporting.Helper;


namespace LormeNix.Reporting.View.Viewer
{
	/// <summary>
	/// Interaction logic for ShowProcessingQueueView.xaml
	/// </summary>
    public partial class ShowProcessingQueueView : BaseView
    {
        /// <summary>
        /// Holds the jobs currently selected in the grid. The list is kept up to date from the
        /// grid's SelectionChanged deltas, not rebuilt from scratch.
        /// </summary>
        private static readonly DependencyProperty SelectedJobsProperty = DependencyProperty.Register("SelectedJobs", typeof(List<DeliveryJob>), typeof(ShowProcessingQueueView), new PropertyMetadata(null));

        /// <summary>
        /// Cap, in device-independent units, for an error cell's height. Taller text is clipped to
        /// this height and shown in full as a tooltip.
        /// </summary>
        private const int _maxErrorMessageHeight = 36;

        public ShowProcessingQueueView()
        {
            this.InitializeComponent();

            // Loaded can fire again if the view is re-added to the visual tree, so OnLoaded
            // detaches itself after its first run.
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        /// <summary>
        /// The selected jobs in the data grid
        /// </summary>
        public List<DeliveryJob> SelectedJobs
        {
            get
            {
                return (List<DeliveryJob>)this.GetValue(ShowProcessingQueueView.SelectedJobsProperty);
            }
            set
            {
            }
        }

        /// <summary>
        /// The watch width.
        /// </summary>
        /// <param name="column">
        /// The column.
        /// </param>
        /// <param name="columnName">
        /// The column name.
        /// </param>
        private void WatchWidth(DataGridColumn column, string columnName)
        {
            // The column name is the key for the stored width, so renaming it loses users' saved
            // widths. The width is applied only when a stored value exists.
            DataGridLength? width = WindowStates.UISettings.WatchProperty(this, column, columnName, "Width") as DataGridLength?;

            if (width.HasValue && width != null)
            {
                column.Width = width.Value;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only these three columns have their widths persisted. The output type and error
            // columns keep their XAML widths.
            this.WatchWidth(this._jobNameColumn, "_jobNameColumn");
            this.WatchWidth(this._userColumn, "_userColumn");
            this.WatchWidth(this._statusColumn, "_statusColumn");

            this.Loaded -= new RoutedEventHandler(this.OnLoaded);
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same list is reused across selection events and updated by the added and removed
            // items only.
            List<DeliveryJob> jobsList = this.SelectedJobs;

            if (jobsList == null)
            {
                jobsList = new List<DeliveryJob>();
            }

            // Removals are applied before additions, so a job that appears in both lists in one
            // event ends up selected.
            foreach (object deselected in e.RemovedItems)
            {
                jobsList.Remove(deselected as DeliveryJob);
            }

            foreach (object selected in e.AddedItems)
            {
                DeliveryJob selectedJob = selected as DeliveryJob;

                if (selectedJob != null)
                {
                    jobsList.Add(selectedJob);
                }
            }

            // Stores the list back so the property holds it even on the first selection, when a
            // new list was created above.
            this.SetValue(ShowProcessingQueueView.SelectedJobsProperty, jobsList);
        }

        /// <summary>
        /// Works around the limitation of the height being reset to 'DeskiredHeight' when text is excessively long.
        /// Run on SizeChanged event.
        /// Sets a maximum height, let the text control's "overflow" if the size changes.
        /// </summary>
        private void OnErrorMessageTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;

            if (textBlock != null)
            {
                // Clearing the height first makes Measure report the text's natural height, not
                // the previous cap. For example, text needing 54 is capped to 36 and gets a
                // tooltip, while text needing 20 keeps its natural height and has no tooltip.
                textBlock.Height = double.NaN;
                // The width is held at the cell's actual width and the height left unbounded, so
                // the measured height reflects the wrapped text.
                textBlock.Measure(new Size(textBlock.ActualWidth, Double.PositiveInfinity));

                // Check whether the text needs more than the maximum height.
                if (textBlock.DesiredSize.Height > _maxErrorMessageHeight)
                {
                    // If larger than the maximum height, limit it and show the full text as a tooltip.
                    textBlock.Height = _maxErrorMessageHeight;
                    textBlock.ToolTip = textBlock.Text;
                }
                else
                {
                    textBlock.ToolTip = null;
                }
            }
        }
    }
}
