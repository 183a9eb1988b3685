namespace LormeNix.TrussBase
{
	/// <summary>
	/// How a dimension line was put in; a new dimension is automatic.
	/// </summary>
	[System.Serializable]
	public enum InputType
	{
		Auto
	}
}
