namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A repair connection's fastening settings (the nails that join a repair part to its member), as
	/// part 215's repair connection grid edits them.
	/// </summary>
	public class ConnectionInfo
	{
		public string Label { get; set; }

		public RepConnectionStatus ConnectionStatus { get; set; }

		public LormeNix.MaterialManagement.BusinessInterfaces.IFastener Fastener { get; set; }

		/// <summary>
		/// The consider list the fastener is picked from, and its id.
		/// </summary>
		public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList { get; set; }

		public System.Guid ConsiderListId { get; set; }

		public RepairFastenerPattern PatternType { get; set; }

		public int NumClusterNails { get; set; }

		public RepairFastenerStaggerPatternOption StaggerOption { get; set; }

		public bool AvoidTrussPlates { get; set; }

		/// <summary>
		/// The fasteners' distances from the ends and edge, and between columns, in inches.
		/// </summary>
		public float EndDistance1 { get; set; }

		public float EndDistance2 { get; set; }

		public RepairFastenerEndDistanceMeasurementOption EndDistanceMeasurementOption { get; set; }

		public float EdgeDistance { get; set; }

		public int NumRows { get; set; }

		public float ColumnSpacing { get; set; }

		public bool ClinchedNails { get; set; }

		/// <summary>
		/// Whether the grid shows the clinched nails choice.
		/// </summary>
		public bool DisplayClinching { get; set; }

		public RepairFastenerZoneExcessLengthOption ExcessLengthOption { get; set; }
	}
}
