/*
 * Adapts a MechZoneProperties object for a property grid. Most public properties wrap one field of
 * the contained object in a bounded editor value (Distance, AreaLoad, Mass, EnumPicker and
 * others), build that value fresh on each get, and write the edited value back on set. Private
 * flag properties are named by string in Dynamic* attributes and decide which rows are shown or
 * read-only. Some flags come from the MechZoneUsage given to the constructor, others from current
 * field values or the active program configuration. RefreshProperties.All on most rows makes the
 * grid re-read those flags after an edit, so dependent rows appear or disappear.
 */
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Resources;
using Daldaren.LocalizedStrings;
using LormeNix.Materials.Common;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using LormeNix.EntityType.BusinessEntities;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Every grid edit is written straight into the contained MechZoneProperties, so callers read
	/// results back through Properties or ContainedProperties after editing.
	/// </summary>
	public class DisplayMechZoneProperties : DisplayPropertiesBase
	{
#region Class Variables

		/// <summary>
		/// Candidate names for DisplaySchemes. This stays null until SchemeNames is assigned,
		/// because neither constructor sets it.
		/// </summary>
		private List<string>		_schemeNames;
		/// <summary>
		/// The object every Display property reads and writes. ContainedProperties and Properties
		/// both return this same reference.
		/// </summary>
		private MechZoneProperties	_containedProperties;

		/// <summary>
		/// The view this instance is built for. It is assigned only in the two-argument
		/// constructor, and the OnlyShow and ReadOnlyForTrussElevation flags test it.
		/// </summary>
		private MechZoneUsage		_usage;
	

#endregion //Class Variables

#region Properties
	
		[Browsable(false)]
		public List<string> SchemeNames
		{
			get { return _schemeNames; }
			set { _schemeNames = value; }
		}

		/// <summary>
		/// Read-only access to the same field that the settable Properties exposes.
		/// </summary>
		[Browsable(false)]
		public MechZoneProperties ContainedProperties
		{
			get { return _containedProperties; }
		}

#endregion //PROPERTIES

#region CONSTRUCTORS
		
		/// <summary>
		/// Leaves _usage at its default enum value and _schemeNames null, so SchemeNames must be
		/// set before DisplaySchemes is read.
		/// </summary>
		public DisplayMechZoneProperties() : base()
		{
			_containedProperties = new MechZoneProperties();
		}

		public DisplayMechZoneProperties(MechZoneProperties props, MechZoneUsage usage)
			: base()
		{
			// A null props still yields a usable empty object. Otherwise a new MechZoneProperties
			// is built from props, so assignments through this wrapper land on that new instance,
			// not on the object passed in.
			if (props != null)
			{
				_containedProperties = new MechZoneProperties(props);
			}
			else
			{
				_containedProperties = new MechZoneProperties();
			}

			_usage = usage;

		}

		/// <summary>
		/// The display name and the type name are the same localized text.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return DisplayPropertyTypeName; }
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.CLI_MECHZONE); }
		}


		/// <summary>
		/// Assigning here swaps the object that every Display property reads and writes, including
		/// ContainedProperties.
		/// </summary>
		[Browsable(false)]
		public MechZoneProperties Properties
		{
			get { return _containedProperties; }
			set { _containedProperties = value; }
		}


		/// <summary>
		/// True for TrussView and TrussElevationInput. It gates DisplayLocation and DisplayWidth.
		/// </summary>
		private bool OnlyShowForTruss
		{
			get
			{
				return (_usage == MechZoneUsage.TrussView || _usage ==  MechZoneUsage.TrussElevationInput);
			}
		}

		/// <summary>
		/// Only TrussElevationHiddenLocation, which gets DisplayNewShapeWidth and no Location row.
		/// </summary>
		private bool OnlyShowForNewShapeTruss
		{
            get
            {
                return (_usage == MechZoneUsage.TrussElevationHiddenLocation);
            }
		}

		
		/// <summary>
		/// Gates vertical height, horizontal length, justification, angle and threshold height.
		/// </summary>
		private bool OnlyShowForPlanView
		{
			get
			{
                return (_usage == MechZoneUsage.PlanView);
            }
		}


		/// <summary>
		/// Only TrussView, so Location and Width are visible but locked there, and stay editable in
		/// TrussElevationInput.
		/// </summary>
		private bool ReadOnlyForTrussElevation
		{
			get
			{
				return (_usage == MechZoneUsage.TrussView);
            }
		}

		/// <summary>
		/// Builds a closed outline for the justification picture: five points with the length on X
		/// and the width on Y, ending back at the origin. Values that round below 1 become 4. For
		/// example, Width 2.6 and Length 0.3 round to 3 and 0, so l becomes 4 and the points are
		/// (0,0),(0,3),(4,3),(4,0),(0,0). Math.Round rounds halves to even, so 2.5 gives 2 and 0.5
		/// gives 0, which then becomes 4.
		/// </summary>
		private Point[] originPicturePoints
		{
			get
			{
				int w = (int)Math.Round(ContainedProperties.Width);
				int l = (int)Math.Round(ContainedProperties.Length);
				if (w < 1) w = 4;
				if (l < 1) l = 4;
				return new Point[] { new Point(0, 0), new Point(0, w), new Point(l, w), new Point(l, 0), new Point(0, 0) };
			}
		}


		/// <summary>
		/// The butt cut needs a collar tie other than NoCollarTie and MaintainWebs off. Turning
		/// MaintainWebs on also hides the collar tie option through ShowCollarTie, but the stored
		/// CollarTieOption keeps its value.
		/// </summary>
		private bool ShowCollarTieButtCut
		{
			get
			{
				return ContainedProperties.CollarTieOption != MechZoneCollarTieOption.NoCollarTie && !ContainedProperties.MaintainWebs;
			}
		}

		/// <summary>
		/// The length row shows for any stacked type except No_StackedBC and Eave. So Eave shows
		/// the material row but no length row.
		/// </summary>
		private bool ShowBCLength
		{
			get
			{
				return ContainedProperties.StackedBCType != MechZoneStackedBCType.No_StackedBC && !(ContainedProperties.StackedBCType == MechZoneStackedBCType.Eave);
			}
		}

		/// <summary>
		/// Any stacked type except No_StackedBC, Eave included.
		/// </summary>
		private bool ShowBCMaterial
		{
			get
			{
				return (ContainedProperties.StackedBCType != MechZoneStackedBCType.No_StackedBC);
			}
		}

		private bool ShowCollarTie
		{
			get
			{
				return !ContainedProperties.MaintainWebs;
			}
		}

		/// <summary>
		/// The floor live and dead loads share these limits: zero up to 500 lb_ft2 converted to
		/// internal units.
		/// </summary>
		private float AreaLoadMin
		{
			get 
			{
				return 0.0f;
			}
		}
		private float AreaLoadMax
		{
			get
			{
				return UnitsFactory.DefaultInstance.AreaLoadToInternal(500, Units.PressureUnits.lb_ft2);
			}
		}

		/// <summary>
		/// Only UserDefined reveals the user load and user width rows.
		/// </summary>
		private bool IsACUserDefined
		{
			get
			{
                return (ContainedProperties.ACLoadingType == MechZoneACLoadType.UserDefined);
            }
		}

		/// <summary>
		/// Every type except None shows the centerline row. DisplayACAppliedLocation has no such
		/// flag and stays visible even for None.
		/// </summary>
		private bool ShowACFields
		{
			get
			{
				return (ContainedProperties.ACLoadingType != MechZoneACLoadType.None);
			}
		}

		/// <summary>
		/// The label and description pair switches on whether Digit38GableDesign is the current
		/// configuration. Both use the same test, so they always change together.
		/// </summary>
		private string DeckingOffsetLabel
		{
			get
			{
				if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Digit38GableDesign))
				{
					return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.TPO_MECHZONE_BRACKET_GABLEEND_OFFSET);
				}
				else
				{
					return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.TPO_MECHZONE_BRACKET_LOWER_THRHOLD_OFFSET);
				}
			}
		}

		private string DeckingOffsetDescription
		{
			get
			{
				if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Digit38GableDesign))
				{
					return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.TPO_MECHZONE_BRACKET_GABLEEND_OFFSET_DESCRIPTION);
				}
				else
				{
					return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.TPO_MECHZONE_BRACKET_LOWER_THRHOLD_OFFSETDESC);
				}
			}
		}

		/// <summary>
		/// The supporting chord is editable only for Runners. For every other method it is locked,
		/// and the DisplaySupportMethod setter can force its value.
		/// </summary>
		private bool ReadOnlySupportingChord
		{
			get
			{
				if (_containedProperties.SupportMethod == MechZoneProperties.SupportMethodType.Runners)
				{
                    return false;
                }
				return true;
            }
        }

		/// <summary>
		/// The runner count row exists only for Runners, the same case in which the chord is
		/// unlocked.
		/// </summary>
		private bool BrowsableRunnerQuantity
		{
			get
			{
				if (_containedProperties.SupportMethod == MechZoneProperties.SupportMethodType.Runners)
				{
					return true;
				}
				return false;
				
			}
		}


