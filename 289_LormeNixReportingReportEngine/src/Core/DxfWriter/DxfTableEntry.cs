/*
 * Base for DXF table entries: Write emits group code 0 with the subclass's EntryType, then lets
 * the subclass write its own group codes through DoWrite.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
	internal abstract class DxfTableEntry
	{
		#region Constants

		private const Int32 GC_TABLE_ENTRY_TYPE = 0;

		#endregion // Constants

		#region Construction

		internal DxfTableEntry()
		{
		}

		#endregion // Construction

		#region Eternal Members

		internal String Name { get; set; }

		#endregion // Eternal Members

		#region Exposed Methods

		internal void Write(DxfFile dxfFile)
		{
			dxfFile.WriteGroupCode(GC_TABLE_ENTRY_TYPE, EntryType);

			// This runs after the type code, so the subclass's fields follow it.
			DoWrite(dxfFile);
		}

		#endregion // Exposed Methods

		#region Protected Methods

		protected abstract void DoWrite(DxfFile dxfFile);

		internal abstract String EntryType { get; }

		#endregion // Protected Methods
	}
}
