/*
 * Holds time, peak CPU and RAM figures for one test step. A stored peak RAM that IsEqual(0.0f, 1f)
 * matches counts as unrecorded.
 */
using System;

namespace MacroHelpers.UserTest
{
	public class TestStepPerformanceInfo
	{
		public TestStepPerformanceInfo() { }

		#region Public Members 

		public TimeSpan Time { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "")]
		public float PeakRAMUsage
		{
			// When no peak was recorded, the larger of StartingRAMUsage and EndingRAMUsage is
			// reported instead.
			get => _peakRAMUsage.IsEqual(0.0f, 1f) ? Math.Max(this.StartingRAMUsage, this.EndingRAMUsage) : _peakRAMUsage;
			set => _peakRAMUsage = value;
		}

		public int PeakCPUUsage { get; set; }

		public float StartingRAMUsage { get; set; }

		public float EndingRAMUsage { get; set; }

		#endregion

		#region Private Fields 

		private float _peakRAMUsage; 

		#endregion
	}
}
