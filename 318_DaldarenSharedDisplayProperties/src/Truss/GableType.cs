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
		// The roof truss's (part 202) gable status: a structural gable or a gable that carries no load.
		StructuralGable,
		NonStructuralGable,
		// Read by part 202 under this name.
		NoGable = None,
		// Part 088's name for a structural gable.
		Structural = StructuralGable,
		// Part 088: a built-up gable (its outlooker set bears on it, as a back span support).
		BuiltUp = NonStructuralGable + 1,
	}
}
