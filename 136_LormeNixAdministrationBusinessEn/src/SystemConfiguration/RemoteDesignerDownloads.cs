using System;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Remote Designer download specification limitations.
	/// </summary>
	[Flags]
	public enum RemoteDesignerDownloads
	{
		/// <summary>
		/// None Allowed
		/// </summary>
		None = 0,
		/// <summary>
		/// Structure Attatchments
		/// </summary>
		StructureAttatchments = 1,
		/// <summary>
		/// Order Transaction Attatchments
		/// </summary>
		OrderTransactionAttatchments = 2,
		/// <summary>
		/// Project Attatchments
		/// </summary>
		ProjectAttatchments = 4,

		/// <summary>
		/// All Returnable Types
		/// </summary>
		All = int.MaxValue,
		Attachments = 8,
		OrderTransactions = 16,
		Structures = 32
	}
}
