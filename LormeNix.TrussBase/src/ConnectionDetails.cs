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

		/// <summary>
		/// The kind of entity at the other end of the connection.
		/// </summary>
		public enum TypeOfEntity
		{
			TrussMember,
			Wall,
			FloorMember
		}

		/// <summary>
		/// The kind of entity connected (truss member, wall or floor member).
		/// </summary>
		public TypeOfEntity ConnectedEntityType { get; set; }

		/// <summary>
		/// The member kind the truss member type names (Jack where it names none).
		/// </summary>
		public LormeNix.EntityTypes.EntityTypeMember ConnectedEntityMemberType { get; set; }

		public ConnectionDetails()
		{
		}

		/// <summary>
		/// A connection record with all its values, in the order of the properties above.
		/// </summary>
		public ConnectionDetails(string connectedEntityName, string trussMemberType, bool beingSupported, bool connectedToTopPlate, bool connectedToWailingPlate,
			LormeNix.Geometry.Point2D connectionStartPoint, LormeNix.Geometry.Point2D connectionEndPoint, TypeOfEntity connectedEntityType,
			LormeNix.EntityTypes.EntityTypeMember connectedEntityMemberType)
		{
			ConnectedEntityName = connectedEntityName;
			TrussMemberType = trussMemberType;
			BeingSupported = beingSupported;
			ConnectedToTopPlate = connectedToTopPlate;
			ConnectedToWailingPlate = connectedToWailingPlate;
			ConnectionStartPoint = connectionStartPoint;
			ConnectionEndPoint = connectionEndPoint;
			ConnectedEntityType = connectedEntityType;
			ConnectedEntityMemberType = connectedEntityMemberType;
		}
	}
}
