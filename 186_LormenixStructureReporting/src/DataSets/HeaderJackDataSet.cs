/*
 * Describes a report data set named "HeaderJack" to whatever consumes IDataSetCreator: the fields
 * each row exposes, the query parameters a report may pass, and the localized name, description
 * and category shown for it. Every property builds its value on each get and keeps no state.
 * Availability depends on the license check in ValidLicensing, while IsVisible puts no condition
 * of its own on showing the set.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Security;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class HeaderJackDataSet : IDataSetCreator
    {
        #region Data Set

        /// <summary>
        /// Builds a new list on each call, so callers may change it without affecting later calls.
        /// Each entry gives a field key, a caption and description string ID, a CLR type and a last
        /// value that matches that type: -1 for Int32 fields, 0.0F for Single fields and
        /// String.Empty for String fields. A new field needs all five, with its last value cast to
        /// the declared type.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>
            {
				new DataSetField("JobName", ReportStrings.ID.JobName, ReportStrings.ID.JobNameDescription, typeof(String), String.Empty),
				new DataSetField("LevelName", ReportStrings.ID.LevelName, ReportStrings.ID.LevelNameDescription, typeof(String), String.Empty),
				new DataSetField("MFBaseUnit", ReportStrings.ID.MFBaseUnit, ReportStrings.ID.MFBaseUnitDescription, typeof(String), String.Empty),
				new DataSetField("MFRefUnit", ReportStrings.ID.MFRefUnit, ReportStrings.ID.MFRefUnitDescription, typeof(String), String.Empty),
				new DataSetField("PartTypeName", ReportStrings.ID.PartTypeName, ReportStrings.ID.PartTypeNameDescription, typeof(String), String.Empty),
				new DataSetField("MbrQty", ReportStrings.ID.MbrQty, ReportStrings.ID.MbrQtyDescription, typeof(Int32), -1),
				new DataSetField("PartActualLength", ReportStrings.ID.PartActualLength, ReportStrings.ID.PartActualLengthDescription, typeof(Single), 0.0F),
				new DataSetField("PartMaterial", ReportStrings.ID.PartMaterial, ReportStrings.ID.PartMaterialDescription, typeof(String), String.Empty),
				new DataSetField("AssemblyGroup", ReportStrings.ID.AssemblyGroup, ReportStrings.ID.AssemblyGroupDescription, typeof(Int32), -1),
				new DataSetField("AssemblyQty", ReportStrings.ID.AssemblyQty, ReportStrings.ID.AssemblyQtyDescription, typeof(Int32), -1),
				new DataSetField("Style", ReportStrings.ID.Style, ReportStrings.ID.StyleDescription, typeof(String), String.Empty),
				new DataSetField("Label", ReportStrings.ID.Label, ReportStrings.ID.LabelDescription, typeof(String), String.Empty),
				new DataSetField("PartTypeID", ReportStrings.ID.PartTypeID, ReportStrings.ID.PartTypeIDDescription, typeof(Int32), -1),
				new DataSetField("ComponentID", ReportStrings.ID.ComponentID, ReportStrings.ID.ComponentIDDescription, typeof(String), String.Empty),
				new DataSetField("OpeningID", ReportStrings.ID.OpeningID, ReportStrings.ID.OpeningIDDescription, typeof(String), String.Empty),
				new DataSetField("BundleName", ReportStrings.ID.BundleName, ReportStrings.ID.BundleNameDescription, typeof(String), String.Empty),
				new DataSetField("PartTypeDisplayName", ReportStrings.ID.PartTypeDisplayName, ReportStrings.ID.PartTypeDisplayNameDescription, typeof(String), String.Empty),
				new DataSetField("BundleUniqueID", ReportStrings.ID.BundleUniqueID, ReportStrings.ID.BundleUniqueIDDescription, typeof(String), String.Empty),
				new DataSetField("HeaderTotalLength", ReportStrings.ID.HeaderTotalLength, ReportStrings.ID.HeaderTotalLengthDescription, typeof(Single), 0.0F),
				new DataSetField("HeaderTotalWidth", ReportStrings.ID.HeaderTotalWidth, ReportStrings.ID.HeaderTotalWidthDescription, typeof(Single), 0.0F),
				new DataSetField("HeaderID", ReportStrings.ID.HeaderID, ReportStrings.ID.HeaderIDDescription, typeof(String), String.Empty),
            };
        }

        /// <summary>
        /// Fixed key for this data set; it differs from the localized DisplayName below.
        /// </summary>
        public String DataSetName
        {
            get { return "HeaderJack"; }
        }


        /// <summary>
        /// Returns a new, empty list on each get, so this data set declares no table interfaces.
        /// </summary>
        public List<Type> TableInterfaces
        {
       get
       {


          List<Type> tableInterfaceList = new List<Type>();


          return tableInterfaceList;
    }
    }


        /// <summary>
        /// Like TableInterfaces, returns a new, empty list on each get, so no row interfaces are
        /// declared.
        /// </summary>
        public List<Type> RowInterfaces
        {
        get
        {


            List<Type> rowInterfaceList = new List<Type>();


            return rowInterfaceList;
    }
    }
        #endregion


        /// <summary>
        /// Declares three parameters by key: IncludePads, GroupByBundle and WallTypes. Only their
        /// names and string IDs are set here, and the list is rebuilt on each get.
        /// </summary>
        public List<QueryParameterField> QueryParameters
        {
            get
            {
                return new List<QueryParameterField>()
                {
                    new QueryParameterField("IncludePads",ReportStrings.ID.IncludePads,ReportStrings.ID.IncludePads ),
                    new QueryParameterField("GroupByBundle",ReportStrings.ID.GroupByBundle,ReportStrings.ID.GroupByBundleDescription),
                    new QueryParameterField("WallTypes",ReportStrings.ID.WallTypes,ReportStrings.ID.WallTypesDescription)
                };
            }
        }

        /// <summary>
        /// String ID for the user-facing name; the literal key is DataSetName.
        /// </summary>
        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.HeaderJack_DataSetName; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.HeaderJack_DataSetDescription; }
        }

        public ReportStrings.ID Category
        {
            get { return ReportStrings.ID.HeaderJack_DataSetCategory; }
        }

        /// <summary>
        /// Re-queried on every get, so the result follows the current license state rather than a
        /// cached value.
        /// </summary>
        public bool ValidLicensing
        {
            get
            {
                return SecurityChecker.IsOptionSelected(LicenseCategory.Features); 
            }
        }

        /// <summary>
        /// Unconditionally true, so this property never hides the data set; licensing is left to
        /// ValidLicensing.
        /// </summary>
        public bool IsVisible
        {
            get { return true; }
        }
    }
}
