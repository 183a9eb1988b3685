using System;
using System.Drawing;

using Daldaren.MembersETE;
using Daldaren.ProductsETE;
using Daldaren.LocalizedStrings;

using LormeNix.Foundation.Units;
using LormeNix.EngineeringProperties;

namespace Daldaren.Materials
{
	/// <summary>
	/// Event arguments for member & stock length report events.
	/// </summary>
	public class MemberReportEventArgs : EventArgs
	{
		/// <summary>
		/// Type of report range request.
		/// </summary>
		public enum ReportType
		{
			/// <summary>Bring up a summary report based on the Location property.</summary>
			Summary,
			/// <summary>Meant to bring up a full report.  Currently not used except to pass the event.</summary>
			Full
		};

		/// <summary>The type of report, Summary or Full.</summary>
		private ReportType _type;
		/// <summary>The material used to base the report on (handiest way to jump back into the design at this point)</summary>
		private IDesignMaterial _material;
		/// <summary>Location in the form where the displayed window should be anchored</summary>
		private Point _location;

		/// <summary>
		/// The type of report, Summary or Full.
		/// </summary>
		public ReportType Type
		{
			get { return _type; }
		}

		/// <summary>
		/// The material used to base the report on (handiest way to jump back into the design at this point).
		/// </summary>
		public IDesignMaterial Material
		{
			get { return _material; }
		}

		/// <summary>
		/// Location in the form where the displayed window should be anchored.
		/// </summary>
		public Point Location
		{
			get { return _location; }
		}

		/// <summary>
		/// Default constructor requiring a material.
		/// </summary>
		/// <param name="material"></param>
		internal MemberReportEventArgs(IDesignMaterial material)
		{
			_type = ReportType.Full;
			_material = material;
		}

		/// <summary>
		/// Constructor to build a summary report.
		/// </summary>
		/// <param name="material">Material to base the report on</param>
		/// <param name="location">Location to anchor the report window against</param>
		internal MemberReportEventArgs(IDesignMaterial material, Point location)
		{
			_type = ReportType.Summary;
			_material = material;
			_location = location;
		}
	}
}
