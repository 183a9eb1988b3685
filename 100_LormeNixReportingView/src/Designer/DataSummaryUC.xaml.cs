using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for DataSummaryUC.xaml
    /// </summary>
    public partial class DataSummaryUC : UserControl
    {
        // Static constants
        private const double _textBoxMargin = 4.0;
        /// <summary>
        /// Added to the threshold because the secondary text block's left margin in single-row
        /// layout uses this value.
        /// </summary>
        private const double _primaryContextComboBoxMargin = 10.0;

        // Member variables
        private double _widthThreshold;
        /// <summary>
        /// True while the secondary context controls sit on row 2 beside the primary ones; guards
        /// against re-applying the same layout on every resize.
        /// </summary>
        private bool _singleRowLayout;

        public DataSummaryUC()
        {
            InitializeComponent();

            // Initialize layout state - start with single-row layout
            _singleRowLayout = true;

            // Calculate the width threshold after the control is loaded
            this.Loaded += DataSummaryUC_Loaded;
        }

        /// <summary>
        /// Runs once, since ActualWidth of the text blocks is zero until the first layout pass.
        /// </summary>
        private void DataSummaryUC_Loaded(object sender, RoutedEventArgs e)
        {
            // Calculate width threshold based on actual text block widths
            _widthThreshold = _primaryContextTextBlock.ActualWidth + _secondaryContextTextBlock.ActualWidth + (2 * _textBoxMargin);

            // Add comboboxes' widths for checking enough space to display the dataset name's value textbox
            _widthThreshold += _primaryContextComboBoxMargin + _editPrimaryContextComboBox.MinWidth + _editSecondaryContextComboBox.MinWidth;

            // Immediately check if we need to adjust layout based on current size
            AdjustContextLayout();

            //One time event.
            this.Loaded -= DataSummaryUC_Loaded;
        }     

        /// <summary>
        /// Covers the header becoming visible while already expanded, when no Expanded event fires
        /// to draw the top line.
        /// </summary>
        private void ExpanderHeaderGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If expander is already expanded, we should show the border line
            if ((bool)e.NewValue && _contextExpander.IsExpanded)
            {
                // Find the expander header border and apply border
                Border expanderHeaderBorder = FindExpanderHeaderBorder();
                if (expanderHeaderBorder != null)
                {
                    expanderHeaderBorder.BorderThickness = new Thickness(0, 1, 0, 0);
                }
            }
        }

        /// <summary>
        /// A width equal to the threshold counts as wide enough and keeps the single-row layout.
        /// </summary>
        private void DataContextGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustContextLayout();
        }

        private void ContextExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Find the expander header border the expanded event has fired
            Border expanderHeaderBorder = FindExpanderHeaderBorder();
            if (expanderHeaderBorder != null)
            {
                expanderHeaderBorder.BorderThickness = new Thickness(0, 1, 0, 0);
            }
        }

        /// <summary>
        /// The line is removed only after the collapse animation ends, so it stays visible while
        /// the content shrinks.
        /// </summary>
        private void Content_CollapseAnimationCompleted(object sender, RoutedEventArgs e)
        {
            // Find the expander header border and remove border when collapse ends
            Border expanderHeaderBorder = FindExpanderHeaderBorder();
            if (expanderHeaderBorder != null)
            {
                expanderHeaderBorder.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Switches only when the width crosses the threshold in the direction opposite to the
        /// current layout, so repeated size changes on the same side do nothing.
        /// </summary>
        private void AdjustContextLayout()
        {
            // Only proceed if we have a layout state to toggle
            if (_singleRowLayout && (_dataContextGrid.ActualWidth < _widthThreshold))
            {
                // Switch to two-row layout - move secondary context text block and textbox

                // Secondary context text block - move to third row, first column
                _secondaryContextTextBlock.SetValue(Grid.RowProperty, 3);
                _secondaryContextTextBlock.SetValue(Grid.ColumnProperty, 0);
                _secondaryContextTextBlock.Margin = new Thickness(0, _textBoxMargin, _textBoxMargin, 0);

                //Secondary context combobox
                _editSecondaryContextComboBox.SetValue(Grid.RowProperty, 3);
                _editSecondaryContextComboBox.SetValue(Grid.ColumnProperty, 1);
                // Spans columns 1 to 3 so the combobox fills the row under the primary context
                // controls.
                _editSecondaryContextComboBox.SetValue(Grid.ColumnSpanProperty, 3);

                _singleRowLayout = false;
            }
            else if (!_singleRowLayout && (_dataContextGrid.ActualWidth >= _widthThreshold))
            {
                // Switch back to single-row layout

                // Secondary context text block - move back to second row, third column
                _secondaryContextTextBlock.SetValue(Grid.RowProperty, 2);
                _secondaryContextTextBlock.SetValue(Grid.ColumnProperty, 2);
                // The left margin separates the text block from the primary combobox it now
                // follows on the same row.
                _secondaryContextTextBlock.Margin = new Thickness(_primaryContextComboBoxMargin, _textBoxMargin, _textBoxMargin, 0);

                // Secondary context combobox
                _editSecondaryContextComboBox.SetValue(Grid.RowProperty, 2);
                _editSecondaryContextComboBox.SetValue(Grid.ColumnProperty, 3);
                _editSecondaryContextComboBox.SetValue(Grid.ColumnSpanProperty, 1);

                _singleRowLayout = true;
            }     
        }

        /// <summary>
        /// Looks the border up by name among all descendant borders; returns null if the template
        /// has not been applied or has no border with that name, and callers skip the change in
        /// that case.
        /// </summary>
        private Border FindExpanderHeaderBorder()
        {
            IList<DependencyObject> borders = ActiproSoftware.Windows.Media.VisualTreeHelperExtended.GetAllDescendants(_contextExpander, typeof(Border));
            if (borders != null)
            {
                foreach (DependencyObject item in borders)
                {
                    Border border = item as Border;
                    if (border != null && border.Name == "_expanderHeaderBorder")
                    {
                        return border;
                    }
                }
            }
            return null;
        }      
    }
}
