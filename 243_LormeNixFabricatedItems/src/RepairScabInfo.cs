namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair scab settings, as the add repair scab command retrieves them.
	/// </summary>
	public class RepairScabInfo : RepairPartInfo
	{
		public float ParallelOffset { get; set; }

		public float PerpendicularOffset { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; set; }

		/// <summary>
		/// The consider list the scab's lumber is picked from, and its id.
		/// </summary>
		public System.Guid ConsiderListID { get; set; }
	}
}
