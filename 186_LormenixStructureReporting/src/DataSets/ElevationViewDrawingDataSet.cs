/*
 * Describes a report data set that carries elevation drawings: it names the data set, lists its
 * six fields with their types and default values, and ties its rows to the IDrawElevation
 * interface. Every member returns a fixed value, so the creator holds no state, and each getter
 * builds a new list on each call.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Common_Queries;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class ElevationViewDrawingDataSet : IDataSetCreator
    {
        public string DataSetName
        {
            // The data set name is a fixed literal, while DisplayName, Description and Category
            // below are ReportStrings IDs.
            get { return "Elevation View Drawing"; }
        }

        public List<Type> TableInterfaces
        {
            get { return new List<Type>() { }; }
        }

        public List<Type> RowInterfaces
        {
            // IDrawElevation is the only row interface, and the table interface list stays empty.
            get { return new List<Type>() { typeof(IDrawElevation) }; }
        }

        public List<QueryParameterField> QueryParameters
        {
            get
            {
                // There are no query parameters, but an empty list is returned rather than null,
                // so callers can enumerate it without a check.
                var parameters = new List<QueryParameterField>() { };
                return parameters;
            }
        }

        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.ElevationViewDrawingDataSetDisplayNameDataSetCat; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.ElevationViewDrawingDataSetDescriptionDataSetCat; }
        }

        public ReportStrings.ID Category
        {
            get { return ReportStrings.ID.ElevationViewDrawingCategoryDataSetCat; }
        }

        public bool ValidLicensing
        {
            // Licensing and visibility are both hard-coded to true, so neither check depends on
            // any input.
            get { return true; }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        public System.Collections.Generic.List<DataSetField> GetDataSetItems()
        {
            // Each field gives a key, title and description IDs, a type and a default. Drawable
            // defaults to null, the two Guid fields to Guid.Empty, and the three string fields to
            // string.Empty.
            return new System.Collections.Generic.List<DataSetField>()
            {
				new DataSetField("Drawable", ReportStrings.ID.ElevationDrawingDrawableFieldDSTitle, ReportStrings.ID.ElevationDrawingDrawableFieldDSDescription, typeof(Daldaren.ServiceInterfaces.IDraw), null), 
				new DataSetField("EntityID", ReportStrings.ID.ElevationDrawingEntityIDFieldDSTitle, ReportStrings.ID.ElevationDrawingEntityIDFieldDSDescription, typeof(System.Guid), System.Guid.Empty), 
				new DataSetField("EntityName", ReportStrings.ID.ElevationDrawingEntityNameFieldDSTitle, ReportStrings.ID.ElevationDrawingEntityNameFieldDSDescription, typeof(string), string.Empty), 
				new DataSetField("ParentName", ReportStrings.ID.ElevationDrawingParentNameFieldDSTitle, ReportStrings.ID.ElevationDrawingParentNameFieldDSDescription, typeof(string), string.Empty), 
				new DataSetField("ParentID", ReportStrings.ID.ElevationDrawingParentIDFieldDSTitle, ReportStrings.ID.ElevationDrawingParentIDFieldDSDescription, typeof(System.Guid), System.Guid.Empty), 
				new DataSetField("JobName", ReportStrings.ID.ElevationDrawingJobNameFieldDSTitle, ReportStrings.ID.ElevationDrawingJobNameFieldDSDescription, typeof(string), string.Empty)
            };
        }
    }
}
