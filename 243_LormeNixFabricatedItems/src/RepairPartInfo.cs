namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The settings a repair part's grid edits, common to a gusset (GussetInfo) and a scab
	/// (RepairScabInfo).
	/// </summary>
	public class RepairPartInfo
	{
		public string Label { get; set; }

		public bool IsStructural { get; set; }

		/// <summary>
		/// The part's direction in the truss's elevation, in radians.
		/// </summary>
		public float Angle { get; set; }

		public float Length { get; set; }

		public LormeNix.Geometry.Point2D RefPoint1 { get; set; }

		/// <summary>
		/// The reference point moved by the offsets.
		/// </summary>
		public LormeNix.Geometry.Point2D Origin { get; set; }

		public RepairOffsetDir OffsetDirection { get; set; }

		public RepairLineType LineType { get; set; }

		public RepairSize RepairSizeDetermination { get; set; }

		public RepairApplicationFace ApplicationFace { get; set; }

		public RepairMedialJustification MedialJustification { get; set; }

		public RepairLateralJustification LateralJustification { get; set; }

		public float MinPercentSharedLoad { get; set; }

		public float PercentSharedLoad { get; set; }

		public string MaterialName { get; set; }

		/// <summary>
		/// The consider list the part's material is picked from.
		/// </summary>
		public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList { get; set; }
	}
}
