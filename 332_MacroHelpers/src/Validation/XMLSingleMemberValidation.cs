/*
 * Checks single members, namely ledgers and roof beams, in the job or the selection against a
 * saved XML baseline. Validate gathers the entities, and CreateXMLData filters them by structure
 * type and collects each one's XML output as a child of one root. That root is compared with the
 * loaded baseline through ContentEquals. On a mismatch the result XML and a differences report are
 * written and an error naming the baseline is returned. With no baseline the result is only
 * written, and the check passes.
 */
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MacroHelpers.Validation
{
	public class XMLSingleMemberValidation : BaseValidation
	{
		public override Visualization Visualization
		{
			get
			{
				return Visualization.Truss;
			}
		}

		[XmlElement]
		public XmlSingleMemberOuputTypes OutputFilters { get; set; }

		[XmlElement]
		public SingleMemberType TypeFilter { get; set; }

		[XmlElement]
		public bool SelectedOnly { get; set; }

		/// <summary>
		/// Bit flags, so All equals 3; with a value of 0, every ledger and roof beam is skipped.
		/// </summary>
		[Flags]
		public enum SingleMemberType
		{
			Ledger = 1,
			RoofBeam = 2,
			All = Ledger | RoofBeam
		}

		private XMLSingleMemberValidation() { }

		public XMLSingleMemberValidation(string baselineFilePath, XmlSingleMemberOuputTypes outputFilters, SingleMemberType memberTypeFilter, string displayName, bool selectedItems) : base(displayName)
		{
			BaselineFilePath = baselineFilePath;
			OutputFilters = outputFilters;
			TypeFilter = memberTypeFilter;
			SelectedOnly = selectedItems;
		}

		/// <summary>
		/// Compares the filters and the scope only; the baseline path and display name do not
		/// count.
		/// </summary>
		protected override bool IsSame(BaseValidation otherValidation)
		{
			if (otherValidation is XMLSingleMemberValidation other)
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

			IEnumerable<IAutomationXmlSingleMemberOutput> singleMembersToValidate = SelectedOnly ? EntitiesToValidate_SelectedOnly<IAutomationXmlSingleMemberOutput>(jobPortal) : EntitiesToValidate_JobOnly<IAutomationXmlSingleMemberOutput>(jobPortal);

			var output = CreateXMLData(singleMembersToValidate, TypeFilter, OutputFilters);

			// The display name falls back first to a name taken from the entities, then to a fixed
			// text, and it then names the output root if the root has no name.
			if (string.IsNullOrEmpty(DisplayName))
			{
				if (!TrySetDisplayNameFromEntities(singleMembersToValidate))
				{
					DisplayName = "Validate Single Members";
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

		internal static XmlComparableRootItem CreateXMLData(IEnumerable<IAutomationXmlSingleMemberOutput> singleMembers, SingleMemberType type, XmlSingleMemberOuputTypes filters)
		{
			var validationProducts = new XmlComparableRootItem("Validate Single Members", "Single Member Differences");

			foreach (var trussProductFace in singleMembers)
			{
				// Entities that are not IStructural, or that have another structure type, are
				// always kept; only ledgers and roof beams are checked against the flags. For
				// example, a TypeFilter of Ledger keeps a ledger and skips a roof beam.
				if (trussProductFace is IStructural structuralProduct)
				{
					if (structuralProduct.StructureType == StructuralType.Ledger && !type.HasFlag(SingleMemberType.Ledger))
					{
						continue;
					}

					if (structuralProduct.StructureType == StructuralType.RoofBeam && !type.HasFlag(SingleMemberType.RoofBeam))
					{
						continue;
					}
				}

				// Each kept entity adds one child, in the order the entities are enumerated.
				XmlComparableBase xmlData = trussProductFace.GetXmlOutput(filters);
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
