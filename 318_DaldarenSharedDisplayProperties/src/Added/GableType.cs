namespace Daldaren.Shared.DisplayProperties.Truss
{
	/// <summary>
	/// A truss's gable: none, outriggers on its left or right end (the truss properties read
	/// them from the build type), or a braced gable end.
	/// </summary>
	public enum GableType
	{
		None,
		LeftOutriggers,
		RightOutriggers,
		BracedGable,
	}
}
