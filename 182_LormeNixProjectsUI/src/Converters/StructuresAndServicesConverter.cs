using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Shell.TreeView;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Converter to handle the conversion from an Orders Structures into a combined list of Structures, invoice groupings
	///  and supplier groupings of an order model for display in the pis structures tree view.
	/// </summary>
	public sealed class StructuresAndServicesConverter : IValueConverter
	{
		/// <summary>
		/// Converts the specified object.
		/// </summary>
		/// <param name="value">The contents of which to convert.</param>
		/// <param name="targetType">The targeted converter type.</param>
		/// <param name="parameter">The parameter used in the conversion.</param>
		/// <param name="culture">The culture used in the conversion.</param>
		/// <returns>An object of the converted contents.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only order transactions get children here; any other value gives null.
			OrderTransaction ot = value as OrderTransaction;

			if (ot != null)
			{
				FsCompositeCollection cpc = new FsCompositeCollection();

				//an orders structures oc
				CollectionContainer cc1 = new CollectionContainer();
				// Children appear in the order structures, then the invoice group node, then the
				// supplier group node.
				cc1.Collection = ot.Structures;
				cpc.Add(cc1);

				// forcing grouping of the structure collection
				AddInvoiceGroupContainerNode(cpc, ot);
				AddSupplierGroupContainerNode(cpc, ot);

				return cpc;
			}

			return null;
		}

		/// <summary>
		/// Converts Back implementation.  Does nothing.
		/// </summary>
		/// <param name="value">not implemented.</param>
		/// <param name="targetType">not implemented.</param>
		/// <param name="parameter">not implemented.</param>
		/// <param name="culture">not implemented.</param>
		/// <returns>not implemtned.</returns>
		/// <exception cref="NotImplementedException">This method is not implemented.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#region private helper methods

		/// <summary>
		/// The order's invoice groups go into one grouping node typed Shipping, so code that
		/// branches on the grouping type treats them as shipping groups. If the parent is not an
		/// order, nothing is added.
		/// </summary>
		private void AddInvoiceGroupContainerNode(FsCompositeCollection cpc, BaseEntity parent)
		{
			OrderTransaction ot = parent as OrderTransaction;
			if (ot != null)
			{
				TreeGroupingCollectionGroup invoiceGroupCollectionGroup = new TreeGroupingCollectionGroup(
							ot.InvoiceGroupCollection, GroupType.Shipping);
				// Parent is the order, not a structure.
				invoiceGroupCollectionGroup.Parent = parent;

				ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup> collection = new ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup>();
				// The collection starts empty and is filled by AddGroupToList, so the node can sit
				// in a CollectionContainer beside the structures.
				ProjectTreeHelper.AddGroupToList(invoiceGroupCollectionGroup, collection);
				CollectionContainer allGroupsContainer = new CollectionContainer();
				allGroupsContainer.Collection = collection;
				cpc.Add(allGroupsContainer);
			}
		}

		/// <summary>
		/// This builds the same kind of node as the invoice groups, but for supplier groups typed
		/// Supplier.
		/// </summary>
		private void AddSupplierGroupContainerNode(FsCompositeCollection cpc, BaseEntity parent)
		{
			OrderTransaction ot = parent as OrderTransaction;
			if (ot != null)
			{
				TreeGroupingCollectionGroup supplierBillGroupCollectionGroup = new TreeGroupingCollectionGroup(
							ot.SupplierGroupCollection, GroupType.SupplierGroup);
				supplierBillGroupCollectionGroup.Parent = parent;

				ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup> collection = new ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup>();
				ProjectTreeHelper.AddGroupToList(supplierBillGroupCollectionGroup, collection);
				CollectionContainer allGroupsContainer = new CollectionContainer();
				allGroupsContainer.Collection = collection;
				cpc.Add(allGroupsContainer);
			}
		}

		#endregion // private helper methods
	}
}
