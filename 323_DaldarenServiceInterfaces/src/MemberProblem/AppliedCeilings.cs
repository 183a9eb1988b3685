namespace Daldaren.Engineering
{
	/// <summary>
	/// The ceiling applied to the underside of a joist or beam, which its design loads carry.
	/// </summary>
	public enum AppliedCeilings
	{
		NoCeiling = 0
	}
}
