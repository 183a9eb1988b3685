/*
 * Presents building code settings for a single truss by keeping its own BuildingCodeJobSettings
 * copy and the truss it was built for. It exposes one nested display, made by the factory's
 * CreateTrussDisplayProperties, as its only composite child. Choosing a different code in the
 * picker replaces the stored code and rebuilds that child through AddCodeComposites, which also
 * passes down the library accessor when one is set. Unlike the job wrapper it has no job style of
 * its own: the code list is fixed to IntegratedTruss and nothing style-related is pushed to the
 * children. It reports the same settings ID and favourite key as the job wrapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.TrussBase;
using LormeNix.Settings;

namespace LormeNix.Engineering.BuildingCode.Display
{
    /// <summary>
    /// Truss-level wrapper for building code settings. Its nested display is built for one truss,
    /// and its code list always uses the LormeNix style rather than the job's style.
    /// </summary>
    [Serializable]
    public sealed class DisplayBuildingCodeTrussSettings : CompositeDisplayProperties, IFavoritable, ILinkedJobDisplayProperties
    {
        #region --  Member Variables --

        /// <summary>
        /// Stays null, together with the truss, when the settings constructor gets null; then no
        /// child is built.
        /// </summary>
        private BuildingCodeJobSettings _settings;
        private float _upperEndDragLoadDist;
        /// <summary>
        /// Handed to the factory on each rebuild so the child display is made for this truss; null
        /// after the parameterless constructor.
        /// </summary>
        private ITruss _aTruss;
        private ILibrarySettingsAccessor librarySettingsAccessor;

        #endregion --  Member Variables --

        #region --  Constructors  --

        public DisplayBuildingCodeTrussSettings()
        {
            // No truss is known here, so the factory receives null for it when the child is built.
            _settings = new BuildingCodeJobSettings();
            AddCodeComposites();
        }

        public DisplayBuildingCodeTrussSettings(BuildingCodeJobSettings settings, ITruss aTruss)
        {
            if (settings != null)
            {
                // A new BuildingCodeJobSettings built from the argument is wrapped, not the
                // argument itself.
                _settings = new BuildingCodeJobSettings(settings);
                _aTruss = aTruss;

                AddCodeComposites();
            }
        }

        #endregion --  Constructors  --

        #region --  Properties  --

        [Browsable(false)]
        public BuildingCodeJobSettings ContainedProperties
        {
            get { return _settings; }
        }

        #region ICommonDisplay

        /// <summary>
        /// Same rule as the job wrapper: TrussEngineering gets the building code category, any
        /// other configuration the loading standards heading. The picker's sort hint refers to this
        /// property by name as a string.
        /// </summary>
        [Browsable(false)]
        public BuildingCodeStrings CategoryNameGeneral { get { return ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussEngineering) ? BuildingCodeStrings.BuildingCodeCategory : BuildingCodeStrings.WorkingWithLoadingStandards; } }

        #endregion

        [Browsable(false)]
        public BuildingCodeSettingRanges Ranges
        {
            // Returns the first child's ranges that are exposed; a null child fails the is test
            // and is skipped, and with no match a new default BuildingCodeSettingRanges is
            // returned on each call.
            get
            {
                // Get the first actual BuildingCodeSettingRanges for now
                foreach (IDisplayProperties display in this.CompositeProperties)
                {
                    if (display is IExposesBuildingCodeRanges)
                    {
                        return ((IExposesBuildingCodeRanges)display).Ranges;
                    }
                }
                return new BuildingCodeSettingRanges();
            }
        }

        [Browsable(false)]
        public float UpperEndDragLoadDist
        {
            get { return _upperEndDragLoadDist; }
            set { _upperEndDragLoadDist = value; }
        }

        #endregion --  Properties  --

        #region --  Methods  --

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return _settings;
        }

        #region ICommonDisplay

        [Browsable(false)]
        public override SettingCategory SettingDefaultCategory
        {
            get { return SettingCategory.Design; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.BuildingCodeTypeName);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.LoadingStandards);
            }
        }

        #endregion

        #region BuildingCodePicker

        //Picker to add new object of LoadingStandardNames
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(BuildingCodeStrings.BuildingCode)]
        [LocDescription(BuildingCodeStrings.DescBuildingCodePicker)]
        [DynamicCategorySortHint("CategoryNameGeneral", 1)]
        [SortHint(1)]
        public EnumPicker BuildingCodePicker
        {
            get
            {
                // The code list is fixed to the LormeNix style. This wrapper has no style of its
                // own to choose from.
                List<BuildingCodeType> types = BuildingCodeUtility.GetBuildingCodeTypes(JobApplicationStyle.IntegratedTruss, false);
                // If the saved type is outside the IntegratedTruss list, AddIfSupported is asked
                // to add it so the current value can still be listed.
                if (!types.Contains(_settings.BuildingCodeType))
                {
                    BuildingCodeUtility.AddIfSupported(types, _settings.BuildingCodeType);
                }
                // EnumPicker takes an Enum array, so each BuildingCodeType is boxed into one.
                Enum[] data = new Enum[types.Count];
                types.ToArray().CopyTo(data, 0);
                return new EnumPicker(_settings.BuildingCodeType, data);
            }
            set
            {
                var buildingCodeType = (BuildingCodeType)value.CurrentData;
                // ContainedProperties returns _settings, so this reads and writes the wrapped copy
                // directly. Picking the same type, or a type with no factory, changes nothing.
                if (ContainedProperties.BuildingCodeType != buildingCodeType)
                {
                    var buildingCodeFactory = BuildingCodeUtility.GetFactory(buildingCodeType);
                    if (buildingCodeFactory != null)
                    {
                        IBuildingCode code;
                        if (ContainedProperties.BuildingCode != null)
                        {
                            //Copy over the old code values so we don't lose any shared options
                            code = buildingCodeFactory.CreateCopy(buildingCodeType, ContainedProperties.BuildingCode);
                        }
                        else
                        {
                            code = buildingCodeFactory.Create(buildingCodeType);
                        }

                        // Unlike the job wrapper, the new code is stored as built, with no loading
                        // standard defaults step and no second copy. The type goes in first
                        // because the rebuild looks up the factory from it.
                        ContainedProperties.BuildingCodeType = buildingCodeType;
                        ContainedProperties.BuildingCode = code;

                        AddCodeComposites();
                    }
                }
            }
        }

        #endregion // BuildingCodePicker

        #region -- IFavoritable --

        [Browsable(false)]
        public bool CanBeAddedToFavorites
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public string FavoriteLookup
        {
            // Uses the job wrapper's type rather than this one, so favourites from either wrapper
            // share a single key.
            get
            {
                //Make sure you call ToString directly on the type.
                // Do NOT call ToString on the return value object -- the return value is a Type object and it will return invalid system information
                return typeof(DisplayBuildingCodeJobSettings).ToString();
            }
        }

        #endregion

        #region ILinkedJobDisplayProperties

        [Browsable(false)]
        public bool Unique
        {
            get
            {
                // Passes straight through to the wrapped settings object.
                return _settings.Unique;
            }
            set
            {
                _settings.Unique = value;
            }
        }
        #endregion

        #endregion --  Methods  --

        #region --  Private Methods  --

        /// <summary>
        /// Returns null when there are no settings, no factory for the type, or no code; otherwise
        /// the factory builds a display for the stored truss.
        /// </summary>
        private IDisplayProperties CreateBuildingCodeComposite()
        {
            var settings = _settings;
            IDisplayProperties properties = null;
            if (settings != null)
            {
                var factory = BuildingCodeUtility.GetFactory(settings.BuildingCodeType);
                if (factory != null && settings.BuildingCode != null)
                {
                    properties = factory.CreateTrussDisplayProperties(settings.BuildingCodeType, settings.BuildingCode, _aTruss);
                }
            }

            return properties;
        }

        private void AddCodeComposites()
        {
            // Clearing first keeps a single child; a null from CreateBuildingCodeComposite is
            // still added.
            CompositeProperties.Clear();

            var displayProperties = CreateBuildingCodeComposite();

            CompositeProperties.Add(displayProperties);

            // The accessor reaches the children only if it is set before this runs; the
            // LibrarySettingsAccessor setter just stores it until the next rebuild.
            if (IsAccessorSet())
            {
                DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(this, LibrarySettingsAccessor);
            }
        }

        #endregion --  Private Methods  --

        #region -- IJobSettingsConsumer Members --

        [Browsable(false)]
        public System.Guid SettingsID
        {
            // A fixed identifier, the same GUID the job wrapper returns.
            get { return new Guid("2F3B1AA2-76D9-43bb-9CDD-B24297041505"); }
        }

        #endregion -- IJobSettingsConsumer Members --

        #region IBuildingCodeSettingsDisplayConsumer Members

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get
            {
                return librarySettingsAccessor;
            }
            set
            {
                librarySettingsAccessor = value;
            }
        }

        public bool IsAccessorSet()
        {
            return librarySettingsAccessor != null;
        }

        #endregion
    }
}
