/*
 * Adds the load case number and name, four DOL values, and failure and warning messages to a
 * result's status.
 */
namespace LormeNix.ModeledTruss
{
	public interface IDesignResultItemEx : IDesignResultItem
	{
		int LoadCase { get; }

		string LoadCaseName { get; }

		float DOLWoodDry { get; }

		float DOLWoodWet { get; }

		float DOLNail { get; }

		float DOLPlate { get; }

		string FailureMessage { get; }

		string WarningMessage { get; }
	}
}
