using System.Collections.Generic;
using System.Linq;

namespace LormeNix.TransferCenter.Logic.UISettings
{
	/// <summary>
	/// This class maintains UI setting groups for the entire application.  It is necessary
	/// to support many levels, because the UI itself is in such a state that some of it
	/// uses overlapping controls and identifiers.  Some of the UI uses dynamic construction,
	/// so there's no good way of knowing exactly what the control is until runtime.  Everything
	/// is therefore broken down into as small a group as possible for use.
	/// </summary>
	internal sealed class SettingsGroup
	{
		// Note that SettingsGroupXml owns all of the mutable state that's not our ivars; we only write to
		// the state using XML deserialization, and we never write to that state.

		readonly string _id;

		// We maintain this so that we can scrub our tree of old keys when we load settings
		readonly bool _wasPersisted;

		/// <summary>
		/// A null groupFromXml gives an empty, unpersisted group with a null Id; Scrub then leaves
		/// it untouched.
		/// </summary>
		internal SettingsGroup(SettingsGroupXml groupFromXml)
		: this((groupFromXml == null) ? null : groupFromXml.Id)
		{
		    if (groupFromXml != null)
		    {
                _wasPersisted = true;

                foreach (var xmlItem in groupFromXml.Items)
                {
                    // Deserialized items are used directly, so settings read from XML are the same
                    // objects that later extract values and are saved.
                    _items.Add(xmlItem);
                }

                foreach (var xmlSubGroup in groupFromXml.SubGroups)
                {
                    _subGroups.Add(new SettingsGroup(xmlSubGroup));
                }
            }
        }

        List<SettingsGroup> _subGroups = new List<SettingsGroup>();
        List<BaseSettings> _items = new List<BaseSettings>();

		readonly HashSet<string> _knownSubGroupIds = new HashSet<string>();
		readonly Dictionary<string, BaseSettings> _knownItems = new Dictionary<string, BaseSettings>();

		SettingsGroup(string id)
		{
			_id = id;
		}

		/// <summary>
		/// The unique identifier for us.
		/// </summary>
		public string Id
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Finds a sub-group.  The caller should be prepared for the return value to be null.
		/// </summary>
		public SettingsGroup FindSubGroup(string subGroupId)
		{
            return _subGroups.FirstOrDefault(group => group.Id == subGroupId);
		}

		/// <summary>
		/// Finds a sub-group.  If it doesn't exist and is known, it will be created.
		/// The caller should be prepared for the return value to be null.
		/// </summary>
		public SettingsGroup FindOrCreateSubGroup(string subGroupId)
		{
			var subGroup = FindSubGroup(subGroupId);
			// Unregistered ids give null, so settings are never created for groups no view has
			// registered.
			if (subGroup == null && _knownSubGroupIds.Contains(subGroupId))
			{
				subGroup = new SettingsGroup(subGroupId);
				_subGroups.Add(subGroup);
			}

			return subGroup;
		}

		public void DeleteSubGroup(string subGroupId)
		{
			var subGroup = FindSubGroup(subGroupId);
			if (subGroup != null)
			{
				_subGroups.Remove(subGroup);
			}
		}

		/// <summary>
		/// Finds an item.  The caller should be prepared for the return value to be null.
		/// </summary>
		public BaseSettings FindItem(string itemId)
		{
            return _items.FirstOrDefault(i => (i.Id == itemId));
		}

		/// <summary>
		/// Finds an item.  If it doesn't exist and is known, it will be created.
		/// The caller should be prepared for the return value to be null.
		/// </summary>
		internal BaseSettings FindOrCreateItem(string itemId, BaseSettings template)
		{
			var item = FindItem(itemId);
			// template is used only for its type; the new item starts with that type's built-in
			// values, not the registered defaults.
			if (item == null && _knownItems.Keys.Contains(itemId))
			{
				item = template.CreateNew();
				item.Id = itemId;
				_items.Add(item);
			}

			return item;
		}

		public void DeleteItem(string itemId)
		{
			var item = FindItem(itemId);
			if (item != null)
			{
				_items.Remove(item);
			}
		}

		/// <summary>
		/// This method makes sure that any sub-group with the specified id is properly found or created
		/// on a future call to FindOrCreateSubGroup.
		/// </summary>
		internal SettingsGroup RegisterKnownSubGroupId(string subGroupId)
		{
			_knownSubGroupIds.Add(subGroupId);
			return FindOrCreateSubGroup(subGroupId);
		}

		/// <summary>
		/// This method makes sure that any item with the specified type and id is properly found or created
		/// on a future call to FindOrCreateItem.
		/// </summary>
		internal void RegisterKnownItem(BaseSettings defaultItem)
		{
			// A repeated registration replaces the earlier default for the same id.
			_knownItems[defaultItem.Id] = defaultItem;
		}

		internal SettingsGroupXml ToGroupXml()
		{
			var groupAsXml = new SettingsGroupXml();
			groupAsXml.Id = Id;

			foreach (var item in _items)
			{
				BaseSettings defaultItem;
				// Items that are unknown or equal to their defaults are left out, so only changed
				// values are written.
				if (_knownItems.TryGetValue(item.Id, out defaultItem) && (!item.EqualsDefaults(defaultItem)))
				{
					groupAsXml.Items.Add(item);
				}
			}

			foreach (var subGroup in _subGroups)
			{
				var subGroupAsXml = subGroup.ToGroupXml();
				// Empty sub-groups are dropped to keep the saved XML small.
				if (!subGroupAsXml.IsEmpty)
				{
					groupAsXml.SubGroups.Add(subGroupAsXml);
				}
			}

			return groupAsXml;
		}

		/// <summary>
		/// This method scrubs our tree such that we have no keys stored that are not known.
		/// </summary>
		internal void Scrub()
		{
			if (_wasPersisted)
			{
				// An item is kept only if its id is registered with the same settings type, so a
				// control whose type has changed loses its old value.
				_items.RemoveAll(item => (!IsItemRegistered(item)));
				_subGroups.RemoveAll(group => (!_knownSubGroupIds.Contains(group.Id)));

				foreach(var subGroup in _subGroups)
				{
					subGroup.Scrub();
				}
			}
		}

		bool IsItemRegistered(BaseSettings item)
		{
			BaseSettings defaultItem;
			return _knownItems.TryGetValue(item.Id, out defaultItem) && (item.GetType() == defaultItem.GetType());
		}
	}
}
