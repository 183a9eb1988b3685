namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair scab settings, as the add repair scab command retrieves them.
	/// </summary>
	public class RepairScabInfo
	{
		public string Label { get; set; }

		public bool IsStructural { get; set; }

		/// <summary>
		/// The scab's direction in the truss's elevation, in radians.
		/// </summary>
		public float Angle { get; set; }

		public float Length { get; set; }

		public LormeNix.Geometry.Point2D RefPoint1 { get; set; }

		/// <summary>
		/// The reference point moved by the parallel offset along the scab's angle.
		/// </summary>
		public LormeNix.Geometry.Point2D Origin { get; set; }

		public float ParallelOffset { get; set; }

		public float PerpendicularOffset { get; set; }

		public RepairOffsetDir OffsetDirection { get; set; }

		public RepairLineType LineType { get; set; }

		public RepairSize RepairSizeDetermination { get; set; }

		public RepairApplicationFace ApplicationFace { get; set; }

		public RepairLateralJustification LateralJustification { get; set; }

		public RepairMedialJustification MedialJustification { get; set; }

		public float PercentSharedLoad { get; set; }

		public float MinPercentSharedLoad { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; set; }

		public string MaterialName { get; set; }

		/// <summary>
		/// The consider list the scab's lumber is picked from, and its id.
		/// </summary>
		public System.Guid ConsiderListID { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList { get; set; }
	}
}