#endregion

#region Truss View & Editor

		/// <summary>
		/// The config attribute passes the complement of the two gable-design configurations, so
		/// this row is shown outside both of them. The other rows marked the same way follow this
		/// rule too.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Strings.ID.TPO_MECHZONE_CATEGORY_INFO), 5)]
		[SortHint(1)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_MODELED_SCHEME)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_MODELED_SCHEME)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public StringPicker DisplaySchemes
		{
			get
			{
				// This copies SchemeNames so the insert below never changes the caller's list. A
				// null SchemeNames makes this constructor throw ArgumentNullException.
				List<string> schemeNames = new List<string>(SchemeNames);
				
				// If the current scheme is not among the candidates, it is put first so the picker
				// can still show it as selected. For example, with candidates A and B and
				// SchemeUsed C, the picker lists C, A, B with C selected.
				if(!schemeNames.Contains(ContainedProperties.SchemeUsed))
					schemeNames.Insert(0, ContainedProperties.SchemeUsed);
				
				return new StringPicker(schemeNames, ContainedProperties.SchemeUsed);
			}
			set
			{
				// If CurrentData is not a string, the as cast stores null as SchemeUsed.
				ContainedProperties.SchemeUsed = value.CurrentData as String;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHintAttribute(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(15)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_LOCATION_X)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_LOCATION_X)]
		[DynamicReadOnly("ReadOnlyForTrussElevation")]
		[DynamicBrowsable("OnlyShowForTruss")]
		public Distance DisplayLocation
		{
			get
			{
				// Limits are 1 to 100 in FIS units converted to internal units. Each Distance row
				// follows this pattern with its own limits, and the wrapper receives them
				// alongside the stored value.
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.Location, minDistance, maxDistance);
			}
			set
			{
				// Only the numeric value is stored back; the limits are rebuilt on the next get.
				ContainedProperties.Location = value.Value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(20)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_WIDTH)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_WIDTH)]
		[DynamicReadOnly("ReadOnlyForTrussElevation")]
		[DynamicBrowsable("OnlyShowForTruss")]
		public Distance DisplayWidth
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.Width, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.Width = value.Value;
			}
		}
		
		/// <summary>
		/// This edits the same Width field as DisplayWidth but is never read-only, and it appears
		/// only in the hidden-location truss view.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHintAttribute(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(21)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_WIDTH)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_WIDTH)]
		[DynamicBrowsable("OnlyShowForNewShapeTruss")]
		public Distance DisplayNewShapeWidth
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);

				return new Distance(ContainedProperties.Width, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.Width = value.Value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(20)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_VERTICAL_HEIGHT)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_VERTICAL_HEIGHT)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public Distance DisplayVerticalHeight
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);

				// The plan-view vertical height is stored in Width, so it shares one value with
				// DisplayWidth and DisplayNewShapeWidth.
				return new Distance(ContainedProperties.Width, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.Width = value.Value;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(22)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_HORIZONTAL_LENGTH)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_HORIZONTAL_LENGTH)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public Distance DisplayLength
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);

				return new Distance(ContainedProperties.Length, minDistance, maxDistance);
			}
			set
			{
				// The horizontal length is the only row that writes Length, which the outline
				// picture also reads.
				ContainedProperties.Length = value.Value;
            }	
        }

		/// <summary>
		/// With no Dynamic attributes, height is shown in every usage and configuration.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(25)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_HEIGHT)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_HEIGHT)]
		public Distance DisplayHeight
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.Height, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.Height = value.Value;
			}
		}
		
		/// <summary>
		/// The lower limit is 0 here, not 1, so a zero offset is allowed. There is no
		/// RefreshProperties, because no flag depends on this value.
		/// </summary>
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOCATION, 10)]
		[SortHint(28)]
		[DynamicDisplayName("DeckingOffsetLabel")]
		[DynamicDescription("DeckingOffsetDescription")]
		public Distance DisplayThesholdOffset
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, Units.LengthUnits.FIS);

				return new Distance(ContainedProperties.LowerThresholdOffset, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.LowerThresholdOffset = value.Value;
			}
		}

		/// <summary>
		/// Changing this refreshes the grid, and ShowCollarTie and ShowCollarTieButtCut then hide
		/// or show the collar tie rows.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_STYLE, 20)]
		[SortHint(30)]
		[LocDisplayName(Strings.ID.TPO_TRUSS_MAINTAIN_WEBCONFIGURATION)]
		[LocDescription(Strings.ID.TPO_TRUSS_MAINTAIN_WEBCONFIGURATION_DESCRIPTION)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public YesNo DisplayMaintainWebs
		{
			get
			{
				return new YesNo(ContainedProperties.MaintainWebs);
			}
			set
			{
				ContainedProperties.MaintainWebs = value.Value;
            }
		}


		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_STYLE, 20)]
		[SortHint(35)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_COLLARTIE)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_COLLARTIE)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("ShowCollarTie")]
        public EnumPicker DisplayCollarTieOption
		{
			get
			{
			    return new EnumPicker(ContainedProperties.CollarTieOption);
			}
			set
			{
                // The picker's CurrentData is read through a StringPicker cast and then cast to
                // the enum.
                ContainedProperties.CollarTieOption = (MechZoneCollarTieOption)((StringPicker)value).CurrentData;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_STYLE, 20)]
		[SortHint(40)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_COLLARTIEBUTTCUT)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_COLLARTIEBUTTCUT)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("ShowCollarTieButtCut")]
        public Distance DisplayCollarTieButtCut
		{
			get
			{
				// The butt cut is limited to 0 through 6 FIS units.
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(6.0f, Units.LengthUnits.FIS);

				return new Distance(ContainedProperties.CollarTieButtCutt, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.CollarTieButtCutt = value.Value;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_STYLE, 20)]
		[SortHint(45)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_UNINHABITABLE)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_UNINHABITABLE)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public YesNo DisplayUninhabitable
		{
			get
			{
				return new YesNo(ContainedProperties.UnInhabitable);
			}
			set
			{
				ContainedProperties.UnInhabitable = value.Value;
			}
		}

        #endregion Truss View & Editor

		#region Stacked BC

		/// <summary>
		/// A new stacked type triggers a refresh, so ShowBCMaterial and ShowBCLength are
		/// re-evaluated.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_BC, 30)]
		[SortHint(50)]
		[LocDisplayName(Strings.ID.TPO_STACKED_BC_TYPE)]
		[LocDescription(Strings.ID.TPO_STACKED_BC_TYPE_DESCRIPTION)]
        [DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public EnumPicker DisplayStackedBCType
		{
			get
			{
				return new EnumPicker(ContainedProperties.StackedBCType);
			}
			set
			{
                ContainedProperties.StackedBCType = (MechZoneStackedBCType)((StringPicker)value).CurrentData;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_BC, 30)]
		[SortHint(53)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_BC_MATERIAL)]
		[LocDescription(Strings.ID.TPO_MECHZONE_BC_MATERIAL_DESCRIPTION)]
        [DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("ShowBCMaterial")]
		public MaterialPicker DisplayBCMaterial
		{
			get
			{
                // FacilityAccessor comes from the base class and is handed to the picker with the
                // stored material.
                return new MaterialPicker (ContainedProperties.StackedBCMaterial, FacilityAccessor);
			}
			set
			{
                // Only the picker's DesignMaterialSelection is stored back.
                ContainedProperties.StackedBCMaterial = value.DesignMaterialSelection;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_BC, 30)]
		[SortHint(55)]
		[LocDisplayName(Strings.ID.TPO_STACKED_BC_LENGTH)]
		[LocDescription(Strings.ID.TPO_STACKED_BC_LENGTH_DESCRIPTION)]
        [DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("ShowBCLength")]
        public Distance DisplayStackedBCLength
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.StackedBCLength, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.StackedBCLength = value.Value;
            }			
        }

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_BC, 30)]
		[SortHint(58)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_DECKINGMATERIAL)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_DECKINGMATERIAL)]
		public DisplayNonDesignMaterial DisplayDeckingMaterial
		{
			get
			{
				// Reads through Properties rather than ContainedProperties, which is the same
				// field.
				return new DisplayNonDesignMaterial(Properties.DeckingMaterial, FacilityAccessor);
			}
			set
			{
				Properties.DeckingMaterial = value.MaterialSelection;
			}
		}

		#endregion Stacked BC

		#region CUSTOM LOADS

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(60)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_LIVELOAD)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_LIVELOAD)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public AreaLoad DisplayLiveLoad
		{
			get
			{
				// Both floor loads use AreaLoadMin and AreaLoadMax, so changing those two
				// properties changes both rows at once.
				return new AreaLoad(ContainedProperties.FloorLiveLoad, AreaLoadMin, AreaLoadMax);
			}
			set
			{
                ContainedProperties.FloorLiveLoad = value.Value;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(60)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_DEADLOAD)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_DEADLOAD)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public AreaLoad DisplayDeadLoad
		{
			get
			{
				return new AreaLoad(ContainedProperties.FloorDeadLoad, AreaLoadMin, AreaLoadMax);
			}
			set
			{
                ContainedProperties.FloorDeadLoad = value.Value;
            }
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(70)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_ACLOADTYPE)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_ACLOADTYPE)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
        public EnumPicker DisplayACLoadingType
		{
			get
			{
			    return new EnumPicker(ContainedProperties.ACLoadingType);
			}
			set
			{
                // A refresh after this setter lets ShowACFields and IsACUserDefined show or hide
                // the AC rows.
                ContainedProperties.ACLoadingType = (MechZoneACLoadType)((StringPicker)value).CurrentData;
            }
		}

		/// <summary>
		/// This row has neither RefreshProperties nor a DynamicBrowsable flag, so it does not
		/// depend on the AC loading type.
		/// </summary>
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint (72)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_AC_APPLIED_LOCATION)]
		[LocDescription(Strings.ID.TPO_MECHZONE_AC_APPLIED_LOCATION_DESCRIPTION)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		public EnumPicker DisplayACAppliedLocation
		{
			get
			{
				return new EnumPicker(ContainedProperties.AC_AppliedLocation);
			}
			set
			{
				ContainedProperties.AC_AppliedLocation = (MechZoneACAppliedLocation)(((StringPicker)value).CurrentData);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(75)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_AC_CENTERLINE)]
		[LocDescription(Strings.ID.TPO_MECHZONE_AC_CENTERLINE_DESCRIPTION)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("ShowACFields")]
        public Distance DisplayACCenterLine
		{
			get
			{
                float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.AC_CenterlineLocation, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.AC_CenterlineLocation = value.Value;
            }			
        }

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(80)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_AC_USERLOAD)]
		[LocDescription(Strings.ID.TPO_MECHZONE_AC_USERLOAD_DESCRIPTION)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("IsACUserDefined")]
        public ConcentratedLoad DisplayACUserLoad
		{
			get
			{
				// These limits are forces, 0 to 9999 lb, despite the variable names.
				float minDistance = UnitsFactory.DefaultInstance.ForceToInternal(0, Units.ForceUnits.lb);
				float maxDistance = UnitsFactory.DefaultInstance.ForceToInternal(9999, Units.ForceUnits.lb);
				
				return new ConcentratedLoad(ContainedProperties.AC_UserLoad, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.AC_UserLoad = value.Value;
            }			
        }

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(85)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_AC_USERLOAD_WIDTH)]
		[LocDescription(Strings.ID.TPO_MECHZONE_AC_USERLOAD_WIDTH_DESCRIPTION)]
		[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Digit38GableDesign | LormeNix.Settings.Configuration.Digit42GableDesign))]
		[DynamicBrowsable("IsACUserDefined")]
        public Distance DisplayACUserWidth
		{
			get
			{
                float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, Units.LengthUnits.FIS);
				
				return new Distance(ContainedProperties.AC_UserWidth, minDistance, maxDistance);
			}
			set
			{
                ContainedProperties.AC_UserWidth = value.Value;
            }			
        }

		/// <summary>
		/// Passed without the complement, this row appears only under Digit38GableDesign, the
		/// reverse of the AC and floor load rows. Limits are 0 to 9999 kg.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(90)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_UNIT_WEIGHT)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_UNIT_WEIGHT)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.Digit38GableDesign)]
		public Mass DisplayUnitWeight
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.MassToInternal(0, Units.MassUnits.kg);
				float maxDistance = UnitsFactory.DefaultInstance.MassToInternal(9999, Units.MassUnits.kg);

				return new Mass(ContainedProperties.UnitMass, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.UnitMass = value.Value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(95)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_UNIT_POUNDS)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_UNIT_POUNDS)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.Digit38GableDesign)]
		public Mass DisplayUnitCapacity
		{
			get
			{
				float minDistance = UnitsFactory.DefaultInstance.MassToInternal(0, Units.MassUnits.kg);
				float maxDistance = UnitsFactory.DefaultInstance.MassToInternal(9999, Units.MassUnits.kg);

				return new Mass(ContainedProperties.UnitCapacity, minDistance, maxDistance);
			}
			set
			{
				// The value is stored through an explicit float cast on Mass rather than through
				// .Value as in DisplayUnitWeight.
				ContainedProperties.UnitCapacity = (float)value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(100)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_SUPPORT_METHOD)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_SUPPORT_METHOD)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.Digit38GableDesign)]
		public EnumPicker DisplaySupportMethod
		{
			get
			{
				return new EnumPicker(ContainedProperties.SupportMethod);
			}
			set
			{
				// The method is stored first, and then the stored value is tested. Choosing
				// Hangers forces the chord to BottomChord, and because the chord row is locked for
				// every method except Runners, that forced value is what the grid then shows.
				ContainedProperties.SupportMethod = (MechZoneProperties.SupportMethodType)((StringPicker)value).CurrentData;
				if (ContainedProperties.SupportMethod == MechZoneProperties.SupportMethodType.Hangers)
				{
					ContainedProperties.SupportingChord = MechZoneProperties.SupportingChordType.BottomChord;
				}
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(105)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_SUPPORTING_CHORD)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_SUPPORTING_CHORD)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.Digit38GableDesign)]
		[DynamicReadOnly("ReadOnlySupportingChord")]
		public EnumPicker DisplaySupportingChord
		{
			// Read-only unless the support method is Runners, following ReadOnlySupportingChord.
			get
			{
				return new EnumPicker(ContainedProperties.SupportingChord);
			}
			set
			{
				ContainedProperties.SupportingChord = (MechZoneProperties.SupportingChordType)((StringPicker)value).CurrentData;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_LOAD, 40)]
		[SortHint(110)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_RUNNER_QUANTITY)]
		[LocDescription(Strings.ID.TPO_MECHZONE_DESCRIPTION_RUNNER_QUANTITY)]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.Digit38GableDesign)]
		[DynamicBrowsable("BrowsableRunnerQuantity")]
		public Quantity RunnerQuantity
		{
			get
			{
				// The stored count is cast to Int32, so any fraction is dropped. 2 and 3 are
				// passed after it, in the place where the other wrappers take their limits.
				return new Quantity((Int32)ContainedProperties.RunnerQuantity, 2, 3);
			}
			set
			{
				ContainedProperties.RunnerQuantity = value.Value;
			}
		}

		#endregion

		#region PLAN VIEW PROPERTIES

		[CategorySortHintAttribute(Strings.ID.TPO_MECHZONE_CATEGORY_PLANVIEW, 50)]
		[SortHint(115)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_BRACKET_JUSTIFICATION)]
		[LocDescription(Strings.ID.TPO_MECHZONE_BRACKET_JUSTIFICATION_DESC)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public Justification DisplayJustification
		{
			get
			{
				// Each get builds a new Justification. It allows every dock and edge location plus
				// center and none, and passes the outline points, the "NoImage" key and the image
				// resource namespace.
				Justification _justification = new Justification(
					Locations.DockLeft
					| Locations.DockRight
					| Locations.DockTop
					| Locations.DockBottom
					| Locations.DockNone
					| Locations.Bottom
					| Locations.Top
					| Locations.Right
					| Locations.Left
					| Locations.Center,
					originPicturePoints,
					"NoImage",
					"Daldaren.Shared.Properties.Justification.Images",
					false);

				// The stored lateral and medial positions are copied into the horizontal and
				// vertical parts, so the control opens on the saved choice at a fixed 160 by 160
				// size.
				_justification.ImageDrawFlag = true;
				_justification.horizontalJustification.Position = _containedProperties.ZoneLateralPosition;
				_justification.verticalJustification.Position = _containedProperties.ZoneMedialPosition;
				_justification.ControlSize = new Size(160, 160);
				return _justification;
			}
			set
			{
				// Horizontal maps back to lateral and vertical to medial, mirroring the getter.
				// Each is cast to the ObjectJustification enum.
				ContainedProperties.ZoneLateralPosition = (ObjectJustification.LateralPosition)value.horizontalJustification.Position;

				ContainedProperties.ZoneMedialPosition = (ObjectJustification.MedialPosition)value.verticalJustification.Position;
			}
		}

		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_PLANVIEW, 50)]
		[SortHint(120)]
		[LocDisplayName(Strings.ID.CLI_MEMBERTYPE_BRACKET_ANGLE)]
		[LocDescription(Strings.ID.CLI_MEMBERTYPE_BRACKET_ANGLE_DESC)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public Angle DisplayAngle
		{
			get
			{
				// The angle may run from -360 to 360 degrees, converted to internal angle units.
				return new Angle(ContainedProperties.Angle, UnitsFactory.DefaultInstance.AngleToInternal(-360.0f, Units.AngleUnits.Degrees), UnitsFactory.DefaultInstance.AngleToInternal(360.0f, Units.AngleUnits.Degrees));
			}
			set
			{
				ContainedProperties.Angle = value.Value;
			}
		}

		[CategorySortHint(Strings.ID.TPO_MECHZONE_CATEGORY_PLANVIEW, 50)]
		[SortHint(125)]
		[LocDisplayName(Strings.ID.TPO_MECHZONE_BRACKET_LOWHT)]
		[LocDescription(Strings.ID.TPO_MECHZONE_BRACKET_LOWHT_DESC)]
		[DynamicBrowsable("OnlyShowForPlanView")]
		public Distance DisplayThresholdHeight
		{
			get
			{
				// Threshold height uses the common 1 to 100 FIS limits and appears only in plan
				// view.
				float minDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1, Units.LengthUnits.FIS);
				float maxDistance = UnitsFactory.DefaultInstance.DistanceToInternal(100, Units.LengthUnits.FIS);

				return new Distance(ContainedProperties.LowerThresholdHeight, minDistance, maxDistance);
			}
			set
			{
				ContainedProperties.LowerThresholdHeight = value.Value;
			}
		}

		#endregion
    }
}
