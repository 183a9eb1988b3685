/*
 * Presents a job's building code settings for a property grid by wrapping its own
 * BuildingCodeJobSettings built from the caller's, with one nested display as its only composite
 * child. That display comes from the factory for the current building code type. A change that
 * affects the child goes through UpdateCodeComposites, which discards and rebuilds the child and
 * then pushes the library accessor and job style down the tree. Two kinds of change do this:
 * choosing a new code type in the picker, and, under the CMP configuration, a job style change
 * that flips the integrated design display. Ranges, the category name and the favourite key are
 * read from this state on each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.Engineering;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Engineering.BuildingCode.Display
{
	[Serializable]
	public sealed class DisplayBuildingCodeJobSettings : CompositeDisplayProperties, ICommonJobSettings, ILinkedJobDisplayProperties
	{
		#region Member Variables

		/// <summary>
		/// Set in the constructors; stays null when the settings constructor gets null, and then no
		/// composite is built.
		/// </summary>
		private  BuildingCodeJobSettings _settings;
		private  ILibrarySettingsAccessor librarySettingsAccessor;
		/// <summary>
		/// Passed to the code list and to the factory when the child display is built; until set it
		/// holds the enum's default value, which is what the constructors build with.
		/// </summary>
		private  JobApplicationStyle jobApplicationStyle;

		#endregion

		#region Constructors

		public DisplayBuildingCodeJobSettings()
		{
			_settings = new BuildingCodeJobSettings();

			UpdateCodeComposites();
		}

		public DisplayBuildingCodeJobSettings(BuildingCodeJobSettings settings)
		{
			if (settings != null)
			{
				// A new BuildingCodeJobSettings built from the argument is wrapped, not the
				// argument itself; with null nothing is set up.
				_settings = new BuildingCodeJobSettings(settings);

				UpdateCodeComposites();
			}
		}

		#endregion

		#region Properties

		[Browsable(false)]
		public BuildingCodeJobSettings ContainedProperties
		{
			get
			{
				return _settings;
			}
		}

		#region ICommonDisplay

		/// <summary>
		/// Chosen per configuration on each read: the building code category under
		/// TrussEngineering, otherwise the loading standards heading. The picker's
		/// DynamicCategorySortHint refers to this property by its name as a string.
		/// </summary>
		[Browsable(false)]
		public BuildingCodeStrings CategoryNameGeneral
		{
			get
			{
				if (ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussEngineering))
				{
					return BuildingCodeStrings.BuildingCodeCategory;
				}
				else
				{
					return BuildingCodeStrings.WorkingWithLoadingStandards;
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns the ranges of the first child that exposes them. A null child from
		/// CreateBuildingCodeComposite fails the is test and is skipped, and when none qualify a
		/// fresh default BuildingCodeSettingRanges is returned on each call.
		/// </summary>
		[Browsable(false)]
		public BuildingCodeSettingRanges Ranges
		{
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

		#endregion

		#region Methods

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

		#region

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
				// Codes for the current job style; if the saved type is not among them,
				// AddIfSupported is asked to add it so the current value can still be listed.
				List<BuildingCodeType> types = BuildingCodeUtility.GetBuildingCodeTypes(jobApplicationStyle, false);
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
				// Re-picking the current type does nothing, and a type with no factory is ignored,
				// leaving settings and the child display unchanged.
				if (_settings.BuildingCodeType != buildingCodeType)
				{
					var buildingCodeFactory = BuildingCodeUtility.GetFactory(buildingCodeType);
					if (buildingCodeFactory != null)
					{
						IBuildingCode code;
						if (_settings.BuildingCode != null)
						{
							//Copy over the old code values so we don't lose any shared options
							code = buildingCodeFactory.CreateCopy(buildingCodeType, _settings.BuildingCode);
						}
						else
						{
							code = buildingCodeFactory.Create(buildingCodeType);
						}

						// The loading standard's specific defaults are applied after the copy, so
						// they act on the code built from the old values.
						LoadingStandardProperties loadingStandard = code.LoadingStandardProperties;
						if (loadingStandard != null)
						{
							loadingStandard.InitializeLoadingStandardSpecificDefaults();
						}

						// Type is set before the code, and both before the rebuild, because
						// CreateBuildingCodeComposite looks up the factory from BuildingCodeType.
						// What is stored is a further factory copy of code.
						_settings.BuildingCodeType = buildingCodeType;
						_settings.BuildingCode = buildingCodeFactory.CreateCopy(buildingCodeType, code);
						UpdateCodeComposites();
					}
				}
			}
		}

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns null when there are no settings, no factory for the type, or no code; otherwise
		/// the factory builds the display for the current job style.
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
					properties = factory.CreateDisplayProperties(settings.BuildingCodeType, settings.BuildingCode, jobApplicationStyle);
				}
			}

			return properties;
		}

		private void UpdateCodeComposites()
		{
			// Clearing first keeps a single child; the result of CreateBuildingCodeComposite is
			// added even when it is null.
			CompositeProperties.Clear();

			var displayProperties = CreateBuildingCodeComposite();

			CompositeProperties.Add(displayProperties);

			// The accessor is pushed only if one is set at this moment; setting
			// LibrarySettingsAccessor later just stores it, and the children get it at the next
			// rebuild. The job style is pushed every time.
			if (IsAccessorSet())
			{
				DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(this, LibrarySettingsAccessor);
			}
			DisplayPropertiesBaseUtilities.SetJobApplicationStyleDisplayAccessorRecursively(this, JobApplicationStyle);
		}
        #region -- Style Change --

	    /// <summary>
	    /// Returns true if a change in JobApplicationStyle enum setting requires a display refresh.
	    /// </summary>
	    /// <param name="oldStyle">The JobApplicationStyle enum of the settings object before the change.</param>
	    /// <param name="newStyle">The JobApplicationStyle enum of the settings object after the change.</param>
	    /// <returns>True if the change to the settings requires a display refresh, false otherwise.</returns>
	    private bool DoesStyleChangeRequireDisplayUpdate(JobApplicationStyle oldStyle, JobApplicationStyle newStyle)
        {
            // Always false outside CMP. Under CMP, a change between two styles for which
            // ShowIntegratedDesignDisplay gives the same result also returns false, so no rebuild
            // happens.
            return ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CMP) && 
                !BuildingCodeUtility.ShowIntegratedDesignDisplay(oldStyle).Equals(BuildingCodeUtility.ShowIntegratedDesignDisplay(newStyle));
        }

        #endregion

		#endregion

		#region IJobSettingsConsumer Members

		[Browsable(false)]
		public System.Guid SettingsID
		{
			get
			{
				
				// A fixed identifier, the same GUID the truss wrapper returns.
				return new Guid("2F3B1AA2-76D9-43bb-9CDD-B24297041505");
			}
		}

		#endregion

		#region ILoadingStandardJobSettingsDisplayConsumer Members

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

		#region IJobApplicationStyleDisplayConsumer Members

		/// <summary>
		/// Gets or Sets the JobApplicationStyle for the associated job.
		/// </summary>
		[Browsable(false)]
		public JobApplicationStyle JobApplicationStyle
		{
			get
			{
				return jobApplicationStyle;
			}
			set
			{
				// Setting the same style does nothing. The field changes before the check, but
				// children are only rebuilt when DoesStyleChangeRequireDisplayUpdate says so;
				// otherwise they keep the style given at the last rebuild.
				if (jobApplicationStyle != value)
				{
                    // Store the old JobApplicationStyle value.
                    JobApplicationStyle oldJobApplicationStyle = jobApplicationStyle;

                    // Update the JobApplicationStyle.
                    jobApplicationStyle = value;

                    // If CMP and JobApplicationStyle has changed symbol displays, update display
                    if (DoesStyleChangeRequireDisplayUpdate(oldJobApplicationStyle, jobApplicationStyle))
                    {
                        // Update the display.
                        UpdateCodeComposites();
                    }
				}
			}
		}

		#endregion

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
            // The class is sealed, so this is always this type's full name, the same key the truss
            // wrapper returns.
            get
            {
                //Make sure you call ToString directly on the type.
                // Do NOT call ToString on the return value object -- the return value is a Type object and it will return invalid system information
                return this.GetType().ToString();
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

	}
}
