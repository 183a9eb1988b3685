namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a bevel's angle is shown; after the slope (0) and angle (1) that the truss files store,
	/// a bevel whose display does not depend on its angle.
	/// </summary>
	public enum BevelAngleDisplayMethod
	{
		NotDependtOnAngle = 2,
		// No method yet (part 215's bevel notes start from it before a bevel gives its own).
		Undefined = -1
	}
}
