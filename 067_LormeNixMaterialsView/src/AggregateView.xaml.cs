/*
 * Hosts a tree-list grid of AggregateItemHandle rows for the view model that Unity injects as
 * DataContext. Once the tab loads, it passes itself to the view model's InitModel, so the view
 * model can call back into the view. The view model can then wrap data changes in
 * BeginUpdate/EndUpdate, refresh the layout, and query the rows the grid currently shows.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;

using LormeNix.Foundation.UI.Attributes;
using LormeNix.Materials.ModelAccess;

using Unity;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// Interaction logic for AggregateView.xaml
	/// </summary>
	[FusionInjection("Materials Rounding / Wastage", 4)]
	public partial class AggregateView : TabItem
	{
		[Dependency]
		public AggregateViewModel ViewModel
		{
			get { return (AggregateViewModel)DataContext; }
			set { if (value != DataContext) DataContext = value; }
		}

		public IList<GridColumn> GridColumns => _aggregatesGridControl.Columns;

		public AggregateView()
		{
			InitializeComponent();
			Loaded += OnViewLoaded;
		}

		void OnViewLoaded(object sender, RoutedEventArgs e)
		{
			ViewModel.InitModel(this);
		}

		/// <summary>
		/// Update the view - called by the view model when logical data has changed.
		/// </summary>
		public void RefreshGrid(bool changeView)
		{
			// Nodes are expanded before best-fit so that child rows are measured when column
			// widths are computed.
			_aggregatesTreeListView.ExpandAllNodes();
			_aggregatesTreeListView.BestFitColumns();
		}
		public void BeginUpdate()
		{
			_aggregatesGridControl.BeginDataUpdate();
		}
		public void EndUpdate()
		{
			_aggregatesGridControl.EndDataUpdate();
		}
		public IList<AggregateItemHandle> GetVisibleMaterials()
		{
			IList<AggregateItemHandle> materials = new List<AggregateItemHandle>();

			// Walks the grid's visible indices in display order, so the list follows the current
			// sort and filter rather than the underlying source order.
			for (int i = 0; i < _aggregatesGridControl.VisibleRowCount; ++i)
			{
				int rowHandle = _aggregatesGridControl.GetRowHandleByVisibleIndex(i);
				materials.Add((AggregateItemHandle)_aggregatesGridControl.GetRow(rowHandle));
			}
			return materials;
		}
		/// <summary>
		/// Tri-state result is true when every visible row with an AggregateProduct is in
		/// inventory, and false when none is or there are no such rows. The result is null when the
		/// rows are mixed; for example, an in-inventory row followed by one that is not returns
		/// null at the second row.
		/// </summary>
		public bool? GetAllSelectedState()
		{
			bool atLeastOneYes = false;
			bool atLeastOneNo = false;

			for (int i = 0; i < _aggregatesGridControl.VisibleRowCount; ++i)
			{
				int rowHandle = _aggregatesGridControl.GetRowHandleByVisibleIndex(i);
				var ahandle = (AggregateItemHandle)_aggregatesGridControl.GetRow(rowHandle);
				if (ahandle.AggregateProduct != null)
				{
					if (ahandle.InInventory)
					{
						atLeastOneYes = true;
					}
					else
					{
						atLeastOneNo = true;
					}
					if (atLeastOneYes && atLeastOneNo)
					{
						return null;
					}
				}
			}
			return atLeastOneYes;
		}
	}
}
