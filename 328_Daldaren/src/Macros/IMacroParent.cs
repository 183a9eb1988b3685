using System.Windows.Forms;

namespace Daldaren.Macros
{
	/// <summary>
	/// Summary description for IMacroParent.
	/// </summary>
	public interface IMacroParent : IWin32Window
	{
		/// <summary>
		/// !!Note:  the call to the singleton type of CommandProcessor
		/// (at this moment, this is the only command processor available)
		/// must not happen in a destructor, as the destructor may not have
		/// access to all the rest of the objects in Windows and .NET.
		/// Instead, choose some cleanup method (to be decided in the future)
		/// to hold all idle update commands.
		/// !!note: this list lives in the new 
		/// Daldaren.Macros.DialogCommandProcessor class
		/// </summary>
		void DoIdleUpdates();
	}
}
