namespace Daldaren.JobNavigation
{
	/// <summary>
	/// Summary description for OpenJobMode.
	/// </summary>
	public enum JobDialogMode
	{
		/// <summary>
		/// Selects whether a job dialog opens, saves, or saves as a new job.
		/// </summary>
		Open,
		Save,
		SaveAsNewJob,
	}
}
