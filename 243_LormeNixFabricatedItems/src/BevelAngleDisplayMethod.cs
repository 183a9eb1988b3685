namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a bevel's angle is shown; after the slope (0) and angle (1) that the truss files store,
	/// a bevel whose display does not depend on its angle.
	/// </summary>
	public enum BevelAngleDisplayMethod
	{
		NotDependtOnAngle = 2
	}
}
