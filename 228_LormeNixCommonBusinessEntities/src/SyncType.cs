using System;

namespace LormeNix.Common.BusinessEntities{
	/// <summary>
	/// Defines the Sync Status
	/// </summary>
#if SYNCSTATUS_SECOND_COPY // a second SyncStatus; the one in SyncStatus.cs (Add, Update, Delete: a row's ChangeType) is built
	public enum SyncStatus{Remote,UpToDate,OutOfDate};
#endif
	#region SyncEntityHandler
	// This attribute applies to the SyncEntityHandlerTypes enum declared below, not to SyncStatus.
	[Serializable()]
	#endregion
	#region Enums

	/// <summary>
	/// Defines the flags for the specified sync entity handler.
	/// </summary>
	public enum SyncEntityHandlerTypes {
		/// <summary>
		/// No Flag
		/// </summary>
		None				= 0x00,
		/// <summary>
		/// The server modified date
		/// </summary>
		ServerModifiedDate, 
		/// <summary>
		/// LocalTimeStamp
		/// </summary>
		SqlLocalTimeStamp, 
		/// <summary>
		/// IndexInParent
		/// </summary>
		IndexInParent
	};
	#endregion
}
