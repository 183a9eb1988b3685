namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Support the various renderers we have.
	/// </summary>
	public enum OutputPresentationType
	{
		/// <summary>
		/// Values come from position, so inserting a member renumbers every member after it.
		/// </summary>
		HTML,   // HTML4.01Strict
		PDF,    // produce a PDF document
		XML,    // produce an RDLext - the oXML engine - document
		ASPHTML,// uses .NET http* API.
		Internal,
		MHTML,
		CSV,
		RTF,	// Rich Text Format
		Excel,  // MHTML standard is poor
		TIF,    // We use GS.Net
		TIFBW,  // We use GS.Net
		ETP,	// 32-bit Engineered Timber Plans format
		Autodesk // Autodesk DWF and DWG output (needs RealDWG)
	}
}
