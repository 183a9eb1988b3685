/*
 * Contract for a tool window that reports its type and name and handles updates.
 */
using Daldaren.Shared;

namespace Daldaren.UI.Controls
{
	public interface IToolWindow
	{
		ToolWindowTypes WindowType { get; }

		string WindowName { get; }

		bool ToolWindowChange(ToolWindowUpdate windowUpdate);
	}
}
