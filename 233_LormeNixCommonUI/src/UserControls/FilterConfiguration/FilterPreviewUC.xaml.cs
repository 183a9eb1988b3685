/*
 * Builds a live preview of a query for a filter-configuration screen. Setting QueryModel fires
 * QueryModelChanged, which calls SetFilterPreview; changing GadgetType alone does not rebuild the
 * preview, so GadgetType should hold its final value before QueryModel is assigned. For Grid and
 * ProjectDashboard gadgets, the query XML is parsed to SQL, run through the query manager,
 * stripped of hidden columns, padded to at least one row, and given enum conversion. The result is
 * then published through DataTable, whose setter raises PropertyChanged for bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using System.Windows.Controls;
using System.Windows;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public partial class FilterPreviewUC : UserControl, INotifyPropertyChanged
    {
        #region Private Member
        /// <summary>
        /// Backing store for DataTable; it is written only through Set, so each real change
        /// notifies listeners.
        /// </summary>
        private DataTable _dataTable;

        #endregion

        public FilterPreviewUC()
        {
            InitializeComponent();
        }

        #region Event Handler

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region GadgetType

        public GadgetType GadgetType
        {
            get { return (GadgetType)GetValue(GadgetTypeProperty); }
            set { SetValue(GadgetTypeProperty, value); }
        }

        /// <summary>
        /// Defaults to Grid, so a control whose GadgetType is never set still builds a preview.
        /// </summary>
        public static readonly DependencyProperty GadgetTypeProperty =
            DependencyProperty.Register("GadgetType", typeof(GadgetType), typeof(FilterPreviewUC), new PropertyMetadata(GadgetType.Grid));

        #endregion

        #region QueryModel

        public QueryModel QueryModel
        {
            get { return (QueryModel)GetValue(QueryModelProperty); }
            set { SetValue(QueryModelProperty, value); }
        }

        public static readonly DependencyProperty QueryModelProperty =
            DependencyProperty.Register("QueryModel", typeof(QueryModel), typeof(FilterPreviewUC), new PropertyMetadata(null, QueryModelChanged));

        #endregion

        #region DataTable Property

        public DataTable DataTable
        {
            get { return _dataTable; }
            set { Set(ref _dataTable, value); }
        }

        #endregion


        #region Helper Method(s)

        /// <summary>
        /// Static callback required by the dependency-property system; it routes each QueryModel
        /// change to the instance that owns it.
        /// </summary>
        private static void QueryModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FilterPreviewUC)d).SetFilterPreview();
        }

        /// <summary>
        /// Removes columns from the data table based on the collection of <see cref="BusinessPropertyMetadata"/>. This is
        /// intended to remove the hidden properties before adding to the data table.
        /// </summary>
        /// <param name="resultSet">The data table that the hidden columns are removed from.</param>
        /// <param name="selectedProperties">A list of business property metadata that the columns item source field name is checked with.</param>
        /// <returns>Return the new data table with columns removed.</returns>
        private static DataTable RemoveHiddenColumns(DataTable resultSet, IList<BusinessPropertyMetadata> selectedProperties)
        {
            // Verify not empty
            if (resultSet != null &&
                selectedProperties != null &&
                resultSet.Columns.Count == selectedProperties.Count)
            {
                // Index of the next column to check. It advances only past kept columns, because
                // RemoveAt shifts the later columns left. For example, properties [hidden, shown,
                // hidden] on columns [A,B,C]: A is removed at 0, giving [B,C]; B is kept and the
                // index becomes 1; C is removed at 1, leaving [B].
                int columnCount = 0;

                // Enumerate the properties. Columns are in the same order.
                foreach (BusinessPropertyMetadata metadata in selectedProperties)
                {
                    // If hidden, remove from data result set
                    if (metadata.Hide)
                    {
                        resultSet.Columns.RemoveAt(columnCount);
                    }
                    else
                    {
                        columnCount++;
                    }
                }
            }

            // Return the data table with hidden columns removed.
            return resultSet;
        }

        private void SetFilterPreview()
        {
            // Chart gadget types get no table here, which matches FilterTemplateSelector showing
            // image templates for them.
            if (QueryModel != null && (GadgetType == GadgetType.Grid || GadgetType == GadgetType.ProjectDashboard))
            {
                try
                {
                    string sqlQueryStatement;
                    ParseXmlOutParameters oParseOutParms;
                    sqlQueryStatement = MetadataParser.ParseXML((string)QueryModel.Content, QueryModel.BusinessObjectMetadata, true, out oParseOutParms);

                    // A missing out-parameter object is treated as a parse failure. The catch
                    // below replaces this exception's text with the generic bad-query message.
                    if (oParseOutParms == null)
                    {
                        throw new Exception(Resource.InvalidOutput);
                    }

                    DataTable resultSet = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>().ExecuteSearchAndProcessResults(sqlQueryStatement, oParseOutParms);
                    // Only removes columns when the result has exactly as many columns as selected
                    // properties; otherwise the table is returned unchanged. Either way it is
                    // edited in place.
                    resultSet = RemoveHiddenColumns(resultSet, oParseOutParms.SelectedProperties);

                    // An empty result gets one blank row, so the preview table is never left with
                    // zero rows.
                    if (resultSet != null && resultSet.Rows.Count == 0)
                        resultSet.Rows.Add(resultSet.NewRow());
                    DataTable = QueryBuilderService.ConvertEnumData(resultSet, oParseOutParms.EnumColumnsList);
                }
                catch
                {
                    // Any exception from parsing, executing or converting ends here. DataTable
                    // then keeps its previous value.
                    MessageBoxEx.ShowInformationMessage(Resource.MetaDataParser_BadQuery);
                }
            }
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one by
        /// object.Equals, which for a DataTable means the same instance.
        /// </summary>
        private bool Set<T>(ref T storage, T value, [CallerMemberName]string propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
