/*
 * Wraps one business record for editing. The constructor reads the id, name, parent id and
 * operating-company flag from the provider's model, and builds a BlockHandle only when the
 * provider returns a block. Facilities load lazily on first access. Commit and Rollback go first
 * to the facility collection, but only once it has been loaded, and then to the block.
 */
using System;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Wraps <see cref="IBusinessProvider"/> and manages state changes for UI sessions, including commit and rollback
	/// </summary>
	public sealed class BusinessHandle : HandleBase<IBusinessProvider>
	{
		private readonly string _name;
		private readonly Guid _parentId;
		private readonly bool _isOperatingCompany;
		private readonly BlockHandle _block;
		private FacilityCollection _facilities;
		private readonly DataHandle _dataHandle;

		public string Name
		{
			get { return _name; }
		}

		public Guid ParentID
		{
			get { return _parentId; }
		}

		public bool IsOperatingCompany
		{
			get { return _isOperatingCompany; }
		}

		public BlockHandle Block
		{
			get { return _block; }
		}

		public FacilityCollection FacilityCollection
		{
			get
			{
				// Created on first read and cached; until then Commit and Rollback skip
				// facilities, because nothing in them could have been edited.
				if (_facilities == null)
				{
					_facilities = new FacilityCollection(Provider, _dataHandle);
				}
				return _facilities;
			}
		}

		#region Construction

		internal BusinessHandle(IBusinessProvider provider, DataHandle dataHandle) : base(provider)
		{
			_dataHandle = dataHandle;
			Business business = Provider.Business;
			this.Id = business.Id;
			this._name = business.Name;
			this._parentId = business.ParentId;
			this._isOperatingCompany = business.IsOperatingCompany;

			var blockProvider = Provider.GetBlock();
			_block = blockProvider == null ? null : new BlockHandle(blockProvider, dataHandle);
		}

		#endregion Construction

		#region General Business Methods

		internal void Rollback()
		{
			_facilities?.Rollback();
			_block?.Rollback();
		}

		#endregion General Business Methods

		#region Commit Methods

		internal void Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
		{
			// This business's own provider, not parentProvider, becomes the facilities' parent.
			_facilities?.Commit(transaction, Provider, syncInfo);
			_block?.Commit(transaction, syncInfo);
		}

		#endregion Commit Methods

		#region Overrides

		public override string ToString()
		{
			return Name;
		}

		#endregion Overrides
	}
}
