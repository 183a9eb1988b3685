namespace Daldaren.ServiceInterfaces
{
	/// <summary>
	/// How a lay-in gable's verticals are spaced (part 328's type map names this the lay-in gable
	/// properties' spacing methods): evenly.
	/// </summary>
	public enum LayinGableSpacingMethods
	{
		EvenSpacing,
	}
}
