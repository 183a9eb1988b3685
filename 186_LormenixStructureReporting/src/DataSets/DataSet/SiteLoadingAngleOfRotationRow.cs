/*
 * Defines a report row for site-loading angle of rotation that holds a drawable plus mass, area
 * and mass-per-area floats. The values are stored by key in the base class's containedFields
 * collection. MassPerArea is stored as a separate value and nothing here derives it from Mass and
 * Area, so callers must set all three consistently. SiteLoadingAngleOfRotationTable creates these
 * rows and copies them.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	public class SiteLoadingAngleOfRotationRow : BaseReportingRow
	{
		public IDraw Drawable
		{
			get { return (IDraw)containedFields["Drawable"].Value; }
			set { containedFields["Drawable"].Value = value; }
		}

		public float Mass
		{
			// This is an unboxing cast, so the stored object must be a boxed float; a boxed int or
			// double here would throw InvalidCastException.
			get { return (float)containedFields["Mass"].Value; }
			set { containedFields["Mass"].Value = value; }
		}

		public float Area
		{
			get { return (float)containedFields["Area"].Value; }
			set { containedFields["Area"].Value = value; }
		}

		public float MassPerArea
		{
			get { return (float)containedFields["MassPerArea"].Value; }
			set { containedFields["MassPerArea"].Value = value; }
		}

		public SiteLoadingAngleOfRotationRow() : base()
		{
			containedFields.Add( "Drawable", new DataSetInternalField( "Drawable", ReportStrings.ID.SiteLoadingAngleOfRotation_Drawable, ReportStrings.ID.SiteLoadingAngleOfRotation_Drawable_Descr, typeof( IDraw ), null ) );
			containedFields.Add( "Mass", new DataSetInternalField( "Mass", ReportStrings.ID.SiteLoadingAngleOfRotation_Mass, ReportStrings.ID.SiteLoadingAngleOfRotation_Mass_Descr, typeof( float ), 0f ) );
			containedFields.Add( "Area", new DataSetInternalField( "Area", ReportStrings.ID.SiteLoadingAngleOfRotation_Area, ReportStrings.ID.SiteLoadingAngleOfRotation_Area_Descr, typeof( float ), 0f ) );
			containedFields.Add( "MassPerArea", new DataSetInternalField( "MassPerArea", ReportStrings.ID.SiteLoadingAngleOfRotation_MassPerArea, ReportStrings.ID.SiteLoadingAngleOfRotation_MassPerArea_Descr, typeof( float ), 0f ) );
		}

		/// <summary>
		/// this() registers the four keys first so the setters can find them. The drawable
		/// reference is shared with the source row, not cloned.
		/// </summary>
		public SiteLoadingAngleOfRotationRow( SiteLoadingAngleOfRotationRow rowToCopy ) : this()
		{
			this.Drawable = rowToCopy.Drawable;
			this.Mass = rowToCopy.Mass;
			this.Area = rowToCopy.Area;
			this.MassPerArea = rowToCopy.MassPerArea;
		}
	}
}
