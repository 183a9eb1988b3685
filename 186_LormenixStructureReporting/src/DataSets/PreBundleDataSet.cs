using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
	/// <summary>
	/// Describes the PreBundle dataset, whose rows are plain Name and Value strings plus a
	/// reference to the row itself. It declares no row or table interfaces and takes no query
	/// parameters.
	/// </summary>
	public class PreBundleDataSet : IDataSetCreator
	{
		#region IDataSetCreator Members

		/// <summary>
		/// Creates a list of Dataset Fields
		/// </summary>
		/// <returns>A list of dataset fields</returns>
		public List<DataSetField> GetDataSetItems()
		{
			// ThisRow gives the dataset instance itself as its default value, and it is the only
			// field built with the extra false argument.
			return new List<DataSetField>
			{
				new DataSetField("Name", ReportStrings.ID.dtNameDisplayName, ReportStrings.ID.dstNameDescription, typeof(string), String.Empty),
				new DataSetField("ThisRow", ReportStrings.ID.dtThisRowDisplayName, ReportStrings.ID.dstThisRowDescription, typeof(IDataRow), this, false),
				new DataSetField("Value", ReportStrings.ID.dtValueDisplayName, ReportStrings.ID.dstValueDescription, typeof(string), String.Empty)
			};
		}

		/// <summary>
		/// The name of the dataset
		/// </summary>
		public String DataSetName
		{
			get
			{
				// This name is returned as a fixed literal. Renaming it may break reports or
				// lookups that match on the name text.
				return "PreBundle";
			}
		}

		/// <summary>
		/// An array of interface types that a table can implement
		/// </summary>
		public List<Type> TableInterfaces
		{
			get
			{
				return new List<Type>();
			}
		}

		/// <summary>
		/// An array of interface types that a row can implement
		/// </summary>
		public List<Type> RowInterfaces
		{
			get
			{
				return new List<Type>();
			}
		}

		/// <summary>
		/// Gets the QueryParameters for the dataset
		/// </summary>
		public List<QueryParameterField> QueryParameters
		{
			get
			{
				// The list is empty, so this dataset takes no filter or sort input.
				return new List<QueryParameterField>();
			}
		}

		/// <summary>
		/// The display name of the dataset
		/// </summary>
		public ReportStrings.ID DisplayName
		{
			get
			{
				return ReportStrings.ID.dsPreBundleDisplayName;
			}
		}

		/// <summary>
		/// The description of the dataset
		/// </summary>
		public ReportStrings.ID Description
		{
			get
			{
				return ReportStrings.ID.dsPreBundleDescription;
			}
		}

	    /// <summary>
        /// The Category the data set fits in
        /// </summary>
	    public ReportStrings.ID Category
	    {
	        get { return ReportStrings.ID.PreBundleCategory; }
	    }

		/// <summary>
		/// Indicates whether the dataset has valid licensing
		/// </summary>
		public bool ValidLicensing
		{
			get
			{
				// This always returns false, so the dataset never reports valid licensing, even
				// though IsVisible still returns true.
				return false;
			}
		}

		/// <summary>
		/// Indicates whether the dataset is visible to a user as an option
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return true;
			}
		}
		#endregion
	}
}
