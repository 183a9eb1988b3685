namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair gusset settings, as the add repair gusset command retrieves them.
	/// </summary>
	public class GussetInfo
	{
		public IRepairGusset Gusset { get; set; }

		/// <summary>
		/// Whether the gusset's line type may be edited, and whether only it may.
		/// </summary>
		public bool EditLineType { get; set; }

		public bool EditOnlyLineType { get; set; }

		public string Label { get; set; }

		public bool IsStructural { get; set; }

		public float HorizOffset { get; set; }

		public float VertOffset { get; set; }

		public LormeNix.Geometry.Point2D RefPoint1 { get; set; }

		public LormeNix.Geometry.Point2D RefPoint2 { get; set; }

		/// <summary>
		/// The reference point moved by the offsets.
		/// </summary>
		public LormeNix.Geometry.Point2D Origin { get; set; }

		public RepairLineType LineType { get; set; }

		public RepairOffsetDir OffsetDirection { get; set; }

		public float Length { get; set; }

		public float Width { get; set; }

		public RepairSize RepairSizeDetermination { get; set; }

		public bool UsePresetSizes { get; set; }

		public float Angle { get; set; }

		public RepairApplicationFace ApplicationFace { get; set; }

		public string MaterialName { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.ISheet Sheathing { get; set; }

		public RepairLayerCount NumLayers { get; set; }

		public float MinPercentSharedLoad { get; set; }

		public float PercentSharedLoad { get; set; }

		public AllowedPart AllowedPartNum { get; set; }

		public bool Upgrade_CheckGrainDirection { get; set; }

		public bool Upgrade_DoubleLayer { get; set; }

		public RepairMedialJustification MedialJustification { get; set; }

		public RepairLateralJustification LateralJustification { get; set; }

		/// <summary>
		/// The list of sheathing materials the gusset is chosen from, and its id.
		/// </summary>
		public System.Guid ConsiderListId { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList { get; set; }
	}
}
