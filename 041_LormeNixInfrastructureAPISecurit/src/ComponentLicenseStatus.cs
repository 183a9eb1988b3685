namespace LormeNix.Infrastructure.APISecurity
{
	/// <summary>
	/// Indicates the license status for a given component.
	/// </summary>
	public enum ComponentLicenseStatus
	{
		/// <summary>
		/// The component is invalid and has no license.
		/// </summary>
		Invalid = 0,
		/// <summary>
		/// The component is licensed.
		/// </summary>
		Licensed,
		/// <summary>
		/// The component is special licensing for OCM.
		/// </summary>
		SpecialAccess,
	}
}
