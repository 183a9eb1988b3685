namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Data containing information about a <see cref="Group"/> needed for Production updates
	/// </summary>
	public class GroupProductionInfo
	{
		/// <summary>
		/// Unique Id
		/// </summary>
		public long GroupId { get; set; }

		/// <summary>
		/// The quantity of pieces saved against the group
		/// </summary>
		public long PiecesCut { get; set; }

		/// <summary>
		/// The total number of pieces for the group
		/// </summary>
		public long TotalPieces { get; set; }

		/// <summary>
		/// The total volume which has been assembled by jacks
		/// </summary>
		public float NominalVolumeAssembled { get; set; }

		/// <summary>
		/// The denominator for completing a batch.
		/// </summary>
		public float TotalNominalVolume { get; set; }
	}
}
