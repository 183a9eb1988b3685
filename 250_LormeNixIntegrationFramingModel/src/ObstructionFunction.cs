namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// What an obstruction is used for.
    /// </summary>
    public enum ObstructionFunction
	{
		Hole,
		AccessoryItem,
        LiftingPoint
	}
}
