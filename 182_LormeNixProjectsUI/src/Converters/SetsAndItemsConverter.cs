using System;
using System.Collections;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Converter used to switch between different forms of the item value. Differentiates 
	/// between grouping and simplistic cases. Takes the basic PIS object and returns the
	/// item require for collection binding. If a parameter indicates that this is to be a
	/// Recosting binding, then Groups are not included in the response.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public sealed class SetsAndItemsConverter : IValueConverter 
    {

        /// <summary>
        /// Converts the specified value.
		/// If value is a Structure, it returns a composite collection of its sets and items.
		/// If value is a TreeGroup, it constructs a compsite of its subgorups and 
		///		a containerNode that contains its associated group.
		/// If value is a Set, it returns a composite collection of its Subsets and Items.
		/// If value is a ComponentItem, it returns a composite collection of its subitems.
        /// </summary>
        /// <param name="value">The value of the pis object to convert.</param>
        /// <param name="targetType">The target type to which to convert.</param>
        /// <param name="parameter">The parameter to be used in the conversion.</param>
        /// <param name="culture">The culture to use.</param>
        /// <returns>The converted contents of the pis object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Children appear in the order sets, items, then group nodes, because
			// CompositeCollection keeps the order in which containers are added.
			if (value is Structure)
			{
				CompositeCollection cpc = new CompositeCollection();

				CollectionContainer cc1 = new CollectionContainer();
				cc1.Collection = (value as Structure).Sets;
				CollectionContainer cc2 = new CollectionContainer();
				cc2.Collection = (value as Structure).Items;
				
				cpc.Add(cc1);
				cpc.Add(cc2);

				// create containers for the group stuff
				if (!((parameter is SetsAndItemsConverterUsage) && (SetsAndItemsConverterUsage)parameter == SetsAndItemsConverterUsage.Recosting))
				{
					// Group nodes are added unless the parameter is
					// SetsAndItemsConverterUsage.Recosting. A missing parameter, or one of another
					// type, still includes them.
					CollectionContainer allGroupsContainer = new CollectionContainer();

					// Delivery groups are typed Installation. The TreeGroupingCollectionGroup
					// branch below adds the banding pack node only for Installation, and it needs
					// Parent to be a Structure.
					TreeGroupingCollectionGroup deliveryGroupCollectionGroup = new TreeGroupingCollectionGroup(
							(value as Structure).DeliveryGroups, GroupType.Delivery);
					deliveryGroupCollectionGroup.Parent = (value as Structure);

					TreeGroupingCollectionGroup productionGroupCollectionGroup = new TreeGroupingCollectionGroup(
							(value as Structure).ProductionGroups, GroupType.Production);
					productionGroupCollectionGroup.Parent = (value as Structure);

					ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup> collection = new ObservableCollection<LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup>();
					// Adding delivery before production fixes the order of the two group nodes
					// under the structure.
					ProjectTreeHelper.AddGroupToList(deliveryGroupCollectionGroup, collection);
					ProjectTreeHelper.AddGroupToList(productionGroupCollectionGroup, collection);

					allGroupsContainer.Collection = collection;
					cpc.Add(allGroupsContainer);
				}
				return cpc;
			}
			else if (value is TreeGroupingCollectionGroup)
			{
				CompositeCollection cpc = new CompositeCollection();
				TreeGroupingCollectionGroup tgcg = value as TreeGroupingCollectionGroup;
				// A grouping node whose parent is not a Structure gets no children.
				if (tgcg.Parent as Structure == null)
				{
					return cpc;
				}
				Structure structure = tgcg.Parent as Structure;
				if (tgcg.TreeGroupingType == GroupType.Delivery)
				{
					// Under the installation node, the banding pack node comes first, followed by
					// the installation groups.
					LormeNix.ProjectManagement.BusinessEntities.Groups.TreeGroupingCollectionGroup tgt = new TreeGroupingCollectionGroup(structure.BandingPackCollection, GroupType.BandingPack);
					tgt.Parent = structure;
					cpc.Add(tgt);

					CollectionContainer cc = new CollectionContainer();
					cc.Collection = tgcg.TreeCollectionGroup;
					cpc.Add(cc);
				}
				else
				{
					// For any grouping type other than Installation or Production, productionTypes
					// stays null, and only the node's own groups are listed.
					ApplicationSelectionListCategoryType categoryType = ApplicationSelectionListCategoryType.Production;

					IEnumerable<ApplicationSelectionListItem> productionTypes = null;
					if (tgcg.TreeGroupingType == LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType.Production)
					{
						productionTypes = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(categoryType);
					}

					ObservableCollection<TreeGroupingSelectionListGroup> groupedCollection = new ObservableCollection<TreeGroupingSelectionListGroup>();
					if (productionTypes != null)
					{
						// Each production selection list item gets one sub-node, in ItemOrder.
						// Every sub-node receives the whole ProductionGroups collection together
						// with its item.
						foreach (ApplicationSelectionListItem item in productionTypes.OrderBy(a => a.ItemOrder))
						{
							TreeGroupingSelectionListGroup tgt = new TreeGroupingSelectionListGroup(
								structure.ProductionGroups, GroupType.Production, item);
							tgt.Parent = structure;
							groupedCollection.Add(tgt);
						}
					}

					CollectionContainer container = new CollectionContainer();
					container.Collection = tgcg.TreeCollectionGroup;
					cpc.Add(container);

					if (groupedCollection.Any())
					{
						CollectionContainer c1 = new CollectionContainer();
						c1.Collection = groupedCollection;
						cpc.Add(c1);

						// Once category sub-nodes exist, the flat list keeps only production
						// groups without a selection list item, so categorised groups appear only
						// under their category. The filter is set on the node's own collection and
						// stays after this call.
						tgcg.TreeCollectionGroup.Filter = new Predicate<object>(obj => obj is StructureProductionGroup && (obj as StructureProductionGroup).SelectionListItem == null);
					}
				}
				return cpc;
			}
			else if (value is Set)
			{
				CompositeCollection cpc = new CompositeCollection();

				CollectionContainer cc1 = new CollectionContainer();
				cc1.Collection = (value as Set).SubSets;
				CollectionContainer cc2 = new CollectionContainer();
				cc2.Collection = (value as Set).Items;

				cpc.Add(cc1);
				cpc.Add(cc2);
	
				return cpc;
			}
			else if (value is ComponentItem)
			{
				CompositeCollection cpc = new CompositeCollection();

				CollectionContainer cc1 = new CollectionContainer();
				cc1.Collection = (value as ComponentItem).ComponentItemsCollection;
				cpc.Add(cc1);
				
				return cpc;
			}
			// Other values have no children.
			return null;
		}

		/// <summary>
		/// Converts the back. Not Implemented.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns></returns>
		/// <exception cref="System.NotImplementedException">Not Implemented.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
