using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LormeNix.Foundation.Utilities;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// a class that represents the entity types list setting as well as a lookup function
	/// </summary>
	public class EntityTypeList : ObservableObject
	{
		private readonly EntityTypeManager								_etMgr;
		private readonly List<DisplayEntityType>						_usageCategories = new List<DisplayEntityType>();
		/// <summary>
		/// Flat list of every entity type leaf under both categories; saving, display and lookup
		/// all walk this, not the tree.
		/// </summary>
		private readonly List<DisplayEntityType>						_entityTypeItems = new List<DisplayEntityType>();

		/// <summary>
		/// Returns the list of usage categories to display in the setting editor.
		/// </summary>
		public IList<DisplayEntityType> UsageCategories
		{
			get { return _usageCategories; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="initialSelection">Semi-colon delimited string array of entity types that should be initially selected</param>
		public EntityTypeList(string initialSelection)
		{
			_etMgr = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);

			// The tree must exist before the saved ids are applied, since ids are matched against
			// its leaves.
			BuildEntityTypeList();

			if (!String.IsNullOrWhiteSpace(initialSelection))
			{
				// For example "id1;id2" gives two entries; blank or unparsable entries are skipped
				// by the TryParse below.
				String[] selectedEntityTypeIds = initialSelection.Split(new char[] { ';' } );
				if(selectedEntityTypeIds.Length > 0)
				{
					foreach (String entityTypeId in selectedEntityTypeIds)
					{
						Guid typeId;
						if (Guid.TryParse(entityTypeId, out typeId))
						{
							DisplayEntityType etItem = _entityTypeItems.FirstOrDefault(et => et.Id == typeId);
							if (etItem == null)
							{
								// A saved id not in the current list is mapped to its current id,
								// so older saved settings still select the right type.
								Guid newTypeId = _etMgr.FindCurrentEntityTypeID(typeId);
								etItem = _entityTypeItems.FirstOrDefault( et => et.Id == newTypeId);
							}
							// Ids that still match nothing are dropped silently, and will not be
							// written back on the next save.
							if (etItem != null)
							{
								etItem.IsSelected = true;
							}
						}
					}
				}
			}

			// Must run after the leaves are marked, so each category shows all, none or mixed.
			UpdateUsageCategoryState();
		}

		/// <summary>
		/// Build the list of entity types which can then be displayed in the dialog.
		/// </summary>
		private void BuildEntityTypeList()
		{
			_usageCategories.Add(GetUsageCatData(EntityTypeUsageCategory.Associative));
			// Associative items come first, so saved and displayed lists put them before
			// multi-associative ones.
			_usageCategories.Add(GetUsageCatData(EntityTypeUsageCategory.MultiAssociative));

			foreach(DisplayEntityType dispEntityTypeAssoc in _usageCategories)
			{
				_entityTypeItems.AddRange(dispEntityTypeAssoc.Children);
			}
		}

		/// <summary>
		/// Gets list of entity types with a given usage category.
		/// </summary>
		/// <param name="entityTypeUsageCategory">Category for the entity type usages. An entity or is not for associative reference.</param>
		/// <returns>A tree item collection of entity types.</returns>
		private DisplayEntityType GetUsageCatData(EntityTypeUsageCategory entityTypeUsageCategory)
		{
			// A category node has an empty Guid as Id and is never written to settings; only its
			// children are.
			DisplayEntityType item = new DisplayEntityType(Guid.Empty, EntityTypeManager.GetUsageCategoryName(entityTypeUsageCategory), entityTypeUsageCategory, true);
			// Children are sorted by name, which also fixes the order of the saved and displayed
			// text.
			foreach (EntityTypes.EntityType entType in _etMgr.GetDefinedEntityTypes(entityTypeUsageCategory).OrderBy( et => et.Name ) )
			{
				item.Children.Add(new DisplayEntityType(entType.ID, entType.Name, entityTypeUsageCategory, false));
			}
			return item;
		}

		/// <summary>
		/// Updates the state of the parent nodes of tree items based on the states of the children nodes.
		/// </summary>
		public void UpdateUsageCategoryState()
		{
			// Call this after any leaf change; category states are not kept in step by themselves.
			foreach (DisplayEntityType dispEntityTypeAssoc in _usageCategories)
			{
				if (dispEntityTypeAssoc.Children.Any())
				{
					if (dispEntityTypeAssoc.Children.All(c => c.IsSelected == true))
					{
						dispEntityTypeAssoc.IsSelected = true;
					}
					else if (dispEntityTypeAssoc.Children.All(c => c.IsSelected == false))
					{
						dispEntityTypeAssoc.IsSelected = false;
					}
					else
					{
						dispEntityTypeAssoc.IsSelected = null;
					}
				}
				else
				{
					// A category with no entity types shows as unselected rather than mixed.
					dispEntityTypeAssoc.IsSelected = false;
				}
			}
		}

		/// <summary>
		/// Get the value that can be persisted to represent the current state of the entity types
		/// </summary>
		/// <returns>Semi-colon delimited list of entity types ids that should be initially selected</returns>
		public string GetSettings()
		{
			StringBuilder etSelected = new StringBuilder();
			// Only leaves are saved, so a fully selected category is stored as its child ids,
			// never as the category.
			for (int idx = 0; idx < _entityTypeItems.Count; idx++)
			{
				if (_entityTypeItems[idx].IsSelected == true)
				{
					if (etSelected.Length > 0)
					{
						etSelected.Append(";");
					}
					etSelected.Append(_entityTypeItems[idx].Id.ToString());
				}
			}
			// Empty string when nothing is selected, which the constructor reads back as no
			// selection.
			return etSelected.ToString();
		}

		/// <summary>
		/// Gets the value to display for this setting. For display, the names are shown
		/// </summary>
		/// <returns>Semi-colon delimited list of entity types names that should be initially selected</returns>
		public string GetSettingsDisplayRepresentation()
		{
			StringBuilder etSelected = new StringBuilder();
			for (int idx = 0; idx < _entityTypeItems.Count; idx++)
			{
				if (_entityTypeItems[idx].IsSelected == true)
				{
					if (etSelected.Length > 0)
					{
						etSelected.Append(";");
					}
					// Names are joined with ';' as they stand, so a name that contains ';' cannot
					// be told apart in the result.
					etSelected.Append(_entityTypeItems[idx].Name);
				}
			}
			return etSelected.ToString();
		}

		/// <summary>
		/// Implementation of an LookUp function so this setting can to be used in a formula field
		/// </summary>
		/// <param name="valueKey">An not null string</param>
		/// <returns>True if a match is found and False if not found."/></returns>
		public object GetValue(object valueKey)
		{
			// A non-string key gives null, the same as an empty or blank key.
			String keyText = valueKey as string;
			if (!String.IsNullOrWhiteSpace(keyText))
			{
				String nameToSearch = keyText.ToUpperInvariant();
				// Names compare case-insensitively; with two types of the same name, only the
				// first in list order is checked.
				DisplayEntityType item = _entityTypeItems.FirstOrDefault(et => et.Name.ToUpperInvariant() == nameToSearch);
				// An unknown name gives false, not null.
				return (item != null) && (item.IsSelected == true);
			}
			return null;
		}
	}
}
