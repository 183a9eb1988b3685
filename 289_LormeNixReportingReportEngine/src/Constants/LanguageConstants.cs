using System;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Constants
{
	public static class LanguageConstants
	{
		/// <summary>
		/// String representing the destination selection Inherit from Job.
		/// </summary>
		public static readonly Guid InheritLanguageId = new Guid("{54485224-cc2b-4927-9034-eb9da6c8a0c6}");

		/// <summary>
		/// String representing English.
		/// </summary>
		public static readonly Guid DefaultLanguageId = new Guid("{f9851937-fcb0-46c0-8a31-90974667008a}");

		/// <summary>
		/// Unique identifier used to denote the Localization Test language.
		/// </summary>
		public static readonly Guid LocalizationTestLanguageId = new Guid("{95428A3D-7C70-429e-9639-67820AF898B3}");
	}
}
