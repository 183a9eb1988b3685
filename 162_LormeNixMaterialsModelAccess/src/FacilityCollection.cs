/*
 * Loads a business's facilities into selectable handles that share the DataHandle, and first
 * selects the first facility that has a block. A null business leaves the collection empty. Commit
 * passes the transaction, business provider and sync info on to every facility.
 */
using System.Linq;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class FacilityCollection : SelectableHandleCollection<FacilityHandle, IFacilityProvider>
	{
		private readonly DataHandle _dataHandle;

		#region Construction

		internal FacilityCollection(IBusinessProvider parentProvider, DataHandle dataHandle)
		{
			_dataHandle = dataHandle;
			if (parentProvider != null)
			{
				this.InitializeProviders(parentProvider.GetFacilities(null), () =>
				{
					Selected = this.ActiveList.FirstOrDefault(f => f.Block != null);
				});
			}
		}
		#endregion Construction

		#region Commit Methods

		internal void Commit(Transaction transaction, IBusinessProvider parentProvider, DataSyncInfo syncInfo)
		{
			foreach (FacilityHandle facility in this)
			{
				facility.Commit(transaction, parentProvider, syncInfo);
			}
		}
		#endregion Commit Methods

		protected override FacilityHandle CreateItem(IFacilityProvider provider)
		{
			return new FacilityHandle(provider, _dataHandle);
		}
	}
}
