/*
 * Holds an editable copy of one design-data record, identified by a Guid and tied to a material
 * and a one-byte design code. A handle is created empty with a new id, filled from a stored
 * provider, or copied from another handle under another material with a new id. SetDesignValues
 * changes only the values that differ and raises a property change for each one. Commit writes a
 * new DesignData through an update or an insert when the handle is altered or has no provider.
 * When the transaction completes, the handle keeps the returned provider and clears Altered.
 * Equality and hashing use the id alone.
 */
using System;
using LormeNix.EngineeringInterfaces;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class DesignDataHandle : HandleBase
	{
		/// <summary>
		/// Null until the first commit completes for handles not loaded from storage; Commit uses
		/// it to choose between update and insert.
		/// </summary>
		private IDesignDataProvider _provider;
		private readonly Guid _id;
		private readonly Guid _materialId;
		private readonly byte _designCode;
		private string _designValuesXml;
		private string _designValuesTypeName;
		private DesignableTypes _designableTypes;

		public Guid Id
		{
			get
			{
				return _id;
			}
		}
		public Guid MaterialID
		{
			get
			{
				return _materialId;
			}
		}
		public byte DesignCode
		{
			get
			{
				return _designCode;
			}
		}
		public string DesignValuesXml { get { return _designValuesXml; } }
		public string DesignValuesTypeName { get { return _designValuesTypeName; } }
		public DesignableTypes DesignableTypes { get {return _designableTypes; } }

		/// <summary>
		/// A fresh record: the design values stay null and the designable types stay at their
		/// default until SetDesignValues is called.
		/// </summary>
		public DesignDataHandle(Guid materialId, byte designCode)
		{
			_id = Guid.NewGuid();
			_materialId = materialId;
			_designCode = designCode;
		}

		internal DesignDataHandle(IDesignDataProvider provider)
		{
			_provider = provider;

			DesignData d = _provider.DesignData;
			_id = d.Id;
			_materialId = d.MaterialId;
			_designCode = d.DesignCode;
			_designValuesXml = d.DesignValues;
			_designValuesTypeName = d.DesignValuesTypeName;
			_designableTypes = d.DesignableTypes;
		}
		public DesignDataHandle(Guid materialId, DesignDataHandle designData)
		{
			// The copy gets a new id, so it is stored as a separate record and not as an update of
			// the source.
			_id = Guid.NewGuid();
			_materialId = materialId;
			_designCode = designData.DesignCode;
			_designValuesXml = designData.DesignValuesXml;
			_designValuesTypeName = designData.DesignValuesTypeName;
			_designableTypes = designData.DesignableTypes;
		}

		public void SetDesignValues(string designValues, string designValuesTypeName, DesignableTypes designableTypes)
		{
			// Each field is compared and notified on its own; string.Equals also treats two nulls
			// as equal, so setting null over null raises nothing.
			if (!string.Equals(designValues, _designValuesXml))
			{
				_designValuesXml = designValues;
				OnPropertyChanged("DesignValuesXml");
			}
			if (!string.Equals(designValuesTypeName, _designValuesTypeName))
			{
				_designValuesTypeName = designValuesTypeName;
				OnPropertyChanged("DesignValuesTypeName");
			}
			if (_designableTypes != designableTypes)
			{
				_designableTypes = designableTypes;
				OnPropertyChanged("DesignableTypes");
			}
		}

		public void Set(DesignDataHandle designData)
		{
			SetDesignValues(designData.DesignValuesXml, designData.DesignValuesTypeName, designData.DesignableTypes);
		}

		internal IDesignDataProvider Commit(Transaction transaction, IUserDesignMaterialProvider parentProvider, DataSyncInfo syncInfo)
		{
			IDesignDataProvider provider;
			// Altered comes from the base class. A handle with no provider is always inserted; an
			// unaltered loaded handle returns its existing provider and writes nothing.
			if (Altered || _provider == null)
			{
				// Create a new copy of design data.
				var newDesignData = new DesignData(_id, _materialId, _designCode, _designValuesXml, _designValuesTypeName, _designableTypes);
				provider = _provider != null ? _provider.Update(transaction.Provider, newDesignData) : parentProvider.InsertDesignData(transaction.Provider, newDesignData);
				syncInfo.SetHasChanges();
				// The handle keeps its old provider and Altered flag until the transaction
				// completes, so committing twice before that repeats the update.
				transaction.AddCallback(OnCommitComplete, provider);
			}
			else
				provider = _provider;
			return provider;
		}
		private void OnCommitComplete(IDesignDataProvider arg)
		{
			_provider = arg;
			Altered = false;
		}

		#region Overrides
		public override bool Equals(object obj)
		{
			var other = obj as DesignDataHandle;
			// Only the id is compared, so two handles with different values but the same id are
			// equal in List.Remove and in hashed sets.
			return other != null && _id.Equals(other.Id);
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
