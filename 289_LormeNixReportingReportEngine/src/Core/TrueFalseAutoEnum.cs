namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Summary description for TrueFalseAutoEnum.
	/// </summary>
	public enum TrueFalseAutoEnum
	{
		/// <summary>
		/// True is zero, so an unset value reads as True, not Auto.
		/// </summary>
		True,
		False,
		Auto
	}
}
