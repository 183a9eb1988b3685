/*
 * Gives an external connection's hanger design records and lets one be selected.
 * GetConnectorStatus and GetHangerSummary describe a record, and SetSelectedHangerDesignRecord
 * picks one by hanger id, as a string or a Guid, with a fixing title and description, returning a
 * bool. DesignHangerDesignRecords and IsDesigned cover the design of the records, and the Display
 * members give text for the chord type, the location, the supporting and supported members and
 * member details.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Pieces;
using LormeNix.Pieces.Interfaces;

namespace LormeNix.ModeledTruss
{
	public interface IExternalConnectionInfoProvider
	{
		IExternalConnectionInfo ExternalConnectionInfo { get; }

		IHangerRecordCollection HangerDesignRecords { get; }

		bool IsDesigned { get; }

		string DisplayChordType { get; }

		string DisplayConnectionLocation { get; }

		string DisplaySupportingMemberName { get; }

		IEnumerable<string> DisplaySupportedMemberNames { get; }

		IEnumerable<string> DisplayMemberDetails { get; }

		void DesignHangerDesignRecords();

		IHangerDesignRecord GetSelectedHangerDesignRecord();

		ExternalConnectionStatus GetConnectorStatus(IHangerDesignRecord hangerDesignRecord);

		IEnumerable<string> GetHangerSummary(IHangerDesignRecord hangerDesignRecord);

		bool SetSelectedHangerDesignRecord(string hangerId, string fixingTitle, string fixingDescription);

		bool SetSelectedHangerDesignRecord(Guid hangerId, string fixingTitle, string fixingDescription);
	}
}
