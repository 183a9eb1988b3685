/*
 * Renders a wall panel's elevation graphic as a report custom item and publishes the options a
 * report designer can toggle for it. At design time it draws only a placeholder. At run time it
 * gathers every data row that shares the current row's panel ID and asks the job portal for the
 * wall's elevation drawing buffer. It then appends nailing regions and the enabled
 * auto-dimensions, rotates the result if asked, and hands it to a WPF primitive renderer. Option
 * values arrive through ApplySettings into the shared settings dictionary, which the Show…
 * properties read through IsSettingOn. Before rendering, SetVisibilities turns the renderer's mask
 * switches on or off from those values and from the job's own elevation display switches.
 */
using LormeNix.Structure.Reporting.Drawing;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
#region Using Directives
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.Displays;
using Daldaren.Entity;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.Geometry;
using Daldaren.Materials.API.ManufacturingViews;
using Daldaren.Materials.API.ModelAccess;
using Daldaren.Materials.Common;
using Daldaren.Materials.Model;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

using drawingColor = System.Drawing.Color;
#endregion

namespace LormeNix.Structure.Reporting.Panel.Elevation
{
	// Inside the namespace, so that it comes before the namespace LormeNix.Utilities.
	using Utilities = Daldaren.Woodwall.Utilities;
	/// <summary>
	/// Represents a report custom rendering item.
	/// </summary>
	public class ShowElevation : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
	{
		#region Variables        

		/// <summary>
		/// Option values supplied through ApplySettings, keyed by the same display names used in
		/// settingDefns. It stays null until ApplySettings runs. While it is null, every
		/// IsSettingOn lookup reads as true and the strip bracing and stud tie branches in
		/// SetVisibilities are skipped.
		/// </summary>
		Dictionary<string, object> settings;

		/// <summary>
		/// Option definitions offered to the report designer, built once in the constructor and
		/// returned as the same instance by GetSettingDefinitions.
		/// </summary>
		List<CriSettingDefinition> settingDefns;
		/// <summary>
		/// Backing store for DefaultSettings, filled lazily on first access, which happens during
		/// construction.
		/// </summary>
		Dictionary<string, bool> defaultSettings;
		/// <summary>
		/// Units service handed in through AcquireCriUnitsService and passed to the renderer; it
		/// stays null if that call never happens.
		/// </summary>
		private ICriUnitsService reportUnits;

		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of the ShowElevation class.
		/// </summary>
		public ShowElevation()
			: base()
		{
			// Each property is bound to a report field expression whose ActualValue
			// CreateDrawingVisual reads at render time. DesignerProperties exposes the same four
			// keys, so the names must stay in step.
			this.Properties.Add("DataRow", new BaseCRI.Property("=Fields!ThisRow.Value"));
			this.Properties.Add("LayerNumber", new BaseCRI.Property("=Fields!LayerNumber.Value"));
			this.Properties.Add("IsPrimaryLayer", new BaseCRI.Property("=Fields!IsPrimaryLayer.Value"));
			this.Properties.Add("IsStrapping", new BaseCRI.Property("=Fields!IsStrapping.Value"));

			// Builds the option list now, which also fills DefaultSettings because every Boolean
			// definition reads its default from it.
			CreateSettingDefinitions();
		}

		#endregion

		#region ICriSettingsManager Members
		/// <summary>
		/// Keeps a reference to the caller's dictionary, so changes the caller makes to it later
		/// are seen at the next render. Passing null returns the item to the all-on reading
		/// described for the settings field.
		/// </summary>
		void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings)
		{
			settings = newSettings;
		}

		string ICriSettingsManager.GetCriDescription()
		{
			return "Customize the elevation graphic.";
		}

		List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
		{
			// Returns the same list instance on every call, so a caller that modifies it changes
			// the options for this item.
			return settingDefns;
		}
		#endregion

		/// <summary>
		/// Moves from having Cripples(for wall) to Jack/Under Studs 
		/// either for Both PVL only or for both configurations.
		/// </summary>
		private string GetCrippleString
		{
			get
			{
				// The returned text doubles as the settings key, so the key differs between the
				// WoodFloor configuration and all others. DefaultSettings caches its keys once,
				// and CreateSettingDefinitions and ShowBPVTopandBottomCripples read this property
				// again, so the lookups only match while the configuration stays the same for this
				// object's life.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodFloor))
				{
					return "Draw Jack/Under Stud";
				}
				return "Draw BPV Top Cripples and Bottom Cripples";
			}
		}

		/// <summary>
		/// Moves from having Cripples(for wall) to Jack/Under Studs 
		/// either for Both PVL only or for both configurations.
		/// </summary>
		private string GetCrippleDescString
		{
			get
			{
				// Only the wording changes with configuration here; this text is never used as a
				// key.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodFloor))
				{
					return "If checked on, the Jack/Under Stud will be displayed on the Bottom Plate View of the Elevation Graphic.";
				}
				return "If checked on, the Top Cripples and Bottom Cripples will be displayed on the Bottom Plate View of the Elevation Graphic.";
			}
		}

