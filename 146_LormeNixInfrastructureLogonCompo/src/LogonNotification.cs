using System;

namespace LormeNix.Infrastructure.LogonComponent
{
	/// <summary>
	/// The types of messages that can be broadcast by the attached logon 
	/// component/service specific to using our logon component.
	/// </summary>
	/// <remarks>
	/// This is more of an advanced feature used by our custom logon implementation.
	/// </remarks>
	[Serializable]
	public enum LogonNotification
	{
		/// <summary>
		/// Broadcasted whenever a logon/logoff occurs.
		/// <para>Native format: SessionNotification</para>
		/// </summary>
		CheckMaintenanceMode
	}
}
