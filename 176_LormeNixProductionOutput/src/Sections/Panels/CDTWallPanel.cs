/*
 * Turns one wall panel record into a machine-output panel model and writes it out as ordered text
 * sections. The main constructor builds the model in a fixed order: plates, header and
 * measurements, framing members and components, beampocket trimming, sheathing, cut lines, bundle
 * data, nailing and glue lines, and last the framing stations (nail positions). Framing stations
 * must come last because they read the finished members, components and plates, and header nailing
 * reuses the stations already placed for studs. Write then emits each collection in a fixed
 * section order with its own sort rules. ShiftY moves the built model vertically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.Enums;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.Sections.Abstracts;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;

namespace LormeNix.Production.Output.Sections.Panels
{
  /// <summary>
  /// Wall panel that owns its members, components, cut lines, nailing and glue lines and framing
  /// stations, and keeps direct references to the main top and bottom plates for trimming and
  /// nailing.
  /// </summary>
  public class CDTWallPanel : CDTPanel
  {
    /// <summary>
    /// Member type names that mark a member as a header; HandleFramingStations compares them
    /// exactly against CDTMember.Type.
    /// </summary>
    private const string HEADER = "Header";
    private const string HEADER_TOP_NAILER = "Header Top Nailer";
    /// <summary>
    /// Courtesy cut codes; CreateOpeningRoutingLines compares CourtesyCut against the literal
    /// values 1, 2 and 3, which match these constants.
    /// </summary>
    private const int COURTESY_NONE = 0;
    private const int COURTESY_CIRCLE = 1;
    private const int COURTESY_SLOT = 2;
    private const int COURTESY_SAFETY = 3;
    /// <summary>
    /// Framing members and sheathings share this list; Members, AllSheathings and Sheathings split
    /// it by runtime type.
    /// </summary>
    private List<ICDTMember> _members = new List<ICDTMember>();
    /// <summary>
    /// Multiple-stud and subassembly components, re-sorted by MinX once all tier-one assemblies are
    /// read.
    /// </summary>
    private List<CDTComponent> _components = new List<CDTComponent>();
    /// <summary>
    /// Saw, milling and routing lines; the typed views filter this single list, so add order is
    /// kept within each kind.
    /// </summary>
    private List<CDTCutLine> _cutLines = new List<CDTCutLine>();
    /// <summary>
    /// Nail positions built by HandleFramingStations; cleared to an empty list if that step throws.
    /// </summary>
    private List<CDTFramingStation> _framingStations = new List<CDTFramingStation>();
    /// <summary>
    /// Nailing and glue lines together; NailingLines and GlueLines filter by type.
    /// </summary>
    private List<CDTLine> _lines = new List<CDTLine>();
    /// <summary>
    /// Span of all wood members along X, set once in the constructor.
    /// </summary>
    private double _wallLength;
    /// <summary>
    /// Set only when a main top plate exists; Write skips its section when null.
    /// </summary>
    private CDTPanelIdentificationToprail _panelIdentificationToprail;
    /// <summary>
    /// Set only when bundles exist, the panel carries bundle data and the scheme asks for stacking
    /// data.
    /// </summary>
    private CDTStackingData _stackingData;
    /// <summary>
    /// Main top and bottom plates, returned through out parameters by plate generation; either can
    /// be null, and many steps check for that before using them.
    /// </summary>
    protected CDTPlate _topPlate;
    protected CDTPlate _bottomPlate;

    /// <summary>
    /// Builds an empty panel: all lists start empty, the main plates stay null and no record is
    /// read.
    /// </summary>
    public CDTWallPanel(CDTScheme scheme)
      : base(scheme)
    {
    }

    /// <summary>
    /// Builds the model from the record; spacing is passed to every generated element, and
    /// isLastWall reaches only sheathing generation.
    /// </summary>
    public CDTWallPanel(
      IOutputWallPanelRecord wallPanel,
      string designSoftware,
      CDTValidator validator,
      CDTScheme scheme,
      bool isMultiWall = false,
      bool isLastWall = true,
      double spacing = 0.0)
      : base(scheme)
    {
      this.NameExternal = wallPanel.NameExternal;
      this.Filename = wallPanel.NameExternal;
      // Only member records whose type is in the scheme's included list take part in plate
      // generation and panel extents.
      IEnumerable<IOutputMemberRecord> outputMemberRecords = ((IOutputWallPanelRecord) wallPanel).GetAssemblyAllMemberList().Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => m.MemberIsOfType(scheme.IncludedMemberList)));
      // Plate generation also reports the main top plate through the out argument; the bottom
      // plate call below does the same for the main bottom plate.
      this.TopPlates.AddRange((IEnumerable<CDTPlate>) CDTPlate.GenerateTopPlates(outputMemberRecords, wallPanel, isMultiWall, spacing, validator, scheme, out this._topPlate));
      this.BottomPlates.AddRange((IEnumerable<CDTPlate>) CDTPlate.GenerateBottomPlates(outputMemberRecords, wallPanel, isMultiWall, spacing, validator, scheme, out this._bottomPlate));
      // Header and measurements are built before any members so they depend only on the record and
      // the plates.
      this.Header = new CDTFileHeader(wallPanel, designSoftware, this.Scheme);
      // Panel height starts as the highest point among the filtered member records; Max throws if
      // no record passes the filter. Top plates, when present, replace it with their highest MaxY.
      double panelMaxY = outputMemberRecords.Max<IOutputMemberRecord>((Func<IOutputMemberRecord, double>) (m => m.Points.Max<Point2>((Func<Point2, double>) (p => p.Y))));
      if (this.TopPlates.Any<CDTPlate>())
        panelMaxY = this.TopPlates.Max<CDTPlate>((Func<CDTPlate, double>) (p => p.MaxY));
      // Measurements take the height found above.
      this.ElementMeasurements = new CDTElementMeasurements(wallPanel, panelMaxY, scheme);
      // The toprail label needs the main top plate's geometry, so it is skipped when no main top
      // plate was produced.
      if (this._topPlate != null)
        this.PanelIdentificationToprail = new CDTPanelIdentificationToprail(this._topPlate, this.NameExternal);
      // Special assemblies are left out. Each remaining tier-one assembly becomes a multiple stud,
      // a subassembly or loose members, tested in that order, so an assembly that would pass both
      // tests becomes a multiple stud.
      foreach (IOutputAssemblyRecord assemblyRecord in ((IOutputWallPanelRecord) wallPanel).GetWallTierOneComponentList().Where<IOutputAssemblyRecord>((Func<IOutputAssemblyRecord, bool>) (a => a.AssemblyType != OutputAssemblyType.SpecialAssembly)))
      {
        // The members a component does not take over (ExcludedMembers) go into the panel's own
        // member list, so they are still written and nailed.
        if (CDTMultipleStud.IsMultiSizeStud(assemblyRecord, scheme))
        {
          CDTMultipleStud cdtMultipleStud = new CDTMultipleStud(assemblyRecord, wallPanel, spacing, scheme, validator);
          this._members.AddRange((IEnumerable<ICDTMember>) cdtMultipleStud.ExcludedMembers);
          this._components.Add((CDTComponent) cdtMultipleStud);
        }
        else if (CDTSubassembly.IsSubAssembly(assemblyRecord, scheme))
        {
          // A beampocket gets a panel-specific name only when both main plates exist; the name
          // prefix "Beampocket" is what HandleFramingStations later looks for.
          CDTSubassembly cdtSubassembly = new CDTSubassembly(assemblyRecord, wallPanel, spacing, scheme, validator);
          double minX = CDTHelper.GetMinX(outputMemberRecords, true, true);
          double x = CDTHelper.GetMaxX(outputMemberRecords, true, true);
          if (assemblyRecord.AssemblyType == OutputAssemblyType.Beampocket && this._topPlate != null && this._bottomPlate != null)
            cdtSubassembly.Name = "Beampocket#" + this.NameExternal;
          this._members.AddRange((IEnumerable<ICDTMember>) cdtSubassembly.ExcludedMembers);
          this._components.Add((CDTComponent) cdtSubassembly);
        }
        else
          this._members.AddRange((IEnumerable<ICDTMember>) CDTHelper.CreateMembers(assemblyRecord.GetAssemblyAllMemberList(), wallPanel, assemblyRecord, spacing, scheme, validator));
      }
      // Components are sorted by MinX before beampocket handling, so beampockets are processed
      // from left to right.
      this._components = this._components.OrderBy<CDTComponent, double>((Func<CDTComponent, double>) (c => c.MinX)).ToList<CDTComponent>();
      // ToList takes a snapshot, so renaming the subassemblies inside the loop does not disturb
      // the enumeration.
      foreach (CDTSubassembly cdtSubassembly in this.Components.Where<CDTComponent>((Func<CDTComponent, bool>) (c => c.ComponentType == OutputAssemblyType.Beampocket)).OfType<CDTSubassembly>().ToList<CDTSubassembly>())
      {
        // Top plate trimming applies only when the beampocket hole reaches the top, a cover
        // polygon can be computed and the scheme enables trimming.
        if (CDTHelper.IsBeampocketHoleAtTop(cdtSubassembly.BaseAssemblyRecord.GetAssemblyAllMemberList()))
        {
          PolygonN beampocketHolePolygon = CDTHelper.CalculateBeampocketCoverPoly(cdtSubassembly.BaseAssemblyRecord, this._topPlate);
          if (beampocketHolePolygon != (PolygonN) null && scheme.IsTrimTopPlateForBeampocket)
          {
            double minX = CDTHelper.GetMinX(outputMemberRecords, true, true);
            double x = CDTHelper.GetMaxX(outputMemberRecords, true, true);
            // If a vertical member passes through the hole, the top plate must stay whole and no
            // panel cuts are added.
            if (!CDTHelper.IsVerticalMemberExistInBeampocketHole(this.WallMembers, beampocketHolePolygon, this._topPlate, true))
              this.AdjustCPAForTopPlate(beampocketHolePolygon, scheme, minX, x, spacing);
          }
        }
        // Filling uses the current WallMembers and both main plates; when it reports success, the
        // name gets a "+DM" marker after the beampocket prefix.
        if (cdtSubassembly.FillBeampocket(this.WallMembers, this.MainTopPlate, this.MainBottomPlate, scheme))
          cdtSubassembly.Name = "Beampocket+DM#" + this.NameExternal;
      }
      // Sheathing zones drive both sheathing generation and the cut line loop below.
      IEnumerable<IOutputWallSheetZoneRecord> wallSheetZoneRecords = wallPanel.GetWallSheetZoneList();
      // Sheathings go into _members, so they must be added before any view that filters _members
      // for CDTSheathing is read.
      this._members.AddRange((IEnumerable<ICDTMember>) CDTSheathing.GenerateSheathings(wallSheetZoneRecords, wallPanel, spacing, scheme, isLastWall));
      // Overall size comes from framing members and component members only. With no framing
      // members the size properties keep their defaults.
      List<CDTMember> wallMembers = this.WallMembers;
      if (wallMembers.Any<CDTMember>())
      {
        // Example: members spanning MinX 12 to MaxX 252 give an OverallLength of 240, and MinX
        // keeps 12 as the panel origin.
        this.OverallLength = wallMembers.Max<CDTMember>((Func<CDTMember, double>) (m => m.MaxX)) - wallMembers.Min<CDTMember>((Func<CDTMember, double>) (m => m.MinX));
        this.Width = wallMembers.Max<CDTMember>((Func<CDTMember, double>) (m => m.Width));
        this.Thickness = wallMembers.Max<CDTMember>((Func<CDTMember, double>) (m => m.Thickness));
        this.MinX = wallMembers.Min<CDTMember>((Func<CDTMember, double>) (m => m.MinX));
        this.MinY = wallMembers.Min<CDTMember>((Func<CDTMember, double>) (m => m.MinY));
        this.MinZ = wallMembers.Min<CDTMember>((Func<CDTMember, double>) (m => m.MinZ));
      }
      // Includes the plates, so WallLength can exceed OverallLength; Max and Min throw if there
      // are no wood members at all.
      this.WallLength = this.AllWoodMembers.Max<ICDTMember>((Func<ICDTMember, double>) (m => m.MaxX)) - this.AllWoodMembers.Min<ICDTMember>((Func<ICDTMember, double>) (m => m.MinX));
      if (wallSheetZoneRecords.Any<IOutputWallSheetZoneRecord>())
      {
        // Zones are grouped by MinZ and only the first zone record of each group supplies
        // thickness and cutting settings.
        foreach (List<IOutputWallSheetZoneRecord> components in CDTHelper.GroupComponentsByMinZ(wallSheetZoneRecords))
        {
          IOutputWallSheetZoneRecord wallSheetZoneRecord = components.First<IOutputWallSheetZoneRecord>();
          // Perimeter trimming and opening cuts apply only to sheathing that follows the design or
          // uses predefined sizes.
          if (scheme.SheathingDesign == SheathingDesign.AsDesigned || scheme.SheathingDesign == SheathingDesign.PredefinedSizes)
          {
            // Z where sheathing starts: the panel base MinZ plus the framing thickness. The sheet
            // zone thickness is added for the top of the trimming range.
            double num = this.MinZ + wallPanel.Thickness;
            // Any value other than "NoLines" turns on perimeter trimming.
            if (scheme.PerimeterTrimming != "NoLines")
              this._cutLines.AddRange((IEnumerable<CDTCutLine>) this.CreatePerimeterTrimming(this.Sheathings, wallPanel, scheme, num + wallSheetZoneRecord.SheetZoneThickness, num, spacing));
            // Opening holes come from the panel's own features, not from the zone, so every zone
            // group gets cuts for the same openings.
            IEnumerable<IOutputOpeningHole> outputOpeningHoles = wallPanel.AssemblyFeatures.OfType<IOutputOpeningHole>();
            this._cutLines.AddRange((IEnumerable<CDTCutLine>) this.CreateOpeningRoutingLines(outputOpeningHoles, wallSheetZoneRecord, scheme, num, spacing));
          }
          // Stock-length mode adds two full-span saw lines, one along Y 0 from X 0 to Span and one
          // along the widest sheathing width from Span back to 0.
          if (scheme.IsReplaceSheetsWithStockLength)
          {
            // Max and Min throw if no included sheathing exists when this flag is set.
            double width = this.Sheathings.Max<CDTSheathing>((Func<CDTSheathing, double>) (s => s.ActualWidth));
            double panelMaxZ = wallPanel.Thickness;
            double sheathingMinZ = wallPanel.Thickness + this.Sheathings.Min<CDTSheathing>((Func<CDTSheathing, double>) (s => s.Thickness));
            this._cutLines.Add((CDTCutLine) new CDTSawLine(0.0, 0.0, sheathingMinZ, wallPanel.Span, 0.0, panelMaxZ, spacing));
            this._cutLines.Add((CDTCutLine) new CDTSawLine(wallPanel.Span, width, sheathingMinZ, 0.0, width, panelMaxZ, spacing));
          }
          // Receptacle routing is skipped for V30 output and for as-designed sheathing.
          if (scheme.Version != CDTVersion.V30 && scheme.SheathingDesign != SheathingDesign.AsDesigned)
          {
            // The values passed are MinZ plus framing plus zone thickness, and that sum minus the
            // zone thickness again.
            double thickness = (double) wallSheetZoneRecord.Thickness;
            double num1 = this.MinZ + wallPanel.Thickness + thickness;
            double panelMaxZ = num1 - thickness;
            this._cutLines.AddRange((IEnumerable<CDTCutLine>) this.CreateRoutingForReceptacle(wallPanel, num1, panelMaxZ, spacing));
          }
        }
      }
      // Bundle fields are copied only when the job has bundles and the record type carries bundle
      // data.
      if (scheme.JobBundleData.Bundles.Count > 0 && wallPanel is IOutputWallPanelBundleDataRecord panelBundleDataRecord)
      {
        this.BundleName = panelBundleDataRecord.BundleName;
        this.BundleRow = panelBundleDataRecord.BundleRow;
        this.BundlePosition = panelBundleDataRecord.BundlePosition;
        if (this.Scheme.AddStackingData)
          this._stackingData = new CDTStackingData(panelBundleDataRecord, scheme.JobBundleData);
      }
      // Nailing lines use the first MinZ group of zones, or null when there are no zones.
      List<IOutputWallSheetZoneRecord> sheetZoneRecords = CDTHelper.GroupComponentsByMinZ(wallSheetZoneRecords).FirstOrDefault<List<IOutputWallSheetZoneRecord>>();
      // Filtering depends on members, plates and sheathings, so it must follow all of them.
      IEnumerable<IOutputNailingLineRecord> nailingLineRecords = this.FilterNailingLineRecords(wallPanel, scheme, validator);
      this._lines.AddRange((IEnumerable<CDTLine>) CDTNailingLine.GenerateWallNailingLines(nailingLineRecords, wallPanel, sheetZoneRecords, spacing, scheme, this.AllSheathings));
      // Glue lines reuse the same filtered nailing records and are produced only from V20 on with
      // the scheme flag set.
      if (scheme.Version >= CDTVersion.V20 && scheme.IsIncludeAllGlueLines)
        this._lines.AddRange((IEnumerable<CDTLine>) CDTGlueLine.GenerateWallGlueLines(nailingLineRecords, wallPanel, spacing));
      // Framing stations run last because they read every member, component and plate built above.
      try
      {
        this.HandleFramingStations(wallPanel);
      }
      catch
      {
        // Any exception discards every station created so far, including partial ones, and the
        // panel is still produced with only a warning.
        this._framingStations = new List<CDTFramingStation>();
        validator.NotifyWarning("The framing station generate failed.");
      }
    }

    public double WallLength
    {
      get => this._wallLength;
      set => this._wallLength = value;
    }

    /// <summary>
    /// Write prints the toprail section only when this is non-null.
    /// </summary>
    public CDTPanelIdentificationToprail PanelIdentificationToprail
    {
      get => this._panelIdentificationToprail;
      protected set => this._panelIdentificationToprail = value;
    }

    public CDTPlate MainTopPlate => this._topPlate;

    public CDTPlate MainBottomPlate => this._bottomPlate;

    /// <summary>
    /// Builds a new list on each call with only the CDTMember entries of _members.
    /// </summary>
    public virtual List<CDTMember> Members => this._members.OfType<CDTMember>().ToList<CDTMember>();

    /// <summary>
    /// Panel members plus every component member, including members flagged IsFake; a fresh list on
    /// each call.
    /// </summary>
    public virtual List<CDTMember> WallMembers
    {
      get
      {
        List<CDTMember> cdtMemberList = new List<CDTMember>();
        cdtMemberList.AddRange((IEnumerable<CDTMember>) this.Members);
        cdtMemberList.AddRange(this.Components.SelectMany<CDTComponent, CDTMember>((Func<CDTComponent, IEnumerable<CDTMember>>) (c => (IEnumerable<CDTMember>) c.Members)));
        return cdtMemberList;
      }
    }

    /// <summary>
    /// Every generated sheathing, whether included or not; Sheathings narrows this to IsIncluded
    /// ones.
    /// </summary>
    public virtual List<CDTSheathing> AllSheathings => this._members.OfType<CDTSheathing>().ToList<CDTSheathing>();

    public virtual List<CDTSheathing> Sheathings => this.AllSheathings.Where<CDTSheathing>((Func<CDTSheathing, bool>) (s => s.IsIncluded)).ToList<CDTSheathing>();

    /// <summary>
    /// Same contents as WallMembers but not virtual, so subclasses that override WallMembers do not
    /// change it.
    /// </summary>
    public List<CDTMember> BodyMembers
    {
      get
      {
        List<CDTMember> cdtMemberList = new List<CDTMember>();
        cdtMemberList.AddRange((IEnumerable<CDTMember>) this.Members);
        cdtMemberList.AddRange(this.Components.SelectMany<CDTComponent, CDTMember>((Func<CDTComponent, IEnumerable<CDTMember>>) (c => (IEnumerable<CDTMember>) c.Members)));
        return cdtMemberList;
      }
    }

    /// <summary>
    /// Plates first, then panel members, then component members; used for WallLength and never
    /// includes sheathings.
    /// </summary>
    public List<ICDTMember> AllWoodMembers
    {
      get
      {
        List<ICDTMember> allWoodMembers = new List<ICDTMember>();
        allWoodMembers.AddRange((IEnumerable<ICDTMember>) this.TopPlates);
        allWoodMembers.AddRange((IEnumerable<ICDTMember>) this.BottomPlates);
        allWoodMembers.AddRange((IEnumerable<ICDTMember>) this.Members);
        allWoodMembers.AddRange((IEnumerable<ICDTMember>) this.Components.SelectMany<CDTComponent, CDTMember>((Func<CDTComponent, IEnumerable<CDTMember>>) (c => (IEnumerable<CDTMember>) c.Members)));
        return allWoodMembers;
      }
    }

    /// <summary>
    /// Like AllWoodMembers but also holds included sheathings.
    /// </summary>
    public List<ICDTMember> AllMembers
    {
      get
      {
        List<ICDTMember> allMembers = new List<ICDTMember>();
        allMembers.AddRange((IEnumerable<ICDTMember>) this.TopPlates);
        allMembers.AddRange((IEnumerable<ICDTMember>) this.BottomPlates);
        allMembers.AddRange((IEnumerable<ICDTMember>) this.Members);
        allMembers.AddRange((IEnumerable<ICDTMember>) this.Components.SelectMany<CDTComponent, CDTMember>((Func<CDTComponent, IEnumerable<CDTMember>>) (c => (IEnumerable<CDTMember>) c.Members)));
        allMembers.AddRange((IEnumerable<ICDTMember>) this.Sheathings);
        return allMembers;
      }
    }

    /// <summary>
    /// Returns the live list, so callers that change it change the panel.
    /// </summary>
    public virtual List<CDTComponent> Components => this._components;

    public List<CDTLine> Lines => this._lines;

    /// <summary>
    /// Typed views build a new filtered list on each call; adding to them does not affect the
    /// panel.
    /// </summary>
    public virtual List<CDTNailingLine> NailingLines => this._lines.OfType<CDTNailingLine>().ToList<CDTNailingLine>();

    public virtual List<CDTGlueLine> GlueLines => this._lines.OfType<CDTGlueLine>().ToList<CDTGlueLine>();

    /// <summary>
    /// Live list of every cut line; the saw, milling and routing views below filter it.
    /// </summary>
    public List<CDTCutLine> CutLines => this._cutLines;

    public List<CDTSawLine> SawLines => this._cutLines.OfType<CDTSawLine>().ToList<CDTSawLine>();

    public List<CDTMillingLine> MillingLines => this._cutLines.OfType<CDTMillingLine>().ToList<CDTMillingLine>();

    public List<CDTRoutingLine> RoutingLines => this._cutLines.OfType<CDTRoutingLine>().ToList<CDTRoutingLine>();

    /// <summary>
    /// Live list; HandleFramingStations and NailHeader add to it and search it by MemberId.
    /// </summary>
    public virtual List<CDTFramingStation> FramingStations => this._framingStations;

    /// <summary>
    /// Combines the cut lists of the main plates only; secondary top or bottom plates add no panel
    /// cuts.
    /// </summary>
    public List<CDTPanelCut> PanelCuts
    {
      get
      {
        List<CDTPanelCut> cdtPanelCutList = new List<CDTPanelCut>();
        if (this.MainTopPlate != null)
          cdtPanelCutList.AddRange((IEnumerable<CDTPanelCut>) this.MainTopPlate.PanelCutList);
        if (this.MainBottomPlate != null)
          cdtPanelCutList.AddRange((IEnumerable<CDTPanelCut>) this.MainBottomPlate.PanelCutList);
        return cdtPanelCutList;
      }
    }

    /// <summary>
    /// Writes sections in a fixed order, each followed by a blank line, ending with EOF. Optional
    /// sections (toprail, glue lines, top and bottom rail drilling, saw and milling lines,
    /// stacking) are left out when empty or null; framing stations, nailing lines, stud drilling
    /// and panel cuts always write their heading.
    /// </summary>
    public override void Write(CDTWriter writer)
    {
      this.Header.Write(writer);
      this.ElementMeasurements.Write(writer);
      writer.WriteLine("");
      // Plate order is decided by the helper with the writer, so it can follow output units.
      foreach (CDTPlate topPlate in CDTHelper.SortTopPlate(this.TopPlates, writer))
        topPlate.Write(writer);
      foreach (CDTPlate bottomPlate in CDTHelper.SortBottomPlate(this.BottomPlates, writer))
        bottomPlate.Write(writer);
      writer.WriteLine("");
      // The body block comes after the plates and before the sheathings.
      this.WritePanelBody(writer);
      foreach (CDTSheathing sheathing in this.Sheathings)
        sheathing.Write(writer);
      writer.WriteLine("");
      // Framing stations are sorted by the station type's own rule before writing.
      writer.WriteLine(FRAMING_STATION);
      foreach (CDTFramingStation framingStation in CDTFramingStation.SortFramingStation(this.FramingStations, writer))
        framingStation.Write(writer);
      writer.WriteLine("");
      if (this.PanelIdentificationToprail != null)
      {
        writer.WriteLine(PANEL_IDENTIFICATION_TOPRAIL);
        this.PanelIdentificationToprail.Write(writer);
        writer.WriteLine("");
      }
      if (this.GlueLines.Count > 0)
      {
        writer.WriteLine(GLUE_LINES);
        // Sorted by start X then start Y after conversion to writer units, so lines that convert
        // to the same value keep their relative order.
        foreach (CDTGlueLine glueLine in from line in this.GlueLines
                                         orderby writer.ConvertValue(line.StartX), writer.ConvertValue(line.StartY)
                                         select line)
          glueLine.Write(writer);
        writer.WriteLine("");
      }
      writer.WriteLine(NAILING_BOARD_OUTSIDE);
      // Nailing lines follow the same converted-coordinate order as glue lines.
      foreach (CDTNailingLine nailingLine in from n in this.NailingLines
                                             orderby writer.ConvertValue(n.StartX), writer.ConvertValue(n.StartY)
                                             select n)
        nailingLine.Write(writer);
      writer.WriteLine("");
      if (this.MainTopPlate != null)
      {
        writer.WriteLine(DRILLING_TOPRAIL);
        // Drillings are sorted by raw model coordinates, not converted ones.
        foreach (CDTCircleDrilling circleDrilling in from d in this.MainTopPlate.CircleDrillingHoleList
                                                     orderby d.StartX, d.StartY
                                                     select d)
          circleDrilling.Write(writer);
        writer.WriteLine("");
      }
      writer.WriteLine(DRILLING_STUD);
      // Stud drillings come from all non-plate members, including IsFake component members.
      foreach (CDTCircleDrilling circleDrilling in from d in this.GetWoodMembersExceptPlates().OfType<CDTMember>().SelectMany<CDTMember, CDTCircleDrilling>((Func<CDTMember, IEnumerable<CDTCircleDrilling>>) (m => m.CircleDrillingHoleList))
                                                   orderby d.StartX, d.StartY
                                                   select d)
        circleDrilling.Write(writer);
      writer.WriteLine("");
      if (this.MainBottomPlate != null)
      {
        writer.WriteLine(DRILLING_BOTTOMRAIL);
        foreach (CDTCircleDrilling circleDrilling in from d in this.MainBottomPlate.CircleDrillingHoleList
                                                     orderby d.StartX, d.StartY
                                                     select d)
          circleDrilling.Write(writer);
        writer.WriteLine("");
      }
      // Saw lines keep the order in which they were added; no sort is applied.
      IEnumerable<CDTSawLine> sawLines1 = this.SawLines;
      if (sawLines1.Any<CDTSawLine>())
      {
        writer.WriteLine(SAW_LINE);
        foreach (CDTSawLine cdtSawLine in sawLines1)
          cdtSawLine.Write(writer);
      }
      IEnumerable<CDTMillingLine> millingLines = this.MillingLines;
      if (millingLines.Any<CDTMillingLine>())
      {
        writer.WriteLine(MILLING_BOARD_OUTSIDE);
        foreach (CDTMillingLine cdtMillingLine in millingLines)
          cdtMillingLine.Write(writer);
      }
      // Routing lines are written with no heading of their own, straight after the milling lines.
      IEnumerable<CDTRoutingLine> routingLines = this.RoutingLines;
      if (routingLines.Any<CDTRoutingLine>())
      {
        foreach (CDTRoutingLine cdtRoutingLine in routingLines)
          cdtRoutingLine.Write(writer);
      }
      writer.WriteLine("");
      if (this._stackingData != null)
      {
        writer.WriteLine(PANEL_STACKER);
        this._stackingData.Write(writer);
        writer.WriteLine("");
      }
      // Two orderby clauses make XPosition descending the key that decides; since LINQ ordering is
      // stable, cuts at the same X stay in ascending YPosition. For example, cuts at (X 40, Y 5),
      // (X 90, Y 2) and (X 40, Y 1) come out as (90,2), (40,1), (40,5).
      writer.WriteLine(PANEL_CUT);
      foreach (CDTPanelCut panelCut in from c in this.PanelCuts
                                       orderby c.YPosition
                                       orderby c.XPosition descending
                                       select c)
        panelCut.Write(writer);
      writer.WriteLine("");
      this.WriteEOF(writer);
    }

    /// <summary>
    /// Writes the block between WriteSPB and WriteSPE: loose members in helper order, then
    /// components numbered from 1 in sorted order.
    /// </summary>
    public virtual void WritePanelBody(CDTWriter writer)
    {
      this.WriteSPB(writer);
      foreach (CDTMember cdtMember in CDTHelper.SortMember(this.Members, writer))
        cdtMember.Write(writer);
      List<CDTComponent> sortedComponent = CDTHelper.SortComponent(this.Components, writer);
      // The index passed to each component is its 1-based position after sorting.
      for (int index = 1; index <= sortedComponent.Count; ++index)
        sortedComponent[index - 1].Write(index, writer);
      this.WriteSPE(writer);
    }

    /// <summary>
    /// Reports whether the hole polygon reaches the panel's left or right X limit within
    /// Tolerance.Distance, and returns true if either side does.
    /// </summary>
    private bool IsEndBeam(
      PolygonN beampocketHolePolygon,
      double panelMinX,
      double panelMaxX,
      out bool isLeftBeam,
      out bool isRightBeam)
    {
      // Polygon coordinates are floats, so they are widened to double before the tolerant
      // comparison.
      isLeftBeam = ((double) beampocketHolePolygon.Points.Min<FPoint>((Func<FPoint, float>) (p => p.X))).IsEqual(panelMinX, (double) Tolerance.Distance);
      isRightBeam = ((double) beampocketHolePolygon.Points.Max<FPoint>((Func<FPoint, float>) (p => p.X))).IsEqual(panelMaxX, (double) Tolerance.Distance);
      return isLeftBeam || isRightBeam;
    }

    /// <summary>
    /// Chooses opening cuts by the zone's SheetOpenings mode (0, 1 or 2); any other value gives an
    /// empty list. panelZWithtoutSheet is the sheathing's lower Z, and the zone thickness is added
    /// for the top.
    /// </summary>
    private List<CDTCutLine> CreateOpeningRoutingLines(
      IEnumerable<IOutputOpeningHole> openingHoleList,
      IOutputWallSheetZoneRecord sheetZoneRecord,
      CDTScheme scheme,
      double panelZWithtoutSheet,
      double spacing)
    {
      double panelMaxZ = panelZWithtoutSheet + sheetZoneRecord.SheetZoneThickness;
      double sheathingMinZ = panelZWithtoutSheet;
      List<CDTCutLine> cdtCutLineList = new List<CDTCutLine>();
      // Mode 0 cuts openings only when the scheme uses rout or saw lines and at least one of the
      // four edge holdbacks is non-zero within tolerance.
      if (sheetZoneRecord.SheetOpenings == 0)
      {
        if ((scheme.OpeningCutting == "RoutLines" || scheme.OpeningCutting == "SawLines") && (!((double) sheetZoneRecord.BottomEdgeHoldBack).IsZero(Tolerance.Distance) || !((double) sheetZoneRecord.TopEdgeHoldBack).IsZero(Tolerance.Distance) || !((double) sheetZoneRecord.LeftEdgeHoldBack).IsZero(Tolerance.Distance) || !((double) sheetZoneRecord.RightEdgeHoldBack).IsZero(Tolerance.Distance)))
        {
          foreach (IOutputOpeningHole openingHole in openingHoleList)
            cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) this.GenerateNormalOpeningCuts(openingHole, sheetZoneRecord, scheme, panelMaxZ, sheathingMinZ, spacing));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 1)
      {
        // Mode 1 picks a courtesy cut pattern for each opening. With saw lines only the safety
        // code 3 produces cuts; milling adds nothing.
        foreach (IOutputOpeningHole openingHole in openingHoleList)
        {
          // An opening counts as a door when its label contains "door" in any letter case; a null
          // label throws.
          bool isDoor = openingHole.Label.ToLower().Contains("door");
          if (scheme.OpeningCutting == "RoutLines")
          {
            // Code 1 makes a circle set, 2 a slot set (which receives the door flag) and 3 a
            // safety set; code 0 or any other value adds nothing.
            if (sheetZoneRecord.CourtesyCut != 0)
            {
              if (sheetZoneRecord.CourtesyCut == 1)
                cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTCircleRoutingLine.GetCircleRoutingLineSet(openingHole, sheetZoneRecord, panelMaxZ, sheathingMinZ, spacing));
              else if (sheetZoneRecord.CourtesyCut == 2)
                cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTRectangleRoutingLine.GetSlotRoutingLineSet(openingHole, sheetZoneRecord, isDoor, scheme.IsCutBottomOfDoorways, panelMaxZ, sheathingMinZ, spacing));
              else if (sheetZoneRecord.CourtesyCut == 3)
                cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTRectangleRoutingLine.GetSafetyRoutingLineSet(openingHole, sheetZoneRecord, panelMaxZ, sheathingMinZ, spacing));
            }
          }
          else if (scheme.OpeningCutting == "SawLines" && sheetZoneRecord.CourtesyCut == 3)
            cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTSawLine.GetSawLineSet(openingHole, sheetZoneRecord, panelMaxZ, sheathingMinZ, isDoor, scheme.IsCutBottomOfDoorways, spacing));
        }
      }
      else if (sheetZoneRecord.SheetOpenings == 2)
      {
        // Mode 2 cuts only openings that are both SheetThroughOpening and RoutOpening; the nested
        // conditions reduce to that pair.
        foreach (IOutputOpeningHole outputOpeningHole in openingHoleList)
        {
          if (!outputOpeningHole.SheetThroughOpening || outputOpeningHole.RoutOpening)
          {
            if (outputOpeningHole.SheetThroughOpening)
              cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) this.GenerateNormalOpeningCuts(outputOpeningHole, sheetZoneRecord, scheme, panelMaxZ, sheathingMinZ, spacing));
          }
        }
      }
      return cdtCutLineList;
    }

    /// <summary>
    /// Makes one milling line, a saw line set or one rectangle routing line according to
    /// OpeningCutting; any other value returns an empty list.
    /// </summary>
    private List<CDTCutLine> GenerateNormalOpeningCuts(
      IOutputOpeningHole openingHole,
      IOutputWallSheetZoneRecord sheetZoneRecord,
      CDTScheme scheme,
      double panelMaxZ,
      double sheathingMinZ,
      double spacing)
    {
      List<CDTCutLine> cdtCutLineList = new List<CDTCutLine>();
      bool isDoor = openingHole.Label.ToLower().Contains("door");
      if (scheme.OpeningCutting == "MillingLines")
        cdtCutLineList.Add((CDTCutLine) new CDTMillingLine(openingHole, sheetZoneRecord, sheathingMinZ, panelMaxZ, scheme.IsCutBottomOfDoorways, spacing));
      else if (scheme.OpeningCutting == "SawLines")
        cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTSawLine.GetSawLineSet(openingHole, sheetZoneRecord, panelMaxZ, sheathingMinZ, isDoor, scheme.IsCutBottomOfDoorways, spacing));
      else if (scheme.OpeningCutting == "RoutLines")
        cdtCutLineList.Add((CDTCutLine) new CDTRectangleRoutingLine(openingHole, sheetZoneRecord, isDoor, scheme.IsCutBottomOfDoorways, panelMaxZ, sheathingMinZ, spacing));
      return cdtCutLineList;
    }

    /// <summary>
    /// Unlike WallMembers, this leaves out component members flagged IsFake, while keeping every
    /// panel-level member.
    /// </summary>
    public List<CDTMember> GetAllMembers()
    {
      List<CDTMember> allMembers = new List<CDTMember>();
      allMembers.AddRange(this.Members.OfType<CDTMember>());
      foreach (CDTComponent component in this._components)
        allMembers.AddRange((IEnumerable<CDTMember>) component.Members.Where<CDTMember>((Func<CDTMember, bool>) (m => !m.IsFake)).ToList<CDTMember>());
      return allMembers;
    }

    /// <summary>
    /// Makes one routing line per receptacle: rectangles and circles get matching routing lines,
    /// and other shapes are skipped.
    /// </summary>
    private List<CDTRoutingLine> CreateRoutingForReceptacle(
      IOutputWallPanelRecord panelRecord,
      double panelMaxZ,
      double sheathingMinZ,
      double spacing)
    {
      List<CDTRoutingLine> cdtRoutingLineList = new List<CDTRoutingLine>();
      foreach (IOutputAssemblyObstructionRecord obstructionRecord in this.GetReceptacleRoutList(panelRecord))
      {
        if (obstructionRecord.Shape == ObstructionShape.Rectangle)
          cdtRoutingLineList.Add((CDTRoutingLine) this.CreateRectangleRoutingLine(obstructionRecord, panelMaxZ, sheathingMinZ, spacing));
        else if (obstructionRecord.Shape == ObstructionShape.Circle)
          cdtRoutingLineList.Add((CDTRoutingLine) this.CreateCircleRoutingLine(obstructionRecord, panelMaxZ, sheathingMinZ, spacing));
      }
      return cdtRoutingLineList;
    }

    /// <summary>
    /// Uses the panel's receptacle records when there are any. Otherwise it falls back to
    /// obstruction-function features of tier-one assemblies whose label contains "Receptacle"
    /// (case-sensitive).
    /// </summary>
    private List<IOutputAssemblyObstructionRecord> GetReceptacleRoutList(
      IOutputWallPanelRecord panelRecord)
    {
      List<IOutputAssemblyObstructionRecord> routList = new List<IOutputAssemblyObstructionRecord>();
      IEnumerable<IOutputReceptacleRecord> receptacleList = ((IHasAssemblyFeatures) panelRecord).GetReceptacleList();
      if (receptacleList.Any<IOutputReceptacleRecord>())
      {
        routList.AddRange((IEnumerable<IOutputAssemblyObstructionRecord>) receptacleList);
      }
      else
      {
        foreach (IOutputAssemblyObstructionRecord obstructionRecord in ((IEnumerable<IOutputAssemblyRecord>) panelRecord.GetWallTierOneComponentList()).SelectMany<IOutputAssemblyRecord, IOutputAssemblyObstructionRecord>((Func<IOutputAssemblyRecord, IEnumerable<IOutputAssemblyObstructionRecord>>) (a => a.AssemblyFeatures.OfType<IOutputAssemblyObstructionRecord>())).Where<IOutputAssemblyObstructionRecord>((Func<IOutputAssemblyObstructionRecord, bool>) (a => a.Function == ObstructionFunction.Obstruction)))
        {
          if (!string.IsNullOrWhiteSpace(obstructionRecord.Label) && obstructionRecord.Label.Contains("Receptacle"))
            routList.Add(obstructionRecord);
        }
      }
      return routList;
    }

    /// <summary>
    /// Routes the axis-aligned bounding box of the receptacle outline. Example: points (10,20),
    /// (14,20), (14,26) and (10,26) give origin (10,20), width 4 and height 6.
    /// </summary>
    private CDTRectangleRoutingLine CreateRectangleRoutingLine(
      IOutputAssemblyObstructionRecord obstructionRecord,
      double maxZ,
      double minZ,
      double spacing)
    {
      List<Point2> point2List = new List<Point2>();
      // Receptacle records supply their own rout outline; other obstructions use their polygon as
      // is.
      if (obstructionRecord is IOutputReceptacleRecord)
        point2List.AddRange(((IOutputReceptacleRecord) obstructionRecord).GetRectangleReceptacleRoutHole());
      else
        point2List.AddRange((IEnumerable<Point2>) obstructionRecord.Polygon);
      double x1 = point2List.Min<Point2>((Func<Point2, double>) (p => p.X));
      double y1 = point2List.Min<Point2>((Func<Point2, double>) (p => p.Y));
      double x2 = point2List.Max<Point2>((Func<Point2, double>) (p => p.X));
      double y2 = point2List.Max<Point2>((Func<Point2, double>) (p => p.Y));
      return CDTRectangleRoutingLine.CreateRectangleRouting(x1, y1, x2 - x1, y2 - y1, maxZ, minZ, spacing, true);
    }

    /// <summary>
    /// Receptacle records give the center and radius directly. For plain obstructions the first
    /// polygon point is read as the center and the last point's X as the radius.
    /// </summary>
    private CDTCircleRoutingLine CreateCircleRoutingLine(
      IOutputAssemblyObstructionRecord obstructionRecord,
      double maxZ,
      double minZ,
      double spacing)
    {
      Point2 center;
      float radius;
      if (obstructionRecord is IOutputReceptacleRecord)
      {
        ((IOutputReceptacleRecord) obstructionRecord).GetCircleReceptacleRoutHole(out center, out radius);
      }
      else
      {
        center = obstructionRecord.Polygon.First<Point2>();
        radius = (float) obstructionRecord.Polygon.Last<Point2>().X;
      }
      return new CDTCircleRoutingLine(center.X, center.Y, radius, maxZ, minZ, spacing);
    }

    /// <summary>
    /// Returns an empty set when no nailing lines exist (with a warning), and also when the scheme
    /// neither includes all nail lines nor uses as-designed or predefined sheathing.
    /// </summary>
    private IEnumerable<IOutputNailingLineRecord> FilterNailingLineRecords(
      IOutputWallPanelRecord panelRecord,
      CDTScheme scheme,
      CDTValidator validator)
    {
      IEnumerable<IOutputNailingLineRecord> first = (IEnumerable<IOutputNailingLineRecord>) new List<IOutputNailingLineRecord>();
      IEnumerable<IOutputNailingLineRecord> second = this.GetNailingLines(panelRecord);
      if (second == null || !second.Any<IOutputNailingLineRecord>())
      {
        second = (IEnumerable<IOutputNailingLineRecord>) new List<IOutputNailingLineRecord>();
        validator.NotifyWarning("The nailing information is null or empty.");
      }
      else if (scheme.IsIncludeNailLines)
        first = second;
      else if (scheme.SheathingDesign == SheathingDesign.AsDesigned)
      {
        // As-designed filtering checks lines against the base records of non-fake members and of
        // every top and bottom plate.
        List<IOutputMemberRecord> list = this.GetAllMembers().SelectMany<CDTMember, IOutputMemberRecord>((Func<CDTMember, IEnumerable<IOutputMemberRecord>>) (m => m.BaseMemberRecords)).ToList<IOutputMemberRecord>();
        list.AddRange(this.TopPlates.SelectMany<CDTPlate, IOutputMemberRecord>((Func<CDTPlate, IEnumerable<IOutputMemberRecord>>) (tp => tp.BaseMemberRecords)));
        list.AddRange(this.BottomPlates.SelectMany<CDTPlate, IOutputMemberRecord>((Func<CDTPlate, IEnumerable<IOutputMemberRecord>>) (bp => bp.BaseMemberRecords)));
        // Predefined sizes instead filter against the base records of included sheathings.
        first = WallUtils.FilterNailingLines(second, (IEnumerable<IOutputMemberRecord>) list);
      }
      else if (scheme.SheathingDesign == SheathingDesign.PredefinedSizes)
        first = CDTHelper.FilterNailingLinesOverSheathing(second, this.Sheathings.Select<CDTSheathing, IOutputMemberRecord>((Func<CDTSheathing, IOutputMemberRecord>) (m => m.BaseMemberRecord)), false);
      return first;
    }

    /// <summary>
    /// Nailing lines are the panel's assembly features of nailing-line type.
    /// </summary>
    private IEnumerable<IOutputNailingLineRecord> GetNailingLines(
      IOutputWallPanelRecord panelRecord)
    {
      return panelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>();
    }

    /// <summary>
    /// Places framing stations in this order: qualifying vertical members against each main plate,
    /// V30 flat members, beampocket and right void tee components, and last the headers. The order
    /// matters because NailHeader looks up stations already placed for studs.
    /// </summary>
    private void HandleFramingStations(IOutputWallPanelRecord panelRecord)
    {
      // The X limits come from non-fake members only; Min throws on an empty list, which the
      // constructor's catch turns into a warning.
      List<CDTMember> allMembers = this.GetAllMembers();
      double minX = allMembers.Min<CDTMember>((Func<CDTMember, double>) (m => m.MinX));
      double maxX = allMembers.Max<CDTMember>((Func<CDTMember, double>) (m => m.MaxX));
      // Headers are members whose Type is exactly one of the two header names.
      List<CDTMember> memberHeaders = allMembers.Where<CDTMember>((Func<CDTMember, bool>) (m => new List<string>()
      {
        HEADER,
        HEADER_TOP_NAILER
      }.Contains(m.Type))).ToList<CDTMember>();
      List<CDTMember> flatMembers = new List<CDTMember>();
      IEnumerable<IOutputWallOpeningRecord> openingRecords = panelRecord.GetWallTierOneComponentList().OfType<IOutputWallOpeningRecord>();
      foreach (CDTMember member in allMembers)
      {
        // In V30, flat-typed members and any vertical member longer than its thickness are set
        // aside for NailFlatMembersV3. So for V30 the vertical branch below sees only vertical
        // members whose length does not exceed their thickness.
        if (this.Scheme.Version == CDTVersion.V30 && (member.Type.Contains("Flat") || member.IsVertical && NumericComparisonHelper.IsGreaterThan(member.Length, member.Thickness, (double) Tolerance.Distance)))
        {
          flatMembers.Add(member);
          continue;
        }
        // A vertical member is nailed when it is thick enough and either long enough or extends
        // past the X range of all members on either side.
        if (member.IsVertical && CDTHelper.IsMemberThickerThanRequiredThickness(member, this.Scheme) && (CDTHelper.IsMemberLongerThanRequiredLength(member, this.Scheme) || !member.MinX.IsBetween(minX, maxX, (double) Tolerance.Distance) || !member.MaxX.IsBetween(minX, maxX, (double) Tolerance.Distance)))
        {
          bool isBelowVerticalMembers = false;
          bool isAboveVerticalMembers = false;
          // Inside an opening, the member's position relative to the opening's vertical members
          // decides whether header nailing is skipped.
          IOutputWallOpeningRecord memberInOpeningRecord = CDTHelper.GetOpeningRecordContainCDTMember(member, openingRecords);
          if (memberInOpeningRecord != null)
          {
            IEnumerable<IOutputMemberRecord> verticalMemberList = memberInOpeningRecord.MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
            isBelowVerticalMembers = CDTHelper.IsMemberBelowOtherVerticalMembers(member, verticalMemberList);
            isAboveVerticalMembers = CDTHelper.IsMemberAboveOtherVerticalMembers(member, verticalMemberList);
          }
          // Top plate nailing needs enough overlap with the plate; every station sits at the
          // plate's MaxY and at the X distance the helper returns.
          if (this._topPlate != null && CDTHelper.IsIntersectionAreaMeetMinimumThickness(member, this._topPlate, this.Scheme))
          {
            double distanceToNail = CDTHelper.GetDistanceToNail(member, (ICDTMember) this._topPlate);
            // The returned point holds a Z range, X as start and Y as end, for the header below
            // the member; null when there is none.
            Point2 headerBelow = CDTHelper.MemberBelowHeader(member, memberHeaders);
            // When a header is below and header nails are allowed, the member is nailed through
            // the header unless it sits below other verticals. Otherwise it is nailed only if it
            // touches the plate.
            if (!this.Scheme.ExcludeHeaderNails && headerBelow != null)
            {
              if (!isBelowVerticalMembers)
              {
                // If the member is thicker than the header's Z range, nails are limited to that
                // range; otherwise they span the member's own Z range. Example: member thickness
                // 3.5 and header range 0 to 1.5 give nails between 0 and 1.5.
                if (member.Thickness.IsGreaterThan(headerBelow.Y - headerBelow.X, (double) Tolerance.Distance))
                  this.Nail(member, this._topPlate.MaxY, true, distanceToNail, headerBelow.X, headerBelow.Y);
                else
                  this.Nail(member, this._topPlate.MaxY, true, distanceToNail, member.MinZ, member.MaxZ);
              }
            }
            else if (CDTHelper.IsMemberTouchTopPlate(member, this._topPlate))
            {
              if (member.Thickness.IsGreaterThan(this._topPlate.MaxZ - this._topPlate.MinZ, (double) Tolerance.Distance))
                this.Nail(member, this._topPlate.MaxY, true, distanceToNail, this._topPlate.MinZ, this._topPlate.MaxZ);
              else
                this.Nail(member, this._topPlate.MaxY, true, distanceToNail, member.MinZ, member.MaxZ);
            }
          }
          // The bottom plate mirrors the top plate logic, using the plate's MinY and headers above
          // the member.
          if (this._bottomPlate != null && CDTHelper.IsIntersectionAreaMeetMinimumThickness(member, this._bottomPlate, this.Scheme))
          {
            double distanceToNail = CDTHelper.GetDistanceToNail(member, (ICDTMember) this._bottomPlate);
            Point2 headerAbove = CDTHelper.MemberAboveHeader(member, memberHeaders, out List<CDTMember> headersAbove);
            // Header nailing toward the bottom plate is used only when every header above touches
            // the bottom plate; All is true when there are none.
            bool flag = headersAbove.All<CDTMember>((Func<CDTMember, bool>) (header => CDTHelper.IsMemberTouchBottomPlate(header, this._bottomPlate)));
            if (!this.Scheme.ExcludeHeaderNails && headerAbove != null && flag)
            {
              if (!isAboveVerticalMembers)
              {
                if (member.Thickness.IsGreaterThan(headerAbove.Y - headerAbove.X, (double) Tolerance.Distance))
                  this.Nail(member, this._bottomPlate.MinY, false, distanceToNail, headerAbove.X, headerAbove.Y);
                else
                  this.Nail(member, this._bottomPlate.MinY, false, distanceToNail, member.MinZ, member.MaxZ);
              }
            }
            else if (CDTHelper.IsMemberTouchBottomPlate(member, this._bottomPlate))
            {
              if (member.Thickness.IsGreaterThan(this._bottomPlate.MaxZ - this._bottomPlate.MinZ, (double) Tolerance.Distance))
                this.Nail(member, this._bottomPlate.MinY, false, distanceToNail, this._bottomPlate.MinZ, this._bottomPlate.MaxZ);
              else
                this.Nail(member, this._bottomPlate.MinY, false, distanceToNail, member.MinZ, member.MaxZ);
            }
          }
        }
      }
      if (flatMembers.Count<CDTMember>() > 0)
        this.NailFlatMembersV3(flatMembers, memberHeaders, openingRecords);
      // Component nailing uses the overload whose second argument is the X position and whose Z
      // comes from the scheme offset outside V30.
      foreach (CDTComponent component in this._components)
      {
        if (component is CDTSubassembly)
        {
          // Beampockets are nailed only when they contain a member flagged IsFake; the first such
          // member is tested for contact with each plate.
          if (component.Name.StartsWith("Beampocket"))
          {
            if (!component.Members.Any<CDTMember>((Func<CDTMember, bool>) (m => m.IsFake)))
              continue;
            // The furthest member from the bottom plate gets both the bottom and the top nail,
            // each at its own distance.
            CDTMember lastMember = CDTHelper.GetFurthestMemberToNail(component, (ICDTMember) this._bottomPlate);
            CDTMember bottomPlate = component.Members.FirstOrDefault<CDTMember>((Func<CDTMember, bool>) (m => m.IsFake));
            if (bottomPlate != null && CDTHelper.IsMemberTouchBottomPlate(bottomPlate, this._bottomPlate))
            {
              double distanceToNail = CDTHelper.GetDistanceToNail(lastMember, (ICDTMember) this._bottomPlate);
              this.Nail(lastMember, distanceToNail, this._bottomPlate.MinY, lastMember.MinZ, false);
            }
            if (bottomPlate != null && CDTHelper.IsMemberTouchTopPlate(bottomPlate, this._topPlate))
            {
              double distanceToNail = CDTHelper.GetDistanceToNail(lastMember, (ICDTMember) this._topPlate);
              this.Nail(lastMember, distanceToNail, this._topPlate.MaxY, lastMember.MinZ, true);
            }
          }
          // In a right void tee, bottom-plate-type members are sorted by MinY: the lowest is
          // nailed to the bottom plate, and the highest to the top plate if it touches it.
          if (WallUtils.IsRightVoidTee(component.BaseAssemblyRecord))
          {
            List<CDTMember> list = component.Members.Where<CDTMember>((Func<CDTMember, bool>) (m =>
            {
              IOutputMemberRecord outputMemberRecord = m.BaseMemberRecords.FirstOrDefault<IOutputMemberRecord>();
              return outputMemberRecord != null && outputMemberRecord.MemberType == OutputMemberType.BottomPlate;
            })).OrderBy<CDTMember, double>((Func<CDTMember, double>) (m => m.MinY)).ToList<CDTMember>();
            if (list.FirstOrDefault<CDTMember>() != null && CDTHelper.IsMemberTouchBottomPlate(list.First<CDTMember>(), this._bottomPlate))
            {
              CDTMember cdtMember = list.First<CDTMember>();
              double distanceToNail = CDTHelper.GetDistanceToNail(cdtMember, (ICDTMember) this._bottomPlate);
              this.Nail(cdtMember, distanceToNail, this._bottomPlate.MinY, cdtMember.MinZ, false);
            }
            if (list.LastOrDefault<CDTMember>() != null && CDTHelper.IsMemberTouchTopPlate(list.Last<CDTMember>(), this._topPlate))
            {
              CDTMember cdtMember = list.Last<CDTMember>();
              double distanceToNail = CDTHelper.GetDistanceToNail(cdtMember, (ICDTMember) this._topPlate);
              this.Nail(cdtMember, distanceToNail, this._topPlate.MaxY, cdtMember.MinZ, true);
            }
          }
        }
      }
      // Headers are nailed last, and only when inside an opening and touching the main top plate,
      // because NailHeader needs the stations already placed for the studs.
      if (!this.Scheme.ExcludeHeaderNails)
      {
        foreach (CDTMember member in memberHeaders)
        {
          IOutputWallOpeningRecord memberInOpeningRecord = CDTHelper.GetOpeningRecordContainCDTMember(member, openingRecords);
          if (memberInOpeningRecord != null)
          {
            IEnumerable<IOutputMemberRecord> verticalMemberList = ((IOutputAssemblyRecord) memberInOpeningRecord).MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
            if (verticalMemberList != null && this._topPlate != null && CDTHelper.IsMemberTouchTopPlate(member, this._topPlate))
              this.NailHeader(member, panelRecord.StudSpacing, verticalMemberList);
          }
        }
      }
    }

    /// <summary>
    /// Single station at a given X and Y. For V30 it uses zBegin and the member thickness; for
    /// other versions zBegin is not used and Z is member.MinZ plus the scheme's edge offset.
    /// </summary>
    private void Nail(
      CDTMember member,
      double xBegin,
      double yBegin,
      double zBegin,
      bool isNailedOnTop)
    {
      if (this.Scheme.Version == CDTVersion.V30)
      {
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV3(xBegin, yBegin, zBegin, member.Thickness, member.IsFlat, member.MemberId));
      }
      else
      {
        double zBegin1 = member.MinZ + this.Scheme.OffsetFromEdge;
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, zBegin1, this.Scheme, isNailedOnTop, member.MemberId));
      }
    }

    /// <summary>
    /// Places one or more stations for a member at height yBegin. V30 gets a single station
    /// covering beginZ to endZ. Other versions spread nails along X for flat non-header members, or
    /// along Z at xBegin for all others.
    /// </summary>
    private void Nail(
      CDTMember member,
      double yBegin,
      bool isNailedOnTop,
      double xBegin,
      double beginZ,
      double endZ,
      bool isHeader = false)
    {
      if (this.Scheme.Version == CDTVersion.V30)
      {
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV3(xBegin, yBegin, beginZ, endZ - beginZ, member.IsFlat, member.MemberId));
      }
      else
      {
        // A flat member that is not a header is nailed along its length at mid-thickness, between
        // the edge offsets from each end.
        if (member.IsFlat && !isHeader)
        {
          double zBegin = member.MinZ + member.Thickness / 2.0;
          double num1 = member.MinX + this.Scheme.OffsetFromEdge;
          double num2 = member.MaxX - this.Scheme.OffsetFromEdge;
          // The helper decides the count from the length; one nail goes at the X midpoint instead
          // of at the offsets.
          int numberOfNail = CDTHelper.GetNumberOfNail(member.MaxX - member.MinX, this.Scheme);
          if (numberOfNail == 1)
          {
            double xBegin1 = (member.MaxX + member.MinX) / 2.0;
            this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin1, yBegin, zBegin, this.Scheme, isNailedOnTop, member.MemberId));
          }
          else
          {
            // Nails are evenly spaced between the offset limits. Example: MinX 0, MaxX 100, offset
            // 10 and 3 nails give step 40 and X positions 10, 50 and 90.
            double num3 = (num2 - num1) / (double) (numberOfNail - 1);
            double num4 = num1;
            for (int index = 0; index < numberOfNail; ++index)
            {
              // If the member width is below the scheme's minimum length to nail, only the first
              // nail is placed.
              if (index > 0 && ((double) member.Width).IsLessThan(this.Scheme.MinimumLengthToNail, (double) Tolerance.Distance))
                break;
              // The tolerant range check keeps the last position even when repeated addition
              // drifts slightly past the limit.
              if (num4.IsGreaterThanOrEqual(num1, (double) Tolerance.Distance) && num4.IsLessThanOrEqual(num2, (double) Tolerance.Distance))
                this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(num4, yBegin, zBegin, this.Scheme, isNailedOnTop, member.MemberId));
              num4 += num3;
            }
          }
        }
        else
        {
          // The Z-direction case uses the same spacing over beginZ+offset to endZ-offset. Example:
          // Z 0 to 3.5, offset 0.75 and 2 nails give Z 0.75 and 2.75.
          double num5 = beginZ + this.Scheme.OffsetFromEdge;
          double num6 = endZ - this.Scheme.OffsetFromEdge;
          int numberOfNail = CDTHelper.GetNumberOfNail(endZ - beginZ, this.Scheme);
          if (numberOfNail == 1)
          {
            double zBegin = (endZ + beginZ) / 2.0;
            this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, zBegin, this.Scheme, isNailedOnTop, member.MemberId));
          }
          else
          {
            double num7 = (num6 - num5) / (double) (numberOfNail - 1);
            double num8 = num5;
            for (int index = 0; index < numberOfNail; ++index)
            {
              if (index > 0 && ((double) member.Width).IsLessThan(this.Scheme.MinimumLengthToNail, (double) Tolerance.Distance))
                break;
              if (num8.IsGreaterThanOrEqual(num5, (double) Tolerance.Distance) && num8.IsLessThanOrEqual(num6, (double) Tolerance.Distance))
                this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, num8, this.Scheme, isNailedOnTop, member.MemberId));
              num8 += num7;
            }
          }
        }
      }
    }

    /// <summary>
    /// V30 nailing for flat members. It places top and bottom stations along each member, then
    /// merges adjacent stations that share an X position before adding them to the panel.
    /// </summary>
    private void NailFlatMembersV3(
      List<CDTMember> flatMembers,
      List<CDTMember> memberHeaders,
      IEnumerable<IOutputWallOpeningRecord> openingAssemblies)
    {
      List<CDTFramingStationV3> stationV3List = new List<CDTFramingStationV3>();
      // This list of vertical members is not read below.
      List<CDTMember> list = this.GetAllMembers().Where<CDTMember>((Func<CDTMember, bool>) (m => m.IsVertical)).ToList<CDTMember>();
      foreach (CDTMember flatMember in flatMembers)
      {
        bool isBelowVerticalMembers = false;
        bool isAboveVerticalMembers = false;
        // As in HandleFramingStations, being above or below an opening's vertical members blocks
        // the matching plate nail.
        IOutputWallOpeningRecord containCdtMember = CDTHelper.GetOpeningRecordContainCDTMember(flatMember, openingAssemblies);
        if (containCdtMember != null)
        {
          IEnumerable<IOutputMemberRecord> verticalMemberList = containCdtMember.MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
          isBelowVerticalMembers = CDTHelper.IsMemberBelowOtherVerticalMembers(flatMember, verticalMemberList);
          isAboveVerticalMembers = CDTHelper.IsMemberAboveOtherVerticalMembers(flatMember, verticalMemberList);
        }
        // Positions run from MinX+offset to MaxX-offset: three nails when Measurement is exactly
        // "2X6", otherwise two. Example: MinX 0, MaxX 48, offset 2 gives X 2 and 46, or 2, 24 and
        // 46 for "2X6".
        double num1 = flatMember.MinX + this.Scheme.OffsetFromEdge;
        double num2 = flatMember.MaxX - this.Scheme.OffsetFromEdge;
        int num3;
        if (flatMember.Measurement == "2X6")
          num3 = 3;
        else
          num3 = 2;
        double num4 = (num2 - num1) / (double) (num3 - 1);
        double num5 = num1;
        // Each position gets a top plate station and a bottom plate station, each only when its
        // plate exists and the header or contact rule allows it.
        for (int index = 0; index < num3; ++index)
        {
          if (this._topPlate != null)
          {
            Point2 point2 = CDTHelper.MemberBelowHeader(flatMember, memberHeaders);
            if ((!this.Scheme.ExcludeHeaderNails && point2 != null || CDTHelper.IsMemberTouchTopPlate(flatMember, this._topPlate)) && !isBelowVerticalMembers)
              stationV3List.Add(new CDTFramingStationV3(num5, this._topPlate.MaxY, flatMember.MinZ, flatMember.Thickness, flatMember.IsFlat, flatMember.MemberId));
          }
          if (this._bottomPlate != null)
          {
            Point2 headerAbove = CDTHelper.MemberAboveHeader(flatMember, memberHeaders, out List<CDTMember> _);
            if ((!this.Scheme.ExcludeHeaderNails && headerAbove != null || CDTHelper.IsMemberTouchBottomPlate(flatMember, this._bottomPlate)) && !isAboveVerticalMembers)
              stationV3List.Add(new CDTFramingStationV3(num5, this._bottomPlate.MinY, flatMember.MinZ, flatMember.Thickness, flatMember.IsFlat, flatMember.MemberId));
          }
          num5 += num4;
        }
      }
      // Sorted by Y then X, so stations on the same plate line are next to each other when
      // merging.
      List<CDTFramingStationV3> framingStationV3List = stationV3List.OrderBy<CDTFramingStationV3, double>((Func<CDTFramingStationV3, double>) (item => item.YBegin)).ThenBy<CDTFramingStationV3, double>((Func<CDTFramingStationV3, double>) (item => item.XBegin)).ToList<CDTFramingStationV3>();
      List<CDTFramingStationV3> source = new List<CDTFramingStationV3>();
      int index1 = 0;
      // Only XBegin of neighbouring entries is compared. A matching pair becomes one station with
      // the index string "13" and both entries are consumed; otherwise the entry is copied with
      // its own indexes.
      while (index1 < framingStationV3List.Count)
      {
        double xBegin = framingStationV3List[index1].XBegin;
        double yBegin = framingStationV3List[index1].YBegin;
        string indexes = framingStationV3List[index1].Indexes;
        // The final entry has no neighbour, so it is always copied as is.
        if (index1 == framingStationV3List.Count - 1)
        {
          source.Add(new CDTFramingStationV3(xBegin, yBegin, indexes, framingStationV3List[index1].MemberId));
          ++index1;
        }
        else
        {
          double xBegin1 = framingStationV3List[index1 + 1].XBegin;
          if (xBegin.IsEqual(xBegin1, (double) Tolerance.Distance))
          {
            source.Add(new CDTFramingStationV3(xBegin, yBegin, "13", framingStationV3List[index1].MemberId));
            index1 += 2;
          }
          else
          {
            source.Add(new CDTFramingStationV3(xBegin, yBegin, indexes, framingStationV3List[index1].MemberId));
            ++index1;
          }
        }
      }
      foreach (CDTFramingStation framingStation in source)
        this._framingStations.Add(framingStation);
    }

    /// <summary>
    /// Nails a header at the top plate. Without plain studs in the opening it spreads nails by stud
    /// spacing between the jack studs. Otherwise it puts nails at the X of each shared stud's
    /// existing station.
    /// </summary>
    private void NailHeader(
      CDTMember header,
      double studSpacing,
      IEnumerable<IOutputMemberRecord> verticalMemberList)
    {
      // Jack and king studs are left out; what remains are the studs that can share nails with the
      // header.
      IEnumerable<IOutputMemberRecord> source = verticalMemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => !CDTHelper.IsJackStud(m) && !CDTHelper.IsKingStud(m)));
      IEnumerable<IOutputMemberRecord> membersSharedWithHeader = CDTHelper.GetMembersSharedWithHeader(header, source);
      double minZ = header.MinZ;
      double maxZ = header.MaxZ;
      // With no such studs, the range runs from the last station of the leftmost jack stud to the
      // first station of the rightmost one, falling back to the header's own X extents when a stud
      // or station is missing.
      if (!source.Any<IOutputMemberRecord>())
      {
        IEnumerable<IOutputMemberRecord> orderByYPosition = verticalMemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsJackStud(m))).OrderBy<IOutputMemberRecord, double>((Func<IOutputMemberRecord, double>) (m => m.Points.Min<Point2>((Func<Point2, double>) (p => p.X))));
        double minX = header.MinX;
        double maxX = header.MaxX;
        IOutputMemberRecord memberRecord1 = orderByYPosition.FirstOrDefault<IOutputMemberRecord>();
        if (memberRecord1 != null)
          minX = this._framingStations.LastOrDefault<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == memberRecord1.MemberRecordId))?.XBegin ?? minX;
        IOutputMemberRecord memberRecord2 = orderByYPosition.LastOrDefault<IOutputMemberRecord>();
        if (memberRecord2 != null)
          maxX = this._framingStations.FirstOrDefault<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == memberRecord2.MemberRecordId))?.XBegin ?? maxX;
        // Steps down from maxX by stud spacing while still above minX. Example: minX 20, maxX 100
        // and spacing 16 give X 84, 68, 52 and 36. A spacing of zero or less never ends this loop.
        for (double xBegin = maxX - studSpacing; xBegin > minX; xBegin -= studSpacing)
          this.Nail(header, this._topPlate.MaxY, true, xBegin, minZ, maxZ, true);
      }
      else
      {
        // With plain studs present but none shared with the header, no header nails are placed.
        if (!membersSharedWithHeader.Any<IOutputMemberRecord>())
          return;
        foreach (IOutputMemberRecord memberShared in membersSharedWithHeader)
        {
          // Only the first station of each shared stud is used. A V3 station is extended to cover
          // the header's Z range instead of adding a new station.
          CDTFramingStation starionHeader = this._framingStations.FirstOrDefault<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == memberShared.MemberRecordId));
          if (starionHeader is CDTFramingStationV3 framingStationV3)
          {
            framingStationV3.ShareFramingStation(header, minZ, maxZ);
          }
          else if (starionHeader != null)
          {
            double xBegin = starionHeader.XBegin;
            this.Nail(header, this._topPlate.MaxY, true, xBegin, minZ, maxZ, true);
          }
        }
      }
    }

    /// <summary>
    /// Moves plates, members, included sheathings, components, lines, cut lines and framing
    /// stations by the same Y offset.
    /// </summary>
    public void ShiftY(double shiftValue)
    {
      foreach (CDTPlate topPlate in this.TopPlates)
        topPlate.ShiftY(shiftValue);
      foreach (CDTPlate bottomPlate in this.BottomPlates)
        bottomPlate.ShiftY(shiftValue);
      foreach (CDTMember member in this.Members)
        member.ShiftY(shiftValue);
      foreach (CDTSheathing sheathing in this.Sheathings)
        sheathing.ShiftY(shiftValue);
      foreach (CDTComponent component in this.Components)
        component.ShiftY(shiftValue);
      foreach (CDTLine line in this.Lines)
        line.ShiftY(shiftValue);
      foreach (CDTCutLine cutLine in this._cutLines)
        cutLine.ShiftY(shiftValue);
      foreach (CDTFramingStation framingStation in this.FramingStations)
        framingStation.ShiftY(shiftValue);
    }

    /// <summary>
    /// Merges the sheathing outlines into polygons and makes perimeter lines for each one, passing
    /// beampocket holes and top plate outlines to the helper.
    /// </summary>
    private List<CDTCutLine> CreatePerimeterTrimming(
      IEnumerable<CDTSheathing> sheathings,
      IOutputWallPanelRecord panelRecord,
      CDTScheme scheme,
      double panelMaxZ,
      double sheathingMinZ,
      double spacing = 0.0)
    {
      List<PolygonN> polyList = new List<PolygonN>();
      polyList.AddRange(sheathings.Select<CDTSheathing, PolygonN>((Func<CDTSheathing, PolygonN>) (s => CommonUtils.GetMemberPolygon((IOutputMemberRecord) s.BaseMemberRecord, true))));
      // Min over top plates and Max over bottom plates throw when either list is empty.
      List<PolygonN> list1 = CDTHelper.MergePolygons(polyList);
      double minY = this.TopPlates.Min<CDTPlate>((Func<CDTPlate, double>) (t => t.MinY));
      List<PolygonN> list2 = this.TopPlates.SelectMany<CDTPlate, PolygonN>((Func<CDTPlate, IEnumerable<PolygonN>>) (tp => tp.BaseMemberRecords.Select<IOutputMemberRecord, PolygonN>((Func<IOutputMemberRecord, PolygonN>) (m => CommonUtils.GetMemberPolygon(m, true))))).ToList<PolygonN>();
      double maxY = this.BottomPlates.Max<CDTPlate>((Func<CDTPlate, double>) (b => b.MaxY));
      // Beampocket holes are looked up between the lowest top plate Y and the highest bottom plate
      // Y.
      List<PolygonN> beampocketHoles = CDTHelper.GetBeampocketHoles(panelRecord, minY, maxY);
      List<CDTCutLine> cdtCutLineList = new List<CDTCutLine>();
      foreach (PolygonN poly in list1)
        cdtCutLineList.AddRange((IEnumerable<CDTCutLine>) CDTHelper.CreatePerimeterLine(poly, beampocketHoles, list2, scheme, panelMaxZ, sheathingMinZ, spacing));
      return cdtCutLineList;
    }

    /// <summary>
    /// Adds or moves top plate panel cuts around a top beampocket hole. The hole's points are
    /// projected onto the top plate's reference segment and measured from its start point.
    /// </summary>
    public void AdjustCPAForTopPlate(
      PolygonN topBeampocketHolePolygon,
      CDTScheme scheme,
      double wallMembersMinX,
      double wallMembersMaxX,
      double spacing)
    {
      LineSeg segment = CDTHelper.GetComponentRefSegment(this._topPlate.BaseMemberRecords.First<IOutputMemberRecord>());
      List<FPoint> list = topBeampocketHolePolygon.Points.Select<FPoint, FPoint>((Func<FPoint, FPoint>) (p => segment.PerpPoint(p))).ToList<FPoint>();
      // The nearest and furthest projected distances give the cut positions. Example: distances
      // from 40 to 52 with kerf 0.125 give cuts at 40 and 51.875.
      double closestDistance = (double) list.Min<FPoint>((Func<FPoint, float>) (p => segment.StartPoint.Distance(p)));
      list.First<FPoint>((Func<FPoint, bool>) (p => ((double) segment.StartPoint.Distance(p)).IsEqual(closestDistance, (double) Tolerance.Distance)));
      double furthestDistance = (double) list.Max<FPoint>((Func<FPoint, float>) (p => segment.StartPoint.Distance(p)));
      list.First<FPoint>((Func<FPoint, bool>) (p => ((double) segment.StartPoint.Distance(p)).IsEqual(furthestDistance, (double) Tolerance.Distance)));
      // The end test uses the wall member X limits passed in by the constructor.
      if (this.IsEndBeam(topBeampocketHolePolygon, wallMembersMinX, wallMembersMaxX, out bool isLeftBeam, out bool isRightBeam))
      {
        // A hole at the left end moves the existing TopLeft cut to the furthest distance minus
        // kerf; Find returns null and the assignment throws if no such cut exists.
        if (isLeftBeam)
          this._topPlate.PanelCutList.Find((Predicate<CDTPanelCut>) (panelCut => panelCut.CutPosition == PanelCutPosition.TopLeft)).XPosition = furthestDistance - scheme.SawKerf;
        // A hole at the right end moves the existing TopRight cut to the nearest distance; it
        // needs that cut to exist.
        if (isRightBeam)
          this._topPlate.PanelCutList.Find((Predicate<CDTPanelCut>) (panelCut => panelCut.CutPosition == PanelCutPosition.TopRight)).XPosition = closestDistance;
      }
      else
      {
        // An inner hole gets two new 90-degree cuts at the plate's MaxY, one at each edge of the
        // hole, with the kerf taken off the far one.
        this._topPlate.PanelCutList.Add(new CDTPanelCut(closestDistance, this._topPlate.MaxY, 90.0, spacing, PanelCutPosition.None));
        this._topPlate.PanelCutList.Add(new CDTPanelCut(furthestDistance - scheme.SawKerf, this._topPlate.MaxY, 90.0, spacing, PanelCutPosition.None));
      }
    }

    /// <summary>
    /// Panel members plus all component members, including IsFake ones; Write uses this for stud
    /// drilling.
    /// </summary>
    public List<ICDTMember> GetWoodMembersExceptPlates()
    {
      List<ICDTMember> fitsForRestingEnvelope = new List<ICDTMember>();
      fitsForRestingEnvelope.AddRange((IEnumerable<ICDTMember>) this.Members);
      fitsForRestingEnvelope.AddRange((IEnumerable<ICDTMember>) this.Components.SelectMany<CDTComponent, CDTMember>((Func<CDTComponent, IEnumerable<CDTMember>>) (c => (IEnumerable<CDTMember>) c.Members)));
      return fitsForRestingEnvelope;
    }
  }
}
