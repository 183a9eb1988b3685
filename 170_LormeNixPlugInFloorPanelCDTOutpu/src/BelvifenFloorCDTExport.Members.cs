using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.PlugIn.PanelObjects;

namespace LormeNix.PlugIn.FloorPanelCDTOutput
{
	// The panel's member rows, which CreateJobObj gathers before the decking and the reference
	// rectangle: the part's files call GetFloorPanelMembersData and hold the per-member work
	// (GetFloorMemberData), but not the gathering itself. Written from its caller and from the
	// sibling floor exports (part 171's WeinmannWUPExport sorts the panel's entities the same way).
	public partial class BelvifenFloorCDTExport
	{
		/// <summary>
		/// Adds the rows of the panel's members to the panel object, in its output frame and in
		/// inches, their heights above the floor's bottom: its floor joists to Joists, its floor
		/// trusses to Trusses, the members of its beams to Beams and the members of its accessory
		/// containers to Accessories (a ply a row). A member that cannot be written is recorded in
		/// FatalExceptions and the others are still written.
		/// </summary>
		private void GetFloorPanelMembersData(ref FloorPanelObj floorPanelObj, FloorPanelEntity floorPanel, PlanViewTransformer transformer)
		{
			float floorHeightOffset = floorPanel.ParentFloor.BottomHeight;
			foreach (IEntity entity in floorPanel.AssociatedEntities)
			{
				if (FloorFastenerHelper.FilterEntities(entity))
				{
					continue;
				}
				List<FloorMemberObj> rows;
				if (entity is IFloorJoist)
				{
					rows = floorPanelObj.Joists;
				}
				else if (entity is IFloorTruss)
				{
					rows = floorPanelObj.Trusses;
				}
				else if (entity is IAddinCommonAccessoryContainer || entity is IAddinAccessoryContainer)
				{
					rows = floorPanelObj.Accessories;
				}
				else if (entity is IBeam)
				{
					rows = floorPanelObj.Beams;
				}
				else
				{
					continue;
				}
				foreach (ILinearStructural structural in LinearMembers(entity))
				{
					try
					{
						AddFloorMemberRows(structural, rows, floorHeightOffset, transformer);
					}
					catch (Exception exn)
					{
						exn.Data["Function"] = "GetFloorPanelMembersData";
						exn.Data["Entity"] = structural.EntityTypeName;
						exn.Data["FamilyMember"] = structural.StructureType.ToString();
						exn.Data["Label"] = structural.EntityName;
						_exceptions.Add(exn);
					}
				}
			}
			// A truss that an accessory container also holds is written once, as the accessory.
			List<FloorMemberObj> accessories = floorPanelObj.Accessories;
			floorPanelObj.Trusses = floorPanelObj.Trusses.Where(truss => !accessories.Any(accessory => accessory.MemberID == truss.MemberID)).ToList();
		}

		/// <summary>The entity itself when it is a linear member, else the linear members it holds (those of a beam or an accessory container, searched into).</summary>
		private static IEnumerable<ILinearStructural> LinearMembers(IEntity entity)
		{
			if (entity is ILinearStructural structural)
			{
				yield return structural;
			}
			else if (entity is IEntityParent parent && parent.Entities != null)
			{
				foreach (IEntity member in parent.Entities)
				{
					foreach (ILinearStructural found in LinearMembers(member))
					{
						yield return found;
					}
				}
			}
		}

		/// <summary>
		/// The rows of one member (GetFloorMemberData: a row a ply), with what the CDT writer reads
		/// of them besides their extent: their kind, their material as the cutting files name it,
		/// their size as text, and whether they run along the output's X axis.
		/// </summary>
		private void AddFloorMemberRows(ILinearStructural structural, List<FloorMemberObj> rows, float floorHeightOffset, PlanViewTransformer transformer)
		{
			IFloorTruss truss = structural as IFloorTruss;
			string label = truss != null && truss.Label != null ? truss.Label.Text : (structural as IEntityLabel)?.Label?.Text;
			if (string.IsNullOrEmpty(label))
			{
				label = structural.GetLabel();
			}
			if (string.IsNullOrEmpty(label))
			{
				label = structural.EntityName;
			}
			float length = truss != null ? truss.Span : structural.ReferenceEdge.Length();
			IMaterial material = structural.GetMaterial();
			int ply = truss != null ? truss.Ply : (structural as IExposesMemberProblemSolid)?.Ply ?? 1;
			if (ply < 1)
			{
				ply = 1;
			}

			int first = rows.Count;
			GetFloorMemberData(structural, label, structural.ID.ToString(), length, rows, material, ply, floorHeightOffset, transformer);
			for (int i = first; i < rows.Count; i++)
			{
				FloorMemberObj row = rows[i];
				if (string.IsNullOrEmpty(row.Type))
				{
					row.Type = row.OCMStructureTypeName;
				}
				row.Quality = material != null && !string.IsNullOrEmpty(material.ProductName) ? material.ProductName : label;
				// As part 204's floor rows give a member's size: width by thickness.
				row.Measurements = string.Format(CultureInfo.InvariantCulture, "{0:0.###}X{1:0.###}", row.ActualWidth, row.ActualThickness);
				row.PartIsHorizontal = row.PartIsVertical == 0 && row.ReferenceLineSeg != null && transformer.Reverse(row.ReferenceLineSeg).IsHorizontal(1e-5f) ? 1 : 0;
			}
		}
	}
}
