/*
 * Wraps one manufacturer record for editing: it copies id and name from its provider, raises
 * change notifications for Name, and on Commit either reuses, updates or inserts the record. A
 * callback registered on the transaction swaps in the returned provider and clears Altered.
 * Rollback restores the name from the current provider, and equality and hashing use only the id.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class ManufacturerHandle : HandleBase
	{
		private LormeNix.Materials.Model.IManufacturerProvider _provider;

		private readonly Guid _id;
		public Guid Id { get { return _id; } }

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				// Equal values return early, so no change notification is raised.
				if (value == _name) return;

				_name = value;
				OnPropertyChanged("Name");
			}
		}

		private readonly bool _isLicensed;
		public bool IsLicensed { get { return _isLicensed; } }

		internal ManufacturerHandle(LormeNix.Materials.Model.IManufacturerProvider provider)
		{
			_provider = provider;
			var mfg = _provider.Manufacturer;

			_id = mfg.Id;
			_name = mfg.Name;
			// Licensing is read once at construction and is not refreshed, even after a commit.
			_isLicensed = DataHandle.MaterialLicense.IsManufacturerLicensed(_id);
		}

		private void Initialize()
		{
			Name = string.Empty;
		}

		public void Set(LormeNix.Materials.Model.Manufacturer manufacturer)
		{
			Name = manufacturer.Name;
		}

		internal void Rollback()
		{
			if (_provider != null)
			{
				Set(_provider.Manufacturer);
			}
			else
			{
				// Without a provider there is no stored record to restore, so the name is cleared
				// to empty.
				Initialize();
			}
		}

		internal LormeNix.Materials.Model.IManufacturerProvider Commit(Transaction transaction, LormeNix.Materials.Model.IDataProvider parentProvider)
		{
			LormeNix.Materials.Model.IManufacturerProvider newProvider;

			// An unaltered handle that has a provider is passed through untouched. Otherwise a
			// fresh Manufacturer is built from the current id and name, then updated through the
			// existing provider or inserted under the parent provider.
			if ((Altered == false) && (_provider != null))
			{
				newProvider = _provider;
			}
			else
			{
				var mfg = new LormeNix.Materials.Model.Manufacturer(_id, _name);

				if (_provider != null)
				{
					newProvider = _provider.Update(transaction.Provider, mfg);
				}
				else
				{
					newProvider = parentProvider.InsertManufacturer(transaction.Provider, mfg);
				}

				transaction.AddCallback<LormeNix.Materials.Model.IManufacturerProvider>(new Action<LormeNix.Materials.Model.IManufacturerProvider>(this.OnCommitComplete), newProvider);
			}

			return newProvider;
		}

		private void OnCommitComplete(object arg)
		{
			_provider = arg as LormeNix.Materials.Model.IManufacturerProvider;
			Altered = false;
		}

		/// <summary>
		/// Two handles for the same id are equal even if their names differ, which matches the
		/// id-keyed collection.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as ManufacturerHandle;
			if (other != null)
				return _id.Equals(other.Id);

			return false;
		}

		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}


		public override string ToString()
		{
			return _name;
		}
	}
}
