/*
 * Describes a report row: its owning table and field definitions, with fields added by type,
 * description and display-name string IDs and a default, then read or changed by name.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IDataRow
	{
		void AddField(string fieldName, Type fieldType, ReportStrings.ID fieldDescription, ReportStrings.ID fieldDisplayName, object defaultValue);
		IEnumerable<DataSetInternalField> DataFields
		{
			get;
		}
		IReportingTable Table
		{
			get;
		}
		void ChangeField(string fieldName, object fieldValue);
		object GetFieldValue(string fieldName);
	}
}
