/*
 * Code-behind for a user control holding the additional-attachments grid. When a ComboBox inside
 * it changes selection, it re-sizes the grid's first column after the change has been applied.
 */
using Microsoft.Win32;
using LormeNix.Common.UI;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Reporting.ComposerModel.Report;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ConfigureAdditionalAttachmentsUC.xaml
    /// </summary>
    public partial class ConfigureAdditionalAttachmentsUC : UserControl
    {
        public ConfigureAdditionalAttachmentsUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SelectionChanged bubbles, so it arrives from any selector inside the control. Only
        /// events raised by a ComboBox trigger the resize.
        /// </summary>
        public void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(e.OriginalSource is ComboBox)
            {
                // Queued on the UI thread to run after this handler returns, once the new
                // selection has been applied.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Clearing the star width and forcing layout makes the grid re-measure the
                    // first column. Column 0 must exist here.
                    _additionalAttachmentsDataGrid.Columns[0].Width = new DataGridLength();
                    _additionalAttachmentsDataGrid.UpdateLayout();
                    // Restores one star, so the column again fills the space the other columns
                    // leave.
                    _additionalAttachmentsDataGrid.Columns[0].Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }));
            }
        }
    }
}
