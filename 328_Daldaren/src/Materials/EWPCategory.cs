namespace Daldaren.Materials
{
	// aka ewp shape
	public enum EWPCategory
	{
		/// <summary>
		/// The values are explicit and stable, starting with IJoist at 0.
		/// </summary>
		IJoist=0,
		Rectangle=1,
		Trapezoidal=2,
	}
}
