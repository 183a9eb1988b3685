/*
 * Declares the angle-of-rotation site loading data set: its name, its display strings and its four
 * fields. The name matches the ReportingEngineKey of SiteLoadingQuery, whose rows supply Drawable,
 * Mass, Area and MassPerArea. Like the other creators it holds no state, returns new empty lists
 * for table interfaces, row interfaces and query parameters, and reports itself as licensed and
 * visible.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;


namespace LormeNix.Structure.Reporting.DataSets
{
    public class SiteLoadingAngleOfRotation : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // Drawable is typed as IDraw with a null default. Mass, Area and MassPerArea are typed
            // float, each with a default of 0.
            return new List<DataSetField>()
            {
                new DataSetField("Drawable", ReportStrings.ID.SiteLoadingAngleOfRotationDrawableFieldDSTitle, ReportStrings.ID.SiteLoadingAngleOfRotationDrawableFieldDSDescription, typeof(Daldaren.ServiceInterfaces.IDraw), null),
                new DataSetField("Mass", ReportStrings.ID.SiteLoadingAngleOfRotationMassFieldDSTitle, ReportStrings.ID.SiteLoadingAngleOfRotationMassFieldDSDescription, typeof(float), 0),
                new DataSetField("Area", ReportStrings.ID.SiteLoadingAngleOfRotationAreaFieldDSTitle, ReportStrings.ID.SiteLoadingAngleOfRotationAreaFieldDSDescription, typeof(float), 0),
                new DataSetField("MassPerArea", ReportStrings.ID.SiteLoadingAngleOfRotationMassPerAreaFieldDSTitle, ReportStrings.ID.SiteLoadingAngleOfRotationMassPerAreaFieldDSDescription, typeof(float), 0),
            };
        }

        public string DataSetName
        {
            // The same literal is SiteLoadingQuery's ReportingEngineKey, so changing one of the
            // two leaves them out of step.
            get { return "SiteLoadingAngleOfRotation"; }
        }

        public List<Type> TableInterfaces
        {
            // No table or row interfaces are declared, and both getters build new empty lists.
            get { return new List<Type>() { }; }
        }

        public List<Type> RowInterfaces
        {
            get { return new List<Type>() { }; }
        }

        public List<QueryParameterField> QueryParameters
        {
            get
            {
                // An empty, non-null parameter list is returned.
                var parameters = new List<QueryParameterField>() { };
                return parameters;
            }
        }

        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.SiteLoadingAngleOfRotationDisplayName; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.SiteLoadingAngleOfRotationDescription; }
        }

        /// <summary>
        /// Uses its own category ID, not the shared LGC category.
        /// </summary>
        public ReportStrings.ID Category
        {
            get { return ReportStrings.ID.SiteLoadingAngleOfRotationCategory; }
        }

        public bool ValidLicensing
        {
            // Licensing and visibility are fixed at true.
            get { return true; }
        }

        public bool IsVisible
        {
            get { return true; }
        }
    }
}
