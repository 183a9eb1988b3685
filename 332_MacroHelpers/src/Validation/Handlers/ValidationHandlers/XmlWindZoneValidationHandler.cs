/*
 * Builds validation tree nodes for XML pressure-zone outputs, taken from the whole job or from the
 * current selection, and turns groups of those nodes into a wind zone validation with a baseline
 * file. Entities are partitioned by output type, and each group becomes a node whose data holds
 * the items, a mapped wind zone type filter, the output type and a selection flag. When the
 * validation or its file is created, the grouped nodes' output types are combined with bitwise OR,
 * starting from InternalPressure. If the combined value is still InternalPressure, neither a
 * validation nor a file is produced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using MacroHelpers.Validation.Handlers.BaseClasses;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
	internal class XmlWindZoneValidationHandler : BaseValidationHandler
	{
		#region properties

		public override ValidationCategory Category => ValidationCategory.XmlWindZone;

		public override bool UtilizesBaselineFile => true;

		#endregion

		/// <summary>
		/// Nodes without wind zone data are dropped, and the rest are grouped by output type.
		/// Groups come out in the ascending numeric order that Enum.GetValues gives, skipping types
		/// with no nodes; an output value that is not itself an enum member never matches, so its
		/// nodes are dropped.
		/// </summary>
		public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
		{
			var partitioned = Partition(nodes
				.Where(x => x.ValidationData is XmlWindZoneValidationData),
				x => ((XmlWindZoneValidationData)x.ValidationData).OutputType);
				
			foreach ( XmlWindZoneOutputTypes xmlWindZoneOutputTypes in Enum.GetValues(typeof(XmlWindZoneOutputTypes)))
			{
				if (partitioned.TryGetValue( xmlWindZoneOutputTypes, out var wzoList))
				{
					yield return wzoList;
				}
			}
		}

		public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
		{
			var dt = view.JobPortalEx();

			// Job-wide nodes are marked as not selection-based.
			return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<IAutomationXmlPressureZoneOutput>(dt), false);
		}

		public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
		{
			var dt = view.JobPortalEx();

			var selected = BaseValidation.EntitiesToValidate_SelectedOnly<IAutomationXmlPressureZoneOutput>(dt);
			
			// Only a non-empty selection produces nodes, and those nodes are marked as
			// selection-based.
			if (selected.Any())
			{
				return CreateNodeForItems(selected, true);
			}

			return Enumerable.Empty<IMacroValidationNode>();
		}

		/// <summary>
		/// Copies each listed output flag to the matching wind zone flag, starting from Zero. For
		/// example, RoofWindward combined with VerticalLeeward maps to the union of those two wind
		/// zone flags; bits not checked here are not carried over.
		/// </summary>
		private XmlWindZoneValidation.WindZoneType ToWindZoneType(XmlWindZoneOutputTypes outputType)
		{
			var windZoneType = XmlWindZoneValidation.WindZoneType.Zero;
				
			if (outputType.HasFlag(XmlWindZoneOutputTypes.RoofWindward))
			{
				windZoneType |= XmlWindZoneValidation.WindZoneType.RoofWindward;
			}
			
			if (outputType.HasFlag(XmlWindZoneOutputTypes.RoofLeeward))
			{
				windZoneType |= XmlWindZoneValidation.WindZoneType.RoofLeeward;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.RoofParallelGable))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.RoofParallelGable;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.RoofParallelHip))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.RoofParallelHip;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.EaveOverhangWindward))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.EaveOverhangWindward;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.EaveOverhangLeeward))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.EaveOverhangLeeward;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.EaveOverhangParallel))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.EaveOverhangParallel;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.NonEaveOverhang))
			{									  
				windZoneType |= XmlWindZoneValidation.WindZoneType.NonEaveOverhang;
			}									   
												   
			if (outputType.HasFlag(XmlWindZoneOutputTypes.InternalPressure))
			{									   
				windZoneType |= XmlWindZoneValidation.WindZoneType.InternalPressure;
			}

			if (outputType.HasFlag(XmlWindZoneOutputTypes.VerticalWindward))
			{
				windZoneType |= XmlWindZoneValidation.WindZoneType.VerticalWindward;
			}

			if (outputType.HasFlag(XmlWindZoneOutputTypes.VerticalLeeward))
			{
				windZoneType |= XmlWindZoneValidation.WindZoneType.VerticalLeeward;
			}

			if (outputType.HasFlag(XmlWindZoneOutputTypes.VerticalParallel))
			{
				windZoneType |= XmlWindZoneValidation.WindZoneType.VerticalParallel;
			}

			return windZoneType;
		}
		
		private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<IAutomationXmlPressureZoneOutput> entities, bool selectionBased)
		{
			// Groups entities by output type, then yields one node per defined enum member that
			// has items. InternalPressure groups get no node.
			var partitioned = Partition(entities, x => x.OutputType);

			foreach (XmlWindZoneOutputTypes possibleOutput in Enum.GetValues(typeof(XmlWindZoneOutputTypes)))
			{
				if (possibleOutput != XmlWindZoneOutputTypes.InternalPressure && // new internal pressure just uses Roof Parallel
					partitioned.TryGetValue( possibleOutput, out var categorisedItems))
				{
					yield return CreateValidationNode(possibleOutput, categorisedItems, selectionBased);
				}
			}
		}

		private ValidationNode CreateValidationNode(XmlWindZoneOutputTypes possibleOutput,
													List<IAutomationXmlPressureZoneOutput> categorisedItems, bool selectionBased)
		{
			var title = ToTitleText(possibleOutput);
			return new ValidationNode(title, $"XML validation for {title}", new XmlWindZoneValidationData(categorisedItems, ToWindZoneType(possibleOutput), possibleOutput, selectionBased));
		}

		private static string ToTitleText(XmlWindZoneOutputTypes outputType)
		{
			// Inserts a space before each capital letter and trims the leading one, so
			// RoofParallelGable becomes "Roof Parallel Gable".
			var result = string.Join("", outputType.ToString().Select(x => char.IsUpper(x) ? $" {x}" : x.ToString())).TrimStart(' ');
			return result;
		}

		public override bool IsMyValidation(IMacroValidationNode node)
		{
			// Traces the data's type name, or an empty string when the node or its data is null.
			Trace.TraceInformation( node?.ValidationData?.GetType().Name ?? "");

			// Requires an exact type match, so a subclass of the data type is not claimed; a null
			// node or null data gives false.
			return node?.ValidationData?.GetType() == typeof(XmlWindZoneValidationData);
		}

		/// <summary>
		/// The type filter and selection flag come from the first node only; First throws on an
		/// empty sequence. Nodes grouped by GroupNodes share an output type and therefore the
		/// filter mapped from it.
		/// </summary>
		public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
		{
			var outputObjects = GetOutputFilter(nodes);
			var typeFilter = (nodes.First().ValidationData as XmlWindZoneValidationData).TypeFilter;
			var selectionBased = (nodes.First().ValidationData as XmlWindZoneValidationData).SelectionBased;

			if (outputObjects != XmlWindZoneOutputTypes.InternalPressure) // ignore internal pressure, that just uses Roof Parallel to validate
			{
				return new XmlWindZoneValidation(baselineFilePath, outputObjects, typeFilter, $"Validate Wind Zone Data - {typeFilter}", selectionBased);
			}

			return null;
		}
		
		public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
		{
			// Items are taken only from the first node, while the output filter combines all
			// nodes.
			var itemsToValidate = (nodes.First().ValidationData as XmlWindZoneValidationData).ItemsToValidate;
			var typeFilter = (nodes.First().ValidationData as XmlWindZoneValidationData).TypeFilter;
			var outputObjects = GetOutputFilter(nodes);

			if (outputObjects != XmlWindZoneOutputTypes.InternalPressure && itemsToValidate.Any())	// ignore internal pressure, that just uses Roof Parallel to validate
			{
				// The XML is serialized into fileData, and the fixed base name WindZoneValidation
				// is returned. With no items, or a filter still equal to InternalPressure, both
				// results are null.
				var createdData = XmlWindZoneValidation.CreateXmlData(itemsToValidate, typeFilter, outputObjects);
				fileData = createdData.WriteToString();
				return "WindZoneValidation";
			}
			
			fileData = null;
			return null;
		}
		
		/// <summary>
		/// For example, nodes of RoofWindward and VerticalLeeward give InternalPressure |
		/// RoofWindward | VerticalLeeward, which callers accept. Nodes without wind zone data add
		/// nothing, so a group made only of them leaves the value at InternalPressure.
		/// </summary>
		private XmlWindZoneOutputTypes GetOutputFilter(IEnumerable<IMacroValidationNode> nodes)
		{
			var outputType = XmlWindZoneOutputTypes.InternalPressure;		 // start with this state (meaning no types selected), OR the selected types for the entities we have
			
			foreach (var node in nodes)
			{
				if (node.ValidationData is XmlWindZoneValidationData xmlWindZoneValidationData)
				{
					outputType |= xmlWindZoneValidationData.OutputType;
				}
			}

			return outputType;
		}

		/// <summary>
		/// Payload stored as a node's ValidationData; every property is set once, in the
		/// constructor.
		/// </summary>
		internal class XmlWindZoneValidationData
		{
			public IEnumerable<IAutomationXmlPressureZoneOutput> ItemsToValidate { get; private set; }
			public XmlWindZoneValidation.WindZoneType TypeFilter { get; private set; }
			public XmlWindZoneOutputTypes OutputType { get; private set; }
			public bool SelectionBased { get; private set; }

			public XmlWindZoneValidationData(IEnumerable<IAutomationXmlPressureZoneOutput> items, 
											XmlWindZoneValidation.WindZoneType typeFilter, 
											XmlWindZoneOutputTypes outputType,
											bool selectionBased)
			{
				ItemsToValidate = items;
				TypeFilter = typeFilter;
				OutputType = outputType;
				SelectionBased = selectionBased;
			}

			public override string ToString()
			{
				// Count() enumerates ItemsToValidate on every call.
				return string.Format("{0} - {1} - {2}", TypeFilter, OutputType, ItemsToValidate.Count());
			}
		}
	}
}
