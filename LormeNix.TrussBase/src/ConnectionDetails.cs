namespace LormeNix.TrussBase
{
	/// <summary>
	/// How a truss or member connects to another entity of the model.
	/// </summary>
	[System.Serializable]
	public class ConnectionDetails
	{
		public string ConnectedEntityName { get; set; }
		/// <summary>
		/// The member type of the truss at the connection.
		/// </summary>
		public string TrussMemberType { get; set; }
		public bool BeingSupported { get; set; }
		public bool ConnectedToTopPlate { get; set; }
		public bool ConnectedToWailingPlate { get; set; }
		public LormeNix.Geometry.Point2D ConnectionStartPoint { get; set; }
		public LormeNix.Geometry.Point2D ConnectionEndPoint { get; set; }
	}
}
