/*
 * Builds the Design-category settings page for specialty loads: the sprinkler, moving office and
 * AC categories, all set up on one IConfigurableDisplaySettings. GetDisplaySettings creates fresh
 * display settings and hands them to MakeDisplayCategories, which calls the three Setup methods in
 * order. Each Setup method uses the US helpers when the stored properties are
 * BuildingCodePropertiesIBC and the CA helpers otherwise. When a truss is present, sprinkler and
 * AC setup first write the truss span limits and the UI-message flag into those properties, so
 * building the page changes them.
 */
using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.TrussBase;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Engineering.DisplayProperties;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public class DisplaySpecialtyLoadSettings : DisplaySettingsPlugin
	{
		/// <summary>
		/// Replaced on every GetDisplaySettings call, so it holds the most recent settings object.
		/// </summary>
		protected IConfigurableDisplaySettings<BuildingCodePropertiesNA> _displaySettings = null;
		/// <summary>
		/// Null when built without a truss; Browsable is then false and no span limits are written
		/// into the properties.
		/// </summary>
		protected ITruss _aTruss;
		protected BuildingCodePropertiesNA _buildingCodeProperties;



		public DisplaySpecialtyLoadSettings() : this(null) { }

		public ITruss ATruss
		{
			get { return _aTruss; }
		}

		/// <summary>
		/// Stays true unless the three-argument constructor sets it; setup copies it into the
		/// loading options.
		/// </summary>
		protected bool _allowUIMessages = true;
		public DisplaySpecialtyLoadSettings(BuildingCodePropertiesNA data)
		{
			_buildingCodeProperties = data;
		}

		public DisplaySpecialtyLoadSettings(BuildingCodePropertiesNA data, ITruss aTruss, bool allowUIMessages)
		{
			_buildingCodeProperties = data;
			_aTruss = aTruss;
			_allowUIMessages = allowUIMessages;
		}

		public override bool Browsable
		{
			get { return _aTruss != null; }
		}

		public override SettingCategory SettingDefaultCategory
		{
			get
			{
				return SettingCategory.Design;
			}
		}


		#region ISettingsPlugin Members

		/// <summary>
		/// The name and the type name read the same resource key, so both show the same text.
		/// </summary>
		public override string DisplayPropertyName
		{
            get { return GlobalResources.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DisplaySpecialtyLoadSettings"); }
        }

        public override string DisplayPropertyTypeName
		{
            get { return GlobalResources.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DisplaySpecialtyLoadSettings"); }
		}

		public override IDisplaySettings GetDisplaySettings()
		{
			_displaySettings = DefaultDisplaySettings.Create<BuildingCodePropertiesNA>(false);
			MakeDisplayCategories(_displaySettings);
			return _displaySettings;
		}

		public override ISettingsPluginProperties Entity
		{
			get
			{
				// Created on first read when no properties were given, so Entity does not return
				// null. The Setup methods read the field directly, though, and take the CA branch
				// while it is still null.
				if (_buildingCodeProperties == null)
				{
                    _buildingCodeProperties = new BuildingCodeIBC2000();
				}
				return _buildingCodeProperties;
			}
		}

		/// <summary>
		/// Parses the same literal on each call, so the ID stays stable; subclasses that do not
		/// override it share this ID.
		/// </summary>
		public override Guid SettingsID
		{
			get { return new Guid("516dacf4-9436-4496-8914-a0a1cf97578f"); }
		}
		#endregion
        


		/// <summary>
		/// The order here sets the category order: sprinkler, moving office, AC. This method is not
		/// virtual, so subclasses hide it and must also override GetDisplaySettings for their own
		/// version to run.
		/// </summary>
		protected List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			return new List<DisplayCategory> {
                SetupSprinklerLoading(displaySettings),
				SetupMovingOfficeLoading(displaySettings),
				SetupACLoading(displaySettings),
            };
		}

        protected DisplayCategory SetupSprinklerLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
			DisplayCategory displayCategory = new DisplayCategory("Loading - Sprinkler");

            // The IBC type test chooses between the US and CA helpers; the truss only decides
            // whether span data is written.
            if (_buildingCodeProperties is BuildingCodePropertiesIBC)
            {
                if (_aTruss != null)
                {
					float tcSpanLimitMin;
					float tcSpanLimitMax;
					// Top chord span bounds are computed from the truss and stored, together with
					// its full span, on the loading options.
					LoadSprinklerUtils.CalcTCSpanMinAndMax(_aTruss, out tcSpanLimitMin, out tcSpanLimitMax);
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.ManLoadsList.SpanLimit = _aTruss.Span;
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.ManLoadsList.TCSpanLimitMin = tcSpanLimitMin;
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.ManLoadsList.TCSpanLimitMax = tcSpanLimitMax;
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.ManLoadsList.AllowMessages = _allowUIMessages;
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.AllowUIMessages = _allowUIMessages;
					(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingOptions.TrussLevelInputChecking = true;
				}

				// The flag tells the helper whether a truss is present.
				LoadSprinklerUtils.SetUpSprinklerUS(displaySettings, displayCategory, _aTruss != null);
			}
			else
			{
				LoadSprinklerUtils.SetUpSprinklerCA(displaySettings, displayCategory, _aTruss != null);
			}

			return displayCategory;
		}

		protected DisplayCategory SetupMovingOfficeLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
            DisplayCategory displayCategory = new DisplayCategory("Loading - Moving Office");

			if (_buildingCodeProperties is BuildingCodePropertiesIBC)
			{
				LoadMovingOfficeUtils.SetUpMovingOfficeLoadUS(displaySettings, displayCategory);
			}
			else
			{
				// Outside IBC the category is replaced so that it carries a different title.
				displayCategory = new DisplayCategory("Loading - Moving Load");
				LoadMovingOfficeUtils.SetUpFloorMovingOfficeLoadCA(displaySettings, displayCategory);
			}

			return displayCategory;
		}

		protected DisplayCategory SetupACLoading(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
		{
			DisplayCategory displayCategory = new DisplayCategory("Loading - AC");
            
			//Convert array to List
			List<Enum> loadingMCWaterTankChordTypes = new List<Enum>();
			// The water tank chord choices are filled before the branch because the US and CA
			// helpers both take this list.
			BuildingCodeSettingsUtilsNA.ConvertToEnumList<ChordType>(loadingMCWaterTankChordTypes, LoadingIniUtilsNA.GetAvailableWaterTankChordTypes());

			if (_buildingCodeProperties is BuildingCodePropertiesIBC)
			{
                //Adjust the water tank distance if it exceeds the truss span
                if (_aTruss != null)
                {
                    double waterTankDist = ((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).WaterTankDist;

                    // A distance beyond the span, or zero, is reset to mid-span: with a span of
                    // 240 and a stored distance of 300 or 0, it becomes 120.
                    if (waterTankDist > _aTruss.Span || waterTankDist == 0)
                    {
                        ((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).WaterTankDist = _aTruss.Span * 0.5f;
                    }

					// These are the same span bounds as for sprinklers, but they go into the
					// loading standard properties; the explicit cast to
					// LoadingStandardPropertiesNA throws if those are of another type.
					float tcSpanLimitMin;
					float tcSpanLimitMax;
					LoadSprinklerUtils.CalcTCSpanMinAndMax(_aTruss, out tcSpanLimitMin, out tcSpanLimitMax);
					((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).TrussLevelInputChecking = true;
					((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).SpanLimit = _aTruss.Span;
					((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).TCSpanLimitMin = tcSpanLimitMin;
					((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).TCSpanLimitMax = tcSpanLimitMax;
					((LoadingStandardPropertiesNA)(_buildingCodeProperties as BuildingCodePropertiesIBC).LoadingStandardProperties).AllowUIMessages = _allowUIMessages;
				}

				LoadACUtils.SetUpACLoadUS(displaySettings, loadingMCWaterTankChordTypes, displayCategory);
			}
			else
			{
				LoadACUtils.SetUpACLoadCA(displaySettings, loadingMCWaterTankChordTypes, displayCategory);
			}

			return displayCategory;
		}
	}
}
