/*
 * Wraps one facility for editing. The constructor reads the id and name from the provider and
 * builds a BlockHandle only when a block exists. Part-code materials and cost category keys load
 * on first access. Commit and Rollback go to the block first and then to the part-code collection,
 * which is skipped if it was never loaded.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// Wraps <see cref="IFacilityProvider"/> and manages state changes for UI sessions, including commit and rollback
	/// </summary>
	public sealed class FacilityHandle : HandleBase<IFacilityProvider>
	{
		private readonly string _name;
		private readonly BlockHandle _block;
		private PartCodeMaterialCollection _partCodeMaterialCollection;
		private DualKey[] _costCategoryKeys;

		public string Name
		{
			get { return _name; }
		}

		public BlockHandle Block
		{
			get { return _block; }
		}

		public PartCodeMaterialCollection PartCodeMaterialCollection
		{
			get {
				if (_partCodeMaterialCollection == null)
				{
					_partCodeMaterialCollection = new PartCodeMaterialCollection(Provider);
				}
				return _partCodeMaterialCollection;
			}
		}

		public IEnumerable<DualKey> CostCategoryKeys
		{
			get {
				if (_costCategoryKeys == null)
				{
					// Read once and cached, so later changes on the provider are not seen here;
					// with no provider the result is empty.
					_costCategoryKeys = Provider != null ? Provider.GetCostCategoryKeys().ToArray() : new DualKey[] { };
				}
				return _costCategoryKeys;
			}
		}

		#region Construction

		internal FacilityHandle(IFacilityProvider provider, DataHandle dataHandle) : base(provider)
		{
			Facility facility = Provider.Facility;
			this.Id = facility.Id;
			this._name = facility.Name;

			var blockProvider = Provider.GetBlock();
			_block = blockProvider == null ? null : new BlockHandle(blockProvider, dataHandle);
		}

		#endregion Construction

		#region General Facility Methods

		public List<PartCodeAll> GetAllPartCodes()
		{
			return Provider.GetAllPartCodes();
		}

		#endregion // General Facility Methods

		#region Commit Methods

		internal void Commit(Transaction transaction, IBusinessProvider parentProvider, DataSyncInfo syncInfo)
		{
			_block?.Commit(transaction, syncInfo);
			// Part codes commit with this facility's own provider as their parent.
			_partCodeMaterialCollection?.Commit(transaction, Provider, syncInfo);
		}

		#endregion Commit Methods

		#region Overrides

		internal void Rollback()
		{
			_block?.Rollback();
			_partCodeMaterialCollection?.Rollback();
		}


		public override string ToString()
		{
			return _name;
		}

		#endregion Overrides
	}
}
