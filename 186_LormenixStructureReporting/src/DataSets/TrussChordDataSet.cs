/*
 * Describes the TrussChord report data set in the same IDataSetCreator shape as the bearing set.
 * It has five typed columns from GetDataSetItems, fixed string IDs for title, description and
 * category, empty interface and query parameter lists, and the same SecurityChecker.IsStructure
 * licensing check.
 */
using Daldaren.Security;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// This dataset will be for truss chord.
	/// </summary>
	public class TrussChordDataSet : IDataSetCreator {
		/// <summary>
		/// Returns a fresh list on each call. TrussID and Order carry the same keys, types and
		/// values (Guid.Empty, -1) as in the bearing data set, Type is a string set to
		/// string.Empty, and PitchAng and Length are floats given 0.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			return new List<DataSetField> { new DataSetField("TrussID", ReportStrings.ID.str_repDataSetTrussChordEntityTrussID, ReportStrings.ID.str_repDataSetTrussChordEntityTrussIDDesc, typeof(Guid), Guid.Empty),
				new DataSetField("Order", ReportStrings.ID.str_repDataSetTrussChordEntityOrder, ReportStrings.ID.str_repDataSetTrussChordEntityOrderDesc, typeof(int), -1),
				new DataSetField("Type", ReportStrings.ID.str_repDataSetTrussChordEntityType, ReportStrings.ID.str_repDataSetTrussChordEntityTypeDesc, typeof(string), string.Empty),
				new DataSetField("PitchAng", ReportStrings.ID.str_repDataSetTrussChordEntityPitchAng, ReportStrings.ID.str_repDataSetTrussChordEntityPitchAngDesc, typeof(float), (float)0),
				new DataSetField("Length", ReportStrings.ID.str_repDataSetTrussChordEntityLength, ReportStrings.ID.str_repDataSetTrussChordEntityLengthDesc, typeof(float), (float)0)
			};
		}
		public string DataSetName { get { return "TrussChord"; } }
		/// <summary>
		/// This list and the two below are newly allocated and empty on every read, so this set
		/// declares no interfaces or query parameters.
		/// </summary>
		public List<Type> TableInterfaces { get { return new List<System.Type>(); } }
		public List<Type> RowInterfaces { get { return new List<System.Type>(); } }
		public List<QueryParameterField> QueryParameters {get { return new List<QueryParameterField>(); }}
		public ReportStrings.ID DisplayName { get { return ReportStrings.ID.str_repDataSetTrussChordTitle; } }
		public ReportStrings.ID Description { get { return ReportStrings.ID.str_repDataSetTrussChordDescription; } }
		public ReportStrings.ID Category { get { return ReportStrings.ID.str_repDataSetTrussChordCategory; } }

		public bool ValidLicensing => SecurityChecker.IsStructure;

		public bool IsVisible => true;
	}
}
