using System;
using System.Collections.Generic;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// The data-change events read since a given time, and the timestamp the database hands back
	/// for the next read.
	/// </summary>
	public sealed class DataSyncEventCollection
	{
		public List<DataSyncEvent> Events { get; } = new List<DataSyncEvent>();

		public DateTime Timestamp { get; set; }
	}
}
