/*
 * Export data for a linear frame: an origin, three axis points and the member entries it contains.
 */
using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces.MXFExport
{
	public class LinearFrameExportArgs : ExportArgs
	{
		private Point3D origin;
		private Point3D xAxis;
		private Point3D yAxis;
		private Point3D zAxis;
		private List<LinearMemberExportArgs> members = new List<LinearMemberExportArgs>();

		public Point3D Origin { get => origin; set => origin = value; }
		public Point3D XAxis { get => xAxis; set => xAxis = value; }
		public Point3D YAxis { get => yAxis; set => yAxis = value; }
		public Point3D ZAxis { get => zAxis; set => zAxis = value; }
		/// <summary>
		/// Read-only reference to one list created with the object, so callers fill it in place.
		/// </summary>
		public List<LinearMemberExportArgs> Members { get => members; }
	}
}
