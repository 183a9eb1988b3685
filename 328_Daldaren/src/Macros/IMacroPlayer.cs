/*
 * Declares one method yielding the next DialogState, the same type IMacroRecorder.Record accepts.
 */
namespace Daldaren.Macros
{
	public interface IMacroPlayer
	{
		#region Player Interaction Methods
		#region external interaction
		#endregion //external interaction
		#region internal interaction
		/// <summary>
		/// The external-interaction region is empty; this is the only member.
		/// </summary>
		DialogState GetNextDialogState();
		#endregion//internal interaction
		#endregion //Player Interaction Methods
	}
}
