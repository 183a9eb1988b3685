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
		// Part 020's save of a job in an exchange format: a file of another kind is written, the
		// job keeps its own.
		ExportTemplate,
		// Part 020's new job dialog (a name for a job not yet made), and its save before a job is
		// saved under a new name (a read-only job's copy does not take its read-only mark).
		New,
		SaveBefore,
	}
}
