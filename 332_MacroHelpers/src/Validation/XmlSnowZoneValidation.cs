/*
 * Checks snow pressure zones in the job or the selection against a saved XML baseline. Validate
 * gathers the zones, and CreateXmlData keeps those whose output type is allowed by the output
 * filters and puts each one's XML under one root. The root is compared with the loaded baseline
 * through ContentEquals. On a mismatch the result XML and a differences report are written and an
 * error naming the baseline is returned. With no baseline the result is only written, and the
 * check passes.
 */
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MacroHelpers.Validation
{
	public class XmlSnowZoneValidation : BaseValidation
	{
		public override Visualization Visualization
		{
			get
			{
				return Visualization.Plane;
			}
		}

		[XmlElement]
		public XmlSnowZoneOutputTypes OutputFilters { get; set; }

		[XmlElement]
		public SnowZoneType TypeFilter { get; set; }

		[XmlElement]
		public bool SelectedOnly { get; set; }

		/// <summary>
		/// Bit flags with power-of-two values so zone types can be combined; Zero means no type.
		/// </summary>
		[Flags]
		public enum SnowZoneType
		{
			Zero = 0,
			Balanced = 1 << 0,
			Obstructed = 1 << 1,
			Drift = 1 << 2,
			Unbalanced = 1 << 3
		}

		private XmlSnowZoneValidation() { }

		public XmlSnowZoneValidation(string baselineFilePath, XmlSnowZoneOutputTypes outputFilters, SnowZoneType typeFilter, string displayName, bool selectedItems) : base(displayName)
		{
			BaselineFilePath = baselineFilePath;
			OutputFilters = outputFilters;
			TypeFilter = typeFilter;
			SelectedOnly = selectedItems;
		}

		/// <summary>
		/// Compares the filters, the type filter and the scope; the baseline path and display name
		/// do not count.
		/// </summary>
		protected override bool IsSame(BaseValidation otherValidation)
		{
			if (otherValidation is XmlSnowZoneValidation other)
			{
				return OutputFilters == other.OutputFilters
					   && SelectedOnly == other.SelectedOnly
					   && TypeFilter == other.TypeFilter;
			}

			return false;
		}

		public override bool Validate(IJobPortalEx jobPortal, out string error)
		{
			error = string.Empty;

			IEnumerable<IAutomationXmlPressureZoneOutput> snowZonesToValidate = SelectedOnly ? EntitiesToValidate_SelectedOnly<IAutomationXmlPressureZoneOutput>(jobPortal) : EntitiesToValidate_JobOnly<IAutomationXmlPressureZoneOutput>(jobPortal);

			var output = CreateXmlData(snowZonesToValidate, TypeFilter, OutputFilters);

			// The display name falls back first to a name taken from the entities, then to a fixed
			// text, and it then names the output root if the root has no name.
			if (string.IsNullOrEmpty(DisplayName))
			{
				if (!TrySetDisplayNameFromEntities(snowZonesToValidate))
				{
					DisplayName = "Validate Snow Zones";
				}
			}

			if (string.IsNullOrWhiteSpace(output.Name))
			{
				output.Name = DisplayName;
			}

			if (!string.IsNullOrEmpty(BaselineFilePath))
			{
				var baseline = XmlComparableRootItem.Load(BaselineFilePath);

				// A matching result writes no files and leaves the error empty.
				if (!output.ContentEquals(baseline))
				{
					if (!string.IsNullOrEmpty(ResultFilePath))
					{
						output.WriteToFile(ResultFilePath);
					}

					var report = output.GenerateDifferencesReport(baseline);
					report.WriteToFile(DifferenceFilePath);

					error = "Differences, does not match with: " + BaselineFilePath;

					WriteResults(output);
				}
			}
			else
			{
				WriteResults(output);
			}

			return string.IsNullOrEmpty(error);
		}

		internal static XmlComparableRootItem CreateXmlData(IEnumerable<IAutomationXmlPressureZoneOutput> snowZones, SnowZoneType type, XmlSnowZoneOutputTypes filters)
		{
			var validationProducts = new XmlComparableRootItem("Validate Snow Zones", "Snow Zones Differences");

			foreach (var snowZone in snowZones)
			{
				// A zone is kept only when every bit of its OutputType is set in the output
				// filters, as HasFlag requires; an OutputType of zero always passes.
				if (!filters.HasFlag(snowZone.OutputType))
				{
					continue;
				}

				XmlComparableBase xmlData = snowZone.GetXmlPressureZoneOutput(filters);
				validationProducts.Children.Add(xmlData);
			}

			return validationProducts;
		}

		/// <summary>
		/// Writes the root only when ResultFilePath is set.
		/// </summary>
		private void WriteResults(XmlComparableRootItem root)
		{
			if (!string.IsNullOrEmpty(ResultFilePath))
			{
				root.WriteToFile(ResultFilePath);
			}
		}
	}
}
