using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Represents a class to handle the parsing and building of a project overview grids rows.
    /// </summary>
    public class ProjectOverviewRowBuilder : IProjectOverviewRowBuilder
    {
        /// <summary>
        /// Creates rows based on the structural data provided and the grid columns configured.
        /// </summary>
        /// <param name="columns">The columns available in the grid for the current user for the current navigation node.</param>
        /// <param name="structures">The structures to parse data from in order to create the rows for the grid.</param>
        public IEnumerable<ExpandoObject> CreateRows(
            IEnumerable<ProjectOverviewGridColumn> columns,
            IEnumerable<StructureModel> structures)
        {
            // One expando per structure, in the order the structures are given; an empty structure
            // list gives an empty result.
            List<ExpandoObject> rows = new List<ExpandoObject>();

            // A tracking point column that shares its field name with an earlier property column is
            // renamed once, before any row is built, so every row uses the same key.
            HashSet<string> propertyFieldNames = new HashSet<string>();
            foreach (var column in columns)
            {
                if (!column.IsTrackingPointColumn)
                {
                    propertyFieldNames.Add(column.FieldName);
                }
                else if (propertyFieldNames.Contains(column.FieldName))
                {
                    column.FieldName += "TP";
                }
            }

            foreach (var structure in structures)
            {
                // The expando is filled through its dictionary view so that column field names can
                // be used as member names.
                IDictionary<string, object> row = new ExpandoObject();
                // The structure itself is stored under "StructureModel" so a selected row can be
                // traced back to its source, and no column can take that key afterwards.
                row.Add("StructureModel", structure);

                foreach (var column in columns)
                {
                    // A tracking point column takes its value from the structure's tracking points
                    // and never from a property lookup.
                    if (column.IsTrackingPointColumn)
                    {
                        AddTrackingPointValueToCollection(row, structure.TrackingPoints, column);

                        continue;
                    }

                    // A column with no value found leaves no key in the row at all, rather than a
                    // null entry.
                    TryGetPropertyValueFromObjects(row, structure, column.FieldName);
                }

                rows.Add((ExpandoObject)row);
            }

            return rows;
        }

        private void AddTrackingPointValueToCollection(
            IDictionary<string, object> rowData,
            IEnumerable<TrackingPointModel> trackingPoints,
            ProjectOverviewGridColumn column)
        {
            // The rename must happen before the Add below, otherwise a field name that is already
            // in the row would make Add throw.
            ValidateTrackingPointColumnName(rowData, column);

            // Tracking points are matched by configured name against the column header, not
            // against the field name. The first match wins.
            TrackingPointModel trackingPoint = trackingPoints.FirstOrDefault(x => x.ConfigureTrackingPoint.Name.Equals(column.Header));

            if (trackingPoint != null)
            {
                rowData.Add(column.FieldName, trackingPoint.Date);
            }
        }

        private void TryGetPropertyValueFromObjects(
            IDictionary<string, object> rowData,
            StructureModel structure,
            string propertyName)
        {
            // Lookup order is order transaction, then the structure, then the category. The first
            // object with a non-null value supplies the cell.
            if (AddPropertyValueToCollection(rowData, structure.OrderTransaction, propertyName))
            {
                return;
            }

            if (AddPropertyValueToCollection(rowData, structure, propertyName))
            {
                return;
            }

            AddPropertyValueToCollection(rowData, structure.Category, propertyName);
        }

        private bool AddPropertyValueToCollection(
            IDictionary<string, object> rowData,
            object target,
            string propertyName)
        {
            // A null value counts as "not found", so the lookup falls through to the next object.
            bool hasChanged = false;
            object value = ParsePropertyValueFromObject(target, propertyName);

            if (value != null && !rowData.ContainsKey(propertyName))
            {
                rowData.Add(propertyName, value);
                hasChanged = true;
            }

            return hasChanged;
        }

        private object ParsePropertyValueFromObject(object target, string propertyName)
        {
            object result = null;

            // Only public instance properties are found, and the name must match exactly,
            // including case.
            var property = target.GetType().GetProperty(propertyName);

            if (property != null)
            {
                result = property.GetValue(target, null);
            }

            return result;
        }

        /// <summary>
        /// This changes the shared column object, not just this row. The new field name applies to
        /// every later row and to the grid binding, e.g. "Shipped" becomes "ShippedTP".
        /// </summary>
        private void ValidateTrackingPointColumnName(IDictionary<string, object> rowData, ProjectOverviewGridColumn column)
        {
            if (rowData.ContainsKey(column.FieldName))
            {
                column.FieldName += "TP";
            }
        }
    }
}
