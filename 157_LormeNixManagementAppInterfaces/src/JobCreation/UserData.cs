/*
 * Sealed credential pair of user name and password, both plain strings.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
	[DataContract]
	public sealed class UserData
	{
		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string Password { get; set; }
	}
}
