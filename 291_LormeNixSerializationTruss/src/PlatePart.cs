namespace LormeNix.Serialization.Truss {
	/// <summary>
	/// A class that holds a plate connection or plated hinge connection.
	/// </summary>
	public sealed class PlatePart {
		/// <summary>
		/// Gets or sets the plated member connection.
		/// </summary>
		public PlatedMemberConnection PlatedMemberConnection { get; set; }
		/// <summary>
		/// Gets or sets the plated hinge connection.
		/// </summary>
		public PlatedHingeConnection PlatedHingeConnection { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PlatePart"/> class.
		/// </summary>
		public PlatePart() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlatePart"/> class.
		/// </summary>
		/// <param name="platedMemberConnectionBase">The platedMemberConnection.</param>
		/// <param name="platedHingeConnection">The platedHingeConnection.</param>
		public PlatePart(PlatedMemberConnection platedMemberConnectionBase, PlatedHingeConnection platedHingeConnection) {
			// The parameter name differs from the property name, so "this." is not needed here. It
			// only matches the style of the neighbouring lines.
			this.PlatedMemberConnection = platedMemberConnectionBase;
			// Both connections are stored as given. Nothing requires exactly one of them, so a
			// part can hold both, either one, or neither.
			this.PlatedHingeConnection = platedHingeConnection;
		}
	}
}
