/*
 * Status output that takes a WinForms parent Form, an enabled flag and message updates.
 */
using System.Windows.Forms;

namespace Daldaren.Shared.DebugTools
{
	public interface IStatusDisplay
	{
		void SetParentWindow(Form parentForm);
		bool DisplayEnabled { get; }
		void UpdateDisplay(string statusMessage);
	}
}
