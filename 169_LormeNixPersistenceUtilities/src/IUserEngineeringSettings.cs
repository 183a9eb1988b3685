namespace LormeNix.Persistence.Utilities
{
	/// <summary>
	/// The engineering settings of the job's designer, as a job file's section keeps them.
	/// </summary>
	public interface IUserEngineeringSettings
	{
	}
}