		/// <summary>
		/// Moves from having Cripples(for wall) to Jack/Under Studs 
		/// either for Both PVL only or for both configurations.
		/// </summary>
		private string GetCrippleDimensionsString
		{
			get
			{
				// Like GetCrippleString, this text is the key for the cripple dimension option in
				// DefaultSettings, in settingDefns and in ShowBPVTopandBottomCrippleDimensions.
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodFloor))
				{
					return "Jack/Under Stud Dimensions";
				}
				return "BPV Top Cripple and Bottom Cripple Dimensions";
			}
		}

		/// <summary>
		/// Moves from having Cripples(for wall) to Jack/Under Studs 
		/// either for Both PVL only or for both configurations.
		/// </summary>
		private string GetCrippleDimensionsDescString
		{
			get
			{
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.WoodFloor))
				{
					return "If checked on, the Jack/Under Stud AutoDimensions will be displayed on the Bottom Plate View of the Elevation Graphic.";
				}
				return "If checked on, the Top Cripple and Bottom Cripple AutoDimensions will be displayed on the Bottom Plate View of the Elevation Graphic.";
			}
		}	

		private void CreateSettingDefinitions()
		{
			// Every Boolean definition takes its default by indexing DefaultSettings with its
			// exact name. Adding a Boolean option here without a matching DefaultSettings key
			// therefore throws KeyNotFoundException when the item is constructed. Defaults are
			// passed as the bool's string form, for example "True".
			this.settingDefns = new List<CriSettingDefinition>();
			// Each definition records the current value of category, which is reassigned twice
			// below to open the dimension and nailing-region groups.
			string category = "Elevation Graphic Options";
			settingDefns.Add(new CriSettingDefinition(category,
				   "Draw Part Labels",
				   "If checked on, the Part Labels will be drawn on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Draw Part Labels"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Draw Panel Shading",
				   "If checked on, the Pieces within the Panel will be drawn shaded. If checked, off, only the outline of the members will be drawn.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Draw Panel Shading"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Draw Sheet Members",
				   "If checked on, the system will draw the Sheathing members on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Draw Sheet Members"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Draw CAD objects",
				   "If checked on, the system will draw the CAD Object members on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Draw CAD objects"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Draw Worklines",
				   "If checked on, the system will draw the Work Lines members on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Draw Worklines"].ToString()));
			// Localized names from ReportStrings serve as keys here, so IsSettingOn and
			// DefaultSettings must call ReportStrings.Text with the same ID to find them.
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.DrawMaterialsStrappingMaterialLayers),
				   ReportStrings.Text(ReportStrings.ID.DrawMaterialsStrappingMaterialLayersDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.DrawMaterialsStrappingMaterialLayers)].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.DrawMaterialsSheathingMaterialLayers),
				   ReportStrings.Text(ReportStrings.ID.DrawMaterialsSheathingMaterialLayersDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.DrawMaterialsSheathingMaterialLayers)].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Display Dimension Labels",
				   "If checked on, the system will create the Dimension Labels on the end of the Autodimensions on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Display Dimension Labels"].ToString()));
			// Name and description come from the configuration-dependent properties above, so this
			// option's key follows the current configuration.
			settingDefns.Add(new CriSettingDefinition(category,
				   GetCrippleString,
				   GetCrippleDescString,
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[GetCrippleString].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.ShowIntersectingPanels),
				   ReportStrings.Text(ReportStrings.ID.ShowIntersectingPanelsDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.ShowIntersectingPanels)].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.ShowHoldownExcludedFramingRegion),
				   ReportStrings.Text(ReportStrings.ID.ShowHoldownExcludedFramingRegionDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.ShowHoldownExcludedFramingRegion)].ToString()));
			// Rotation choices in degrees. CreateDrawingVisual unboxes the chosen value as an int
			// and rotates the panel by it. The default is passed literally as "0" rather than
			// taken from DefaultSettings.
			List<string> FirstCrippleLocations = new List<string> { "0", "90", "180", "270" };
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.FirstCrippleLocation),
				   ReportStrings.Text(ReportStrings.ID.FirstCrippleLocationDesc),
				   SettingValueType.IntegerList,
				   FirstCrippleLocations,
				   "0"));

			#region Strip Bracing

			// List options store the chosen text itself, which SetVisibilities compares against
			// these same localized strings. The default is the first entry, the none choice.
			List<string> Bracing = new List<string> { ReportStrings.Text(ReportStrings.ID.ShowStripBracingNone), ReportStrings.Text(ReportStrings.ID.ShowStripBracingOnRight), ReportStrings.Text(ReportStrings.ID.ShowStripBracingOnLeft) };
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.ShowStripBracing),
				   ReportStrings.Text(ReportStrings.ID.ShowStripBracingDesc),
				   SettingValueType.List,
				   Bracing,
				   Bracing[0]));
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.ShowStripBracingLabels),
				   ReportStrings.Text(ReportStrings.ID.ShowStripBracingLabelsDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.ShowStripBracingLabels)].ToString()));

			#endregion

			#region StudTie

			// The default is the third entry, the one-side choice, which SetStudTieVisibility also
			// applies when no value is stored.
			List<string> StudTies = new List<string> { ReportStrings.Text(ReportStrings.ID.ShowStudTieNone), ReportStrings.Text(ReportStrings.ID.ShowStudTieBothSides), ReportStrings.Text(ReportStrings.ID.ShowStudTieOneSide) };
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.ShowStudTies),
				   ReportStrings.Text(ReportStrings.ID.ShowStudTiesDesc),
				   SettingValueType.List,
				   StudTies,
				   StudTies[2]));

			#endregion

			settingDefns.Add(new CriSettingDefinition(category,
									   ReportStrings.Text(ReportStrings.ID.ShowSheetBracingLabels),
									   ReportStrings.Text(ReportStrings.ID.ShowSheetBracingLabelsDesc),
									   SettingValueType.Boolean,
									   null,
									   DefaultSettings[ReportStrings.Text(ReportStrings.ID.ShowSheetBracingLabels)].ToString()));
			category = "Elevation Graphic Dimensions";
			settingDefns.Add(new CriSettingDefinition(category,
				   "Blocking",
				   "If checked on, Blocking autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Blocking"].ToString()));
			// Several names here and below end with a space, such as "Bracing " and "Stud
			// Locations ". The trailing space is part of the key and must match in DefaultSettings
			// and in every lookup.
			settingDefns.Add(new CriSettingDefinition(category,
				   "Bracing ",
				   "If checked on, Bracing Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Bracing "].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Chain Stud Dimension",
				   "Indicates which side of the studs the autodimension will measure to. None will generate no Stud Chain Dimension.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Chain Stud Dimension"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Header Height ",
				   "If checked on, Header Height Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Header Height "].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Header Extension",
				   "If checked on, Header Extension Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Header Extension"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Opening Drop Off Height",
				   "If checked on, Opening Drop Off Height Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Opening Drop Off Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Window Sill Height",
				   "If checked on, Window Sill Height Height Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Window Sill Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Internal Room",
				   "If checked on, Internal Room Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Internal Room"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Left Wall Height",
				   "If checked on, the Left Wall Height Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Left Wall Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Major Components ",
				   "If checked on, the Major Components Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Major Components "].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Opening Chain Dimension",
				   "If checked on, the Opening Chain Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Opening Chain Dimension"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Overall Length",
				   "If checked on, the Overall Length Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Overall Length"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Overall Wall Height",
				   "If checked on, the Overall Wall Height Autodimension will be displayed on the Elevation Graphic. This dimension is only created if the Overall wall height is different than the Left Wall Height.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Overall Wall Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Right Wall Height",
				   "If checked on, the Right Wall Height Autodimension will be displayed on the Elevation Graphic. This dimension is only created if the Overall wall height is different than the Left Wall Height.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Right Wall Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Rough Opening Height",
				   "If checked on, the Rough Opening Height Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Rough Opening Height"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Rough Opening Width",
				   "If checked on, the Rough Opening Width Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Rough Opening Width"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Sheathing Dimensions",
				   "If checked on, Sheathing Autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Sheathing Dimensions"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Square Dimension",
				   "If checked on, the Square Autodimension will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Square Dimension"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "VTP Offsets",
				   "If checked on, the VTP Offsets will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["VTP Offsets"].ToString()));
			// ShowBottomPlateDimensions reads this key to switch the bottom plate view member
			// dimension and stud label masks in SetVisibilities.
			settingDefns.Add(new CriSettingDefinition(category,
				   "Stud Locations ",
				   "If checked on, the Stud Locations Autodimension will be displayed on the Bottom Plate View of the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Stud Locations "].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   GetCrippleDimensionsString,
				   GetCrippleDimensionsDescString,
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[GetCrippleDimensionsString].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   ReportStrings.Text(ReportStrings.ID.AutoDimensionJunctionBlocks),
				   ReportStrings.Text(ReportStrings.ID.AutoDimensionJunctionBlocksDesc),
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings[ReportStrings.Text(ReportStrings.ID.AutoDimensionJunctionBlocks)].ToString()));
			// The backslash is escaped in the C# literal, so the stored key holds a single
			// backslash. ShowLiftingPtObstructionDimensions and DefaultSettings use the same
			// literal.
			settingDefns.Add(new CriSettingDefinition(category,
				   "Lifting Point\\Obstruction Dimensions",
				   "If checked on, Lifting Point\\Obstruction autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Lifting Point\\Obstruction Dimensions"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				   "Opening Size Dimensions",
				   "If checked on, Opening Size autodimensions will be displayed on the Elevation Graphic.",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Opening Size Dimensions"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				 "Header Cripple Chain Dimensions", 
				 "If checked on, Header Cripple Chain autodimensions will be displayed on the Elevation Graphic.", 
                 SettingValueType.Boolean, 
				 null, 
				 DefaultSettings["Header Cripple Chain Dimensions"].ToString()));
			settingDefns.Add(new CriSettingDefinition(category,
				"Sill Cripple Chain Dimensions", 
				"If checked on, Sill Cripple Chain autodimensions will be displayed on the Elevation Graphic.", 
				SettingValueType.Boolean, 
				null, 
				DefaultSettings["Sill Cripple Chain Dimensions"].ToString()));
			// Opens the last group. Its single option is read by ShowNailingRegions to decide
			// whether nailing region primitives are added to the drawing buffer.
			category = "Nailing Region Options";
			settingDefns.Add(new CriSettingDefinition(category,
				   "Show Manual Nailing Regions",
				   "Show the panel's manual nailing regions (if existing).",
				   SettingValueType.Boolean,
				   null,
				   DefaultSettings["Show Manual Nailing Regions"].ToString()));
		}

		/// <summary>
		/// Maps each Boolean option name to its default value. It feeds the definitions above and
		/// is also handed to ElevationViewDrawingSettings. Built once and then reused.
		/// Dictionary.Add throws on a duplicate key, so two options that resolve to the same text
		/// would fail here.
		/// </summary>
		private Dictionary<string, bool> DefaultSettings
		{
			get
			{
				if (defaultSettings == null)
				{
					defaultSettings = new Dictionary<string, bool>();
					// These two keys are whatever the configuration-dependent properties return at
					// the moment the dictionary is first built.
					defaultSettings.Add(GetCrippleDimensionsString, true);
					defaultSettings.Add(GetCrippleString, true);
					defaultSettings.Add("Stud Locations ", true);
					defaultSettings.Add("VTP Offsets", true);
					defaultSettings.Add("Square Dimension", true);
					defaultSettings.Add("Sheathing Dimensions", true);
					defaultSettings.Add("Rough Opening Width", true);
					defaultSettings.Add("Rough Opening Height", true);
					defaultSettings.Add("Right Wall Height", true);
					defaultSettings.Add("Overall Wall Height", true);
					defaultSettings.Add("Overall Length", true);
					defaultSettings.Add("Opening Chain Dimension", true);
					defaultSettings.Add("Major Components ", true);
					defaultSettings.Add("Left Wall Height", true);
					defaultSettings.Add("Internal Room", true);
					defaultSettings.Add("Header Height ", true);
					// Header Extension, Opening Drop Off Height and Window Sill Height default to
					// off. So do the holdown excluded framing region and the two cripple chain
					// options further down. Every other entry defaults to on.
					defaultSettings.Add("Header Extension", false);
					defaultSettings.Add("Opening Drop Off Height", false);
					defaultSettings.Add("Window Sill Height", false);
					defaultSettings.Add("Chain Stud Dimension", true);
					defaultSettings.Add("Bracing ", true);
					defaultSettings.Add("Blocking", true);
					defaultSettings.Add("Display Dimension Labels", true);
					defaultSettings.Add("Draw Sheet Members", true);
					defaultSettings.Add("Draw CAD objects", true);
					defaultSettings.Add("Draw Worklines", true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.DrawMaterialsStrappingMaterialLayers), true);
					defaultSettings.Add("Draw Panel Shading", true);
					defaultSettings.Add("Draw Part Labels", true);
					defaultSettings.Add("First Cripple Location", true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowIntersectingPanels), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowStripBracingNone), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowStripBracingLabels), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowStudTieOneSide), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.AutoDimensionJunctionBlocks), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowSheetBracingLabels), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.DrawMaterialsSheathingMaterialLayers), true);
					defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ShowHoldownExcludedFramingRegion), false);
					defaultSettings.Add("Lifting Point\\Obstruction Dimensions", true);
					defaultSettings.Add("Opening Size Dimensions", true);
					defaultSettings.Add("Show Manual Nailing Regions", true);
					defaultSettings.Add("Header Cripple Chain Dimensions", false);
					defaultSettings.Add("Sill Cripple Chain Dimensions", false);
				}
				return defaultSettings;
			}
		}

		/// <summary>
		/// Reads one Boolean option from the applied settings. It returns true when settings is
		/// null or has no entry for the name, without consulting DefaultSettings. An option whose
		/// designer default is off therefore still reads as on if the report never supplies it. A
		/// stored value that is not a boxed bool makes the cast throw InvalidCastException.
		/// </summary>
		private bool IsSettingOn(string settingString)
		{
			object settingValue;
			bool blnSettingResult = true;
			if (settings != null && settings.TryGetValue(settingString, out settingValue))
			{
				blnSettingResult = (bool)settingValue;
			}
			return blnSettingResult;
		}

		/// <summary>
		/// Besides being an option, this decides the renderer's fill mode and is passed to Render
		/// in CreateDrawingVisual.
		/// </summary>
		private bool ShowShading
		{
			get
			{
				return IsSettingOn("Draw Panel Shading"); 
			}
		}
		/// <summary>
		/// Reads "Draw Sheet Members" and switches the sheet zone masks and their labels in
		/// SetVisibilities.
		/// </summary>
		private bool ShowAutoSheetZone
		{
			get
			{
				return IsSettingOn("Draw Sheet Members");
			}
		}
		private bool ShowCADObject
		{
			get
			{
				return IsSettingOn("Draw CAD objects");
			}
		}
		private bool ShowWorkLines
		{
			get
			{
				return IsSettingOn("Draw Worklines");
			}
		}
		private bool ShowStrappingMaterialLayer
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.DrawMaterialsStrappingMaterialLayers));
			}
		}
		private bool ShowSheathingMaterialLayer
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.DrawMaterialsSheathingMaterialLayers));
			}
		}
		private bool ShowBottomPlateDimensions
		{
			get
			{
				return IsSettingOn("Stud Locations ");
			}
		}
		/// <summary>
		/// Reads the configuration-dependent cripple key. The value is only found when the same
		/// configuration was in effect when the settings were keyed.
		/// </summary>
		private bool ShowBPVTopandBottomCripples
		{
			get
			{
				return IsSettingOn(GetCrippleString);
			}
		}
		/// <summary>
		/// Moves from having Cripples(for wall) to Jack/Under Studs 
		/// either for Both PVL only or for both configurations.
		/// </summary>
		private bool ShowBPVTopandBottomCrippleDimensions
		{
			// Only takes effect together with ShowBPVTopandBottomCripples, since SetVisibilities
			// combines the two with a logical AND for the cripple dimension switch.
			get
			{
				return IsSettingOn(GetCrippleDimensionsString);
			}
		}
		private bool ShowLabels
		{
			get
			{
				return IsSettingOn("Draw Part Labels");
			}
		}
		private bool ShowDimensionLabels
		{
			get
			{
				return IsSettingOn("Display Dimension Labels");
			}
		}
		/// <summary>
		/// Always true; settingDefns has no option for it.
		/// </summary>
		private bool ShowUserInputDimensions
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Builds a new ElevationViewDrawingSettings on every access from the current option
		/// values, the raw settings dictionary and the defaults. Callers that use it repeatedly
		/// should keep one instance, as DrawAutoDimensions does.
		/// </summary>
		private ElevationViewDrawingSettings ElevSettings
		{
			get
			{
				return new ElevationViewDrawingSettings(ShowShading, ShowLabels, ShowAutoSheetZone, ShowDimensionLabels, ShowUserInputDimensions, false, settings, DefaultSettings);
			}
		}
		private bool ShowIntersectingPanels
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.ShowIntersectingPanels));
			}
		}
		/// <summary>
		/// Applied per holdown at the end of SetVisibilities. Its default is off, but like every
		/// option it reads as on when no value is supplied.
		/// </summary>
		private bool ShowHoldownExcludedFramingRegion
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.ShowHoldownExcludedFramingRegion));
			}
		}
		private bool ShowStripBracingLabels
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.ShowStripBracingLabels));
			}
		}
		private bool ShowJunctionBlocks
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.AutoDimensionJunctionBlocks));
			}
		}
		private bool ShowSheetBracingLabels
		{
			get
			{
				return IsSettingOn(ReportStrings.Text(ReportStrings.ID.ShowSheetBracingLabels));
			}
		}

		/// <summary>
		/// Gets if the lifting point\obstruction auto-dimensions will be displayed.
		/// </summary>
		private bool ShowLiftingPtObstructionDimensions
		{
			get
			{
				return IsSettingOn("Lifting Point\\Obstruction Dimensions");
			}
		}

		/// <summary>
		/// Gets if the opening size auto-dimensions will be displayed.
		/// </summary>
		private bool ShowOpeningSizeDimensions
		{
			get
			{
				return IsSettingOn("Opening Size Dimensions");
			}
		}

		/// <summary>
		/// Gets if the nailing regions will be displayed.
		/// </summary>
		private bool ShowNailingRegions
		{
			get
			{
				return IsSettingOn("Show Manual Nailing Regions");
			}
		}

		/// <summary>
		/// Creates the designer properties
		/// </summary>
		protected override object CreateDesignerProperties(IDictionary<string, BaseCRI.Property> properties)
		{
			// Wraps the live properties dictionary so a designer property grid edits the design
			// values of the four properties added in the constructor.
			return new DesignerProperties(properties);
		}

		/// <summary>
		/// Creates the drawing visual
		/// </summary>
		protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
		{
			// The context opened by RenderOpen must be closed before the visual is returned. Both
			// branches fall through to the Close call at the end.
			DrawingVisual drawingVisual = new DrawingVisual();
			DrawingContext dc = drawingVisual.RenderOpen();
			// Design time draws only a placeholder rectangle and caption sized to the item,
			// without touching any wall data.
			if (isDesignTime)
			{
				dc.DrawRectangle(System.Windows.Media.Brushes.CornflowerBlue, null, new Rect(0, 0, width, height));
				FormattedText typeface = new FormattedText("[Wall Elevation - Design]", System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 14, System.Windows.Media.Brushes.Black);
				dc.DrawText(typeface, new System.Windows.Point(10, 10));
			}
			else
			{
				// The DataRow property is cast with as, so a value of another type gives null, and
				// the dereference in the loop below then throws NullReferenceException.
				IElevationViewDataRow dataRow = this.Properties["DataRow"].ActualValue as IElevationViewDataRow;
				// Convert.ToBoolean and Convert.ToInt32 return false and 0 for a null value. A
				// missing LayerNumber therefore routes SetVisibilities into its branch for layer
				// numbers of zero or less.
				bool isPrimaryLayer = Convert.ToBoolean(Properties["IsPrimaryLayer"].ActualValue);
				int layerNumber = Convert.ToInt32(Properties["LayerNumber"].ActualValue);
				bool isStrapping = Convert.ToBoolean(Properties["IsStrapping"].ActualValue);
				List<IElevationViewDataRow> propertyData = new List<IElevationViewDataRow>();
				// Scans the whole table behind the current row and keeps every row whose
				// PanelUniqueID equals this row's, so all rows describing the same panel are
				// gathered.
				foreach (IElevationViewDataRow row in dataRow.ThisRow.Table.DataRows)
				{
					if (row.PanelUniqueID == dataRow.PanelUniqueID)
						propertyData.Add(row);
				}

				var panelDatarows = propertyData.ToArray();

				// Only the first matching row supplies the wall and the portal. If no row matched,
				// indexing the empty array throws IndexOutOfRangeException. The as casts yield
				// null for other types, which then fails at the portal call.
				IWoodWall wall = panelDatarows[0].WallObj as IWoodWall;
				IJobPortalEx portal = panelDatarows[0].Portal as IJobPortalEx;
				// The buffer is requested with the Report context flag and no view-state flags.
				// DrawAutoDimensions builds the same arguments for each dimension.
				var dbArgs = new DrawingBufferArgs(DrawingBufferContextFlags.Report, DrawingBufferViewStateFlags.None);
				var primitiveBuffer = portal.GetEntityDrawingBuffer(wall, ViewType.Elevation, dbArgs);

				// Nailing region primitives are appended to the buffer's first group only when the
				// wall can supply them and the buffer has a first group; otherwise the step is
				// skipped. They are added before the rotation below, so they turn with the rest of
				// the panel.
				if (ShowNailingRegions)
				{
					IProvideNailingRegionComponents krc = wall as IProvideNailingRegionComponents;
					if (krc != null && primitiveBuffer.FirstGroup != null)
					{
						NailingRegionCollection krCollection = new NailingRegionCollection(krc);
						primitiveBuffer.FirstGroup.Primitives.AddRange(krCollection.GetReportingDrawingBuffer());
					}
				}
				// Dimensions are added after the wall and nailing primitives and before the
				// rotation, so the transform applies to them too.
				DrawAutoDimensions(wall, primitiveBuffer, portal);
				object objectSetting;
				string labelLocationIdentifier = ReportStrings.Text(ReportStrings.ID.FirstCrippleLocation);
				// The rotation option is read directly rather than through IsSettingOn because it
				// holds an int. A missing entry or null settings leaves the drawing unrotated.
				if (settings != null && settings.TryGetValue(labelLocationIdentifier, out objectSetting))
				{
					// Unboxing requires the stored value to be exactly an int, otherwise it throws
					// InvalidCastException. Only positive values rotate, so 0 keeps the default
					// orientation.
					int intSetting = (int)objectSetting;
					if (intSetting > 0)
					{
						Daldaren.Geometry.Transform T = new Daldaren.Geometry.Transform();
						// Converts degrees to radians: 90 gives 90/180 × π ≈ 1.5708, and 270 gives
						// about 4.7124. The transform is then applied to the whole buffer.
						T.Rotate((float)((intSetting / 180f) * Math.PI));
						primitiveBuffer.GeometricTransform(T);
					}
				}
				// The renderer is sized to the item's pixel width and height and uses the units
				// service acquired earlier, which may be null.
				PrimitiveRendererWPF primitiveRenderer = new PrimitiveRendererWPF(width, height, reportUnits);
				// Lines are drawn in fixed black whatever colors the job uses.
				primitiveRenderer.LineColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
				primitiveRenderer.FixedLineColor = drawingColor.Black;
				// With shading on, fills follow the system color settings. With it off, fills are
				// transparent, so only outlines show.
				if (ShowShading)
				{
					primitiveRenderer.FillColorMode = PrimitiveRendererWPF.ColorType.SystemSettings;
				}
				else
				{
					primitiveRenderer.FillColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
					primitiveRenderer.FixedFillColor = drawingColor.Transparent;
				}
				// Primitives are loaded first, then the visibility switches are set, then Render
				// draws them. SetVisibilities needs the portal, wall and layer values read above.
				primitiveRenderer.SetPrimitives(primitiveBuffer);
				SetVisibilities(primitiveRenderer, portal, wall, isPrimaryLayer, layerNumber, isStrapping);
				primitiveRenderer.Render(dc, ShowShading);
			}
			dc.Close();
			return drawingVisual;
		}

		/// <summary>
		/// Appends to buffer each auto-dimension in the wall's elevation profile whose purpose the
		/// current options enable. When the manager returns no profile for the wall, nothing is
		/// added.
		/// </summary>
		private void DrawAutoDimensions(IWoodWall wall, PrimitiveBuffer buffer, IJobPortalEx portal)
		{
			IContainAutoDimensionProfile adc = portal.AllManagers.ManagerDimension.GetAutoDimensionsForEntity(wall, ViewType.Elevation);
			// Taken once into a local, which hides the settings field inside this method, because
			// each ElevSettings access builds a new object.
			ElevationViewDrawingSettings settings = ElevSettings;
			if (adc != null)
			{
				var dbArgs = new DrawingBufferArgs(DrawingBufferContextFlags.Report, DrawingBufferViewStateFlags.None);
				foreach (IDimension dim in adc.Entities.Filter<IDimension>(true))
				{
					// IsDimensionShown decides from the options for each dimension purpose.
					// Dimensions it rejects never reach the buffer, so no renderer mask can bring
					// them back.
					if (settings.IsDimensionShown(dim.Purpose, true))
					{
						PrimitiveBuffer dimensionBuffer = dim.GetDrawingBuffer(ViewType.Elevation, dbArgs);
						// Unit usage for the dimension text is set on the dimension's own buffer
						// before it is merged into the panel buffer.
						settings.SetDimensionTextUnitUsage(dim.Purpose, dimensionBuffer);
						buffer.AddRange(dimensionBuffer);
					}
				}
			}
		}

		/// <summary>
		/// Sets renderer mask visibility in stages. First come the job's elevation display switches
		/// that are off, then fixed report choices, then each option. Material layers are chosen by
		/// layer number next. Strip bracing, stud ties, labels and holdown regions come last. Later
		/// stages may touch masks that earlier stages already set.
		/// </summary>
		private void SetVisibilities(PrimitiveRendererWPF primitiveRenderer, IJobPortalEx portal, IWoodWall wall, bool isPrimaryLayer, int layerNumber, bool isStrapping)
		{
			// Fetches the elevation view's switch entries and refreshes them from the job's
			// elevation display switch properties before TurnOffDefaultSwitches reads them.
			RuntimeDrawingData[] runtimeDrawingData = RuntimeDrawingDataManager.SwitchRuntimeDrawingData.Lookup(ViewType.Elevation);
			portal.Job.CreatePropertiesType<DisplaySwitchElevationViewProperties>().Properties.SwitchInfoCollection.UpdateRuntimeDrawingData(runtimeDrawingData);
			TurnOffDefaultSwitches(primitiveRenderer, runtimeDrawingData);
			
			// Elevation stuff:
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, WallLineExtID.RoomHeight), false);
			
			// Because user nailing transparency isn't known at graphic generation, turn off all manual nailing
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetNailingElevation_External, false);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetNailingElevation_Internal, false);

            // The material list, the objects-above floor truss labels and the loose members are
            // always hidden in the report, whatever the options say.
            primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.WoodWallMaterialList, false);
            primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.ObjectsAbove_FloorTrussLabels, false);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.WoodWallLooseMembers, false);

			// Auto-dimensions
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AutoDimensionFamily, DimensionLineID.DimensionTextOnlySwitch), ShowDimensionLabels);

			// Objects (like Hold-downs)
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.WoodWallMaterialListLabel, ShowLabels);

			// Cripple markers and their indicators follow one option. The cripple dimension switch
			// needs both that option and the cripple dimensions option.
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BPVCripples, ShowBPVTopandBottomCripples);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BPVCripples_Indicators, ShowBPVTopandBottomCripples);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BPVDimensionsMembersSwitch, ShowBottomPlateDimensions);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BottomPlateViewStudDimensionLabels, ShowBottomPlateDimensions);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BPVDimensionsCripplesSwitch, ShowBPVTopandBottomCripples && ShowBPVTopandBottomCrippleDimensions);
			// Bottom plate view block dimension labels follow the junction blocks option.
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BottomPlateViewBlockDimensionLabels, ShowJunctionBlocks);
			bool showSheeting = ShowAutoSheetZone;
			// SheetZoneVisibility, SheetZoneLabels and SheetBraceLabels are each switched for all
			// four combinations of their two flags, so every variant follows the same option.
			// Labels also need Draw Part Labels.
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneVisibility(true, true), showSheeting);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneVisibility(true, false), showSheeting);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneVisibility(false, true), showSheeting);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneVisibility(false, false), showSheeting);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.WoodWallMaterialListSheathingLabel, showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneLabels(true, true), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneLabels(true, false), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneLabels(false, true), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneLabels(false, false), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetBraceLabels(true, true), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetBraceLabels(true, false), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetBraceLabels(false, true), showSheeting && ShowLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetBraceLabels(false, false), showSheeting && ShowLabels);
			bool showStrapping = ShowStrappingMaterialLayer;
			bool showSheathingMaterialLayer = ShowSheathingMaterialLayer;
			bool showCAD = ShowCADObject;
			// Every CAD tool kind listed here shares the single Draw CAD objects option.
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Line), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Label), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_DropLine), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Arrow), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Image), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Rectangle), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_CircleEllipse), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_Polygon), showCAD);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADFamily, CADToolID.CADTool_PenScribble), showCAD);
			bool showWorkLines = ShowWorkLines;
			// Work lines are switched as a whole family with Mask rather than one detail at a
			// time.
			primitiveRenderer.SetVisibility(Types.Mask(FamilyType.WorkLinesFamily), showWorkLines);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AutoDimensionFamily, DimensionLineID.ObstructionDimensionSwitch), ShowLiftingPtObstructionDimensions);
			primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AutoDimensionFamily, DimensionLineID.OpeningSizeDimensionSwitch), ShowOpeningSizeDimensions);

			// In the loop below, a primary layer only considers enum positions up to this count,
			// and a secondary layer only positions above it; positions outside that range are
			// hidden.
			int maxLayer = DisplayMaterialLayerProperties.GetMaximumLayerNumber;
			int totalCount = 0;
			// Set Material Layers:
			foreach (MaterialLayerID matLayer in Enum.GetValues(typeof(MaterialLayerID)))
			{
				// totalCount is the one-based position of matLayer in Enum.GetValues order, which
				// is ascending by underlying value.
				totalCount++;
				// A positive layerNumber selects a single material layer to show. Zero or less
				// takes the outer branch below.
				if (layerNumber > 0)
				{//internal
					if ((totalCount > maxLayer && isPrimaryLayer) ||
						(totalCount <= maxLayer && !isPrimaryLayer))
					{
						primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, matLayer), false);
					}
					else
					{
						// Builds the flag value for the chosen layer: primary layer 3 gives 1 << 2
						// = 4, and secondary layer 1 gives 1 << 8 = 256. Only the enum value equal
						// to this flag can be shown, and only if the strapping or sheathing option
						// that matches isStrapping is on. Every other layer in range is hidden.
						int shift = 1 << (layerNumber - 1);
						if (!isPrimaryLayer)
						{
							shift = 1 << (layerNumber + 7);
						}
						if (shift == (int)matLayer)
						{
							if (showStrapping && isStrapping || showSheathingMaterialLayer && !isStrapping)
							{
								primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, matLayer), true);
							}
							else
							{
								primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, matLayer), false);
							}
						}
						else
						{
							primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, matLayer), false);
						}
					}
				}
				else
				{//strapping or sheathing on the outside
					// For layer numbers of zero or less, masks are left untouched when the row is
					// strapping and the strapping option is on, or when the row is sheathing and
					// the sheathing option is on. In every other case each material layer is
					// hidden.
					if (!(showStrapping && isStrapping))
					{
						if (!showSheathingMaterialLayer || isStrapping)
						{
							primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.PrimitiveFamily, matLayer), false);
						}
					}
				}
			}

			// Strip bracing is only adjusted when settings exist. A missing entry counts as the
			// none choice and hides all four StripBrace variants. The stored value is cast to
			// string, so a non-string value throws InvalidCastException.
			if (settings != null)
			{
				object objectSetting;
				string strappingBracingIdentifier = ReportStrings.Text(ReportStrings.ID.ShowStripBracing);
				settings.TryGetValue(strappingBracingIdentifier, out objectSetting);
				if (objectSetting == null || ((string)objectSetting).Equals(ReportStrings.Text(ReportStrings.ID.ShowStripBracingNone)))
				{//none
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(false,false), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(true, false), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(false, true), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(true, true), false);
				}
				else if (((string)objectSetting).Equals(ReportStrings.Text(ReportStrings.ID.ShowStripBracingOnRight)))
				{//left none
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(false, false), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBrace(true, false), false);
				}
			}
			// Stud ties are handled after strip bracing, followed by the label and bottom plate
			// view panel switches.
			SetStudTieVisibility(primitiveRenderer);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StripBraceLabelsAll, ShowStripBracingLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.SheetZoneBottomPlateViewDimensionLabel, ShowSheetBracingLabels);
			primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.BottomPlateViewPanelLabels, ShowIntersectingPanels);
			// Each holdown found under each wall component carries its own excluded-framing-region
			// mask, and every one of them follows the same option.
			foreach (IWoodWallComponent woodWallComponent in wall.Entities.Filter(false, typeof(IWoodWallComponent)))
			{
				foreach (IHoldownReporting hr in woodWallComponent.Entities.Filter(true, typeof(IHoldownReporting)))
				{
					primitiveRenderer.SetVisibility(hr.HoldownExcludedFramingRegionMask, ShowHoldownExcludedFramingRegion);
				}
			}
		}

		/// <summary>
		/// Switches the interior and exterior stud tie and stud lok masks from the stud tie option.
		/// Nothing happens when settings is null. A missing entry is handled like the one-side
		/// choice, which shows all four masks, and the none choice hides all four. A value matching
		/// none of the three choices leaves the masks unchanged.
		/// </summary>
		private void SetStudTieVisibility(PrimitiveRendererWPF primitiveRenderer)
		{
			string identifier = ReportStrings.Text(ReportStrings.ID.ShowStudTies);
			if (settings != null)
			{ 
				object settingObject;
				settings.TryGetValue(identifier, out settingObject);
				if (settingObject == null || ((string)settingObject).Equals(ReportStrings.Text(ReportStrings.ID.ShowStudTieOneSide)))
				{
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), true);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), true);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), true);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), true);
				}
				else if (((string)settingObject).Equals(ReportStrings.Text(ReportStrings.ID.ShowStudTieNone)))
				{
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), false);
				}
				else if (((string)settingObject).Equals(ReportStrings.Text(ReportStrings.ID.ShowStudTieBothSides)))
				{
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), true);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudTieSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), false);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Interior), true);
					primitiveRenderer.SetVisibility(Utilities.DrawingMaskCache.StudLokSwitchByAttachamentType(
						Daldaren.Shared.DisplayProperties.Attachment.Exterior), false);
				}
			}
		}

		/// <summary>
		/// Walks the switch tree recursively. Entries marked Off hide both their mask and their
		/// slave mask, and Dependent entries with sub-types are descended into. Entries with any
		/// other status are left alone, and an Off entry's sub-types are never visited.
		/// </summary>
		private void TurnOffDefaultSwitches(PrimitiveRendererWPF primitiveRenderer, RuntimeDrawingData[] runtimeData)
		{
			foreach (RuntimeDrawingData runtimeDataEntry in runtimeData)
			{
				if (runtimeDataEntry.CheckedStatus == CheckedStatus.Off)
				{
					primitiveRenderer.SetVisibility(runtimeDataEntry.Mask, false);
					primitiveRenderer.SetVisibility(runtimeDataEntry.SlaveMask, false);
				}
				else if (runtimeDataEntry.CheckedStatus == CheckedStatus.Dependent &&
					runtimeDataEntry.SubTypes != null && runtimeDataEntry.SubTypes.Length > 0)
				{
					TurnOffDefaultSwitches(primitiveRenderer, runtimeDataEntry.SubTypes);
				}
			}
		}

		/// <summary>
		/// Stores the service for the next CreateDrawingVisual call, which passes it to the
		/// renderer.
		/// </summary>
		void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
		{
			reportUnits = criUnitsService;
		}

		#region DesignerProperites Class

		/// <summary>
		/// Property-grid adapter over the item's properties dictionary. Each string property reads
		/// and writes the CurrentDesignValue of the entry with the same name.
		/// </summary>
		internal class DesignerProperties
		{
			private IDictionary<string, BaseCRI.Property> properties;

			/// <summary>
			/// Holds the dictionary reference itself, so edits made through this adapter go
			/// straight to the item's properties.
			/// </summary>
			public DesignerProperties(IDictionary<string, BaseCRI.Property> properties)
			{
				this.properties = properties;
			}

			[Category("Custom Properties")]
			[Description("Gets or sets current row")]
			public string DataRow
			{
				// The indexer throws KeyNotFoundException if the constructor did not add this key.
				get { return properties["DataRow"].CurrentDesignValue; }
				set { properties["DataRow"].CurrentDesignValue = value; }
			}

			[Category("Custom Properties")]
			[Description("Shows the primary or secondary layer")]
			public string IsPrimaryLayer
			{
				get { return properties["IsPrimaryLayer"].CurrentDesignValue; }
				set { properties["IsPrimaryLayer"].CurrentDesignValue = value; }
			}

			[Category("Custom Properties")]
			[Description("Gets or sets the current layer number")]
			public string LayerNumber
			{
				get { return properties["LayerNumber"].CurrentDesignValue; }
				set { properties["LayerNumber"].CurrentDesignValue = value; }
			}

			[Category("Custom Properties")]
			[Description("Shows strapping or sheathing")]
			public string IsStrapping
			{
				get { return properties["IsStrapping"].CurrentDesignValue; }
				set { properties["IsStrapping"].CurrentDesignValue = value; }
			}
		}
		#endregion
	}
}
