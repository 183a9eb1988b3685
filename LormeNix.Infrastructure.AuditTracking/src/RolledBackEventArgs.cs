using System;

namespace LormeNix.Infrastructure.AuditTracking
{
	/// <summary>
	/// Raised by the auditor when the history records it wrote are dropped again (a rolled back change).
	/// </summary>
	public class RolledBackEventArgs : EventArgs
	{
	}
}
