#region Using Directives

using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Controls;
using Unity;

using System;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Grid;

#endregion Using Directives

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    ///   <para>
    ///     Interaction logic for OrderTransactionOverview.xaml
    ///   </para>
    /// 
    ///   <para>
    ///     This control is the view to represent the project transaction and to invoke the functionalities against it.
    ///   </para>
    /// </summary>
    ///
    /// <remarks>
    ///   <para>
    ///     This class is the View of the Project Transaction. It interacts with Presenter which in turn interacts
    ///     with Views.
    ///   </para>
    /// 
    ///   <para>
    ///     Represents the View of the Project.
    ///   </para>
    /// </remarks>
    public partial class OrderTransactionOverview : UserControl
    {
        #region Fields

        /// <summary>A constant used to identify the ID property.</summary>
        private const string IdColumn = "Id";

        /// <summary>   The differs identifier. </summary>
        private readonly Guid _differsId = Guid.Empty;

        #endregion Fields

        #region Constructors

        /// <summary>Constructor.</summary>
        public OrderTransactionOverview()
        {			
			InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>   Gets or sets the view model. </summary>
        /// <value> The view model. </value>
        [Dependency]
        public OrderTransactionOverviewViewModel ViewModel
        {
            get
            {
                // A direct cast throws InvalidCastException if the DataContext holds another type;
                // a null DataContext comes back as null.
                return (OrderTransactionOverviewViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>   Handles the custom row filter event. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Row filter event information. </param>
        private void PART_GridControl_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            var gridControl = sender as GridControl;
            // GetRowByListIndex is given the list-source index from the event, not a visible row handle.
            IdValuePair row = gridControl.GetRowByListIndex(e.ListSourceRowIndex) as IdValuePair;

            // _differsId is always Guid.Empty, so rows with an empty Id are hidden from the
            // facility popup grid, and Handled keeps the grid from applying its own filter to
            // them. Other rows keep the default filtering.
            if (row.Id == _differsId)
            {
                e.Visible = false;
                e.Handled = true;
            }
        }

        /// <summary>   Manufacturing facility selected index changed. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Routed event information. </param>
        private void ManufacturingFacilitySelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            CustomLookUpEdit editor = sender as CustomLookUpEdit;
            if (editor != null)
            {
                // Puts the editor back on the view model's selected facility whenever its index
                // changes. IndexOf gives -1 when that facility is not in ManufacturingFacilities.
                editor.SelectedIndex = ViewModel.ManufacturingFacilities.IndexOf(ViewModel.SelectedManufacturingFacility);
            }
        }

        #endregion Methods
    }
}
