/*
 * Editable handle for one property definition. Id and PropertyTypeID are fixed for its lifetime,
 * while DisplayUnitType can change and raises change notification. Handles built in code start
 * Altered with no provider, so their first Commit inserts. Handles loaded from a provider start
 * unaltered and are written back only after an edit. After a commit completes, the callback stores
 * the returned provider and clears Altered.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class PropertyDefinitionHandle : HandleBase
	{
		private IPropertyDefinitionProvider _provider;

		private readonly Guid _id;
		private readonly Guid _idPropertyType;
		private int _displayUnitType;

		public Guid Id
		{
			get
			{
				return _id;
			}
		}

		public Guid PropertyTypeID
		{
			get
			{
				return _idPropertyType;
			}
		}

		public int DisplayUnitType
		{
			get
			{
				return _displayUnitType; 
			}
			// Assigning the current value returns early, so no notification is raised.
			set
			{
				if (value == _displayUnitType)
				{
					return;
				}

				_displayUnitType = value;
				OnPropertyChanged("DisplayUnitType");
			}
		}

		/// <summary>
		/// A new Guid makes this a new definition, and Altered ensures Commit inserts it.
		/// </summary>
		public PropertyDefinitionHandle(Guid idPropertyType, int displayUnitType)
		{
			_id = Guid.NewGuid();
			_idPropertyType = idPropertyType;
			_displayUnitType = displayUnitType;

			Altered = true;
		}

		/// <summary>
		/// Altered is left unset here, so an unedited loaded handle commits without writing.
		/// </summary>
		internal PropertyDefinitionHandle(IPropertyDefinitionProvider provider)
		{
			_provider = provider;

			var propertyDefinition = _provider.PropertyDefinition;

			_id = propertyDefinition.Id;
			_idPropertyType = propertyDefinition.PropertyTypeId;
			_displayUnitType = propertyDefinition.DisplayUnitType;
		}

		/// <summary>
		/// Takes a caller-supplied Id but still has no provider, so Commit inserts it through the
		/// parent provider.
		/// </summary>
		public PropertyDefinitionHandle(Guid id, Guid idPropertyType, int displayUnitType)
		{
			_id = id;
			_idPropertyType = idPropertyType;
			_displayUnitType = displayUnitType;

			Altered = true;
		}

		/// <summary>
		/// Unsaved handles fall back to -1 on rollback rather than their constructor value.
		/// </summary>
		private void Initialize()
		{
			DisplayUnitType = -1;
		}

		/// <summary>
		/// Only the property type is checked; the definition's Id is not compared with this
		/// handle's.
		/// </summary>
		public void Set(PropertyDefinition propertyDefinition)
		{
			if (_idPropertyType != propertyDefinition.PropertyTypeId)
			{
				throw new ArgumentOutOfRangeException("The passed in property type id is not the same as the property definition type id.");
			}

			DisplayUnitType = propertyDefinition.DisplayUnitType;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.PropertyDefinition);
			}
			else
			{
				Initialize();
			}
		}

		/// <summary>
		/// Writes a PropertyDefinition from the current fields when Altered or unsaved, updating
		/// the existing provider or inserting through the parent, and marks syncInfo. An unchanged
		/// saved handle returns its provider without a write.
		/// </summary>
		internal IPropertyDefinitionProvider Commit(Transaction transaction, IUserMaterialCategoryProvider parentProvider, DataSyncInfo syncInfo)
		{
			IPropertyDefinitionProvider materialProv;

			if (this.Altered || _provider == null)
			{
				var propertyDefinition = new PropertyDefinition(_id, _idPropertyType, _displayUnitType);
				materialProv = (_provider != null)
					? _provider.Update(transaction.Provider, propertyDefinition)
					: parentProvider.Insert(transaction.Provider, propertyDefinition);
				syncInfo.SetHasChanges();

				transaction.AddCallback<IPropertyDefinitionProvider>(OnCommitComplete, materialProv);
			}
			else
			{
				materialProv = _provider;
			}

			return materialProv;
		}

		private void OnCommitComplete(IPropertyDefinitionProvider arg)
		{
			_provider = arg;
			Altered = false;
		}

		#region Base Type Overrides

		/// <summary>
		/// Identity is the Id alone; two handles with the same Id but different display units
		/// compare equal, and list removal relies on this.
		/// </summary>
		public override bool Equals(object obj)
		{
			var o = obj as PropertyDefinitionHandle;
			if (o == null)
			{
				return false;
			}

			return _id.Equals(o._id);
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}

		public override string ToString()
		{
			return _id.ToString();
		}

		#endregion
	}
}
