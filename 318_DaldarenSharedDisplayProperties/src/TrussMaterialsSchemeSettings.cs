/*
 * Holds a setting's truss materials scheme and keeps it in step with the suite's material
 * defaults, also accepting older per-truss-type selection properties as input. Synchronisation is
 * lazy: GetTrussMaterialScheme and CleanUpAfterJobLoad run it with a facility accessor, and
 * UpdateMaterials clears the synched flag to force it again. When the scheme must be reconciled, a
 * fresh suite scheme is the source: obsolete truss types are mapped to current ones with their
 * member materials kept, unknown types are dropped and new ones appended. Serialisation goes
 * through SerializeHelper, and the scheme's id and name are reported as a setting dependency.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Utilities;
using Daldaren.Configuration;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class TrussMaterialsSchemeSettings : PropertiesBase, IPersist, ISerializable, ISettingDependency
	{
		private TrussMaterialsScheme trussMaterialScheme;

		[NonSerialized]
		private TrussMaterialSelectionProperties legacyMatSelectionProps;

		[NonSerialized]
		private bool materialsSynchedWithSuite;

		public TrussMaterialsScheme GetTrussMaterialScheme(IFacilityAccessor facAccessor)
		{
			// With a null accessor the stored scheme is returned unchanged, possibly null.
			if (facAccessor != null)
			{
				SynchronizeFromSuiteMaterialDefaults(facAccessor);
			}
			return trussMaterialScheme;
		}

		public void SetTrussMaterialScheme(TrussMaterialsScheme matScheme, IFacilityAccessor facAccessor)
		{
			trussMaterialScheme = matScheme;
			SynchFacility(facAccessor, trussMaterialScheme);
		}

		private static void SynchFacility(IFacilityAccessor facAccessor, TrussMaterialsScheme trussMaterialScheme)
		{
			if (trussMaterialScheme != null)
			{
				trussMaterialScheme.FacilityAccessor = facAccessor;
			}
		}

		private void SynchronizeFromSuiteMaterialDefaults(IFacilityAccessor facilityAccessor)
		{
			// A missing scheme is created from the facility's suite defaults and already counts as
			// synchronised.
			if (trussMaterialScheme == null)
			{
				trussMaterialScheme = new TrussMaterialsScheme(facilityAccessor);
				materialsSynchedWithSuite = true;
			}
			// Legacy input takes precedence: its member materials overwrite matching entries in
			// the scheme, whether it was just created or already stored.
			if (legacyMatSelectionProps != null)
			{
				LoadMaterialsIntoScheme(legacyMatSelectionProps, trussMaterialScheme);
				trussMaterialScheme.ResetName();
				legacyMatSelectionProps = null;
				materialsSynchedWithSuite = true;
			}
			else if (trussMaterialScheme != null && !materialsSynchedWithSuite && ConfigurationRouter.ReadFromDB)
			{
				// With configuration read from the database, a fresh suite scheme is the source
				// the stored scheme is reconciled against.
				SynchronizeMaterialScheme(new TrussMaterialsScheme(facilityAccessor), trussMaterialScheme);
				materialsSynchedWithSuite = true;
			}
			else if (!materialsSynchedWithSuite)
			{
				// Otherwise the scheme is only flagged to resynchronise its own materials.
				trussMaterialScheme.ResynchSchemeMaterials = true;
				materialsSynchedWithSuite = true;
			}
			// Runs after every branch, so the scheme always ends up holding this accessor.
			SynchFacility(facilityAccessor, trussMaterialScheme);
		}

		public TrussMaterialsSchemeSettings()
		{
		}

		/// <summary>
		/// Copies the synched flag and legacy reference as they are, and the scheme through its
		/// copy constructor.
		/// </summary>
		public TrussMaterialsSchemeSettings(TrussMaterialsSchemeSettings otherSettings)
			: base(otherSettings)
		{
			legacyMatSelectionProps = otherSettings.legacyMatSelectionProps;
			materialsSynchedWithSuite = otherSettings.materialsSynchedWithSuite;
			if (otherSettings.trussMaterialScheme != null)
			{
				trussMaterialScheme = new TrussMaterialsScheme(otherSettings.trussMaterialScheme);
			}
		}

		public TrussMaterialsSchemeSettings(TrussMaterialSelectionProperties matSelectionProps)
		{
			legacyMatSelectionProps = matSelectionProps;
		}

		public override void InitializeDefaultValues()
		{
		}

		private TrussMaterialsSchemeSettings(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public bool CleanUpAfterJobLoad(IFacilityAccessor facilityAccessor)
		{
			SynchronizeFromSuiteMaterialDefaults(facilityAccessor);
			// Returns true on every call.
			return true;
		}

		public void UpdateMaterials(IFacilityAccessor facilityAccessor)
		{
			// Clearing the flag forces the reconcile or resynch branch on this call, unless legacy
			// input is pending.
			materialsSynchedWithSuite = false;
			SynchronizeFromSuiteMaterialDefaults(facilityAccessor);
		}

		/// <summary>
		/// Truss types absent from props are skipped, since no default is requested; members with
		/// no matching lumber setting keep their existing entry.
		/// </summary>
		public static void LoadMaterialsIntoScheme(TrussMaterialSelectionProperties props, TrussMaterialsScheme externalScheme)
		{
			foreach (SuiteTrussLumberDefaultsDefinition trussLumberDefaultsDef in externalScheme.TrussLumberDefaultsDefs)
			{
				TrussTypeMaterialProperties materialProperties_Internal = props.GetMaterialProperties_Internal(trussLumberDefaultsDef.TrussTypeId, getDefaultIfNull: false);
				if (materialProperties_Internal == null)
				{
					continue;
				}
				foreach (ITrussMemberMaterial trussMemberMaterial in materialProperties_Internal.TrussMemberMaterials)
				{
					int num = FindMatchingLumberSettingIndex(trussLumberDefaultsDef, trussMemberMaterial.TrussMember);
					if (num >= 0)
					{
						// The selection is first created for the scheme's facility, then the
						// legacy consider list, material and flat flag are applied to it.
						NonDesignMaterialSelection materialSelection = NonDesignMaterialSelection.NewInstance(trussMemberMaterial.MemberMaterial.ApplicationCategory, externalScheme.FacilityAccessor.FacilityID);
						materialSelection = NonDesignMaterialSelection.NewInstance(materialSelection, trussMemberMaterial.MemberMaterial.SelectedInventoryConsiderList, trussMemberMaterial.MemberMaterial.SelectedInventoryMaterial, trussMemberMaterial.MemberMaterial.SelectedMaterialIsFlat);
						trussLumberDefaultsDef.MemberLumberSettingsList[num] = SuiteMemberLumberSettingDefinition.NewInstance(trussLumberDefaultsDef.MemberLumberSettingsList[num], materialSelection, trussMemberMaterial.AnalysisInfo);
					}
				}
			}
			externalScheme.ResetName();
		}

		private static void SynchronizeMaterialScheme(TrussMaterialsScheme sourceScheme, TrussMaterialsScheme targetScheme)
		{
			// Set before the emptiness checks, so the target is flagged for resynch even when
			// nothing is merged.
			targetScheme.ResynchSchemeMaterials = true;
			if (targetScheme.FacilityAccessor == null)
			{
				targetScheme.FacilityAccessor = sourceScheme.FacilityAccessor;
			}
			if (sourceScheme == null || sourceScheme.TrussLumberDefaultsDefs == null || sourceScheme.TrussLumberDefaultsDefs.Count == 0)
			{
				return;
			}
			if (targetScheme == null || targetScheme.TrussLumberDefaultsDefs == null || targetScheme.TrussLumberDefaultsDefs.Count == 0)
			{
				return;
			}
			bool flag = false;
			// list collects type ids the target now covers; list2 holds every source type id.
			List<Guid> list = new List<Guid>();
			List<Guid> list2 = new List<Guid>();
			foreach (SuiteTrussLumberDefaultsDefinition trussLumberDefaultsDef in sourceScheme.TrussLumberDefaultsDefs)
			{
				list2.Add(trussLumberDefaultsDef.TrussTypeId);
			}
			// Walking backwards keeps indices of unvisited entries valid when RemoveAt runs.
			for (int num = targetScheme.TrussLumberDefaultsDefs.Count - 1; num >= 0; num--)
			{
				Guid trussTypeId = targetScheme.TrussLumberDefaultsDefs[num].TrussTypeId;
				if (list2.Contains(trussTypeId))
				{
					list.Add(trussTypeId);
					continue;
				}
				// An obsolete type id is mapped to its current id; the entry is replaced only if
				// that current id exists in the source.
				Guid guid = EntityTypingUtility.FindCurrentEntityTypeIDIfObsolete(trussTypeId);
				if (guid != trussTypeId && list2.Contains(guid))
				{
					foreach (SuiteTrussLumberDefaultsDefinition trussLumberDefaultsDef2 in sourceScheme.TrussLumberDefaultsDefs)
					{
						if (trussLumberDefaultsDef2.TrussTypeId != guid)
						{
							continue;
						}
						SuiteTrussLumberDefaultsDefinition suiteTrussLumberDefaultsDefinition = new SuiteTrussLumberDefaultsDefinition(trussLumberDefaultsDef2);
						SuiteTrussLumberDefaultsDefinition suiteTrussLumberDefaultsDefinition2 = targetScheme.TrussLumberDefaultsDefs[num];
						// Each member of the source copy takes material and analysis from the
						// first old target member of the same type; unmatched members keep source
						// defaults.
						for (int i = 0; i < suiteTrussLumberDefaultsDefinition.MemberLumberSettingsList.Count; i++)
						{
							SuiteMemberLumberSettingDefinition suiteMemberLumberSettingDefinition = suiteTrussLumberDefaultsDefinition.MemberLumberSettingsList[i];
							foreach (SuiteMemberLumberSettingDefinition memberLumberSettingsList in suiteTrussLumberDefaultsDefinition2.MemberLumberSettingsList)
							{
								if (memberLumberSettingsList.EntityTypeMember == suiteMemberLumberSettingDefinition.EntityTypeMember)
								{
									NonDesignMaterialSelection materialSelection = memberLumberSettingsList.MaterialSelection;
									NonDesignMaterialSelection materialSelection2 = NonDesignMaterialSelection.NewInstance(materialSelection.ApplicationCategory, targetScheme.FacilityAccessor.FacilityID);
									materialSelection2 = NonDesignMaterialSelection.NewInstance(materialSelection2, materialSelection.SelectedInventoryConsiderList, materialSelection.SelectedInventoryMaterial, materialSelection.SelectedMaterialIsFlat);
									suiteTrussLumberDefaultsDefinition.MemberLumberSettingsList[i] = SuiteMemberLumberSettingDefinition.NewInstance(memberLumberSettingsList, materialSelection2, MaterialAnalysisInfo.New(memberLumberSettingsList));
									break;
								}
							}
						}
						targetScheme.TrussLumberDefaultsDefs[num] = suiteTrussLumberDefaultsDefinition;
						list.Add(guid);
						break;
					}
				}
				else
				{
					targetScheme.TrussLumberDefaultsDefs.RemoveAt(num);
				}
				// Kept entries skip this through continue, so only replaced or removed entries
				// count as changes. Example: target [A, Bold, C], source [A, Bnew, D] with Bold
				// obsolete for Bnew: C is removed, Bold replaced by Bnew, A kept, then D appended,
				// giving [A, Bnew, D].
				flag = true;
			}
			foreach (SuiteTrussLumberDefaultsDefinition trussLumberDefaultsDef3 in sourceScheme.TrussLumberDefaultsDefs)
			{
				if (!list.Contains(trussLumberDefaultsDef3.TrussTypeId))
				{
					targetScheme.TrussLumberDefaultsDefs.Add(new SuiteTrussLumberDefaultsDefinition(trussLumberDefaultsDef3));
					flag = true;
				}
			}
			if (flag)
			{
				targetScheme.ResetName();
			}
		}

		/// <summary>
		/// Returns the first index whose member type matches, or -1.
		/// </summary>
		private static int FindMatchingLumberSettingIndex(SuiteTrussLumberDefaultsDefinition lumberDefaults, EntityTypeMember memberType)
		{
			for (int i = 0; i < lumberDefaults.MemberLumberSettingsList.Count; i++)
			{
				if (lumberDefaults.MemberLumberSettingsList[i].EntityTypeMember == memberType)
				{
					return i;
				}
			}
			return -1;
		}

		public IEnumerable<SettingDependencyData> GetSettingDependencies()
		{
			// Yields no dependency when there is no scheme, otherwise exactly one.
			if (trussMaterialScheme != null)
			{
				yield return new SettingDependencyData(trussMaterialScheme.SettingID, trussMaterialScheme.SchemeName, null);
			}
		}

		public bool ContainConsiderLists => true;
	}
}
