using System;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.Shared.Utilities;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// DisplayTrussSetdownProperties is the property object that holds all the parameters for the Setdowns
	/// </summary>
	[Serializable]
	public class DisplayTrussSetdownProperties : DisplayPropertiesBase, IJobSettings
	{
		#region Nested Classes/Interfaces
		//==============================================================================================
		/// <summary>Enum for the setdown measurement method shown in the GUI</summary>
		public enum DisplaySetdownMethod
		{
			Perpendicular = 0,
			Vertical
        }


		#endregion Nested Classes/Interfaces

		/// <summary>
		/// Every display property reads and writes through this object, which is returned by
		/// GetBaseProperties and so also by Properties.
		/// </summary>
		private TrussSetdownProperties properties;

		//==============================================================================================
		#region Constructors
		/// <summary>
		/// DisplayTrussSetdownProperties - No Parameter Constructor
		/// </summary>
		public DisplayTrussSetdownProperties()
		{
			this.properties = new TrussSetdownProperties();
		}

		/// <summary>
		/// DisplayTrussSetdownProperties - Active Constructor which takes a parameter
		/// </summary>
		/// <param name="p">Setdown Default Properties</param>
		public DisplayTrussSetdownProperties(TrussSetdownProperties p)
		{
			// A null argument gives default setdown properties. Any other argument is copied, so
			// edits in the grid do not reach the caller's instance.
			if (p == null)
			{
				this.properties = new TrussSetdownProperties();
			}
			else
			{
				this.properties = new TrussSetdownProperties(p);
			}
		}

		/// <summary>
		/// InitializeDisplayDefaultValues - InitializeDisplayDefaultValues
		/// </summary>
		public override void InitializeDisplayDefaultValues()
		{
			// The base defaults are set first, and then the wrapped setdown properties are reset
			// to their own defaults.
			base.InitializeDisplayDefaultValues();
			this.Properties.InitializeDefaultValues();
		}

		#endregion Constructors
		//==============================================================================================

		/// <summary>
		/// DisplaySetdown - The Setdown Amount.  Depending of the setdown type, this can be a perpendicular or a vertical distance
		/// </summary>
		/// <value></value>
		[SortHint(10)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_AMOUNT)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_AMOUNT_DESCRIPTION)]
		public Distance DisplaySetdown
		{
			get
			{
				// The amount is limited to the range from one sixteenth of an inch up to ten
				// inches, with both bounds converted to internal units. Zero cannot be entered
				// here, unlike the slope setdown.
				return new Distance((float)this.Properties.Setdown,
					UnitsFactory.DefaultInstance.DistanceToInternal(Units.TolSixteenthInchToInternal, Units.LengthUnits.IF),
					UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Units.LengthUnits.IF));
			}
			set
			{
				this.Properties.Setdown = value.Value;
			}
		}

        /// <summary>
        /// DisplayEndSlope - The End Slope
        /// </summary>
        /// <value></value>
        [SortHint(20)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.END_SLOPE)]
        [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.END_SLOPE_DESCRIPTION)]
        [DynamicBrowsable("ShouldDisplayEndSlope")]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Slope DisplayEndSlope
        {
            get
            {
                // The end slope may range from 0 up to 99 degrees, converted to internal angle
                // units.
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Slope((float)this.Properties.EndSlope, 0.0f,
                     LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal(99.0f, LormeNix.Foundation.Units.AngleMeasurementUnit.Degrees));
            }
            set
            {
                this.Properties.EndSlope = value.Value;
            }
        }

        /// <summary>
        /// Should display end slope is only for standalone setdown with bottom chord rise slope is selected.
        /// </summary>
        [Browsable(false)]
        public bool ShouldDisplayEndSlope
        {
            // The end slope is shown only for a standalone truss setdown, and only while the
            // object is viewed as properties.
            get { return this.Properties.IsUsedForStandaloneTrussSetdown && ViewedAsProperties; }
        }

		/// <summary>
		/// DisplaySlopeSetdown - The Slope Setdown Amount
		/// </summary>
		/// <value></value>
		[SortHint(11)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.MAXIMUM_RISE_ALLOWED_FOR_BOTTOM_CHORD)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.MAX_AMT_ALLOWED_TO_BOTTOMCHORD_RIZE)]
		public Distance DisplaySlopeSetdown
		{
			get
			{
				// The slope setdown ranges from 0 to 10 inches, so zero is allowed here, unlike
				// the main setdown amount.
				return new Distance((float)this.Properties.SlopeSetdown,
                    UnitsFactory.DefaultInstance.DistanceToInternal(0f, Daldaren.Shared.Units.LengthUnits.IF),
					UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Daldaren.Shared.Units.LengthUnits.IF));
			}
			set
			{
                this.Properties.SlopeSetdown = value.Value;
			}
		}

		/// <summary>
		/// DisplayMethod - Display the Selected Method (Perpendicular / Vertical Setdown Measurements)
		/// </summary>
		/// <value></value>
		[SortHint(20)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_METHOD_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_METHOD)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		public EnumPicker DisplayMethod
		{
			get
			{ 
				// The stored method is cast to the two-value display enum. The setter casts it
				// back, so this relies on both enums keeping matching numeric values.
				return new EnumPicker((DisplaySetdownMethod)this.Properties.Method);
			}
			set
			{
				this.Properties.Method = (SetdownInfo.SetdownMethod)(DisplaySetdownMethod)((StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// DisplayTypeSetdown - Display the Type Setdown (Standard, Bottom Chord Rise, Setdown and Setback, Specified Setback, or Setdown to Vertical at First)
		/// </summary>
		/// <value></value>
		[SortHint(30)]
		[RefreshProperties(RefreshProperties.All)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_TYPE_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_TYPE)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		public EnumPicker DisplayTypeSetdown
		{
			get
            {
				// For a single truss, a saved "setdown to vertical at first truss" is reset to
				// standard setdown when it is read, and that option is removed from the list.
				// Reading this property can therefore change the stored type.
				EnumPicker ep = new EnumPicker(this.Properties.TypeSetdown);
                
				if (this.IsPropertyForSingleTruss)
				{
					if (this.Properties.TypeSetdown == SetdownType.SetdownFirstTruss)
					{
                        this.Properties.TypeSetdown = SetdownType.StandardSetdown;
                        ep = new EnumPicker(this.Properties.TypeSetdown);
					}

					//Remove the Set down to Vertical at First... item from the list of items to display
					for (int i = ep.Contents.Count - 1; i >= 0; i--)
					{
                        // The loop runs backwards so that removing an item does not shift indexes
                        // still to be checked. It stops after the first match because the option
                        // appears only once.
                        if (ep.Contents[i].data.Equals(SetdownType.SetdownFirstTruss))
						{
							ep.RemoveAt(i);
							break;
						}
					}
				}
				return ep;
            }
			set
			{
                // RefreshProperties.All makes the grid re-query the browsable and read-only flags,
                // because setback, step and overframe all depend on this type.
                this.Properties.TypeSetdown = (SetdownType)(SetdownType)((StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// DisplaySetback - Display the Distance from the edge of the Truss to the intended target
		/// </summary>
		/// <value></value>
		[SortHint(40)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_SETBACK_DESCRIPTION)]
		[DynamicReadOnly("ReadOnlySetback")]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.SETBACK)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		public Distance DisplaySetback
		{
			get
			{
				// Setback is limited to 0 to 50 inches. It can be edited only when the type is
				// Specified Setback; see ReadOnlySetback.
				return new Distance(this.Properties.Setback,
					UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.IF),
					UnitsFactory.DefaultInstance.DistanceToInternal(50.0f, Units.LengthUnits.IF));
			}
			set
			{
				this.Properties.Setback = value.Value;
			}
		}

		/// <summary>
		/// DisplayChordEnd - Display the Chord End Type (Apply Extensions, Retain Ears or No Extensions)
		/// </summary>
		/// <value></value>
		[SortHint(50)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.CHORD_END_TYPE_SETDOWN_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CHORD_END_TYPE_SETDOWN)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
        [RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayChordEnd
		{
			get
			{
				return new EnumPicker(this.Properties.ChordEndType);
			}
			set
			{
                this.Properties.ChordEndType = (SetdownInfo.ChordExtension)(SetdownInfo.ChordExtension)((StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// DisplayEndCutType - Display the End Cut Type (All Web Members, Vertical Webs Skipped, Diagonal Webs Skipped)
		/// </summary>
		/// <value></value>
		[SortHint(55)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.END_CUT_TYPE_NTH_SETDOWN)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.END_CUT_TYPE_SETDOWN_DESCRIPTION)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[DynamicBrowsable("EndCutTypeIsBrowsable")]
		public TrussEndCutControl DisplayEndCutType
		{
			get
			{
				// The control is built from the left end cut only. The setter writes the same
				// value to both ends, so the two ends always share one end cut type from this
				// grid.
				return new TrussEndCutControl((int)this.Properties.LeftEndCutType);
			}
			set
			{
                this.Properties.LeftEndCutType = (TrussProperties.TrussEndCut)value.CurrentEdge.EnumValue;
				this.Properties.RightEndCutType = (TrussProperties.TrussEndCut)value.CurrentEdge.EnumValue;
			}
		}

		/// <summary>
		/// EndCutTypeIsBrowsable - True when chord extensions are applied
		/// </summary>
		[Browsable(false)]
		public bool EndCutTypeIsBrowsable
		{
			// The end cut type is shown only when the chord end type is Apply Extensions.
			// DisplayChordEnd refreshes the grid so this is checked again after a change.
			get { return this.Properties.ChordEndType == SetdownInfo.ChordExtension.ApplyExtensions; }
		}

		/// <summary>
		/// DisplayStep - Display True/False whether there is a Step type
		/// </summary>
		/// <value></value>
		[SortHint(60)]
		[RefreshProperties(RefreshProperties.All)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[DynamicBrowsable("StepBrowsable")]
		public YesNo DisplayStep
		{
			get
			{
				return new YesNo(this.Properties.Stepped);
			}
			set
			{
				this.Properties.Stepped = value.Value;
			}
		}

		/// <summary>
		/// DisplayStepInterval - Display the Setdown Step Interval
		/// </summary>
		/// <value></value>
		[SortHint(70)]
		[RefreshProperties(RefreshProperties.All)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP_INTERVAL_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP_INTERVAL)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[DynamicBrowsable("StepIntervalBrowsable")]
		public Quantity DisplayStepInterval
		{
			get
			{
                // The interval must be at least 1. An interval of 1 hides the start position and,
                // while stepping is on, blocks overframe.
                return new Quantity(this.Properties.SteppedInterval, 1, Int32.MaxValue);
			}
			set
			{
                this.Properties.SteppedInterval = value.Value;
			}
		}

		/// <summary>
		/// DisplayStartPosition - Display theSetdown Step Start Position
		/// </summary>
		/// <value></value>
		[SortHint(80)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP_START_POSITION_DESCRIPTION)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.NTH_SETDOWN_STEP_START_POSITION)]
		[CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
		[DynamicBrowsable("StartPositionBrowsable")]
		public Quantity DisplayStartPosition
		{
			get
			{
                // The start position is 1-based, with a lower bound of 1.
                return new Quantity(this.Properties.SteppedStartPosition, 1, Int32.MaxValue);
			}
			set
			{
                this.Properties.SteppedStartPosition = value.Value;
			}
		}

        /// <summary>
        /// Overframe Browsable under a pre-condition
        /// </summary>
        [Browsable(false)]
        public bool OverframeBrowsable
        {
            get
            {
                // Overframe is offered only when three things hold: the chord ends keep ears or
                // get extensions; there is no stepping, or the step interval is greater than 1;
                // and the setdown type is not standard.
                if (this.properties.ChordEndType == SetdownInfo.ChordExtension.ApplyExtensions ||
                    this.properties.ChordEndType == SetdownInfo.ChordExtension.RetainEars)
                {
                    if (!this.properties.Stepped || (this.properties.Stepped && this.properties.SteppedInterval > 1))
                    {
                        if (this.properties.TypeSetdown != SetdownType.StandardSetdown)
                            return true;
                    }
                }
                return false;
            }
        }

        [SortHint(90)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.OVERFRAME)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.OVERFRAME_DESCRIPTION)]
        [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_CATEGORY, (ushort)0)]
        [DynamicBrowsable("OverframeBrowsable")]
        public EnumPicker Overframe
        {
            get
            {
                // No Overframe and Stubber For Heel Detail are removed from the choices, so only
                // the remaining overframe kinds can be picked here.
                Enum[] excludedEnumValues =
                {
                     OverframeType.None,
                     OverframeType.StubberForHeelDetail
                };
                return new EnumPicker(this.Properties.OverFrame, excludedEnumValues);

            }
            set
            {
                Properties.OverFrame = (OverframeType)((StringPicker)value).CurrentData;
            }
        }

        #region Browseables/Visibles/Readonlys
		/// <summary>
		/// Used in the PropertyGrid so that when this is True, the Setdown to Vertical at First option is not displayed as a choice
		/// </summary>
		[Browsable(false)]
		public bool IsPropertyForSingleTruss
		{
			get { return this.isPropertyForSingleTruss; }
			set { this.isPropertyForSingleTruss = value; }
		}
		/// <summary>
		/// This flag is not serialized, so after loading it is false until the caller sets it
		/// again.
		/// </summary>
		[NonSerialized]
		private bool isPropertyForSingleTruss = false;

		/// <summary>
		/// ReadOnlySetback - True when the Setdown Type is not Specified Setback
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlySetback
		{
			get { return (this.Properties.TypeSetdown != SetdownType.SpecifiedSetback); }
		}

		/// <summary>
		/// Properties
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public TrussSetdownProperties Properties
		{
			get
			{
				return this.GetBaseProperties() as TrussSetdownProperties;
			}
		}

		/// <summary>
		/// StepBrowsable
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public bool StepBrowsable
		{
			get
			{
				// Stepping never applies to a standard setdown or to a standalone truss setdown.
				return (this.Properties.TypeSetdown == SetdownType.StandardSetdown ? false : !this.Properties.IsUsedForStandaloneTrussSetdown);
			}
		}

		/// <summary>
		/// StepIntervalBrowsable
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public bool StepIntervalBrowsable
		{
			get
			{
				// The interval is shown only while stepping is visible and turned on.
				// StepBrowsable already rules out the standalone case.
				return (this.StepBrowsable && this.Properties.Stepped && !this.Properties.IsUsedForStandaloneTrussSetdown);
			}
		}

		/// <summary>
		/// StartPositionBrowsable
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public bool StartPositionBrowsable
		{
			get
			{
				// The start position matters only when the step interval skips trusses, that is,
				// when the interval is greater than 1.
				return (this.StepIntervalBrowsable && this.Properties.SteppedInterval > 1 && !this.Properties.IsUsedForStandaloneTrussSetdown);
			}
		}
		#endregion Browseables/Visibles/Readonlys

		/// <summary>
		/// GetDisplayImage - Return the 32x32 Display Setdown image
		/// </summary>
		/// <returns>
		/// Image
		/// </returns>
		public override System.Drawing.Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetImage("truss.setdownTruss.ico");		//32x32
		}

		/// <summary>
		/// DisplayPropertyName - Name of the Setdown
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.SETDOWN); }
		}

		/// <summary>
		/// DisplayPropertyTypeName - String name of the Setdown type
		/// </summary>
		/// <value></value>
        [Browsable(false)]
		public override string DisplayPropertyTypeName
		{
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.SETDOWN_TYPE_NAME); }
		}
	
		/// <summary>
		/// SettingDefaultCategory - The Default Category for the Setdown Type
		/// </summary>
		/// <value></value>
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Roof_Truss; }
		}

		/// <summary>
		/// GetBaseProperties - Get the TrussSetdownProperties
		/// </summary>
		/// <returns></returns>
		public override PropertiesBase GetBaseProperties()
		{
			return this.properties;
		}


		/// <summary>
		/// Read accessor for setttings id.
		/// </summary>
        [Browsable(false)]
		public Guid SettingsID
		{
			// This fixed ID identifies these settings in saved jobs and defaults. Changing it
			// would separate them from settings already stored under it.
			get { return new System.Guid("0E0372FE-8A77-4200-9401-44F218FA01A2"); }
		}

	}
}
