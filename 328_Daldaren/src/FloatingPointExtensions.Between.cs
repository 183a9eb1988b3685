/// <summary>
/// The default-tolerance form of IsBetweenOrEqual that part 185's wall export asks (an angle within
/// a range): the same 0.0001 tolerance as the other default-tolerance comparisons.
/// </summary>
public static class FloatingPointBetweenExtensions
{
	public static bool IsBetweenOrEqual(this float toCheck, float checkAgainst1, float checkAgainst2)
	{
		return toCheck.IsBetweenOrEqual(checkAgainst1, checkAgainst2, 0.0001f);
	}
}
