using System;

namespace LormeNix.Reporting.ReportEngine.Constants
{
	/// <summary>
	/// Fixed identifiers for the units selections; stored data depends on these exact values.
	/// </summary>
	public static class UnitsConstants
	{
		/// <summary>
		/// Unique identifier representing the destination selection Inherit from Job.
		/// </summary>
		public static readonly Guid InheritId = new Guid("{0e8dd1dc-a1f6-4a7a-b738-2320285e2916}");

		/// <summary>
		/// Unique identifier representing the destination selection Default.
		/// </summary>
		public static readonly Guid DefaultId = new Guid("{fd29c957-3e3a-4df8-a950-5f99e74e3728}");

		/// <summary>
		/// Unique identifier representing the destination selection ContextSpecific.
		/// </summary>
		public static readonly Guid ContextSpecificId = new Guid("{3EC64916-2C7F-4B3D-9ABA-7B0F6CBC424D}");

		/// <summary>
		/// Unique identifier representing the destination selection DefaultMetric.
		/// </summary>
		public static readonly Guid DefaultMetricId = new Guid("{514659b6-6417-4260-a494-d986a4946042}");

		/// <summary>
		/// This is just a way to remember the GUID for the Default Metric (mm) format.  
		/// This ID is not called from code, so it's just for reference.
		/// </summary>
		public static readonly Guid DefaultMetricMmId = new Guid("{77f2db81-1f58-42c5-bf8d-9016f78f1d58}");

		/// <summary>
		/// Unique identifier representing the destination selection DefaultImperial.
		/// </summary>
		public static readonly Guid DefaultImperialId = new Guid("{23713e17-20c3-42ad-a350-b5a6f79181b2}");
	}
}
