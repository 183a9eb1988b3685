/*
 * Renders a floor panel's elevation drawing inside a report, with 63 on/off options (65 in one
 * configuration) that decide which parts of the drawing appear. The constructor binds a DataRow
 * property and builds the option list once, taking each option's default from the lazily built
 * DefaultSettings table. The report engine then supplies chosen values through ApplySettings and a
 * units service through AcquireCriUnitsService, and both are kept in fields. Outside design time,
 * CreateDrawingVisual fetches the panel's primitive buffer from the job portal and hides every
 * mask in it. SetVisibilities then turns masks back on one by one through IsSettingOn, which
 * prefers a chosen value over the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Structure.Reporting.Drawing;
using LormeNix.Structure.Reporting.DataSets.Utils;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using System.Windows.Media;
using System.Globalization;
using System.Windows;
using Daldaren.ServiceManager;
// The lifting marks' line ids are in the namespace Daldaren.ServiceManager.PanelLifting (part 323).
using PanelLifting = Daldaren.ServiceManager.PanelLifting;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries.Drawing
{
  /// <summary>
  /// Draws a floor panel
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "ReportEngine owns our lifetime")]
  internal class ShowFloorPanel : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
  {
    /// <summary>
    /// Option values chosen by the user, keyed by the same localized display text that
    /// DefaultSettings uses. It is null until ApplySettings runs, and IsSettingOn then decides from
    /// the defaults alone.
    /// </summary>
    private Dictionary<string, object> settings;
    /// <summary>
    /// Option definitions handed to the engine by GetSettingDefinitions. The constructor fills the
    /// list once.
    /// </summary>
    private List<CriSettingDefinition> settingDefns;
    /// <summary>
    /// Backing store for DefaultSettings. It stays null until that property is first read, and from
    /// then on holds one entry per option name.
    /// </summary>
    private Dictionary<string, bool> defaultSettings;
    /// <summary>
    /// Units service that the engine hands in through AcquireCriUnitsService and that is passed to
    /// the WPF renderer. It is null until that call.
    /// </summary>
    private ICriUnitsService reportUnits;

    /// <summary>
    /// Creates the ShowFloorPanel control and defines its Properties
    /// </summary>
    public ShowFloorPanel()
    {
      // The DataRow property starts with a report expression that points at the ThisRow field. At
      // render time its ActualValue must be an IFloorPanelViewDataRow, and DesignerProperties
      // exposes its design value for editing.
      this.Properties.Add("DataRow", new Property("=Fields!ThisRow.Value"));
      // Running this in the constructor means GetSettingDefinitions never returns null. It also
      // forces DefaultSettings to be built, because every definition reads its default from that
      // table.
      CreateSettingDefinitions();
    }

    #region Implementation of ICriSettingsManager
    void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings)
    {
      // Replaces the stored option map rather than merging into it. Keys missing from the new map
      // fall back to their defaults in IsSettingOn, and a null map brings back all the defaults.
      // The map is kept by reference, so later changes the caller makes to it are seen at render
      // time.
      settings = newSettings;
    }

    string ICriSettingsManager.GetCriDescription()
    {
      // Fixed text that describes this item's options. Unlike the option names and groups, it does
      // not go through ReportStrings.
      return "Customize the elevation graphic.";
    }

    List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
    {
      // Returns the list built in the constructor itself, not a copy, so anything the caller adds
      // or removes changes what this item reports on the next call.
      return settingDefns;
    }

    #endregion

    /// <summary>
    /// Gets if we should only use settings that only exist in Asia
    /// </summary>
    public bool OnlyForAsiaSpecificRegion
    {
      get
      {
        // Queried afresh on every read, with no caching. CreateSettingDefinitions reads it twice
        // to decide whether the interior connector option and its label option are offered.
        return Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
      }
    }

    /// <summary>
    /// Builds the option list in three groups (geometry, labels and other), and each option is a
    /// Boolean named and described by ReportStrings text. Definitions are listed in the order of
    /// the Add calls. Each option name is also the key into DefaultSettings, and its default is
    /// passed as the bool's ToString text, "True" or "False". The DefaultSettings indexer throws
    /// KeyNotFoundException for a name it lacks, so any option added here needs a matching entry in
    /// that table.
    /// </summary>
    private void CreateSettingDefinitions()
    {
      settingDefns = new List<CriSettingDefinition>();
      // Each group title is looked up once and shared by every definition in its group.
      string geometryGroup = ReportStrings.Text(ReportStrings.ID.CriSettings_SettingsGroup_Geometry);
      string labelsGroup = ReportStrings.Text(ReportStrings.ID.CriSettings_SettingsGroup_Labels);
      string otherGroup = ReportStrings.Text(ReportStrings.ID.CriSettings_SettingsGroup_Other);

      // Shading defaults to true, so the default text is "True". ShowShading reads this option to
      // choose system fill colours over a transparent fill.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Shading), ReportStrings.Text(ReportStrings.ID.Shading_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Shading)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.FloorPanelOutline), ReportStrings.Text(ReportStrings.ID.FloorPanelOutline_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorPanelOutline)].ToString()));
      // FloorTrusses defaults on. In SetVisibilities it shows the floor joists and the visible and
      // hidden joist members, while truss labels follow their own option.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.FloorTrusses), ReportStrings.Text(ReportStrings.ID.FloorTrusses_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorTrusses)].ToString()));
      // FloorBeams defaults on and drives only the beam geometry mask.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.FloorBeams), ReportStrings.Text(ReportStrings.ID.FloorBeams_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeams)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.JoistDesignedAccessories), ReportStrings.Text(ReportStrings.ID.JoistDesignedAccessories_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.JoistDesignedAccessories)].ToString()));
      // FloorBeamProfiles defaults on and drives the beam profile mask. The profile's label and
      // design tag have separate options.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles), ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles)].ToString()));
      // Connectors defaults on and drives the connector geometry masks. The labels, notes,
      // callouts and similar text follow ConnectorLabels, which defaults off.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Connectors), ReportStrings.Text(ReportStrings.ID.Connectors_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Connectors)].ToString()));
      // LiftingPoints defaults to false, so the lifting point square and its two lines stay hidden
      // unless this option is chosen.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.LiftingPoints), ReportStrings.Text(ReportStrings.ID.LiftingPoints_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.LiftingPoints)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.CenterOfGravity), ReportStrings.Text(ReportStrings.ID.CenterOfGravity_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.CenterOfGravity)].ToString()));
      // CADTools defaults on and covers nine CAD tool masks at once, from circles to rectangles.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.CADTools), ReportStrings.Text(ReportStrings.ID.CADTools_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.CADTools)].ToString()));
      // HatchObjects defaults off and governs the hatch, outline and fill masks together.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.HatchObjects), ReportStrings.Text(ReportStrings.ID.HatchObjects_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.HatchObjects)].ToString()));
      // In SetVisibilities, Sections drives both object block masks of the floor panel. The
      // ObjectBlocks option further down does not drive them.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Sections), ReportStrings.Text(ReportStrings.ID.Sections_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Sections)].ToString()));
      // Each of the four stacking options maps to one stacking box mask, and all four default to
      // off.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.StackingTrusses), ReportStrings.Text(ReportStrings.ID.StackingTrusses_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.StackingTrusses)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.StackingOtherPanels), ReportStrings.Text(ReportStrings.ID.StackingOtherPanels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.StackingOtherPanels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.StackingObjects), ReportStrings.Text(ReportStrings.ID.StackingObjects_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.StackingObjects)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.StackingCrossTrusses), ReportStrings.Text(ReportStrings.ID.StackingCrossTrusses_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.StackingCrossTrusses)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Accessories), ReportStrings.Text(ReportStrings.ID.Accessories_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Accessories)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Headers), ReportStrings.Text(ReportStrings.ID.Headers_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Headers)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Posts), ReportStrings.Text(ReportStrings.ID.Posts_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Posts)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Blocks), ReportStrings.Text(ReportStrings.ID.Blocks_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Blocks)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Plates), ReportStrings.Text(ReportStrings.ID.Plates_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Plates)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.JoistReinforcements), ReportStrings.Text(ReportStrings.ID.JoistReinforcements_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.JoistReinforcements)].ToString()));
      // EntityTypeObjects is applied to every floor entity type through per-type masks, not to one
      // fixed mask.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.EntityTypeObjects), ReportStrings.Text(ReportStrings.ID.EntityTypeObjects_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.EntityTypeObjects)].ToString()));
      // TrussWebs defaults on and drives the floor truss web lines.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.TrussWebs), ReportStrings.Text(ReportStrings.ID.TrussWebs_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.TrussWebs)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Squashblocks), ReportStrings.Text(ReportStrings.ID.Squashblocks_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Squashblocks)].ToString()));
      // This check is the only thing that limits the interior connector option. SetVisibilities
      // still applies InteriorConnectors in every configuration, so where the option is not
      // offered the mask follows its default of true unless the applied map holds that key.
      if (OnlyForAsiaSpecificRegion)
      {
        settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.InteriorConnectors), ReportStrings.Text(ReportStrings.ID.InteriorConnectors_ToolTip),
                                                  SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.InteriorConnectors)].ToString()));
      }
      // Bracing defaults on, while its label option defaults off.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.Bracing), ReportStrings.Text(ReportStrings.ID.Bracing_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Bracing)].ToString()));
      // ObjectsBelow and ObjectsAbove both default on and are toggled independently.
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.ObjectsBelow), ReportStrings.Text(ReportStrings.ID.ObjectsBelow_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObjectsBelow)].ToString()));
      settingDefns.Add(new CriSettingDefinition(geometryGroup, ReportStrings.Text(ReportStrings.ID.ObjectsAbove), ReportStrings.Text(ReportStrings.ID.ObjectsAbove_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObjectsAbove)].ToString()));

      // Label options start here. Each one usually pairs with a geometry option above but is
      // toggled separately, so labels can show while their objects are hidden.
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.FloorPanelLabels), ReportStrings.Text(ReportStrings.ID.FloorPanelLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorPanelLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.EntityTypeLabels), ReportStrings.Text(ReportStrings.ID.EntityTypeLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.EntityTypeLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.FloorTrussLabels), ReportStrings.Text(ReportStrings.ID.FloorTrussLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorTrussLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.FloorBeamLabels), ReportStrings.Text(ReportStrings.ID.FloorBeamLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeamLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.FloorBeamProfileLabels), ReportStrings.Text(ReportStrings.ID.FloorBeamProfileLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeamProfileLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.ConnectorLabels), ReportStrings.Text(ReportStrings.ID.ConnectorLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ConnectorLabels)].ToString()));
      // SectionNames controls the object block tag part names on the floor panel.
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.SectionNames), ReportStrings.Text(ReportStrings.ID.SectionNames_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.SectionNames)].ToString()));
      // FloorMemberLabels covers several floor panel label masks together: the joist, object and
      // plate labels.
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.FloorMemberLabels), ReportStrings.Text(ReportStrings.ID.FloorMemberLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.AccessoryLabels), ReportStrings.Text(ReportStrings.ID.AccessoryLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.AccessoryLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.HeaderLabels), ReportStrings.Text(ReportStrings.ID.HeaderLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.HeaderLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.PostLabels), ReportStrings.Text(ReportStrings.ID.PostLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.PostLabels)].ToString()));
      // BlockLabels defaults off, while Blocks defaults on.
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.BlockLabels), ReportStrings.Text(ReportStrings.ID.BlockLabels),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.BlockLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.PlateLabels), ReportStrings.Text(ReportStrings.ID.PlateLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.PlateLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.SquashblockLabels), ReportStrings.Text(ReportStrings.ID.SquashblockLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.SquashblockLabels)].ToString()));
      // Same configuration check as in the geometry group, here for the label counterpart.
      if (OnlyForAsiaSpecificRegion)
      {
        settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.InteriorConnectorLabels), ReportStrings.Text(ReportStrings.ID.InteriorConnectorLabels_ToolTip),
                                                  SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.InteriorConnectorLabels)].ToString()));
      }
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.BracingLabels), ReportStrings.Text(ReportStrings.ID.BracingLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.BracingLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(labelsGroup, ReportStrings.Text(ReportStrings.ID.ObstructionLabels), ReportStrings.Text(ReportStrings.ID.ObstructionLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObstructionLabels)].ToString()));

      // The "other" group holds design tags, annotation tools, object blocks, obstructions, and
      // the dimension, material web and cross section options. Every one of them defaults to off.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags), ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.EntityTypeDesignTags), ReportStrings.Text(ReportStrings.ID.EntityTypeDesignTags_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.EntityTypeDesignTags)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.FloorBeamProfileDesignTags), ReportStrings.Text(ReportStrings.ID.FloorBeamProfileDesignTags_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeamProfileDesignTags)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.FloorBeamDesignTags), ReportStrings.Text(ReportStrings.ID.FloorBeamDesignTags_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.FloorBeamDesignTags)].ToString()));
      // AnnotationTools covers six annotation tool masks: text, line, circle, arrow, rectangle and
      // polygon.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.AnnotationTools), ReportStrings.Text(ReportStrings.ID.AnnotationTools_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.AnnotationTools)].ToString()));
      // ObjectBlocks drives the geometry, label and tag of the ObjectBlock family.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.ObjectBlocks), ReportStrings.Text(ReportStrings.ID.ObjectBlocks_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObjectBlocks)].ToString()));
      // Obstructions drives only the design and pathway obstruction lines. The assembly and
      // movable marker masks follow ObstructionLabels.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.Obstructions), ReportStrings.Text(ReportStrings.ID.Obstructions_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.Obstructions)].ToString()));
      // Dimension options come in text and line pairs (plain, overall, object and panel).
      // SetVisibilities maps each pair to one text mask and one line mask, so numbers can show
      // without their lines.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.DimensionText), ReportStrings.Text(ReportStrings.ID.DimensionText_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.DimensionText)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.DimensionLines), ReportStrings.Text(ReportStrings.ID.DimensionLines_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.DimensionLines)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.OverallDimensionText), ReportStrings.Text(ReportStrings.ID.OverallDimensionText_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.OverallDimensionText)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.OverallDimensionLines), ReportStrings.Text(ReportStrings.ID.OverallDimensionLines_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.OverallDimensionLines)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.ObjectDimensionText), ReportStrings.Text(ReportStrings.ID.ObjectDimensionText_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObjectDimensionText)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.ObjectDimensionLines), ReportStrings.Text(ReportStrings.ID.ObjectDimensionLines_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.ObjectDimensionLines)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.PanelDimensionText), ReportStrings.Text(ReportStrings.ID.PanelDimensionText_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.PanelDimensionText)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.PanelDimensionLines), ReportStrings.Text(ReportStrings.ID.PanelDimensionLines_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.PanelDimensionLines)].ToString()));
      // MaterialWebLabels and MaterialWebs both default off and split the label from the web
      // geometry.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.MaterialWebLabels), ReportStrings.Text(ReportStrings.ID.MaterialWebLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.MaterialWebLabels)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.MaterialWebs), ReportStrings.Text(ReportStrings.ID.MaterialWebs_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.MaterialWebs)].ToString()));
      // CrossSections and CrossSectionLabels default off and split section geometry from its
      // label.
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.CrossSections), ReportStrings.Text(ReportStrings.ID.CrossSections_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.CrossSections)].ToString()));
      settingDefns.Add(new CriSettingDefinition(otherGroup, ReportStrings.Text(ReportStrings.ID.CrossSectionLabels), ReportStrings.Text(ReportStrings.ID.CrossSectionLabels_ToolTip),
                                                SettingValueType.Boolean, null, this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.CrossSectionLabels)].ToString()));
    }

    /// <summary>
    /// Lazily builds the default value of every option, keyed by localized text. The table holds 66
    /// entries: one for each of the 65 possible definitions plus FloorTrussesShaded. Dictionary.Add
    /// throws ArgumentException on a repeated key, so if two IDs resolve to the same text the first
    /// read fails. The keys stay fixed at whatever text ReportStrings returned on that first read.
    /// </summary>
    private Dictionary<string, bool> DefaultSettings
    {
      get
      {
        // The null check makes the build run only once per instance. Every later read returns the
        // same dictionary.
        if (this.defaultSettings == null)
        {
          this.defaultSettings = new Dictionary<string, bool>();
          // A default of true means the part shows without any applied setting. Most geometry
          // starts on, labels are split between on and off, and design tags and dimensions all
          // start off.
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeams), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Connectors), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.CenterOfGravity), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.CADTools), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorTrusses), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorTrussesShaded), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.StackingTrusses), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.StackingOtherPanels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.StackingObjects), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.StackingCrossTrusses), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Headers), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Posts), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Blocks), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Plates), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.JoistReinforcements), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.EntityTypeObjects), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.TrussWebs), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorPanelOutline), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Accessories), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.JoistDesignedAccessories), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Sections), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObjectsAbove), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObjectsBelow), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Squashblocks), true);
          // InteriorConnectors and InteriorConnectorLabels are listed here in every configuration,
          // even though their definitions are added in only one. CreateSettingDefinitions needs
          // these entries whenever it adds those definitions, and SetVisibilities reads them in
          // all cases.
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InteriorConnectors), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Bracing), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.MaterialWebLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.MaterialWebs), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.HatchObjects), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.CrossSections), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.CrossSectionLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Shading), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ConnectorLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.AccessoryLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.SectionNames), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorTrussLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorPanelLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.EntityTypeLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.HeaderLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.SquashblockLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.InteriorConnectorLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.PostLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeamLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeamProfileLabels), true);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.PlateLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.BlockLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.BracingLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObstructionLabels), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.EntityTypeDesignTags), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeamDesignTags), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.FloorBeamProfileDesignTags), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.DimensionLines), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.DimensionText), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.OverallDimensionLines), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.OverallDimensionText), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObjectDimensionLines), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObjectDimensionText), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.PanelDimensionLines), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.PanelDimensionText), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.AnnotationTools), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.ObjectBlocks), false);
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.Obstructions), false);
          // With LiftingPoints off by default, all three lifting point masks set from it start
          // hidden.
          this.defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.LiftingPoints), false);
        }
        // Returns the cached instance, so every caller shares one table.
        return defaultSettings;
      }
    }

    /// <summary>
    /// Resolves one option. TryGetValue first loads the default and leaves enabled false when the
    /// name has no default. A chosen value then overrides it only when settings is non-null and
    /// holds the name. For example, with no settings applied, Shading gives true from the table;
    /// after ApplySettings maps Shading to false, it gives false; a name found in neither
    /// dictionary gives false.
    /// </summary>
    private Boolean IsSettingOn(String settingString)
    {
      Object value;
      Boolean enabled;
      // When the key is missing, TryGetValue sets the out value to default(bool), which is false.
      // That is what makes an unknown option read as off.
      this.DefaultSettings.TryGetValue(settingString, out enabled);
      // A null map means no settings were applied, so the defaults alone decide.
      if (this.settings != null)
      {
        if (this.settings.TryGetValue(settingString, out value))
        {
          // The stored object is unboxed as Boolean. A value of any other type, such as the string
          // "True", throws InvalidCastException, and a null value throws NullReferenceException.
          enabled = (Boolean)value;
        }
      }
      return enabled;
    }

    private Boolean ShowShading
    {
      get
      {
        // Read twice per render, once to pick the fill colour mode and once as the flag given to
        // Render, so both use the same option.
        return IsSettingOn(ReportStrings.Text(ReportStrings.ID.Shading));
      }
    }

    /// <summary>
    /// Creates a DesignerProperties object containing the class properties for the floor panel.
    /// </summary>
    /// <param name="properties">The design properties as defined by the floor panel report item</param>
    /// <returns>
    /// A DesignerProperties object containing the DataRow property for the report item
    /// </returns>
    protected override Object CreateDesignerProperties(System.Collections.Generic.IDictionary<string, Property> properties)
    {
      // Wraps the dictionary it is given rather than copying it. Edits made through
      // DesignerProperties.DataRow therefore write straight into this item's Property objects.
      return new DesignerProperties(properties);
    }

    /// <summary>
    /// Produces one visual of the given width and height. At design time it draws only a
    /// placeholder; otherwise it draws the panel named by the DataRow property. The runtime steps
    /// run in a fixed order: get the buffer, hide all its masks, set the colour modes, turn the
    /// selected masks on, render, then close.
    /// </summary>
    protected override System.Windows.Media.DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, Boolean isDesignTime)
    {
      System.Windows.Media.DrawingVisual drawingVisual = new System.Windows.Media.DrawingVisual();
      // RenderOpen gives a context that records drawing commands. The commands become the visual's
      // content only after Close at the end, which both branches reach.
      System.Windows.Media.DrawingContext dc = drawingVisual.RenderOpen();

      // At design time only a placeholder is drawn: a full-size filled rectangle with a 14-unit
      // Arial caption, 10 units in from the top left.
      if (isDesignTime)
      {
        dc.DrawRectangle(Brushes.CornflowerBlue, null, new Rect(0, 0, width, height));
        FormattedText ftext = new FormattedText("[Floor Panel - Design]", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), 14, System.Windows.Media.Brushes.Black);
        dc.DrawText(ftext, new System.Windows.Point(10, 10));
      }
      else
      {
        // The as cast gives null when ActualValue is not an IFloorPanelViewDataRow, and the loop
        // below then throws NullReferenceException on ThisRow.
        var dataRow = base.Properties["DataRow"].ActualValue as IFloorPanelViewDataRow;
        var rowsInRenderingTableForThisContent = new System.Collections.Generic.List<IFloorPanelViewDataRow>();
        // Walks every row in the same table as the current one and keeps, in table order, those
        // whose PanelUniqueID matches. For example, if rows 1, 4 and 7 of the table carry this
        // panel's id, the list holds those three, and only the first of them is used below.
        foreach (IFloorPanelViewDataRow row in dataRow.ThisRow.Table.DataRows)
        {
          if (row.PanelUniqueID == dataRow.PanelUniqueID)
          {
            rowsInRenderingTableForThisContent.Add(row);
          }
        }

        // Index 0 throws IndexOutOfRangeException when no row in the table matches. The panel and
        // portal come from the first matching row in table order, which need not be the current
        // row.
        IFloorPanelViewDataRow[] rowsArray = rowsInRenderingTableForThisContent.ToArray();
        // A PanelObj that is not a FloorPanelEntity becomes null here and is passed to the portal
        // as null.
        FloorPanelEntity floorPanel = rowsArray[0].PanelObj as FloorPanelEntity;
        // A Portal that does not implement IJobPortalEx becomes null, and the
        // GetEntityDrawingBuffer call below then throws NullReferenceException.
        IJobPortalEx portal = rowsArray[0].Portal as IJobPortalEx;
        var drawingBufferArgs = new DrawingBufferArgs(DrawingBufferContextFlags.ContentView, DrawingBufferViewStateFlags.None);
        // The buffer is requested for an elevation view, in content view context with no view
        // state flags. Every later visibility choice applies to the masks of the primitives in
        // this buffer.
        PrimitiveBuffer buffer = portal.GetEntityDrawingBuffer(floorPanel, ViewType.Elevation, drawingBufferArgs);
        // The renderer is sized to the visual's width and height and given the report units
        // service. The remaining arguments are fixed constants.
        PrimitiveRendererWPF primitiveRenderer = new PrimitiveRendererWPF(width, height, reportUnits, 0, 0, false, 0.0f, false);
        primitiveRenderer.SetPrimitives(buffer);
        // Hides every mask found in the buffer before SetVisibilities runs, which makes the
        // drawing opt-in: a primitive whose mask SetVisibilities never names stays hidden.
        // Swapping the two calls would let this loop hide masks that SetVisibilities had just
        // turned on.
        TurnOffDefaultSwitches(buffer, primitiveRenderer);
        // Lines are drawn in one fixed colour, black, whatever the settings or the system colours.
        primitiveRenderer.LineColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
        primitiveRenderer.FixedLineColor = System.Drawing.Color.Black;
        // With shading on, fills use the system's colours. With it off, fills are transparent, so
        // only the black lines show.
        if (ShowShading)
        {
          primitiveRenderer.FillColorMode = PrimitiveRendererWPF.ColorType.SystemSettings;
        }
        else
        {
          primitiveRenderer.FillColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
          primitiveRenderer.FixedFillColor = System.Drawing.Color.Transparent;
        }
        // Turns masks back on from the options, after the blanket hide above.
        SetVisibilities(primitiveRenderer, portal);
        //WPF drawing
        primitiveRenderer.Render(dc, ShowShading);
      }
      // Ends recording on both the design-time and the runtime path, so the drawn commands are
      // committed to the visual before it is returned.
      dc.Close();
      return drawingVisual;
    }

    /// <summary>
    /// Sets every mask found among the flattened primitives to hidden. A mask that appears on
    /// several primitives is set once per occurrence, and an empty buffer hides nothing.
    /// </summary>
    private void TurnOffDefaultSwitches(PrimitiveBuffer buffer, PrimitiveRendererWPF renderer)
    {
      foreach (Primitive prim in PrimitiveBuffer.FlattenPrimitives(buffer, false))
      {
        renderer.SetVisibility(prim.Mask, false);
      }
    }

    /// <summary>
    /// Maps each option to one or more masks, each built from a family type and a line or switch
    /// id. Most calls pass IsSettingOn for one option, but a few pass true so those parts always
    /// show. Several options drive many masks: CADTools drives nine CAD tool masks, and Connectors
    /// and ConnectorLabels split the connector masks between geometry and text. Each call looks the
    /// option up again, so every lookup probes both dictionaries.
    /// </summary>
    private void SetVisibilities(PrimitiveRendererWPF primitiveRenderer, IJobPortalEx portal)
    {
      // FloorPanelOutline shows the panel's own outline line, and FloorPanelLabels shows the part
      // numbers along it.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FloorPanelLineID.Panel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorPanelOutline)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorPanelLinePartNumbers), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorPanelLabels)));
      // The centre of gravity mark uses only the Cross1 line id. The lifting point mark has three
      // ids, the square and two lines, and all three follow LiftingPoints.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, PanelLifting.CenterOfGravityLineID.Cross1), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CenterOfGravity)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, PanelLifting.LiftingPointLineID.Square), IsSettingOn(ReportStrings.Text(ReportStrings.ID.LiftingPoints)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, PanelLifting.LiftingPointLineID.Line1), IsSettingOn(ReportStrings.Text(ReportStrings.ID.LiftingPoints)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, PanelLifting.LiftingPointLineID.Line2), IsSettingOn(ReportStrings.Text(ReportStrings.ID.LiftingPoints)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Circle), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Ellipse), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Oval), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.GeneralPolygon), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Text), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.JoistMagicLine), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Line), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.PolyLine), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CADTool, CADToolID.Rectangle), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CADTools)));
      // Obstructions controls the design and pathway lines, while the assembly and movable marker
      // masks follow ObstructionLabels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Obstruction, ObstructionLineID.ThisDesign), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Obstructions)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Obstruction, ObstructionLineID.Pathway), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Obstructions)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Obstruction, ObstructionLineID.Assembly), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObstructionLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Obstruction, ObstructionLineID.MovableMarker), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObstructionLabels)));
      // Sections, not ObjectBlocks, drives these two floor panel object block masks. The
      // ObjectBlocks option is applied later, to the ObjectBlock family.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.ObjectBlocks), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Sections)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.ObjectBlocks2), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Sections)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.ObjectBlockTagPartNames), IsSettingOn(ReportStrings.Text(ReportStrings.ID.SectionNames)));
      // Each stacking option governs exactly one stacking box mask.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FCStackingTrussBox), IsSettingOn(ReportStrings.Text(ReportStrings.ID.StackingTrusses)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FCStackingOtherPanelBox), IsSettingOn(ReportStrings.Text(ReportStrings.ID.StackingOtherPanels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FCStackingObjectBox), IsSettingOn(ReportStrings.Text(ReportStrings.ID.StackingObjects)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FCStackingCrossTrussBox), IsSettingOn(ReportStrings.Text(ReportStrings.ID.StackingCrossTrusses)));
      // The stacking material marker is always shown, and no option can hide it.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FCStackingMaterialMarker), true);
      // The joist, object and plate label masks of the floor panel all follow FloorMemberLabels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorJoistLabels2), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorJoistLabels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorObjectLabels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorObjectCLabels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorJoistLabels2), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorPlateLabels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorMemberLabels)));
      // FloorTrusses shows the floor joists together with the visible and hidden joist members.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLineID.FloorJoists), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorTrusses)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, JoistLineID.Members), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorTrusses)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, JoistLineID.HiddenMembers), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorTrusses)));
      // Both the truss labels and the truss tag numbers follow FloorTrussLabels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorTrussLabels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorTrussLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FCLabelsLineID.FloorTrussTagNumber), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorTrussLabels)));
      // Accessories covers visible and hidden accessory lines, and AccessoryLabels covers the
      // accessory label and its part number.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Accessory), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Accessories)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.AccessoryHidden), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Accessories)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.AccessoryLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.AccessoryPartNumber), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryLabels)));
      // Objects above and objects below each have their own option.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.ObjectsAboveBelow, ObjectsAboveBelowLineID.Above), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectsAbove)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.ObjectsAboveBelow, ObjectsAboveBelowLineID.Below), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectsBelow)));
      // Squashblocks, interior connectors, bracing, headers and posts each pair a geometry mask
      // with a label mask that a separate option drives.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Squashblock), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Squashblocks)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.SquashblockLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.SquashblockLabels)));
      // The interior connector masks follow IsSettingOn whether or not their options were offered.
      // Outside the configuration checked by OnlyForAsiaSpecificRegion, they therefore take the
      // default of true unless an applied map holds the key.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.InteriorConnector), IsSettingOn(ReportStrings.Text(ReportStrings.ID.InteriorConnectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.InteriorConnectorLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.InteriorConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Bracing), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Bracing)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.BracingLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.BracingLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Header), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Headers)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.HeaderLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.HeaderLabels)));
      // Posts covers visible and hidden posts, and PostLabels covers the post label and part
      // number.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Post), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Posts)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.PostHidden), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Posts)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.PostLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.PostLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.PostPartNumber), IsSettingOn(ReportStrings.Text(ReportStrings.ID.PostLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, JoistDesignedAccessoryLineID.Geometry), IsSettingOn(ReportStrings.Text(ReportStrings.ID.JoistDesignedAccessories)));
      // Beam geometry, label, design tag, profile, profile label and profile design tag each have
      // their own option.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.Beam), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeams)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.DesignTag), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamDesignTags)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.Profile), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.ProfileLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamProfileLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.ProfileDesignTag), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamProfileDesignTags)));
      if (IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeamProfiles)))
      {
        primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Beam, BeamLineID.Beam), IsSettingOn(ReportStrings.Text(ReportStrings.ID.FloorBeams)));
      }
      // Masks for entity types come from caches keyed by each type's Guid rather than from
      // Types.MaskDetail. Each floor entity type gets three masks, for objects, labels and design
      // tags, and EntityTypeObjects, EntityTypeLabels and EntityTypeDesignTags drive them for
      // every type at once. An empty type list sets no masks.
      foreach (LormeNix.EntityTypes.EntityType entityType in EntityTypingUtility.FloorEntityTypes)
      {
        Guid entityTypeGuid = entityType.ID;

        Mask switchMask = EntityTypeMasksCache.SwitchMasks.GetMask(FamilyType.EntityType, entityTypeGuid, true);
        primitiveRenderer.SetVisibility(switchMask, IsSettingOn(ReportStrings.Text(ReportStrings.ID.EntityTypeObjects)));

        Mask labelMask = EntityTypeMasksCache.LabelSwitchMasks.GetMask(FamilyType.EntityType, entityTypeGuid, true);
        primitiveRenderer.SetVisibility(labelMask, IsSettingOn(ReportStrings.Text(ReportStrings.ID.EntityTypeLabels)));

        Mask designTagMask = EntityTypeMasksCache.DesignTagSwitchMasks.GetMask(FamilyType.EntityType, entityTypeGuid, true);
        primitiveRenderer.SetVisibility(designTagMask, IsSettingOn(ReportStrings.Text(ReportStrings.ID.EntityTypeDesignTags)));
      }
      // Joist reinforcements are accessory masks under the joist designed accessory ids, driven by
      // their own option.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, JoistDesignedAccessoryLineID.Reinforcement), IsSettingOn(ReportStrings.Text(ReportStrings.ID.JoistReinforcements)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.FloorPanel, FloorTrussLineID.Webs), IsSettingOn(ReportStrings.Text(ReportStrings.ID.TrussWebs)));
      // All three accessory design tag masks follow AccessoryDesignTags.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.DesignTag), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.DesignTag2), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.DesignTag3), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryDesignTags)));
      // Connector ids are split by kind. Geometry ids (nails, bolts, screws, outlines, details,
      // hidden, faces, fasteners, flange, face, seat and sides) follow Connectors. Text ids
      // (label, part number, descriptions, notes, leader, quantities, callouts and tag) follow
      // ConnectorLabels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Nails), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Outlines), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Details), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Hidden), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Bolts), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Screws), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Faces), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Fasteners), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      // This mask, like the outline, sides and seat masks below, uses the one-argument MaskDetail
      // without a family type.
      primitiveRenderer.SetVisibility(Types.MaskDetail(AlveRen.HangerLineIDs.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.PartNumber), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Descriptions), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Notes), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.LabelLeader), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Quantities), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.PartNumbers), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Callouts), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      // Manual and non-design connector ids are split the same way: geometry follows Connectors
      // and the label follows ConnectorLabels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, ManualConnectorLineIDs.Geometry), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, ManualConnectorLineIDs.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, NonDesignConnectorGeomIDs.Geometry), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(AlveRen.HangerLineIDs.Outline), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(AlveRen.HangerLineIDs.Sides), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(AlveRen.HangerLineIDs.Seat), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Flange), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Geometry), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Face), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Connectors)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Tag), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, NonDesignConnectorGeomIDs.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Quantity), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Description), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerSwitchID.Labels), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Callout), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Connector, AlveRen.HangerLineIDs.Note), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ConnectorLabels)));
      // Plates and blocks each have one option for geometry and another for labels.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Plate), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Plates)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.PlateLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.PlateLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Block), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Blocks)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.BlockLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.BlockLabels)));
      // With blocks on, the accessory, hidden accessory, plate and accessory label masks are set
      // again from their own options, so accessory labels still follow AccessoryLabels.
      if (IsSettingOn(ReportStrings.Text(ReportStrings.ID.Blocks)))
      {
        primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Accessory), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Accessories)));
        primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.AccessoryHidden), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Accessories)));
        primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLineID.Plate), IsSettingOn(ReportStrings.Text(ReportStrings.ID.Plates)));
        primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Accessory, AccessoryLabelLineID.AccessoryLabel), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AccessoryLabels)));
      }
      // Each dimension kind has a text mask and a line mask driven by separate options. All of
      // them are off by default, so a render with no applied settings shows no dimensions.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.Text), IsSettingOn(ReportStrings.Text(ReportStrings.ID.DimensionText)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.Line), IsSettingOn(ReportStrings.Text(ReportStrings.ID.DimensionLines)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.OverallText), IsSettingOn(ReportStrings.Text(ReportStrings.ID.OverallDimensionText)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.OverallLine), IsSettingOn(ReportStrings.Text(ReportStrings.ID.OverallDimensionLines)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.ObjectText), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectDimensionText)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.ObjectLine), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectDimensionLines)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.PanelText), IsSettingOn(ReportStrings.Text(ReportStrings.ID.PanelDimensionText)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.Dimension, AutoDimension.DimensionLineID.PanelLine), IsSettingOn(ReportStrings.Text(ReportStrings.ID.PanelDimensionLines)));
      // All six annotation tool masks follow AnnotationTools.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Text), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Line), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Circle), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Arrow), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Rectangle), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.AnnotationTool, AnnotationToolLineID.Polygon), IsSettingOn(ReportStrings.Text(ReportStrings.ID.AnnotationTools)));
      // The hatch, outline and fill of hatch objects all follow HatchObjects.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.HatchObjects, HatchObjectsLineID.Hatch), IsSettingOn(ReportStrings.Text(ReportStrings.ID.HatchObjects)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.HatchObjects, HatchObjectsLineID.Outline), IsSettingOn(ReportStrings.Text(ReportStrings.ID.HatchObjects)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.HatchObjects, HatchObjectsLineID.Fill), IsSettingOn(ReportStrings.Text(ReportStrings.ID.HatchObjects)));
      // ObjectBlocks drives the geometry, label and tag of the ObjectBlock family together.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.ObjectBlock, ObjectBlockLineID.Geometry), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectBlocks)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.ObjectBlock, ObjectBlockLineID.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectBlocks)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.ObjectBlock, ObjectBlockLineID.Tag), IsSettingOn(ReportStrings.Text(ReportStrings.ID.ObjectBlocks)));
      // Material webs and cross sections each keep their geometry separate from their label.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.MaterialWeb, MaterialWebLineID.Web), IsSettingOn(ReportStrings.Text(ReportStrings.ID.MaterialWebs)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.MaterialWeb, MaterialWebLineID.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.MaterialWebLabels)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CrossSection, CrossSectionLineID.Section), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CrossSections)));
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.CrossSection, CrossSectionLineID.Label), IsSettingOn(ReportStrings.Text(ReportStrings.ID.CrossSectionLabels)));
      // The three design disclaimer masks are always shown, and no option hides them.
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.DesignDisclaimer, DesignDisclaimerLineID.JoistText), true);
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.DesignDisclaimer, DesignDisclaimerLineID.MainText), true);
      primitiveRenderer.SetVisibility(Types.MaskDetail(FamilyType.DesignDisclaimer, DesignDisclaimerLineID.BeamAccLines), true);
    }

    #region IUsesUnitsConversion Members

    void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
    {
      // The engine hands in its units service here. It is stored and used only when
      // CreateDrawingVisual builds the renderer, so it has to arrive before a render to take
      // effect.
      this.reportUnits = criUnitsService;
    }

    #endregion

    /// <summary>
    /// Property grid view of this item's properties, returned by CreateDesignerProperties. It holds
    /// the same dictionary, so reads and writes go to the live Property objects.
    /// </summary>
    internal class DesignerProperties
    {
      private IDictionary<string, Property> properties;

      public DesignerProperties(IDictionary<string, Property> properties)
      {
        // Stores the reference without copying or checking it. A null dictionary fails only when
        // DataRow is used.
        this.properties = properties;
      }

      /// <summary>
      /// The Category and Description attributes from System.ComponentModel set how a property grid
      /// groups and describes this property.
      /// </summary>
      [Category("Custom Properties"), Description("Gets or sets current row")]
      public string DataRow
      {
        // Reads and writes CurrentDesignValue of the "DataRow" entry. The indexer throws
        // KeyNotFoundException if the dictionary lacks that key.
        get { return this.properties["DataRow"].CurrentDesignValue; }
        set { this.properties["DataRow"].CurrentDesignValue = value; }
      }
    }

  }
}
