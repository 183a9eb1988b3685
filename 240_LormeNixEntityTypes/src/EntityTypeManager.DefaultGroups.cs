/*
 * Builds the starting set of entity type groups for EntityTypeManager from an existing
 * EntityTypeCollection. When default matching is requested, it makes two fixed groups, one for
 * materials and one for labeling. Each of those is filled with subgroups whose ids are fixed GUID
 * strings and whose names come from ResourceHelper, and each subgroup holds entity types looked up
 * by localized name and usage category. Otherwise it makes one group that serves both purposes,
 * with one subgroup per entity type. The method is static and reads only its arguments and
 * resource strings, so it shares no state with the instance.
 */
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using LormeNix.EntityTypes.Configuration;
using LormeNix.EntityTypes.Utility;
using LormeNix.Framework;
using LormeNix.Framework.BusinessManagerConfiguration;
using LormeNix.Framework.BusinessManagers;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Plugins;
using LormeNix.EntityTypes.UI.Interfaces;

namespace LormeNix.EntityTypes
{
	public partial class EntityTypeManager : IEntityTypeManager
	{
        
		
		/// <summary>
		/// Returns two groups (materials first, then labeling) when matchDefaultEntityTypes is
		/// true, and one combined group when it is false; the caller's entityTypes collection is
		/// only searched or enumerated, never changed here.
		/// </summary>
		private static EntityTypeGroupCollection CreateDefaultEntityTypeGroups(bool matchDefaultEntityTypes, EntityTypeCollection entityTypes)
		{
			// The result list is also passed to CollectionHelper.NewEntityTypeGroupName in the
			// else branch, so it must exist before either branch runs.
			EntityTypeGroupCollection list = new EntityTypeGroupCollection();
			// These working variables are reused for every group and subgroup; each new object is
			// assigned to them in turn.
			EntityTypeGroup entityTypeGroup = null;
			EntityTypeSubGroupCollection subGroups = null;
			EntityTypeCollection entityTypes2 = null;
			EntityTypeSubGroup subGroup = null;
			EntityType item = null;

			// In the true branch every group and subgroup gets a hard-coded GUID string, and the
			// same literal is passed on every call, so the defaults carry the same ids each time
			// they are rebuilt.
			if (matchDefaultEntityTypes)
			{
				// A fresh subgroup collection and entity type collection are handed to the group
				// constructor; the group is then filled through AddSubGroup rather than through
				// these locals.
				subGroups = new EntityTypeSubGroupCollection();
				entityTypes2 = new EntityTypeCollection();
				// The group name is a localized resource string, so its display text depends on
				// the current resources while its id stays fixed.
				entityTypeGroup = new EntityTypeGroup("{080A259B-D5CC-4070-A0A2-19DE0A41CF55}", ResourceHelper.GetString("DefinedTrussTypeGroup_Materials"), subGroups, entityTypes2);
				// The materials group is marked for both materials and rounding wastage; the
				// labeling group built later sets only IsLabelingGroup.
				entityTypeGroup.IsMaterialsGroup = true;
				entityTypeGroup.IsRoundingWastageGroup = true;

				// Reassigning entityTypes2 here only points the local at a new collection; the one
				// already given to the group constructor is not replaced.
				entityTypes2 = new EntityTypeCollection();
				// Each subgroup gets its own new EntityTypeCollection, so entity types added to
				// one subgroup never land in another subgroup's collection.
				subGroup = new EntityTypeSubGroup("{BA79D0BE-F55D-45d7-AEF7-C58ED6C82FBC}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Common"), entityTypes2);
				// Lookups use both the localized type name and a usage category; Roof is used for
				// every type except Floor and FloorSpecial, which use Floor, and WallSpecial,
				// which uses Wall.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Common"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				// The Common materials subgroup holds two types, Common and RoofSpecial; in the
				// labeling group below each of these gets a subgroup of its own.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_RoofSpecial"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				// Subgroups are added in this order, which is the order they hold within the
				// materials group.
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{E72C2665-A51B-4a00-B6CE-B4701C276667}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Attic"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Attic"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				// The following single-type materials subgroups all repeat the same pattern: new
				// collection, new subgroup with a fixed id and resource name, one Find, one
				// AddEntityType, then AddSubGroup.
				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{F8044011-EC2D-4a69-B166-792B74E46432}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Rafter"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Rafter"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{F4D7E8E8-BC9F-4a46-999B-BF01C1CD8D77}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_CornerRafter"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_CornerRafter"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{2992166D-9C92-4d65-8412-B5991054523F}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_DiagonalHipGirder"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{A3F50D74-D88C-4a6f-BDAB-B4F24C7DE4DC}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_CeilingJoist"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_CeilingJoist"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{C9B44E0B-2581-44fd-B981-6326962FDCDF}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Jack"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Jack"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{CAF2D767-84FF-40af-BC4D-2562AE84F607}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Valley"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Valley"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{95C38256-CF55-43a1-8264-1DDA2BAD12EB}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Floor"), entityTypes2);
				// The Floor materials subgroup, like Common, gathers two types, Floor and
				// FloorSpecial, both found under the Floor usage category.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Floor"), EntityTypeUsageCategory.Floor);
				subGroup.AddEntityType(item);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_FloorSpecial"), EntityTypeUsageCategory.Floor);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{39BC76BD-05A0-4b05-992B-E7A02462F064}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_LayinGable"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_LayinGable"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{3DF0702B-F94E-4579-9358-D105162429CB}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Blocking"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Blocking"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{FCA3EB1F-688C-4a99-9FB0-8CE26A38DD9F}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Piggyback"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Piggyback"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{D4BF4524-806E-4569-966B-F3BCB699E003}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Girder"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Girder"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{FA8D6897-7EE1-4814-BC2F-67316809A226}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_California"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_California"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{0A386439-959D-4bd1-A5FF-B6526284CA80}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Gable"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Gable"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{E66E7FCB-BB2A-4ddd-8911-267DD63A2D6A}", ResourceHelper.GetString("DefinedTrussTypeGroupMatSubGroup_Wall"), entityTypes2);
				// The materials subgroup named Wall contains only the WallSpecial type, looked up
				// under the Wall usage category.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_WallSpecial"), EntityTypeUsageCategory.Wall);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);	

				// The materials group is added to the list before the labeling group is built, so
				// it sits at index 0 and the labeling group at index 1.
				list.Add(entityTypeGroup);

				// The labeling group gets its own new subgroup and entity type collections;
				// nothing from the materials group is reused except the source collection that
				// types are found in.
				subGroups = new EntityTypeSubGroupCollection();
				entityTypes2 = new EntityTypeCollection();
				entityTypeGroup = new EntityTypeGroup("{92CC7580-E8B7-414b-A4AB-8FA9EA410855}", ResourceHelper.GetString("DefinedTrussTypeGroup_Labeling"), subGroups, entityTypes2);
				// Only IsLabelingGroup is set here, so this group has neither the materials flag
				// nor the rounding-wastage flag.
				entityTypeGroup.IsLabelingGroup = true;

				// Unlike the materials group, every labeling subgroup holds exactly one type, so
				// RoofSpecial, FloorSpecial and WallSpecial each get a subgroup of their own,
				// giving 18 subgroups against 16 in the materials group.
				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{C6C656DF-5F42-481d-BFD0-14373B3605EA}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Common"), entityTypes2);
				// Each default type is looked up again by name and category for the labeling group
				// instead of reusing the item found for the materials group.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Common"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{90ACD610-35A8-4305-AA5C-487EBAD52FC9}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Girder"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Girder"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{4635613D-5364-4642-8703-CF45B41D8BB3}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_DiagonalHipGirder"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_DiagonalHipGirder"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{6D5367C8-03F5-4eaa-B4F8-95FE319E4A85}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_CornerRafter"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_CornerRafter"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{8157860A-1FE3-4b4b-88E5-CD0689E817B1}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_CeilingJoist"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_CeilingJoist"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{1392D35B-A493-45e5-B5BC-DD5AF4EA4E6E}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Valley"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Valley"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{70E97FA7-D208-4f18-837F-422D1E9529C9}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Jack"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Jack"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{F3950BB5-9CC0-4635-A8B0-16E8D538F4D2}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Piggyback"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Piggyback"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{30FBA276-8EE2-4a77-A038-530EFCAF38C9}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Rafter"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Rafter"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{16C250EA-BE30-4197-9C6E-D2F00F0275FD}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Floor"), entityTypes2);
				// Floor is looked up under the Floor usage category here, as it is in the
				// materials group, so the same name and category pair is used in both groups.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Floor"), EntityTypeUsageCategory.Floor);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{D4446743-B0D3-485c-B7CD-B8CC3AD1D24A}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_LayinGable"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_LayinGable"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{E4E88C3E-777A-474d-A53B-A109100E1EDF}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_California"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_California"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{ECF397FE-2CC4-444f-AA42-C1169449FF9E}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Attic"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Attic"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{C89134CD-5F3F-46f5-8D7A-E0414CA68170}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Blocking"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Blocking"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{939E35A3-33B2-4034-A511-7EF908F037E2}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_Gable"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_Gable"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				// RoofSpecial, which shares the Common subgroup in the materials group, is
				// separated out for labeling.
				subGroup = new EntityTypeSubGroup("{284B12B1-47E2-43d9-8FB8-97AAAE885FF3}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_RoofSpecial"), entityTypes2);
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_RoofSpecial"), EntityTypeUsageCategory.Roof);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{DE6B5B75-294C-498b-A9B6-427366147BB9}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_FloorSpecial"), entityTypes2);
				// FloorSpecial is searched under the Floor category, matching how it was found for
				// the materials Floor subgroup.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_FloorSpecial"), EntityTypeUsageCategory.Floor);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);

				entityTypes2 = new EntityTypeCollection();
				subGroup = new EntityTypeSubGroup("{CF41B5B4-0E1D-437f-A642-B00E607CC2C3}", ResourceHelper.GetString("DefinedTrussTypeGroupLabelSubGroup_WallSpecial"), entityTypes2);
				// WallSpecial is the one type searched under the Wall category, here and in the
				// materials group.
				item = entityTypes.Find(ResourceHelper.GetString("DefinedTrussType_WallSpecial"), EntityTypeUsageCategory.Wall);
				subGroup.AddEntityType(item);
				entityTypeGroup.AddSubGroup(subGroup);		
				// Adding the labeling group last completes the two-group list returned from this
				// branch.
				list.Add(entityTypeGroup);
			}
			else
			{
				// Without default matching, no fixed ids or resource names are used; one group is
				// built from whatever entity types the caller supplies.
				subGroups = new EntityTypeSubGroupCollection();
				entityTypes2 = new EntityTypeCollection();
				// This constructor overload takes no GUID string, and the name comes from
				// CollectionHelper.NewEntityTypeGroupName; list holds no groups yet when it is
				// passed in.
				entityTypeGroup = new EntityTypeGroup(CollectionHelper.NewEntityTypeGroupName(list), subGroups, entityTypes2);
				// Setting both flags lets this single group serve as both the labeling group and
				// the materials group; IsRoundingWastageGroup is left unset here.
				entityTypeGroup.IsLabelingGroup = true;
				entityTypeGroup.IsMaterialsGroup = true;

				// One subgroup is made per entity type, in the collection's enumeration order; for
				// example, three entity types give one group with three subgroups, and an empty
				// collection still gives one group with no subgroups.
				foreach(EntityType entityType in entityTypes)
				{
					// A new collection per iteration keeps each entity type in its own subgroup.
					entityTypes2 = new EntityTypeCollection();
					entityTypes2.Add(entityType);
					// The subgroup takes the entity type's own Name and no fixed id, so two entity
					// types with the same name produce two subgroups with that same name.
					subGroup = new EntityTypeSubGroup(entityType.Name, entityTypes2 );
					entityTypeGroup.AddSubGroup( subGroup );
				}
				// The combined group is added even when it has no subgroups, so this branch always
				// returns exactly one group.
				list.Add(entityTypeGroup);				
			}
			
			// The caller receives a new list on every call; no groups are cached between calls.
			return list;
		}
        
	}
}
