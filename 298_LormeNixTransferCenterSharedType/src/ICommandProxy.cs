#region Using Directives

using System.Windows.Input;

#endregion

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// This interface serves as a proxy for the ICommand calls that push data to the view. It 
	/// allows the view to interact with commands and not have to know how they get to the ViewModel.
	/// </summary>
	public interface ICommandProxy : ICommand, ILifetimeSponsor
	{
		/// <summary>
		/// Re-evaluate the current state of the command.
		/// </summary>
		void Refresh();
	}
}
