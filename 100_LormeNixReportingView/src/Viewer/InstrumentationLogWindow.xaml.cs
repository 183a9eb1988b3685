/*
 * Dialog window showing a DevExpress log grid whose column layout is tied to UISettings. The
 * constructor builds the markup, then subscribes to the grid's Loaded event and to its sort-info
 * collection. When the grid loads, four columns each have Width, Visible, VisibleIndex, SortOrder
 * and GroupIndex registered with UISettings.WatchProperty, and any returned value of the expected
 * type is applied. When the last sort entry is removed, the window raises the grid's
 * EndSortingEvent itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.Controls.WindowStates;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.View.Converters;
using DevEx = DevExpress.Xpf.Grid;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for InstrumentationLogWindow.xaml
    /// </summary>
    public partial class InstrumentationLogWindow : BaseWindow
    {
        public InstrumentationLogWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
            _logDataGrid.Loaded += OnLogDataGridLoaded;
            _logDataGrid.SortInfo.CollectionChanged += GridSortInfoCollectionChanged;
        }

        /// <summary>
        /// Each column is registered under its field name given as a string, so renaming a field
        /// without updating this string changes the key handed to UISettings.
        /// </summary>
        private void OnLogDataGridLoaded( object sender, RoutedEventArgs e )
        {
            WatchDevExColumnProperties( _timeColumn, "_timeColumn" );
            WatchDevExColumnProperties( _categoryColumn, "_categoryColumn" );
            WatchDevExColumnProperties( _messageColumn, "_messageColumn" );
            WatchDevExColumnProperties( _elapsedTimeColumn, "_elapsedTimeColumn" );
        }

        private void GridSortInfoCollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            // Work around new sorting persistence bug in 21.2
            // If column data grid gets cleared after sorting given, sorting still happens when new content loads
            // Needs to raise EndSortingEvent on the collection that fires off the event getting caught by SortHelpers.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove )
            {
                if (sender is DevEx.GridSortInfoCollection gridColl)
                {
                    // EndSortingEvent is raised, with the grid as source, only when a Remove
                    // leaves the collection empty; removing one of two sort columns leaves one
                    // entry, so nothing is raised.
                    if ( gridColl.Count == 0 )
                    {
                        _logDataGrid.RaiseEvent( new RoutedEventArgs( DevEx.GridControl.EndSortingEvent, _logDataGrid ) );
                    }
                }
            }
        }


        /// <summary>
        /// For each property, the value from WatchProperty is applied only if it has the expected
        /// runtime type; a null or mismatched value leaves the column's current setting untouched.
        /// </summary>
        private void WatchDevExColumnProperties( DevEx.GridColumn column, string columnName )
        {
            // Width is exchanged as a string through GridColumnWidthToStringConverter; it is
            // applied only if TryConvertFromString parses it, otherwise the width stays as it was.
            object value = UISettings.WatchProperty( this, column, columnName, "Width", GridColumnWidthToStringConverter.Instance );
            if ( value is string strValue 
                && GridColumnWidthToStringConverter.TryConvertFromString( strValue, out DevEx.GridColumnWidth? convertedValue ) )
            {
                column.Width = convertedValue.Value;
            }

            value = UISettings.WatchProperty( this, column, columnName, "Visible" );
            if ( value is bool boolValue )
            {
                column.Visible = boolValue;
            }

            value = UISettings.WatchProperty( this, column, columnName, "VisibleIndex" );
            if ( value is int intValue )
            {
                column.VisibleIndex = intValue;
            }

            value = UISettings.WatchProperty( this, column, columnName, "SortOrder" );
            if ( value is DevExpress.Data.ColumnSortOrder sortOrderValue )
            {
                column.SortOrder = sortOrderValue;
            }

            value = UISettings.WatchProperty( this, column, columnName, "GroupIndex" );
            if ( value is int groupIndexValue )
            {
                column.GroupIndex = groupIndexValue;
            }
        }
    }
}
