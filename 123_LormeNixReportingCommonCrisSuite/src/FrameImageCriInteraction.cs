using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using System;
using System.Windows;

namespace LormeNix.Reporting.CommonCris.Suite
{
	/// <summary>
	/// Provides a CRI that allows basic Frame rendering without input of selections or other configurations.
	/// </summary>
	/// <protocol>
	/// Parameters - a ParameterCollection which contains the following parameters that the CRI uses, orders does not matter
	/// ViewportDefinition - the Guid for the viewport definition to use
	/// FrameData - the IFrameDimensionInfo to represent the full selection to render
	/// </protocol>
	/// <remarks>
	///	This CRI does not rely on the cri linking logic to be stateful. 
	///	The entire frame file is serialized embedded in the RDL file, can be very large
	///	if cri is put on multiple pages of a report. 
	/// </remarks>
	public class FrameImageCriInteraction : IConfigurableCri
	{
		#region IConfigurableCri

		/// <summary>
		/// Invoked when the configuration UX for the instance is requested.
		/// </summary>
		/// <param name="owner">the window that should be considered the owner</param>
		public void ShowConfiguration(Window owner)
		{
			// Opens the same frame configuration UX as FrameViewCri, using the shared preview
			// renderer.
			InteractionHelper.DisplayFrameConfiguration(owner);
		}

		#endregion
	}
}
