namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair gusset settings, as the add repair gusset command retrieves them.
	/// </summary>
	public class GussetInfo : RepairPartInfo
	{
		public IRepairGusset Gusset { get; set; }

		/// <summary>
		/// Whether the gusset's line type may be edited, and whether only it may.
		/// </summary>
		public bool EditLineType { get; set; }

		public bool EditOnlyLineType { get; set; }

		public float HorizOffset { get; set; }

		public float VertOffset { get; set; }

		public LormeNix.Geometry.Point2D RefPoint2 { get; set; }

		public float Width { get; set; }

		public bool UsePresetSizes { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.ISheet Sheathing { get; set; }

		public RepairLayerCount NumLayers { get; set; }

		public AllowedPart AllowedPartNum { get; set; }

		public bool Upgrade_CheckGrainDirection { get; set; }

		public bool Upgrade_DoubleLayer { get; set; }

		/// <summary>
		/// The list of sheathing materials the gusset is chosen from, and its id.
		/// </summary>
		public System.Guid ConsiderListId { get; set; }
	}
}
