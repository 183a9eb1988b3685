/*
 * Holds DXF table entries keyed by id and writes them as one table: a header with the entry type
 * and count, then each entry, then a footer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
	internal class DxfTable
	{
		#region Constants

		private readonly Dictionary<String, DxfTableEntry> _tableEntries;

		#endregion // Constants

		#region Construction

		internal DxfTable()
		{
			_tableEntries = new Dictionary<String, DxfTableEntry>();
		}

		#endregion // Construction

		#region Eternal Members

		internal Dictionary<String, DxfTableEntry> TableEntries
		{
			get { return _tableEntries; }
		}

		#endregion // Eternal Members

		#region Exposed Methods

		internal void AddEntry(String entryId, DxfTableEntry tableEntry)
		{
			// A second entry with an existing id replaces the first, so the count written is the
			// number of distinct ids.
			_tableEntries[entryId] = tableEntry;
		}

		internal Boolean Exists(String entryId)
		{
			return _tableEntries.ContainsKey(entryId);
		}

		internal Boolean GetEntry(String entryId, out DxfTableEntry tableEntry)
		{
			return _tableEntries.TryGetValue(entryId, out tableEntry);
		}

		internal Boolean GetEntryName(String entryId, out String entryName)
		{
			DxfTableEntry tableEntry;

			if (GetEntry(entryId, out tableEntry))
			{
				entryName = tableEntry.Name;
				return true;
			}

			// On a miss, the name comes back empty rather than null.
			entryName = String.Empty;
			return false;
		}

		internal void Write(DxfFile dxfFile)
		{
			if (_tableEntries.Count > 0)
			{
				var entryCount = _tableEntries.Count;
				// The header takes its type from the first entry alone, so all entries in one
				// table are expected to share it; an empty table writes nothing.
				var entryType = _tableEntries.Values.ElementAt(0).EntryType;

				dxfFile.WriteTableHeader(entryType, entryCount);

				foreach (var tableEntry in _tableEntries.Values)
				{
					tableEntry.Write(dxfFile);
				}

				dxfFile.WriteTableFooter();
			}
		}

		#endregion // Exposed Methods
	}
}
