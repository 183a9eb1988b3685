/*
 * Wraps truss material scheme settings and per-truss-type material properties for display and
 * editing. DisplayTrussMaterialsSchemeSettings holds a TrussMaterialsSchemeSettings and exposes
 * its scheme through a picker; reading the scheme passes the facility accessor, so the settings
 * synchronise with suite defaults first. CreateNewInstance turns engineering-level lumber defaults
 * into per-truss-type properties, hands them over as older-format selection input, and runs the
 * job-load cleanup so they are merged into a scheme. DisplayTrussTypeMaterialProperties builds one
 * child member item per truss member, and those items write edits back through
 * UpdateTrussTypeMaterialProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared.DisplayProperties
{
	public class DisplayTrussMaterialsSchemeSettings : DisplayTrussMaterialsJobSettings
	{
		private TrussMaterialsSchemeSettings containedSettings;

		[Browsable(false)]
		public TrussMaterialsSchemeSettings ContainedSettings
		{
			get
			{
				return containedSettings;
			}
			set
			{
				containedSettings = value;
			}
		}

		/// <summary>
		/// The getter triggers synchronisation through the facility accessor before returning the
		/// scheme, and returns null when no settings object is held.
		/// </summary>
		private TrussMaterialsScheme MaterialsScheme
		{
			get
			{
				if (ContainedSettings != null)
				{
					return ContainedSettings.GetTrussMaterialScheme(base.FacilityAccessor);
				}
				return null;
			}
			set
			{
				ContainedSettings.SetTrussMaterialScheme(value, base.FacilityAccessor);
			}
		}

		public DisplayTrussMaterialsSchemeSettings()
		{
			containedSettings = new TrussMaterialsSchemeSettings();
		}

		/// <summary>
		/// The copy constructor builds a new scheme object but shares the other settings' legacy
		/// selection properties reference.
		/// </summary>
		public DisplayTrussMaterialsSchemeSettings(TrussMaterialsSchemeSettings settings)
		{
			ContainedSettings = new TrussMaterialsSchemeSettings(settings);
		}

		/// <summary>
		/// The selection properties are stored as pending legacy input and merged into a scheme on
		/// the first synchronisation with a non-null facility accessor.
		/// </summary>
		public DisplayTrussMaterialsSchemeSettings(DisplayTrussMaterialSelectionProperties matSelectionProperties)
		{
			ContainedSettings = new TrussMaterialsSchemeSettings(matSelectionProperties.ContainedProperties);
		}

		[LocDisplayName(Strings.ID.TrussMaterialsSchemeSettingDispName)]
		[LocDescription(Strings.ID.TrussMaterialsSchemeSettingDispDesc)]
		public TrussMaterialsSchemePicker DisplayMaterialSchemeSelection
		{
			get
			{
				TrussMaterialsScheme materialsScheme = MaterialsScheme;
				if (materialsScheme != null)
				{
					// A stored scheme is shown with the Roof usage category; with no scheme an
					// empty picker is returned.
					return new TrussMaterialsSchemePicker(materialsScheme, LormeNix.EntityTypes.EntityTypeUsageCategory.Roof);
				}
				return new TrussMaterialsSchemePicker();
			}
			set
			{
				// Assigning through MaterialsScheme also sets the scheme's facility accessor.
				MaterialsScheme = value.MatScheme;
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName => Strings.Text(Strings.ID.MaterialsSchemeSettingLabel);

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.MaterialsSchemeSettingClassName);

		public override PropertiesBase GetBaseProperties()
		{
			return containedSettings;
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("toolsNavigator.trussToolbar.ico");
		}

		public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.Roof_Truss;

		public override List<SuiteTrussLumberDefaultsDefinition> GetMaterials()
		{
			// Goes through GetTrussMaterialScheme, so the same synchronisation as the
			// MaterialsScheme getter runs before the lumber defaults are returned.
			return ContainedSettings.GetTrussMaterialScheme(base.FacilityAccessor).TrussLumberDefaultsDefs;
		}

		public override DisplayTrussMaterialSettingsBase CreateNewInstance(LormeNix.Defaults.Interfaces.ITrussMaterialSettings engLevelMaterialSetting)
		{
			// The copy has its facility accessor set recursively before its contained settings are
			// replaced below.
			DisplayTrussMaterialsSchemeSettings displayTrussMaterialsSchemeSettings = new DisplayTrussMaterialsSchemeSettings(containedSettings);
			displayTrussMaterialsSchemeSettings.RecursivelySetFacilityAccessor(base.FacilityAccessor);
			TrussMaterialSelectionProperties trussMaterialSelectionProperties = new TrussMaterialSelectionProperties();
			foreach (LormeNix.MaterialManagement.BusinessEntities.TrussLumberDefaults trussLumberDefaults in engLevelMaterialSetting.TrussLumberDefaultsCollection)
			{
				SuiteTrussLumberDefaultsDefinition suiteTrussLumberDefaultsDefinition = new SuiteTrussLumberDefaultsDefinition(trussLumberDefaults.TrussTypeId, base.FacilityAccessor.FacilityID);
				// Cleared so the list holds only the members supplied by the engineering-level
				// setting.
				suiteTrussLumberDefaultsDefinition.MemberLumberSettingsList.Clear();
				foreach (LormeNix.MaterialManagement.BusinessEntities.MemberLumberSetting memberLumberSetting in trussLumberDefaults.MemberLumberSettings)
				{
					// The cast converts by numeric value, so the two orientation enums have to
					// keep matching values.
					LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum orientation = (LormeNix.Materials.Common.Truss.Fixity.OrientationOptionsEnum)memberLumberSetting.Orientation;
					suiteTrussLumberDefaultsDefinition.MemberLumberSettingsList.Add(SuiteMemberLumberSettingDefinition.NewInstance(new LormeNix.Materials.ModelAccess.MemberLumberSettingHandle(memberLumberSetting.ImmutableFixity, memberLumberSetting.ConsiderListsId, memberLumberSetting.DefaultMaterialsId, orientation, (int)memberLumberSetting.EntityTypeMember), base.FacilityAccessor));
				}
				TrussTypeMaterialProperties props = TrussTypeMaterialProperties.NewInstance(suiteTrussLumberDefaultsDefinition, base.FacilityAccessor);
				trussMaterialSelectionProperties.Add(props);
			}
			// The built properties become legacy input; CleanUpAfterJobLoad then creates a suite
			// scheme, loads these materials into it and resets its name.
			displayTrussMaterialsSchemeSettings.ContainedSettings = new TrussMaterialsSchemeSettings(trussMaterialSelectionProperties);
			displayTrussMaterialsSchemeSettings.ContainedSettings.CleanUpAfterJobLoad(base.FacilityAccessor);
			return displayTrussMaterialsSchemeSettings;
		}
	}
	[Serializable]
	public class DisplayTrussTypeMaterialProperties : CompositeDisplayProperties
	{
		private TrussTypeMaterialProperties properties;

		[Browsable(false)]
		public TrussTypeMaterialProperties ContainedProperties => properties;

		public DisplayTrussTypeMaterialProperties(TrussTypeMaterialProperties trussTypeMaterialProps)
		{
			properties = TrussTypeMaterialProperties.NewInstance(trussTypeMaterialProps);
			// Child items are created immediately, one per entry in TrussMemberMaterials.
			InitializeChildDisplayTrussMembers();
		}

		private void InitializeChildDisplayTrussMembers()
		{
			foreach (ITrussMemberMaterial trussMemberMaterial in properties.TrussMemberMaterials)
			{
				DisplayTrussMaterialMemberItem displayTrussMaterialMemberItem = new DisplayTrussMaterialMemberItem(properties.DynamicEntityTypeName, GetTrussMemberDisplayName(trussMemberMaterial.TrussMember), this, trussMemberMaterial.TrussMember);
				// Each item is registered both in CompositeProperties and through Add.
				base.CompositeProperties.Add(displayTrussMaterialMemberItem);
				Add(displayTrussMaterialMemberItem);
			}
		}

		public string GetTrussMemberDisplayName(LormeNix.EntityTypes.EntityTypeMember trussMemberType)
		{
			return EntityTypingUtility.GetEntityTypeMemberName(properties.MaterialPropertiesID, trussMemberType);
		}

		public static string GetJoinedTrussTypeAndMemberDisplayText(string trussTypeDisplayName, string memberTypeDisplayName)
		{
			string text = string.Empty;
			// Exact comparison against localized text picks one of three forms: regular joist,
			// scissors and floor truss give "type member"; the four jack types give the type name
			// alone; any other type, e.g. "Hip" with "Top Chord", gives "Hip", the ExtraTrusses
			// text, then "Top Chord".
			text = ((trussTypeDisplayName == Strings.Text(Strings.ID.RegularJoistType) || trussTypeDisplayName == Strings.Text(Strings.ID.ScissorsType) || trussTypeDisplayName == Strings.Text(Strings.ID.FloorTrussType)) ? (trussTypeDisplayName + " " + memberTypeDisplayName) : ((trussTypeDisplayName == Strings.Text(Strings.ID.InteriorInlineJackType) || trussTypeDisplayName == Strings.Text(Strings.ID.InteriorOpposingJackType) || trussTypeDisplayName == Strings.Text(Strings.ID.ExteriorInlineJackType) || trussTypeDisplayName == Strings.Text(Strings.ID.ExteriorOpposingJackType)) ? trussTypeDisplayName : (trussTypeDisplayName + " " + Strings.Text(Strings.ID.ExtraTrusses) + " " + memberTypeDisplayName)));
			return text;
		}

		public void UpdateTrussTypeMaterialProperties(LormeNix.EntityTypes.EntityTypeMember memType, MaterialSelectionBase selectedMaterial, MaterialAnalysisInfo analysisInfo)
		{
			// Only the reference is replaced; child items read through ContainedProperties, so
			// they see the new object on their next read.
			properties = TrussTypeMaterialProperties.NewInstance(properties, selectedMaterial, analysisInfo, memType);
		}

		[Browsable(false)]
		public override string DisplayPropertyName => properties.DynamicEntityTypeName;

		[Browsable(false)]
		public override string DisplayPropertyTypeName => GetType().ToString();

		public override PropertiesBase GetBaseProperties()
		{
			return properties;
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("toolsNavigator.trussToolbar.ico");
		}
	}
}
