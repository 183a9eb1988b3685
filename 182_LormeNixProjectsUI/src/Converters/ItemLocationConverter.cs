using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Projects.UI.Converters
{
	public sealed class ItemLocationConverter : IValueConverter
	{
		#region Properties

		/// <summary>Gets or sets a value indicating whether to include Project name or not.</summary>
		/// <value>
		/// <c>true</c> if project name should be included; otherwise, <c>false</c>.
		/// </value>
		public bool IncludeProjectName { get; set; }

		/// <summary>Gets or sets a value indicating whether to include Sales Order Transaction name or not.</summary>
		/// <value>
		/// <c>true</c> if sales order transaction name name should be included; otherwise, <c>false</c>.
		/// </value>
		public bool IncludeOrderTransactionName { get; set; }

		/// <summary>Gets or sets a value indicating whether to include structure name or not.</summary>
		/// <value>
		/// <c>true</c> if structure name should be included; otherwise, <c>false</c>.
		/// </value>
		public bool IncludeStructureName
		{
			get { return _includeStructureName; }
			set { _includeStructureName = value; }
		}

		/// <summary>Gets or sets a value indicating whether to include item name or not.</summary>
		/// <value>
		/// <c>true</c> if item name should be included; otherwise, <c>false</c>.
		/// </value>
		public bool IncludeItemName { get; set; }

		/// <summary>
		/// Gets or sets the path separator.
		/// </summary>
		/// <value>
		/// The path separator.
		/// </value>
		public string PathSeparator
		{
			get { return _pathSeparator; }
			set { _pathSeparator = value; }
		}

		/// <summary>Gets or sets a value indicating whether to use reference or not when name is not available.</summary>
		/// <value>
		/// <c>true</c> if reference should be included; otherwise, <c>false</c>.
		/// </value>
		public bool UseReferenceWhenNameNotAvailable { get; set; }
		#endregion

		#region IValueConverter

		/// <summary>
		/// Converts item into a location.
		/// </summary>
		/// <param name="value">Item that needs to be converted.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		/// <returns>Structure name of the item or string.empty,if no valid data is passed as an input.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var location = string.Empty;
			// Only BaseEntity values get a path; anything else, including null, shows an empty
			// string.
			var entity = value as BaseEntity;
			if (entity != null)
			{
				location = GetHierarchyLabel(entity, culture);
			}
			return location;
		}

		/// <summary>
		/// Gets the hierarchy label.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="culture">The culture.</param>
		private string GetHierarchyLabel(BaseEntity entity, CultureInfo culture)
		{
			// The label is built right to left: each level is prefixed, then the separator is
			// prefixed before it, so the path always starts with a separator that is stripped at
			// the end.
			string label = null;
			Guid? parentId = null;
			Guid orderTransactionId = Guid.Empty;
			bool isChildOfSet = false;

			//Handle the case where the entity is an item
			Item item = entity as Item;
			if (item != null)
			{
				// A child of a set starts its path at the set; SetId is assumed to have a value
				// whenever IsChildOfSet is true.
				parentId = item.IsChildOfSet ? item.SetId.Value : item.StructureId;
				orderTransactionId = item.OrderTransactionId;
				isChildOfSet = item.IsChildOfSet;

				//Set the item name
				if (IncludeItemName)
				{
					label = item.Name.Trim();
					label = PathSeparator + label;
					var componentItem = item as ComponentItem;
					// Nested component items are walked upwards through the cache, prefixing each
					// parent name until one is not itself a child of a component item.
					if ((componentItem != null) && (componentItem.IsChildOfComponentItem))
					{
						var parentItemId = componentItem.ParentItemsId;
						var componentItemCache = EntityCacheFactory.Instance.GetCache<ComponentItem>();
						// ParentItemsId is assumed to have a value for every child of a component
						// item; a parent missing from the cache ends the walk.
						componentItem = componentItemCache.GetValue(parentItemId.Value);
						while (componentItem != null)
						{
							label = componentItem.Name.Trim() + label;
							label = PathSeparator + label;
							if (!componentItem.IsChildOfComponentItem)
							{
								break;
							}

							parentItemId = componentItem.ParentItemsId;
							componentItem = componentItemCache.GetValue(parentItemId.Value);
						}
					}
				}
			}

			//Handle the case where the entity is a set
			var set = entity as Set;
			// A set is its own starting point, so its path begins with its own name and then its
			// parent sets.
			if (set != null)
			{
				parentId = set.Id;
				orderTransactionId = set.OrderTransactionId;
				isChildOfSet = true;
			}

			//Handle the case where the entity is a structure
			Structure structure = entity as Structure;
			if (structure != null)
			{
				parentId = structure.Id;
				// For a structure the order transaction comes from its ParentId, and the set walk
				// is skipped.
				orderTransactionId = structure.ParentId;
				isChildOfSet = false;
			}

			// Now build the path
			return GetHierarchyLabel(parentId, orderTransactionId, isChildOfSet, label, culture);
		}

		/// <summary>
		/// Gets the hierarchy label.
		/// </summary>
		/// <param name="parentId">The parent id.</param>
		/// <param name="orderTransactionId">The order transaction id.</param>
		/// <param name="isChildOfSet">if set to <c>true</c> [is child of set].</param>
		/// <param name="label">The label.</param>
		private string GetHierarchyLabel(Guid? parentId, Guid orderTransactionId, bool isChildOfSet, string label, CultureInfo culture)
		{
			if (isChildOfSet)
			{
				var setCache = EntityCacheFactory.Instance.GetCache<Set>();
				var set = setCache.GetValue(parentId.Value);
				// Walks up nested sets until the cache has no set for the parent id; after the
				// loop parentId holds the structure the top set belongs to. ParentId must always
				// have a value or Value throws.
				while (set != null)
				{
					label = set.Name.Trim() + label;
					label = PathSeparator + label;
					parentId = set.ParentId;
					set = setCache.GetValue(parentId.Value);
				}
			}

			// Structure
			if (parentId != null && IncludeStructureName)
			{
				var structureCache = EntityCacheFactory.Instance.GetCache<Structure>();
				var structure = structureCache.GetValue(parentId.Value);
				if (structure != null)
				{
					// A blank name falls back to the reference only when allowed; otherwise just
					// the separator is added, so the level appears empty in the path.
					if (!string.IsNullOrEmpty(structure.Name))
					{
						label = structure.Name.Trim() + label;
					}
					else if (UseReferenceWhenNameNotAvailable)
					{
						label = structure.Reference.Trim() + label;
					}
					label = PathSeparator + label;
				}
			}

			// Sales Order
			var orderTransactionCache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
			// The order transaction is looked up even when it is not shown, because the project
			// lookup below needs it.
			var orderTransaction = orderTransactionCache.GetValue(orderTransactionId);

			// SO is not a direct parent of the item or set, but it is needed for 
			// determining the quote level settings right now
			if (IncludeOrderTransactionName || IncludeProjectName)
			{
				if (orderTransaction != null)
				{
					if (!string.IsNullOrEmpty(orderTransaction.Name))
					{
						label = orderTransaction.Name.Trim() + label;
					}
					else if (UseReferenceWhenNameNotAvailable)
					{
						label = orderTransaction.Reference.Trim() + label;
					}
					label = PathSeparator + label;
				}
			}

			// Project
			if (IncludeProjectName)
			{
				var projectMngBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
				var project = projectMngBC.GetProjectByOrderTransaction(orderTransaction);
				// No separator is added after the project, since it is always the outermost level.
				if (project != null)
				{
					if (!string.IsNullOrEmpty(project.Name))
					{
						label = project.Name.Trim() + label;
					}
					else if (UseReferenceWhenNameNotAvailable)
					{
						label = project.Reference.Trim() + label;
					}
				}
			}

			if (label == null)
			{
				label = "";
			}

			// Strips the single leading separator, e.g. "\Order\Structure\Item" becomes
			// "Order\Structure\Item".
			if (label.StartsWith(PathSeparator, true, culture))
			{
				label = label.Remove(0, PathSeparator.Length);
			}

			return label;
		}

		/// <summary>
		/// Converts item to Name.
		/// </summary>
		/// <param name="value">Item that needs to be converted.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		/// <returns>.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion

		#region Fields

		private bool _includeStructureName = true;

		/// <summary>
		/// Default separator is a backslash, and structure names are included unless turned off.
		/// </summary>
		private string _pathSeparator = @"\";

		#endregion
	}
}
