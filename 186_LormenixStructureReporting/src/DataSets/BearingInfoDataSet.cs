/*
 * Describes the BearingInfo report data set through IDataSetCreator. GetDataSetItems builds its
 * typed columns. The properties supply a fixed set name, string IDs for title, description and
 * category, empty interface and query parameter lists, and a licensing check read from
 * SecurityChecker.
 */
using Daldaren.Security;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets {
	/// <summary>
	/// This data set will be used for any bearing data.
	/// </summary>
	public class BearingInfoDataSet : IDataSetCreator
	{
		/// <summary>
		/// Builds a new list on every call, so a caller may change it without affecting later
		/// calls. Each field's fifth argument matches its declared type: Guid.Empty for Guid, -1
		/// for int, 0 cast to float, and string.Empty for string.
		/// </summary>
		public List<DataSetField> GetDataSetItems()
		{
			// Seven entries in a fixed order. Location, Width, Reaction and Uplift are floats set
			// to 0, and SupportMember is a string set to string.Empty.
			return new List<DataSetField> {
				new DataSetField("TrussID", ReportStrings.ID.str_repDataSetTrussBearingInfoTrussIDName, ReportStrings.ID.str_repDataSetTrussBearingInfoTrussIDDescription, typeof(Guid), Guid.Empty),
				new DataSetField("Order", ReportStrings.ID.str_repDataSetTrussBearingInfoOrderName, ReportStrings.ID.str_repDataSetTrussBearingInfoOrderDescription, typeof(int), -1),
				new DataSetField("Location", ReportStrings.ID.str_repDataSetTrussBearingInfoLocationName, ReportStrings.ID.str_repDataSetTrussBearingInfoLocationDescription, typeof(float), (float)0),
				new DataSetField("Width", ReportStrings.ID.str_repDataSetTrussBearingInfoWidthName, ReportStrings.ID.str_repDataSetTrussBearingInfoWidthDescription, typeof(float), (float)0),
                new DataSetField("SupportMember", ReportStrings.ID.str_repDataSetTrussBearingInfoSupportMemberName, ReportStrings.ID.str_repDataSetTrussBearingInfoSupportMemberDescription, typeof(string), string.Empty),
				new DataSetField("Reaction", ReportStrings.ID.str_repDataSetTrussBearingInfoReactionName, ReportStrings.ID.str_repDataSetTrussBearingInfoReactionDescription, typeof(float), (float)0),
				new DataSetField("Uplift", ReportStrings.ID.str_repDataSetTrussBearingInfoUpliftName, ReportStrings.ID.str_repDataSetTrussBearingInfoUpliftDescription, typeof(float), (float)0)
			};
		}
		public string DataSetName { get { return "BearingInfo"; } }
		public List<Type> TableInterfaces { get { return new List<System.Type>(); } }
		public List<Type> RowInterfaces { get { return new List<System.Type>(); } }
		public List<QueryParameterField> QueryParameters {get { return new List<QueryParameterField>(); }}
		public ReportStrings.ID DisplayName { get { return ReportStrings.ID.str_repDataSetTrussBearingInfoTitle; } }
		public ReportStrings.ID Description { get { return ReportStrings.ID.str_repDataSetTrussBearingInfoDescription; } }
		public ReportStrings.ID Category { get { return ReportStrings.ID.str_repDataSetTrussBearingInfoCategory; } }

		/// <summary>
		/// Evaluated on each read, so it follows SecurityChecker.IsStructure at that moment.
		/// </summary>
		public bool ValidLicensing => SecurityChecker.IsStructure;

		public bool IsVisible => true;
	}
}
