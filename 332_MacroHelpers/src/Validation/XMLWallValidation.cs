/*
 * Compares the XML output of the walls in the job, or of the selected walls, with a saved
 * baseline. Validate passes every wall to CreateXMLData, which applies no type filter and adds one
 * child per wall to a single root, then checks that root with ContentEquals. On a mismatch a
 * differences report is written, followed by the result XML when ResultFilePath is set. This class
 * sets no fallback display name or root name.
 */
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace MacroHelpers.Validation
{
	public class XMLWallValidation : BaseValidation
	{
		/// <summary>
		/// Kept out of XML serialization; the value is always Wall.
		/// </summary>
		[XmlIgnore]
		public override Visualization Visualization
		{
			get
			{
				return Visualization.Wall;
			}
		}

		public XmlWallOutputTypes OutputFilters { get; set; }
		public bool SelectedOnly { get; set; }

		private XMLWallValidation() { }

		public XMLWallValidation(string baselineFilePath, XmlWallOutputTypes outputFilters, string displayName, bool selectedItems) : base(displayName)
		{
			BaselineFilePath = baselineFilePath;
			OutputFilters = outputFilters;
			SelectedOnly = selectedItems;
		}

		/// <summary>
		/// Compares the filters and the scope only; the baseline path and display name do not
		/// count.
		/// </summary>
		protected override bool IsSame(BaseValidation otherValidation)
		{
			if (otherValidation is XMLWallValidation other)
			{
				return OutputFilters == other.OutputFilters
					   && SelectedOnly == other.SelectedOnly;
			}

			return false;
		}

		public override bool Validate(IJobPortalEx jobPortal, out string error)
		{
			error = string.Empty;

			IEnumerable<IAutomationXmlWallOutput> wallsToValidate = SelectedOnly ? EntitiesToValidate_SelectedOnly<IAutomationXmlWallOutput>(jobPortal) : EntitiesToValidate_JobOnly<IAutomationXmlWallOutput>(jobPortal);

			var output = CreateXMLData(wallsToValidate, OutputFilters);

			// Without a baseline path nothing is compared or written, and the check passes.
			if (!string.IsNullOrEmpty(BaselineFilePath))
			{
				var baseline = XmlComparableRootItem.Load(BaselineFilePath);

				// A matching result writes no files and leaves the error empty.
				if (!output.ContentEquals(baseline))
				{
					var report = output.GenerateDifferencesReport(baseline);
					report.WriteToFile(DifferenceFilePath);

					error = "Differences, does not match with: " + BaselineFilePath;

					if (!string.IsNullOrEmpty(ResultFilePath))
					{
						output.WriteToFile(ResultFilePath);
					}
				}
			}

			return string.IsNullOrEmpty(error);
		}

		internal static XmlComparableRootItem CreateXMLData(IEnumerable<IAutomationXmlWallOutput> walls, XmlWallOutputTypes filters)
		{
			var validationProducts = new XmlComparableRootItem("Validate Walls", "Wall Differences");

			foreach (var wall in walls)
			{
				XmlComparableBase xmlData = wall.GetXmlWallOuput(filters);
				validationProducts.Children.Add(xmlData);
			}

			return validationProducts;
		}
	}
}
