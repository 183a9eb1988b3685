/*
 * Defines a report row that holds a drawable, an entity's ID and name, its parent's ID and name,
 * and a job name, and exposes them through IDrawElevation. Each value lives in the base class's
 * containedFields collection under a string key. Each property reads and writes that entry by the
 * same key and casts the value on read. The parameterless constructor registers every key, so the
 * keys there must match the property keys exactly. The copy constructor chains to it and then
 * copies each value across.
 */
using System;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.Utils;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class Elevation_View_DrawingRow : BaseReportingRow, IDrawElevation
	{
		public IDraw Drawable
		{
			// A null drawable casts to a null IDraw without error, so only a non-IDraw value makes
			// this getter fail.
			get { return (IDraw)containedFields["Drawable"].Value; }
			set { containedFields["Drawable"].Value = value; }
		}

		public Guid EntityID
		{
			// Unboxing to Guid needs the stored object to be a boxed Guid; the setter only ever
			// stores one.
			get { return (Guid)containedFields["EntityID"].Value; }
			set { containedFields["EntityID"].Value = value; }
		}

		public string EntityName
		{
			get { return (string) containedFields["EntityName"].Value; }
			set { containedFields["EntityName"].Value = value; }
		}

		public string ParentName
		{
			get { return (string)containedFields["ParentName"].Value; }
			set { containedFields["ParentName"].Value = value; }
		}

		public Guid ParentID
		{
			get { return (Guid)containedFields["ParentID"].Value; }
			set { containedFields["ParentID"].Value = value; }
		}

		public string JobName
		{
			get { return (string) containedFields["JobName"].Value; }
			set { containedFields["JobName"].Value = value; }
		}

		public Elevation_View_DrawingRow()
		{
			// Each field is registered with TrussDrawing string IDs for its name and description,
			// its declared type, and null, Guid.Empty or string.Empty as the last argument.
			containedFields.Add("Drawable", new DataSetInternalField("Drawable", ReportStrings.ID.TrussDrawing_GeometryPoints, ReportStrings.ID.TrussDrawing_GeometryPoints_Descr, typeof(IDraw), null));
			containedFields.Add("EntityID", new DataSetInternalField("EntityID", ReportStrings.ID.TrussDrawing_EntityID, ReportStrings.ID.TrussDrawing_EntityID_Descr, typeof(Guid), Guid.Empty));
			containedFields.Add("EntityName", new DataSetInternalField("EntityName", ReportStrings.ID.TrussDrawing_EntityName, ReportStrings.ID.TrussDrawing_EntityName_Descr, typeof(string), string.Empty));
			containedFields.Add("ParentName", new DataSetInternalField("ParentName", ReportStrings.ID.TrussDrawing_ParentName, ReportStrings.ID.TrussDrawing_ParentName_Descr, typeof(string), string.Empty));
			containedFields.Add("ParentID", new DataSetInternalField("ParentID", ReportStrings.ID.TrussDrawing_ParentID, ReportStrings.ID.TrussDrawing_ParentID_Descr, typeof(Guid), Guid.Empty));
			containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.TrussDrawing_JobName, ReportStrings.ID.TrussDrawing_JobName_Descr, typeof(string), string.Empty));
		}

		/// <summary>
		/// Chaining to this() registers all keys before the setters below run. Drawable is copied
		/// by reference, so both rows share one IDraw object.
		/// </summary>
		public Elevation_View_DrawingRow(Elevation_View_DrawingRow rowToCopy) : this()
		{
			Drawable = rowToCopy.Drawable;
			EntityID = rowToCopy.EntityID;
			EntityName = rowToCopy.EntityName;
			ParentName = rowToCopy.ParentName;
			ParentID = rowToCopy.ParentID;
			JobName = rowToCopy.JobName;
		}
	}
}
