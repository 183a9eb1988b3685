/*
 * Checks roof and floor trusses in the job or the selection against a saved XML baseline. Validate
 * gathers the entities, and CreateXMLData keeps those whose kind is allowed by TypeFilter and puts
 * each one's XML output under one root. The kind comes from the structural type where one exists,
 * otherwise from the truss design's application type. The root is compared with the loaded
 * baseline through ContentEquals. On a mismatch the result XML and a differences report are
 * written and an error naming the baseline is returned. With no baseline the result is only
 * written, and the check passes.
 */
using LormeNix.ModeledTruss;
using LormeNix.Defaults;
using LormeNix.TrussBase;
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MacroHelpers.Validation
{
	public class XMLTrussValidation : BaseValidation
	{
		public override Visualization Visualization
		{
			get
			{
				return Visualization.Truss;
			}
		}

		[XmlElement]
		public XmlTrussOuputTypes OutputFilters { get; set; }

		[XmlElement]
		public TrussType TypeFilter { get; set; }

		[XmlElement]
		public bool SelectedOnly { get; set; }

		/// <summary>
		/// Bit flags, so All equals 3; a value of 0 skips every truss whose kind can be determined.
		/// </summary>
		[Flags]
		public enum TrussType
		{
			Roof = 1,
			Floor = 2,
			All = Roof | Floor
		}

		private XMLTrussValidation() { }

		public XMLTrussValidation(string baselineFilePath, XmlTrussOuputTypes outputFilters, TrussType trussTypeFilter, string displayName, bool selectedItems) : base(displayName)
		{
			BaselineFilePath = baselineFilePath;
			OutputFilters = outputFilters;
			TypeFilter = trussTypeFilter;
			SelectedOnly = selectedItems;
		}

		/// <summary>
		/// Compares the filters and the scope only; the baseline path and display name do not
		/// count.
		/// </summary>
		protected override bool IsSame(BaseValidation otherValidation)
		{
			if (otherValidation is XMLTrussValidation other)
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

			IEnumerable<IAutomationXmlTrussOutput> trussesToValidate = SelectedOnly ? EntitiesToValidate_SelectedOnly<IAutomationXmlTrussOutput>(jobPortal) : EntitiesToValidate_JobOnly<IAutomationXmlTrussOutput>(jobPortal);

			var output = CreateXMLData(trussesToValidate, TypeFilter, OutputFilters);

			// The display name falls back first to a name taken from the entities, then to a fixed
			// text, and it then names the output root if the root has no name.
			if (string.IsNullOrEmpty(DisplayName))
			{
				if (!TrySetDisplayNameFromEntities(trussesToValidate))
				{
					DisplayName = "Validate Trusses";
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

		internal static XmlComparableRootItem CreateXMLData(IEnumerable<IAutomationXmlTrussOutput> trusses, TrussType type, XmlTrussOuputTypes filters)
		{
			var validationProducts = new XmlComparableRootItem("Validate Trusses", "Truss Differences");

			foreach (var trussProductFace in trusses)
			{
				// A structural entity is judged only by its structure type; entities of other
				// structural types are always kept.
				if (trussProductFace is IStructural structuralProduct)
				{
					if (structuralProduct.StructureType == StructuralType.RoofTruss && !type.HasFlag(TrussType.Roof))
					{
						continue;
					}

					if (structuralProduct.StructureType == StructuralType.FloorTruss && !type.HasFlag(TrussType.Floor))
					{
						continue;
					}
				}
				else if (trussProductFace is ITrussProfile trussProfileFace)
				{
					// For an entity that is not IStructural but exposes a truss profile, the
					// design's application type decides. A missing frame or design, or another
					// application type, keeps the entity.
					IModeledTrussFrame modeledTrussFrame = trussProfileFace.ModeledTrussFrame();
					if (modeledTrussFrame != null && modeledTrussFrame.TrussDesign != null)
					{
						if (modeledTrussFrame.TrussDesign.Defaults.TrussApplicationType == TrussApplicationType.Floor && !type.HasFlag(TrussType.Floor))
						{
							continue;
						}

						if (modeledTrussFrame.TrussDesign.Defaults.TrussApplicationType == TrussApplicationType.Roof && !type.HasFlag(TrussType.Roof))
						{
							continue;
						}
					}
				}

				// Each kept entity adds one child, in the order the entities are enumerated.
				XmlComparableBase xmlData = trussProductFace.GetXmlTrussOuput(filters);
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
