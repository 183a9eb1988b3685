/*
 * Builds the machine output model for one wall panel and writes it out as text. The constructor
 * builds a framing layer from the framing assembly records and one sheet layer for each other
 * layer index. It then aligns positions, adds nailing lines, works out measurements, size and wall
 * length, attaches bundle and stacking data, and generates framing stations where studs, flat
 * members and headers are nailed to the plates. The station list is shared state: the two `Nail`
 * overloads and `NailFlatMembersV3` append to it, and `NailHeader` later reads stud stations back
 * by member id, so header nailing must run last. `Write` emits every section in a fixed order
 * through a `CDTWriter` that also does unit conversion.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Helpers;
using LormeNix.Production.Output.EvsaDex.Layers;
using LormeNix.Production.Output.EvsaDex.Utilities;
using LormeNix.Production.Output.Sections;
using LormeNix.Production.Output.Sections.Abstracts;
using LormeNix.Production.Output.Sections.Components;
using LormeNix.Production.Output.Sections.CutLines;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Panels
{
  /// <summary>
  /// A panel made of one framing layer plus any number of sheet layers. Most list properties below
  /// build a new list on every access, so adding to a returned list changes nothing, while changing
  /// an item inside it does.
  /// </summary>
  public class CDTWallPanel : CDTPanel
  {
    /// <summary>
    /// Member type strings that mark headers. `HandleFramingStations` matches them exactly against
    /// `CDTWoodMember.Type`.
    /// </summary>
    private const string HEADER = "Header";
    private const string HEADER_TOP_NAILER = "Header Top Nailer";
    private CDTPanelIdentificationToprail _panelIdentificationToprail;
    /// <summary>
    /// Stays null unless the scheme has bundles, the record carries bundle data and
    /// `AddStackingData` is set. `Write` skips the stacker section while it is null.
    /// </summary>
    private CDTStackingData _stackingData = (CDTStackingData) null;
    protected CDTFramingLayer _framingLayer;
    protected List<CDTOtherLayer> _sheetLayers = new List<CDTOtherLayer>();
    /// <summary>
    /// Filled during construction by the `Nail` overloads, `NailFlatMembersV3` and `NailHeader`. It
    /// is replaced with an empty list if station generation throws, so a panel never keeps a
    /// partial set.
    /// </summary>
    private List<CDTFramingStation> _framingStations = new List<CDTFramingStation>();
    /// <summary>
    /// Set by `IdentifyWallLength` to the span from the smallest MinX to the largest MaxX over
    /// plates, members and component members.
    /// </summary>
    private CDTValue _wallLength;

    public CDTWallPanel(CDTScheme scheme)
      : base(scheme)
    {
    }

    /// <summary>
    /// The order of steps matters. The framing layer must exist before routable sheet layers build
    /// cut lines against it. Positions are aligned before nailing lines are added. Members, plates
    /// and components must be final before measurements, sizes and framing stations are derived
    /// from them. `isMultiWall` reaches only the framing layer, `isLastWall` only the sheet layers,
    /// and `spacingValue` reaches both.
    /// </summary>
    public CDTWallPanel(
      IOutputWallPanelRecord wallPanel,
      string designSoftware,
      CDTValidator validator,
      CDTScheme scheme,
      bool isMultiWall = false,
      bool isLastWall = true,
      CDTValue spacingValue = null)
      : base(scheme)
    {
      this.NameExternal = wallPanel.NameExternal;
      this.Filename = wallPanel.NameExternal;
      this.Header = new CDTFileHeader(wallPanel, designSoftware, this.Scheme);
      // Flattens every framing-kind wall layer into its child assembly records and drops
      // `SubassemblyDesign` records before they reach the framing layer.
      IEnumerable<IOutputAssemblyRecord> assemblyRecords = ((IEnumerable<IOutputAssemblyLayerRecord>) wallPanel.GetWallLayerComponents(CDTTypeSpecification.FramingLayer.ToArray())).SelectMany<IOutputAssemblyLayerRecord, IOutputAssemblyRecord>((Func<IOutputAssemblyLayerRecord, IEnumerable<IOutputAssemblyRecord>>) (l => OutputWallPanelExtension.GetLayerChildComponent(l))).Where<IOutputAssemblyRecord>((Func<IOutputAssemblyRecord, bool>) (a => a.AssemblyType != OutputAssemblyType.SubassemblyDesign));
      this._framingLayer = new CDTFramingLayer(assemblyRecords, wallPanel, scheme, isMultiWall, spacingValue, validator);
      IEnumerable<IOutputAssemblyLayerRecord> source = wallPanel.GetWallLayerComponents(CDTTypeSpecification.OtherLayer.ToArray());
      // Records sharing an `AssemblyLayerIndex` become one sheet layer. For example, two sheathing
      // records at index 2 and one at index 3 yield two `CDTOtherLayer` objects.
      foreach (IEnumerable<IOutputAssemblyLayerRecord> group in source.GroupBy<IOutputAssemblyLayerRecord, int>((Func<IOutputAssemblyLayerRecord, int>) (a => a.AssemblyLayerIndex)))
      {
        CDTOtherLayer cdtOtherLayer = new CDTOtherLayer(group.ToList<IOutputAssemblyLayerRecord>(), scheme, wallPanel, spacingValue, isLastWall);
        // Only layer types listed as routable get cut lines. They are computed against the
        // finished framing layer.
        if (CDTTypeSpecification.RoutableLayer.Contains(cdtOtherLayer.LayerType))
          cdtOtherLayer.CreateCutLines(this._framingLayer, wallPanel, scheme, validator, spacingValue);
        this._sheetLayers.Add(cdtOtherLayer);
      }
      // Runs after every sheet layer exists, because `AdjustMembersPosition` reads sheathings
      // through `GetAllMembers` and `AdjustSplicesPosition` reads both plates.
      this.AdjustMembersPosition();
      this.AdjustPanelCutsPosition();
      this.AdjustSplicesPosition();
      // The nailing records are filtered once, and the same filtered set is handed to every sheet
      // layer.
      IEnumerable<IOutputNailingLineRecord> lines = this.FilterNailingLineRecords(wallPanel, scheme, validator);
      foreach (CDTOtherLayer sheetLayer in this._sheetLayers)
        sheetLayer.CreateNailingLines(scheme, wallPanel, spacingValue, lines);
      // Builds measurements before size and location are computed. The top-rail identification is
      // only created when a top plate exists.
      this.InitializeElementMeasurementsAndPanelIdentification(scheme);
      this.IdentifyPanelSizeAndLocation();
      this.IdentifyWallLength();
      this.HandleStackingData(scheme, wallPanel);
      // Any exception during station generation is absorbed and turned into a validator warning,
      // so the rest of the panel is still written. One example is `Min` over an empty member list
      // inside `HandleFramingStations`.
      try
      {
        this.HandleFramingStations(wallPanel);
      }
      catch
      {
        this._framingStations = new List<CDTFramingStation>();
        validator.NotifyWarning("The framing station generate failed.");
      }
    }

    public CDTValue WallLength
    {
      get => this._wallLength;
      set => this._wallLength = value;
    }

    public CDTPanelIdentificationToprail PanelIdentificationToprail
    {
      get => this._panelIdentificationToprail;
      protected set => this._panelIdentificationToprail = value;
    }

    /// <summary>
    /// Either plate may be null, which is why `Write`, `PanelCuts` and station generation check
    /// before use.
    /// </summary>
    public CDTPlate TopPlate => this._framingLayer.TopPlate;

    public CDTPlate BottomPlate => this._framingLayer.BottomPlate;

    public virtual List<CDTWoodMember> Members => this._framingLayer.Members;

    /// <summary>
    /// `AllSheathings` and `Sheathings` each defer to the matching list of every sheet layer, in
    /// layer order. `GetAllMembers` and nailing-line filtering use only `Sheathings`.
    /// </summary>
    public virtual List<CDTLayerComponent> AllSheathings => ((IEnumerable<CDTOtherLayer>) this._sheetLayers).SelectMany<CDTOtherLayer, CDTLayerComponent>((Func<CDTOtherLayer, IEnumerable<CDTLayerComponent>>) (a => a.AllSheathings)).ToList<CDTLayerComponent>();

    public virtual List<CDTLayerComponent> Sheathings => ((IEnumerable<CDTOtherLayer>) this._sheetLayers).SelectMany<CDTOtherLayer, CDTLayerComponent>((Func<CDTOtherLayer, IEnumerable<CDTLayerComponent>>) (a => a.Sheathings)).ToList<CDTLayerComponent>();

    public virtual List<CDTComponent> Components => this._framingLayer.Components;

    /// <summary>
    /// Concatenates the lines of all sheet layers. `NailingLines` and `GlueLines` pick out their
    /// subtype by runtime type from this combined list.
    /// </summary>
    public List<CDTLine> Lines => ((IEnumerable<CDTOtherLayer>) this._sheetLayers).SelectMany<CDTOtherLayer, CDTLine>((Func<CDTOtherLayer, IEnumerable<CDTLine>>) (a => a.Lines)).ToList<CDTLine>();

    public virtual List<CDTNailingLine> NailingLines => this.Lines.OfType<CDTNailingLine>().ToList<CDTNailingLine>();

    public virtual List<CDTGlueLine> GlueLines => this.Lines.OfType<CDTGlueLine>().ToList<CDTGlueLine>();

    /// <summary>
    /// Goes through the virtual `SheetLayers`, so a subclass that overrides `SheetLayers` also
    /// changes which cut lines are written. `Lines` reads the field directly.
    /// </summary>
    public virtual List<CDTCutLine> CutLines => ((IEnumerable<CDTOtherLayer>) this.SheetLayers).SelectMany<CDTOtherLayer, CDTCutLine>((Func<CDTOtherLayer, IEnumerable<CDTCutLine>>) (l => l.CutLines)).ToList<CDTCutLine>();

    public List<CDTSawLine> SawLines => this.CutLines.OfType<CDTSawLine>().ToList<CDTSawLine>();

    public List<CDTMillingLine> MillingLines => this.CutLines.OfType<CDTMillingLine>().ToList<CDTMillingLine>();

    public List<CDTRoutingLine> RoutingLines => this.CutLines.OfType<CDTRoutingLine>().ToList<CDTRoutingLine>();

    public virtual List<CDTFramingStation> FramingStations => this._framingStations;

    /// <summary>
    /// Top-plate cuts come first, then bottom-plate cuts. A missing plate contributes nothing. The
    /// cut objects are the plates' own, so `AdjustPanelCutsPosition` can change their Y through
    /// this list.
    /// </summary>
    public List<CDTPanelCut> PanelCuts
    {
      get
      {
        List<CDTPanelCut> results = new List<CDTPanelCut>();
        if (this.TopPlate != null)
          results.AddRange((IEnumerable<CDTPanelCut>) this.TopPlate.PanelCutList);
        if (this.BottomPlate != null)
          results.AddRange((IEnumerable<CDTPanelCut>) this.BottomPlate.PanelCutList);
        return results;
      }
    }

    public virtual List<CDTOtherLayer> SheetLayers => this._sheetLayers;

    public CDTFramingLayer FramingLayer => this._framingLayer;

    public virtual List<CDTJetMarking> JetMarkings => this._framingLayer.JetMarkings;

    /// <summary>
    /// Layer overlap is resolved here rather than in the constructor because the Z comparison needs
    /// the writer's unit conversion. The framing station, outside nailing, stud drilling and panel
    /// cut headers are always written, even when their sections are empty. The jet marking, glue,
    /// plate drilling, saw, milling and stacker sections appear only when they have content or
    /// their plate exists.
    /// </summary>
    public override void Write(CDTWriter writer)
    {
      this.AdjustLayerPositionsToPreventOverlap(writer);
      this.Header.Write(writer);
      this.ElementMeasurements.Write(writer);
      writer.WriteLine("");
      this.FramingLayer.Write(writer);
      writer.WriteLine("");
      this.WritePanelBody(writer);
      // Sheet layers are written in the order they were grouped, after the panel body.
      foreach (CDTOtherLayer sheetLayer in this.SheetLayers)
        sheetLayer.Write(writer);
      writer.WriteLine("");
      writer.WriteLine(FRAMING_STATION);
      foreach (CDTFramingStation cdtFramingStation in CDTFramingStation.SortFramingStation(this.FramingStations, writer))
        cdtFramingStation.Write(writer);
      writer.WriteLine("");
      // Includes the top-rail identification when a free slot is found for it. It is then split
      // into top-rail and bottom-rail markings by `IsOnTop`, keeping the X order.
      List<CDTJetMarking> list1 = this.CollectAllJetMarkings();
      List<CDTJetMarking> list2 = ((IEnumerable<CDTJetMarking>) list1).Where<CDTJetMarking>((Func<CDTJetMarking, bool>) (j => j.IsOnTop)).ToList<CDTJetMarking>();
      List<CDTJetMarking> list3 = ((IEnumerable<CDTJetMarking>) list1).Where<CDTJetMarking>((Func<CDTJetMarking, bool>) (j => !j.IsOnTop)).ToList<CDTJetMarking>();
      if (list2.Count > 0)
      {
        writer.WriteLine(PANEL_IDENTIFICATION_TOPRAIL);
        foreach (CDTJetMarking cdtJetMarking in list2)
          cdtJetMarking.Write(writer);
        writer.WriteLine("");
      }
      if (list3.Count > 0)
      {
        writer.WriteLine(PANEL_IDENTIFICATION_BOTTOMRAIL);
        foreach (CDTJetMarking cdtJetMarking in list3)
          cdtJetMarking.Write(writer);
        writer.WriteLine("");
      }
      if (this.GlueLines.Count > 0)
      {
        writer.WriteLine(GLUE_LINES);
        // Glue lines are ordered by Z, then by converted start X, then by converted start Y.
        // Nailing lines below use the same key.
        foreach (CDTGlueLine cdtGlueLine in ((IEnumerable<CDTGlueLine>) this.GlueLines).OrderBy<CDTGlueLine, double>((Func<CDTGlueLine, double>) (n => n.StartZ)).ThenBy<CDTGlueLine, double>((Func<CDTGlueLine, double>) (line => line.StartXValue.ConvertedValue)).ThenBy<CDTGlueLine, double>((Func<CDTGlueLine, double>) (line => line.StartYValue.ConvertedValue)))
          cdtGlueLine.Write(writer);
        writer.WriteLine("");
      }
      writer.WriteLine(NAILING_BOARD_OUTSIDE);
      foreach (CDTNailingLine cdtNailingLine in ((IEnumerable<CDTNailingLine>) this.NailingLines).OrderBy<CDTNailingLine, double>((Func<CDTNailingLine, double>) (n => n.StartZ)).ThenBy<CDTNailingLine, double>((Func<CDTNailingLine, double>) (n => n.StartXValue.ConvertedValue)).ThenBy<CDTNailingLine, double>((Func<CDTNailingLine, double>) (n => n.StartYValue.ConvertedValue)))
        cdtNailingLine.Write(writer);
      writer.WriteLine("");
      if (this.TopPlate != null)
      {
        writer.WriteLine(DRILLING_TOPRAIL);
        // Drill holes are ordered by raw start X, then raw start Y, not by converted values.
        foreach (CDTCircleDrilling cdtCircleDrilling in ((IEnumerable<CDTCircleDrilling>) this.TopPlate.CircleDrillingHoleList).OrderBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartX.Value)).ThenBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartY.Value)).ToList<CDTCircleDrilling>())
          cdtCircleDrilling.Write(writer);
        writer.WriteLine("");
      }
      writer.WriteLine(DRILLING_STUD);
      // Stud drillings come from loose members and from every component member, including fake
      // ones, because `GetWoodMembers` does not filter `IsFake`.
      foreach (CDTCircleDrilling cdtCircleDrilling in this.GetWoodMembers().SelectMany<CDTWoodMember, CDTCircleDrilling>((Func<CDTWoodMember, IEnumerable<CDTCircleDrilling>>) (m => m.CircleDrillingHoleList)).OrderBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartX.Value)).ThenBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartY.Value)).ToList<CDTCircleDrilling>())
        cdtCircleDrilling.Write(writer);
      writer.WriteLine("");
      if (this.BottomPlate != null)
      {
        writer.WriteLine(DRILLING_BOTTOMRAIL);
        foreach (CDTCircleDrilling cdtCircleDrilling in ((IEnumerable<CDTCircleDrilling>) this.BottomPlate.CircleDrillingHoleList).OrderBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartX.Value)).ThenBy<CDTCircleDrilling, double>((Func<CDTCircleDrilling, double>) (d => d.StartY.Value)).ToList<CDTCircleDrilling>())
          cdtCircleDrilling.Write(writer);
        writer.WriteLine("");
      }
      // The saw, milling and routing groups follow one another with a single blank line after all
      // three. Routing lines get no section header of their own here.
      IEnumerable<CDTSawLine> sawLines = this.SawLines;
      if (sawLines.Any<CDTSawLine>())
      {
        writer.WriteLine(SAW_LINE);
        foreach (CDTSawLine cdtSawLine in sawLines)
          cdtSawLine.Write(writer);
      }
      IEnumerable<CDTMillingLine> millingLines = this.MillingLines;
      if (millingLines.Any<CDTMillingLine>())
      {
        writer.WriteLine(MILLING_BOARD_OUTSIDE);
        foreach (CDTMillingLine cdtMillingLine in millingLines)
          cdtMillingLine.Write(writer);
      }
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
      writer.WriteLine(PANEL_CUT);
      // The second sort replaces the first as the primary key, so cuts come out by descending X.
      // LINQ ordering is stable, so cuts that share an X keep the ascending-Y order from the first
      // sort.
      foreach (CDTPanelCut cdtPanelCut in ((IEnumerable<CDTPanelCut>) this.PanelCuts).OrderBy<CDTPanelCut, double>((Func<CDTPanelCut, double>) (c => c.YPosition.Value)).OrderByDescending<CDTPanelCut, double>((Func<CDTPanelCut, double>) (c => c.XPosition.Value)))
        cdtPanelCut.Write(writer);
      writer.WriteLine("");
      this.WriteEOF(writer);
    }

    /// <summary>
    /// Members and components are written in sorted order. Each component gets a 1-based index.
    /// </summary>
    public virtual void WritePanelBody(CDTWriter writer)
    {
      // The members and components are framed by the SPB and SPE markers. Members are written
      // without an index. Components receive their 1-based position in the sorted list, so the
      // first sorted component is written with 1.
      this.WriteSPB(writer);
      List<CDTWoodMember> cdtWoodMemberList = CDTHelper.SortMember(this.Members, writer);
      for (int index = 1; index <= cdtWoodMemberList.Count; ++index)
        cdtWoodMemberList[index - 1].Write(writer);
      List<CDTComponent> sortedComponent = CDTHelper.SortComponent(this.Components, writer);
      for (int index = 1; index <= sortedComponent.Count; ++index)
        sortedComponent[index - 1].Write(index, writer);
      this.WriteSPE(writer);
    }

    /// <summary>
    /// Outside layers are walked by ascending layer index and inside layers by descending index.
    /// Inside layers are adjusted first. Each list is then pushed apart pair by pair in its own
    /// direction.
    /// </summary>
    private void AdjustLayerPositionsToPreventOverlap(CDTWriter writer)
    {
      List<CDTOtherLayer> list1 = ((IEnumerable<CDTOtherLayer>) this.SheetLayers.Where<CDTOtherLayer>((Func<CDTOtherLayer, bool>) (layer => layer.IsOutside)).OrderBy<CDTOtherLayer, int>((Func<CDTOtherLayer, int>) (layer => layer.LayerIndex))).ToList<CDTOtherLayer>();
      List<CDTOtherLayer> list2 = ((IEnumerable<CDTOtherLayer>) this.SheetLayers.Where<CDTOtherLayer>((Func<CDTOtherLayer, bool>) (layer => !layer.IsOutside)).OrderByDescending<CDTOtherLayer, int>((Func<CDTOtherLayer, int>) (layer => layer.LayerIndex))).ToList<CDTOtherLayer>();
      this.AdjustLayersToPreventOverlap(list2, writer, true);
      this.AdjustLayersToPreventOverlap(list1, writer, false);
    }

    /// <summary>
    /// Compares each layer with the one before it, using the first component of each and its
    /// adjusted min Z when set, otherwise the converted min Z. Outside example: the previous layer
    /// starts at 0 with thickness 12 and the current one starts at 10. Since 0 + 12 &gt; 10, every
    /// component of the current layer moves to 12. Inside example: the previous layer is at 100,
    /// and the current one is at 95 with thickness 12. Since 107 &gt; 100, it moves to 88. Each
    /// move feeds the next pair, so shifts cascade.
    /// </summary>
    private void AdjustLayersToPreventOverlap(
      List<CDTOtherLayer> layersToAdjust,
      CDTWriter writer,
      bool isInsideLayers)
    {
      for (int index = 1; index < layersToAdjust.Count; ++index)
      {
        CDTOtherLayer cdtOtherLayer1 = layersToAdjust[index - 1];
        CDTOtherLayer cdtOtherLayer2 = layersToAdjust[index];
        // Layers sharing an index are not compared with each other. The later one still becomes
        // the reference for the next pair.
        if (cdtOtherLayer2.LayerIndex != cdtOtherLayer1.LayerIndex)
        {
          CDTLayerComponent cdtLayerComponent1 = cdtOtherLayer1.Components.FirstOrDefault<CDTLayerComponent>();
          CDTLayerComponent cdtLayerComponent2 = cdtOtherLayer2.Components.FirstOrDefault<CDTLayerComponent>();
          // An empty layer on either side skips that pair entirely.
          if (cdtLayerComponent1 != null && cdtLayerComponent2 != null)
          {
            double num1 = cdtLayerComponent1.AdjustedMinZ ?? writer.ConvertValue(cdtLayerComponent1.MinZ);
            double num2 = cdtLayerComponent2.AdjustedMinZ ?? writer.ConvertValue(cdtLayerComponent2.MinZ);
            double valueToCalculate;
            bool flag;
            if (isInsideLayers)
            {
              double num3 = writer.ConvertValue(cdtLayerComponent2.Thickness);
              flag = num2 + num3 > num1;
              valueToCalculate = num1 - num3;
            }
            else
            {
              double num4 = writer.ConvertValue(cdtLayerComponent1.Thickness);
              flag = num1 + num4 > num2;
              valueToCalculate = num1 + num4;
            }
            if (flag)
              cdtOtherLayer2.Components.ForEach((Action<CDTLayerComponent>) (component => component.AdjustedMinZ = new double?(valueToCalculate)));
          }
        }
      }
    }

    /// <summary>
    /// Framing members plus the sheathings of all sheet layers. Used by `AdjustMembersPosition` to
    /// find members that end at the top plate.
    /// </summary>
    public override List<ICDTMember> GetAllMembers()
    {
      List<ICDTMember> icdtMemberList = new List<ICDTMember>();
      icdtMemberList.AddRange((IEnumerable<ICDTMember>) this.GetFramingMembers());
      icdtMemberList.AddRange((IEnumerable<ICDTMember>) this.Sheathings);
      return icdtMemberList;
    }

    /// <summary>
    /// Plates first, then loose members, then component members. Fake component members are left
    /// out here.
    /// </summary>
    public List<CDTWoodMember> GetFramingMembers()
    {
      List<CDTWoodMember> framingMembers = new List<CDTWoodMember>();
      framingMembers.AddRange((IEnumerable<CDTWoodMember>) this._framingLayer.TopPlates);
      framingMembers.AddRange((IEnumerable<CDTWoodMember>) this._framingLayer.BottomPlates);
      framingMembers.AddRange((IEnumerable<CDTWoodMember>) this._framingLayer.Members);
      foreach (CDTComponent component in this.Components)
        framingMembers.AddRange(component.Members.Where<CDTWoodMember>((Func<CDTWoodMember, bool>) (m => !m.IsFake)));
      return framingMembers;
    }

    /// <summary>
    /// The same as `GetFramingMembers` but without plates. Both nailing-line filtering and framing
    /// station generation work from this list.
    /// </summary>
    public List<CDTWoodMember> GetFramingNotPlateMembers()
    {
      List<CDTWoodMember> framingNotPlateMembers = new List<CDTWoodMember>();
      framingNotPlateMembers.AddRange((IEnumerable<CDTWoodMember>) this.Members);
      foreach (CDTComponent component in this.Components)
        framingNotPlateMembers.AddRange(component.Members.Where<CDTWoodMember>((Func<CDTWoodMember, bool>) (m => !m.IsFake)));
      return framingNotPlateMembers;
    }

    /// <summary>
    /// Returns an empty set when the panel has no nailing records, and warns about it. Returns
    /// every record when the scheme includes nail lines. Otherwise it keeps the records supported
    /// by framing member records (`AsDesigned`) or by sheathing records (`PredefinedSizes`). Any
    /// other sheathing design leaves the result empty.
    /// </summary>
    private IEnumerable<IOutputNailingLineRecord> FilterNailingLineRecords(
      IOutputWallPanelRecord panelRecord,
      CDTScheme scheme,
      CDTValidator validator)
    {
      IEnumerable<IOutputNailingLineRecord> source = (IEnumerable<IOutputNailingLineRecord>) new List<IOutputNailingLineRecord>();
      IEnumerable<IOutputNailingLineRecord> nailingLines = this.GetNailingLines(panelRecord);
      if (nailingLines == null || !nailingLines.Any<IOutputNailingLineRecord>())
      {
        nailingLines = (IEnumerable<IOutputNailingLineRecord>) new List<IOutputNailingLineRecord>();
        validator.NotifyWarning("The nailing information is null or empty.");
      }
      else if (scheme.IsIncludeNailLines)
      {
        source = nailingLines;
      }
      else
      {
        if (scheme.SheathingDesign == CDTSheathingDesign.AsDesigned)
        {
          List<IOutputMemberRecord> list1 = this.GetFramingNotPlateMembers().SelectMany<CDTWoodMember, IOutputMemberRecord>((Func<CDTWoodMember, IEnumerable<IOutputMemberRecord>>) (m => m.BaseMemberRecords)).ToList<IOutputMemberRecord>();
          List<IOutputMemberRecord> list2 = this._framingLayer.TopPlates.SelectMany<CDTPlate, IOutputMemberRecord>((Func<CDTPlate, IEnumerable<IOutputMemberRecord>>) (tp => tp.BaseMemberRecords)).ToList<IOutputMemberRecord>();
          List<IOutputMemberRecord> list3 = this._framingLayer.BottomPlates.SelectMany<CDTPlate, IOutputMemberRecord>((Func<CDTPlate, IEnumerable<IOutputMemberRecord>>) (bp => bp.BaseMemberRecords)).ToList<IOutputMemberRecord>();
          // `supportMemberRecords` is the same list as `list1`, so the plate records are appended
          // to the non-plate records and not copied into a new list.
          List<IOutputMemberRecord> supportMemberRecords = list1;
          supportMemberRecords.AddRange((IEnumerable<IOutputMemberRecord>) list2);
          supportMemberRecords.AddRange((IEnumerable<IOutputMemberRecord>) list3);
          source = WallUtils.FilterNailingLines(nailingLines, (IEnumerable<IOutputMemberRecord>) supportMemberRecords);
        }
        else if (scheme.SheathingDesign == CDTSheathingDesign.PredefinedSizes)
          source = CDTHelper.FilterNailingLinesOverSheathing(nailingLines, this.Sheathings.Select<CDTLayerComponent, IOutputMemberRecord>((Func<CDTLayerComponent, IOutputMemberRecord>) (m => m.BaseMemberRecord)), false);
      }
      return source;
    }

    /// <summary>
    /// Nailing lines are the assembly features of the nailing-line record type. Other feature kinds
    /// are ignored.
    /// </summary>
    private IEnumerable<IOutputNailingLineRecord> GetNailingLines(
      IOutputWallPanelRecord panelRecord)
    {
      return panelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>();
    }

    /// <summary>
    /// Builds framing stations in a fixed order: vertical studs against the plates, then flat
    /// members (version zero only), then beam-pocket and right void-tee subassemblies, and last the
    /// headers. The header pass looks up stud stations by member id, so it must come after the
    /// earlier passes. `Min` and `Max` throw on an empty member list, and that exception is
    /// absorbed in the constructor.
    /// </summary>
    private void HandleFramingStations(IOutputWallPanelRecord panelRecord)
    {
      List<CDTWoodMember> framingNotPlateMembers = this.GetFramingNotPlateMembers();
      double minX = framingNotPlateMembers.Min<CDTWoodMember>((Func<CDTWoodMember, double>) (m => m.MinX));
      double maxX = framingNotPlateMembers.Max<CDTWoodMember>((Func<CDTWoodMember, double>) (m => m.MaxX));
      // Headers are members whose `Type` equals one of the two header strings exactly. A type that
      // only contains the word does not match.
      List<CDTWoodMember> headers = framingNotPlateMembers.Where<CDTWoodMember>((Func<CDTWoodMember, bool>) (m => new List<string>()
      {
        HEADER,
        HEADER_TOP_NAILER
      }.Contains(m.Type))).ToList<CDTWoodMember>();
      List<CDTWoodMember> flatMembers = new List<CDTWoodMember>();
      // Opening records are gathered from the child components of every wall layer, not just
      // framing layers. They decide whether a member lies inside an opening.
      IEnumerable<IOutputWallOpeningRecord> openingRecords = EvsaDex.Utilities.CDTWallPanelExtension.GetAllWallLayerComponents(panelRecord).OfType<IOutputAssemblyLayerRecord>().SelectMany<IOutputAssemblyLayerRecord, IOutputAssemblyRecord>((Func<IOutputAssemblyLayerRecord, IEnumerable<IOutputAssemblyRecord>>) (l => OutputWallPanelExtension.GetLayerChildComponent(l))).OfType<IOutputWallOpeningRecord>();
      foreach (CDTWoodMember member in framingNotPlateMembers)
      {
        // With a version value of zero, members whose type contains "Flat" and vertical members
        // longer than they are thick are set aside for `NailFlatMembersV3`. They skip the stud
        // pass entirely.
        if ((int) this.Scheme.Version == 0)
        {
          if (member.Type.Contains("Flat") || member.IsVertical && NumericComparisonHelper.IsGreaterThan(member.Length, member.Thickness, Tolerance.Distance))
          {
            flatMembers.Add(member);
            continue;
          }
        }
        // A member qualifies when it is vertical and thicker than the scheme minimum, and also
        // either longer than the required length or has an edge outside the member X range.
        if (member.IsVertical && CDTHelper.IsMemberThickerThanRequiredThickness(member, this.Scheme))
        {
          if (CDTHelper.IsMemberLongerThanRequiredLength(member, this.Scheme) || !NumericComparisonHelper.IsBetween(member.MinX, minX, maxX, Tolerance.Distance) || !NumericComparisonHelper.IsBetween(member.MaxX, minX, maxX, Tolerance.Distance))
          {
            // Inside an opening, these flags record whether the member sits below or above the
            // opening's other vertical members. A member below an opening gets no top station
            // under a header, and one above gets no bottom station.
            bool memberBelowOpening = false;
            bool memberAboveOpening = false;
            IOutputWallOpeningRecord openingRecord = CDTHelper.GetOpeningRecordContainCDTMember(member, openingRecords);
            if (openingRecord != null)
            {
              IEnumerable<IOutputMemberRecord> verticalMembers = ((IOutputAssemblyRecord) openingRecord).MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
              memberBelowOpening = CDTHelper.IsMemberBelowOtherVerticalMembers(member, verticalMembers);
              memberAboveOpening = CDTHelper.IsMemberAboveOtherVerticalMembers(member, verticalMembers);
            }
            // The nail distance from `GetDistanceToNail` is used as the station's X. The station's
            // Y is the top plate's MaxY.
            if (this.TopPlate != null && CDTHelper.IsIntersectionAreaMeetMinimumThickness(member, this.TopPlate, this.Scheme))
            {
              CDTValue distance1 = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(member, this.TopPlate), this.Scheme);
              // The returned point is used as a Z range (X as begin, Y as end) of the header over
              // this member. When the member is thicker than that range, the nails span only the
              // range. For example, a range of 0 to 38 on a member 89 thick gives nails within 0
              // to 38.
              Point2 point2 = CDTHelper.MemberBelowHeader(member, headers);
              if (!this.Scheme.ExcludeHeaderNails && point2 != null)
              {
                if (!memberBelowOpening)
                {
                  if (NumericComparisonHelper.IsGreaterThan(member.Thickness, point2.Y - point2.X, Tolerance.Distance))
                  {
                    CDTValue beginZ = CDTHelper.CreateValue(point2.X, this.Scheme);
                    CDTValue endZ = CDTHelper.CreateValue(point2.Y, this.Scheme);
                    this.Nail(member, this.TopPlate.MaxYValue, true, distance1, beginZ, endZ, false);
                  }
                  else
                    this.Nail(member, this.TopPlate.MaxYValue, true, distance1, member.MinZValue, member.MaxZValue, false);
                }
              }
              else if (CDTHelper.IsMemberTouchTopPlate(member, this.TopPlate))
              {
                if (NumericComparisonHelper.IsGreaterThan(member.Thickness, this.TopPlate.MaxZ - this.TopPlate.MinZ, Tolerance.Distance))
                  this.Nail(member, this.TopPlate.MaxYValue, true, distance1, this.TopPlate.MinZValue, this.TopPlate.MaxZValue, false);
                else
                  this.Nail(member, this.TopPlate.MaxYValue, true, distance1, member.MinZValue, member.MaxZValue, false);
              }
            }
            if (this.BottomPlate != null && CDTHelper.IsIntersectionAreaMeetMinimumThickness(member, this.BottomPlate, this.Scheme))
            {
              CDTValue distance2 = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(member, this.BottomPlate), this.Scheme);
              List<CDTWoodMember> relatedHeaders;
              // `All` is true for an empty list, so the header branch is taken whenever a header
              // point exists and every related header touches the bottom plate.
              Point2 point2 = CDTHelper.MemberAboveHeader(member, headers, out relatedHeaders);
              bool headersTouchBottomPlate = relatedHeaders.All<CDTWoodMember>((Func<CDTWoodMember, bool>) (header => CDTHelper.IsMemberTouchBottomPlate(header, this.BottomPlate)));
              if (!this.Scheme.ExcludeHeaderNails && point2 != null && headersTouchBottomPlate)
              {
                if (!memberAboveOpening)
                {
                  if (NumericComparisonHelper.IsGreaterThan(member.Thickness, point2.Y - point2.X, Tolerance.Distance))
                  {
                    CDTValue beginZ = CDTHelper.CreateValue(point2.X, this.Scheme);
                    CDTValue endZ = CDTHelper.CreateValue(point2.Y, this.Scheme);
                    this.Nail(member, this.BottomPlate.MinYValue, false, distance2, beginZ, endZ, false);
                  }
                  else
                    this.Nail(member, this.BottomPlate.MinYValue, false, distance2, member.MinZValue, member.MaxZValue, false);
                }
              }
              else if (CDTHelper.IsMemberTouchBottomPlate(member, this.BottomPlate))
              {
                if (NumericComparisonHelper.IsGreaterThan(member.Thickness, this.BottomPlate.MaxZ - this.BottomPlate.MinZ, Tolerance.Distance))
                  this.Nail(member, this.BottomPlate.MinYValue, false, distance2, this.BottomPlate.MinZValue, this.BottomPlate.MaxZValue, false);
                else
                  this.Nail(member, this.BottomPlate.MinYValue, false, distance2, member.MinZValue, member.MaxZValue, false);
              }
            }
          }
        }
      }
      // Flat members are nailed after the stud pass so their merged pairs are appended after the
      // stud stations.
      if (flatMembers.Count<CDTWoodMember>() > 0)
        this.NailFlatMembersV3(flatMembers, headers, openingRecords);
      // For beam-pocket subassemblies, only those with a fake member are nailed. The fake member
      // decides which plates are touched, and the furthest member from `GetDistanceToNail` carries
      // the station. A component without a fake member skips the void-tee check below as well.
      foreach (CDTComponent component in this._framingLayer.Components)
      {
        if (component is CDTSubassembly)
        {
          if (component.Name.StartsWith("Beampocket"))
          {
            if (!component.Members.Any<CDTWoodMember>((Func<CDTWoodMember, bool>) (m => m.IsFake)))
              continue;
            CDTWoodMember furthestMemberToNail = CDTHelper.GetFurthestMemberToNail(component, this.BottomPlate);
            CDTWoodMember cdtWoodMember = component.Members.FirstOrDefault<CDTWoodMember>((Func<CDTWoodMember, bool>) (m => m.IsFake));
            if (cdtWoodMember != null && CDTHelper.IsMemberTouchBottomPlate(cdtWoodMember, this.BottomPlate))
            {
              CDTValue distance = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(furthestMemberToNail, this.BottomPlate), this.Scheme);
              this.Nail(furthestMemberToNail, distance, this.BottomPlate.MinYValue, furthestMemberToNail.MinZValue, false);
            }
            if (cdtWoodMember != null && CDTHelper.IsMemberTouchTopPlate(cdtWoodMember, this.TopPlate))
            {
              CDTValue distance = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(furthestMemberToNail, this.TopPlate), this.Scheme);
              this.Nail(furthestMemberToNail, distance, this.TopPlate.MaxYValue, furthestMemberToNail.MinZValue, true);
            }
          }
          if (WallUtils.IsRightVoidTee(component.BaseAssemblyRecord))
          {
            // Tailing members of a right void tee are sorted by MinY. The first is tested against
            // the bottom plate and the last against the top plate. With a single member, both
            // tests use the same one.
            List<CDTWoodMember> list3 = component.Members.Where<CDTWoodMember>((Func<CDTWoodMember, bool>) (m =>
            {
              IOutputMemberRecord memberRecord = m.BaseMemberRecords.FirstOrDefault<IOutputMemberRecord>();
              return memberRecord != null && memberRecord.MemberType == OutputMemberType.TailingOnVoidTee;
            })).OrderBy<CDTWoodMember, double>((Func<CDTWoodMember, double>) (m => m.MinY)).ToList<CDTWoodMember>();
            if (list3.FirstOrDefault<CDTWoodMember>() != null && CDTHelper.IsMemberTouchBottomPlate(list3.First<CDTWoodMember>(), this.BottomPlate))
            {
              CDTWoodMember member = list3.First<CDTWoodMember>();
              CDTValue distance = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(member, this.BottomPlate), this.Scheme);
              this.Nail(member, distance, this.BottomPlate.MinYValue, member.MinZValue, false);
            }
            if (list3.LastOrDefault<CDTWoodMember>() != null && CDTHelper.IsMemberTouchTopPlate(list3.Last<CDTWoodMember>(), this.TopPlate))
            {
              CDTWoodMember member = list3.Last<CDTWoodMember>();
              CDTValue distance = CDTHelper.CreateValue(CDTHelper.GetDistanceToNail(member, this.TopPlate), this.Scheme);
              this.Nail(member, distance, this.TopPlate.MaxYValue, member.MinZValue, true);
            }
          }
        }
      }
      // Header stations are added only after all stud stations exist, because `NailHeader` reuses
      // those stations' X values or extends them.
      if (this.Scheme.ExcludeHeaderNails)
        return;
      foreach (CDTWoodMember header in headers)
      {
        IOutputWallOpeningRecord wallOpeningContainer = CDTHelper.GetOpeningRecordContainCDTMember(header, openingRecords);
        if (wallOpeningContainer != null)
        {
          IEnumerable<IOutputMemberRecord> source = ((IOutputAssemblyRecord) wallOpeningContainer).MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
          if (source != null && this.TopPlate != null && CDTHelper.IsMemberTouchTopPlate(header, this.TopPlate))
            this.NailHeader(header, panelRecord.StudSpacing, source);
        }
      }
    }

    /// <summary>
    /// Adds one station per call. With version zero, a V3 station is built from `zBegin`, the
    /// member thickness and the flat flag. Otherwise a V4 station is placed at the member's min Z
    /// plus the scheme edge offset, and `zBegin` is not used.
    /// </summary>
    private void Nail(
      CDTWoodMember member,
      CDTValue xBegin,
      CDTValue yBegin,
      CDTValue zBegin,
      bool isNailedOnTop)
    {
      if ((int) this.Scheme.Version == 0)
      {
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV3(xBegin, yBegin, zBegin, member.ThicknessValue, member.IsFlat, member.MemberId));
      }
      else
      {
        CDTValue offset = CDTHelper.CreateValue(this.Scheme.OffsetFromEdge, this.Scheme);
        CDTValue beginZ = member.MinZValue + offset;
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, beginZ, this.Scheme, isNailedOnTop, member.MemberId));
      }
    }

    /// <summary>
    /// With version zero, this adds a single V3 station spanning `endZ` minus `beginZ`. Otherwise
    /// it spreads V4 nails: along X at mid-thickness for flat members that are not headers, or
    /// along Z at the given X for everything else. `isHeader` forces the Z spread, so flat headers
    /// are nailed like studs.
    /// </summary>
    private void Nail(
      CDTWoodMember member,
      CDTValue yBegin,
      bool isNailedOnTop,
      CDTValue xBegin,
      CDTValue beginZ,
      CDTValue endZ,
      bool isHeader = false)
    {
      if ((int) this.Scheme.Version == 0)
      {
        this._framingStations.Add((CDTFramingStation) new CDTFramingStationV3(xBegin, yBegin, beginZ, endZ - beginZ, member.IsFlat, member.MemberId));
      }
      else
      {
        if (member.IsFlat && !isHeader)
        {
          // The Z of every nail on a flat member is its mid-thickness. For example, MinZ 0 and
          // thickness 38 give 19.
          double value = member.MinZ + member.Thickness / 2.0;
          double num1 = member.MinX + this.Scheme.OffsetFromEdge;
          double num2 = member.MaxX - this.Scheme.OffsetFromEdge;
          // The nail count comes from the member length along X. A count of one puts a single nail
          // at the centre X, and a count of zero or less adds nothing because the loop never runs.
          int numberOfNail = CDTHelper.GetNumberOfNail(member.MaxX - member.MinX, this.Scheme);
          CDTValue zValue = CDTHelper.CreateValue(value, this.Scheme);
          if (numberOfNail == 1)
          {
            CDTValue centerX = CDTHelper.CreateValue((member.MaxX + member.MinX) / 2.0, this.Scheme);
            this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(centerX, yBegin, zValue, this.Scheme, isNailedOnTop, member.MemberId));
            return;
          }
          // Even spacing between the offset ends. For example, MinX 0, MaxX 100, offset 10 and
          // three nails give 10, 50 and 90.
          double num3 = (num2 - num1) / (double) (numberOfNail - 1);
          double num4 = num1;
          for (int index = 0; index < numberOfNail; ++index)
          {
            // After the first nail the loop stops when the member width is below the scheme's
            // minimum length to nail, so narrow members keep one nail. The range check drops any
            // position that drifts past the last end beyond tolerance.
            if (index <= 0 || !NumericComparisonHelper.IsLessThan(member.Width, this.Scheme.MinimumLengthToNail, Tolerance.Distance))
            {
              if (NumericComparisonHelper.IsGreaterThanOrEqual(num4, num1, Tolerance.Distance) && NumericComparisonHelper.IsLessThanOrEqual(num4, num2, Tolerance.Distance))
              {
                CDTValue nailX = CDTHelper.CreateValue(num4, this.Scheme);
                this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(nailX, yBegin, zValue, this.Scheme, isNailedOnTop, member.MemberId));
              }
              num4 += num3;
            }
            else
              break;
          }
        }
        else
        {
          // Spreads nails along Z between the offset ends. For example, 0 to 89 with offset 12 and
          // two nails gives 12 and 77, and a single nail goes to the midpoint, 44.5.
          double num5 = beginZ.Value + this.Scheme.OffsetFromEdge;
          double num6 = endZ.Value - this.Scheme.OffsetFromEdge;
          int numberOfNail = CDTHelper.GetNumberOfNail(endZ.Value - beginZ.Value, this.Scheme);
          if (numberOfNail == 1)
          {
            CDTValue beginZ1 = CDTHelper.CreateValue((endZ.Value + beginZ.Value) / 2.0, this.Scheme);
            this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, beginZ1, this.Scheme, isNailedOnTop, member.MemberId));
            return;
          }
          double num7 = (num6 - num5) / (double) (numberOfNail - 1);
          double num8 = num5;
          for (int index = 0; index < numberOfNail; ++index)
          {
            if (index <= 0 || !NumericComparisonHelper.IsLessThan(member.Width, this.Scheme.MinimumLengthToNail, Tolerance.Distance))
            {
              if (NumericComparisonHelper.IsGreaterThanOrEqual(num8, num5, Tolerance.Distance) && NumericComparisonHelper.IsLessThanOrEqual(num8, num6, Tolerance.Distance))
              {
                CDTValue beginZ2 = CDTHelper.CreateValue(num8, this.Scheme);
                this._framingStations.Add((CDTFramingStation) new CDTFramingStationV4(xBegin, yBegin, beginZ2, this.Scheme, isNailedOnTop, member.MemberId));
              }
              num8 += num7;
            }
            else
              break;
          }
        }
      }
    }

    /// <summary>
    /// Gives each flat member three nail X positions when its `Measurement` is exactly "2X6",
    /// otherwise two, evenly spaced between the offset ends. For example, MinX 0, MaxX 140 and
    /// offset 20 give 20, 70 and 120. Each X gets a top station and a bottom station when the
    /// member touches that plate or has a header on that side and header nails are not excluded. A
    /// member below or above an opening loses the station on that side.
    /// </summary>
    private void NailFlatMembersV3(
      List<CDTWoodMember> flatMembers,
      List<CDTWoodMember> memberHeaders,
      IEnumerable<IOutputWallOpeningRecord> openingAssemblies)
    {
      List<CDTFramingStationV3> framingStationPairs = new List<CDTFramingStationV3>();
      foreach (CDTWoodMember flatMember in flatMembers)
      {
        bool memberBelowOpening = false;
        bool memberAboveOpening = false;
        IOutputWallOpeningRecord wallOpeningContainer = CDTHelper.GetOpeningRecordContainCDTMember(flatMember, openingAssemblies);
        if (wallOpeningContainer != null)
        {
          IEnumerable<IOutputMemberRecord> source = ((IOutputAssemblyRecord) wallOpeningContainer).MemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsMemberVertical(m)));
          memberBelowOpening = CDTHelper.IsMemberBelowOtherVerticalMembers(flatMember, source);
          memberAboveOpening = CDTHelper.IsMemberAboveOtherVerticalMembers(flatMember, source);
        }
        double num1 = flatMember.MinX + this.Scheme.OffsetFromEdge;
        double num2 = flatMember.MaxX - this.Scheme.OffsetFromEdge;
        int num3 = flatMember.Measurement == "2X6" ? 3 : 2;
        double num4 = (num2 - num1) / (double) (num3 - 1);
        double num5 = num1;
        for (int index = 0; index < num3; ++index)
        {
          CDTValue xBegin = CDTHelper.CreateValue(num5, this.Scheme);
          if (this.TopPlate != null)
          {
            Point2 point2 = CDTHelper.MemberBelowHeader(flatMember, memberHeaders);
            // Reads as (header found and header nails allowed) or touching the top plate, because
            // `&&` binds tighter than `||`.
            if (!this.Scheme.ExcludeHeaderNails && point2 != null || CDTHelper.IsMemberTouchTopPlate(flatMember, this.TopPlate))
            {
              if (!memberBelowOpening)
                framingStationPairs.Add(new CDTFramingStationV3(xBegin, this.TopPlate.MaxYValue, flatMember.MinZValue, flatMember.ThicknessValue, flatMember.IsFlat, flatMember.MemberId));
            }
          }
          if (this.BottomPlate != null)
          {
            List<CDTWoodMember> relatedFineBlocks;
            Point2 point2 = CDTHelper.MemberAboveHeader(flatMember, memberHeaders, out relatedFineBlocks);
            if (!this.Scheme.ExcludeHeaderNails && point2 != null || CDTHelper.IsMemberTouchBottomPlate(flatMember, this.BottomPlate))
            {
              if (!memberAboveOpening)
                framingStationPairs.Add(new CDTFramingStationV3(xBegin, this.BottomPlate.MinYValue, flatMember.MinZValue, flatMember.ThicknessValue, flatMember.IsFlat, flatMember.MemberId));
            }
          }
          num5 += num4;
        }
      }
      // Stations are sorted by X and then Y, so that a top and bottom pair at the same X sit next
      // to each other before merging.
      List<CDTFramingStationV3> list2 = framingStationPairs.OrderBy<CDTFramingStationV3, double>((Func<CDTFramingStationV3, double>) (item => item.XBegin.Value)).ThenBy<CDTFramingStationV3, double>((Func<CDTFramingStationV3, double>) (item => item.YBegin.Value)).ToList<CDTFramingStationV3>();
      // Walks the sorted stations. Two neighbours with equal X within tolerance collapse into one
      // station that takes the first's X, Y and member id and the fixed index string "13". Any
      // other station keeps its own indexes. With three stations at one X, the first two merge and
      // the third stays alone. Stations of different members at the same X merge too.
      List<CDTFramingStationV3> list3 = new List<CDTFramingStationV3>();
      int index1 = 0;
      while (index1 < list2.Count)
      {
        CDTValue xBegin = list2[index1].XBegin;
        CDTValue yBegin = list2[index1].YBegin;
        string indexes = list2[index1].Indexes;
        // The last station has no neighbour to compare with, so it is always kept as is.
        if (index1 == list2.Count - 1)
        {
          list3.Add(new CDTFramingStationV3(xBegin, yBegin, indexes, list2[index1].MemberId));
          ++index1;
        }
        else
        {
          CDTValue xBegin2 = list2[index1 + 1].XBegin;
          if (NumericComparisonHelper.IsEqual(xBegin.Value, xBegin2.Value, Tolerance.Distance))
          {
            list3.Add(new CDTFramingStationV3(xBegin, yBegin, "13", list2[index1].MemberId));
            index1 += 2;
          }
          else
          {
            list3.Add(new CDTFramingStationV3(xBegin, yBegin, indexes, list2[index1].MemberId));
            ++index1;
          }
        }
      }
      foreach (CDTFramingStation cdtFramingStation in list3)
        this._framingStations.Add(cdtFramingStation);
    }

    /// <summary>
    /// Drops jack and king studs from the opening's vertical members. If none remain, the header is
    /// nailed at stud spacing between the jack studs' stations. Otherwise every remaining stud that
    /// shares the header gets its station extended over the header's Z span, or a new header
    /// station at the stud's X.
    /// </summary>
    private void NailHeader(
      CDTWoodMember header,
      double studSpacing,
      IEnumerable<IOutputMemberRecord> verticalMemberList)
    {
      IEnumerable<IOutputMemberRecord> enumerable = verticalMemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => !CDTHelper.IsJackStud(m) && !CDTHelper.IsKingStud(m)));
      IEnumerable<IOutputMemberRecord> studsSharedWithHeader = CDTHelper.GetMembersSharedWithHeader(header, enumerable);
      CDTValue minZValue1 = header.MinZValue;
      CDTValue maxZValue = header.MaxZValue;
      if (!enumerable.Any<IOutputMemberRecord>())
      {
        // The leftmost jack stud, by its smallest point X, sets the left limit to the X of its
        // last recorded station. Without one, the header's MinX is used. The rightmost jack stud
        // uses its first station, falling back to MaxX.
        IOutputMemberRecord outputMemberRecord1 = verticalMemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsJackStud(m))).OrderBy<IOutputMemberRecord, double>((Func<IOutputMemberRecord, double>) (m => m.Points.Min<Point2>((Func<Point2, double>) (p => p.X)))).FirstOrDefault<IOutputMemberRecord>();
        double num1 = header.MinX;
        double num2 = header.MaxX;
        if (outputMemberRecord1 != null)
          num1 = this._framingStations.Where<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == outputMemberRecord1.MemberRecordId)).LastOrDefault<CDTFramingStation>()?.XBegin.Value ?? num1;
        IOutputMemberRecord outputMemberRecord2 = verticalMemberList.Where<IOutputMemberRecord>((Func<IOutputMemberRecord, bool>) (m => CDTHelper.IsJackStud(m))).OrderBy<IOutputMemberRecord, double>((Func<IOutputMemberRecord, double>) (m => m.Points.Min<Point2>((Func<Point2, double>) (p => p.X)))).LastOrDefault<IOutputMemberRecord>();
        if (outputMemberRecord2 != null)
          num2 = this._framingStations.Where<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == outputMemberRecord2.MemberRecordId)).FirstOrDefault<CDTFramingStation>()?.XBegin.Value ?? num2;
        // Steps left from the right limit. With limits 100 and 1000 and spacing 400, nails land at
        // 600 and 200. A spacing of zero or less adds none.
        for (double convertedValue = num2 - studSpacing; studSpacing > 0.0 && convertedValue > num1; convertedValue -= studSpacing)
        {
          CDTValue xBegin = CDTHelper.CreateValue(convertedValue, this.Scheme);
          this.Nail(header, this.TopPlate.MaxYValue, true, xBegin, minZValue1, maxZValue, true);
        }
      }
      else
      {
        if (!studsSharedWithHeader.Any<IOutputMemberRecord>())
          return;
        foreach (IOutputMemberRecord memberRecord in studsSharedWithHeader)
        {
          // Only the first station recorded for the stud is considered. A V3 station absorbs the
          // header itself. Any other station type leads to a new header station at the same X.
          CDTFramingStationV3 cdtFramingStation = this._framingStations.FirstOrDefault<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == memberRecord.MemberRecordId)) as CDTFramingStationV3;
          if (cdtFramingStation != null)
          {
            cdtFramingStation.ShareFramingStation(header, minZValue1, maxZValue);
          }
          else
          {
            CDTFramingStation studStation = this._framingStations.FirstOrDefault<CDTFramingStation>((Func<CDTFramingStation, bool>) (f => f.MemberId == memberRecord.MemberRecordId));
            if (studStation == null)
              continue;
            CDTValue xBegin = studStation.XBegin;
            this.Nail(header, this.TopPlate.MaxYValue, true, xBegin, minZValue1, maxZValue, true);
          }
        }
      }
    }

    /// <summary>
    /// Moves the framing layer, loose members, components, all sheet-layer lines, framing stations,
    /// sheet layers and jet markings by the same Y offset, passing the scheme where the part's
    /// method takes it.
    /// </summary>
    public void ShiftY(double shiftValue, CDTScheme scheme)
    {
      this.FramingLayer.ShiftY(shiftValue, scheme);
      foreach (CDTWoodMember member in this.Members)
        member.ShiftY(shiftValue, scheme);
      foreach (CDTComponent component in this.Components)
        component.ShiftY(shiftValue, scheme);
      foreach (CDTLine cdtLine in ((IEnumerable<CDTOtherLayer>) this._sheetLayers).SelectMany<CDTOtherLayer, CDTLine>((Func<CDTOtherLayer, IEnumerable<CDTLine>>) (a => a.Lines)))
        cdtLine.ShiftY(shiftValue, scheme);
      foreach (CDTFramingStation framingStation in this.FramingStations)
        framingStation.ShiftY(shiftValue, scheme);
      foreach (CDTOtherLayer sheetLayer in this._sheetLayers)
        sheetLayer.ShiftY(shiftValue, scheme);
      foreach (CDTJetMarking jetMarking in this.JetMarkings)
        jetMarking.ShiftY(shiftValue);
    }

    /// <summary>
    /// Loose members plus every component member, fake ones included, without plates. Used for stud
    /// drilling output and for panel size.
    /// </summary>
    protected List<CDTWoodMember> GetWoodMembers()
    {
      List<CDTWoodMember> woodMembers = new List<CDTWoodMember>();
      woodMembers.AddRange((IEnumerable<CDTWoodMember>) this.Members);
      woodMembers.AddRange(this.Components.SelectMany<CDTComponent, CDTWoodMember>((Func<CDTComponent, IEnumerable<CDTWoodMember>>) (c => c.Members)));
      return woodMembers;
    }

    /// <summary>
    /// Like `GetWoodMembers` but with top and bottom plates first.
    /// </summary>
    protected List<ICDTMember> GetAllWoodMembers()
    {
      List<ICDTMember> allWoodMembers = new List<ICDTMember>();
      allWoodMembers.AddRange((IEnumerable<ICDTMember>) this._framingLayer.TopPlates);
      allWoodMembers.AddRange((IEnumerable<ICDTMember>) this._framingLayer.BottomPlates);
      allWoodMembers.AddRange((IEnumerable<ICDTMember>) this.Members);
      allWoodMembers.AddRange(this.Components.SelectMany<CDTComponent, CDTWoodMember>((Func<CDTComponent, IEnumerable<CDTWoodMember>>) (c => c.Members)));
      return allWoodMembers;
    }

    /// <summary>
    /// Compares converted values. For example, plates spanning 0 to 3000 and a member reaching 3100
    /// give 3100. `First` throws when the list is empty.
    /// </summary>
    private void IdentifyWallLength()
    {
      List<ICDTMember> memberList = this.GetAllWoodMembers();
      CDTValue cdtValue1 = memberList.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (p => p.MinXValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (value => value.ConvertedValue)).First<CDTValue>();
      CDTValue cdtValue2 = memberList.Select<ICDTMember, CDTValue>((Func<ICDTMember, CDTValue>) (p => p.MaxXValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (value => value.ConvertedValue)).First<CDTValue>();
      this.WallLength = cdtValue2 - cdtValue1;
    }

    /// <summary>
    /// Leaves MinX, MinY, MinZ, OverallLength, Width and Thickness unset when there are no wood
    /// members. Width and Thickness are the largest single-member values, not extents. The maximum
    /// X is chosen by raw `Value`, while the minima use `ConvertedValue`.
    /// </summary>
    private void IdentifyPanelSizeAndLocation()
    {
      List<CDTWoodMember> woodMembers = this.GetWoodMembers();
      if (!woodMembers.Any<CDTWoodMember>())
        return;
      this.MinX = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinXValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).First<CDTValue>();
      this.MinY = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinYValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).First<CDTValue>();
      this.MinZ = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MinZValue)).OrderBy<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).First<CDTValue>();
      CDTValue cdtValue = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.MaxXValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.Value)).First<CDTValue>();
      this.OverallLength = cdtValue - this.MinX;
      this.Width = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.WidthValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).First<CDTValue>();
      this.Thickness = woodMembers.Select<CDTWoodMember, CDTValue>((Func<CDTWoodMember, CDTValue>) (m => m.ThicknessValue)).OrderByDescending<CDTValue, double>((Func<CDTValue, double>) (v => v.ConvertedValue)).First<CDTValue>();
    }

    /// <summary>
    /// Bundle name, row and position are copied whenever the scheme has bundles and the record
    /// carries bundle data. The stacking data block is built only when the scheme also asks for it.
    /// </summary>
    private void HandleStackingData(CDTScheme scheme, IOutputWallPanelRecord wallPanel)
    {
      if (scheme.JobBundleData.Bundles.Count <= 0 || !(wallPanel is IOutputWallPanelBundleDataRecord bundleDataRecord))
        return;
      this.BundleName = bundleDataRecord.BundleName;
      this.BundleRow = bundleDataRecord.BundleRow;
      this.BundlePosition = bundleDataRecord.BundlePosition;
      if (!this.Scheme.AddStackingData)
        return;
      this._stackingData = new CDTStackingData(bundleDataRecord, scheme.JobBundleData);
    }

    /// <summary>
    /// Element measurements are always built from the panel. The top-rail identification needs a
    /// top plate and stays null otherwise.
    /// </summary>
    private void InitializeElementMeasurementsAndPanelIdentification(CDTScheme scheme)
    {
      this.ElementMeasurements = new CDTElementMeasurements(this, scheme);
      if (this.TopPlate == null)
        return;
      this.PanelIdentificationToprail = new CDTPanelIdentificationToprail(this.TopPlate, this.NameExternal, scheme);
    }

    /// <summary>
    /// The slots taken by top-rail jet markings are removed from the top plate's X range. If a free
    /// slot holds the identification's slot, the identification is added unchanged. Otherwise its
    /// MinX is moved to the nearest free slot's centre, or it is left out when no slot is free. The
    /// move changes the identification itself, so later calls start from the moved position. The
    /// result is ordered by raw MinX.
    /// </summary>
    private List<CDTJetMarking> CollectAllJetMarkings()
    {
      List<CDTJetMarking> source = new List<CDTJetMarking>((IEnumerable<CDTJetMarking>) this.JetMarkings);
      if (this.PanelIdentificationToprail != null && this.TopPlate != null)
      {
        List<Slot> list = source.Where<CDTJetMarking>((Func<CDTJetMarking, bool>) (j => j.IsOnTop)).Select<CDTJetMarking, Slot>((Func<CDTJetMarking, Slot>) (j => j.OccupiedSlot)).ToList<Slot>();
        List<Slot> availableSlots = CDTHelper.GetPlateAvailableSlots(this.TopPlate.MinXValue, this.TopPlate.MaxXValue, list, this.Scheme);
        if (availableSlots.Any<Slot>((Func<Slot, bool>) (s => s.Contains(this.PanelIdentificationToprail.OccupiedSlot))))
        {
          source.Add((CDTJetMarking) this.PanelIdentificationToprail);
        }
        else
        {
          Slot availableSlot = CDTHelper.FindNearestAvailableSlot(availableSlots, this.PanelIdentificationToprail);
          if (availableSlot != null)
          {
            this.PanelIdentificationToprail.MinX = availableSlot.CenterX;
            source.Add((CDTJetMarking) this.PanelIdentificationToprail);
          }
        }
      }
      return source.OrderBy<CDTJetMarking, double>((Func<CDTJetMarking, double>) (j => j.MinX.Value)).ToList<CDTJetMarking>();
    }

    /// <summary>
    /// After the base adjustment, every member whose raw MaxY equals the lowest top-plate MinY
    /// within tolerance gets its converted width set so that it reaches the top plate in converted
    /// units. For example, a top plate at 2400 and a member starting at 38 give a width of 2362.
    /// Panels without top plates skip this.
    /// </summary>
    protected override void AdjustMembersPosition()
    {
      base.AdjustMembersPosition();
      List<ICDTMember> allMembers = this.GetAllMembers();
      List<CDTPlate> list = this.FramingLayer.TopPlates.ToList<CDTPlate>();
      if (!list.Any<CDTPlate>())
        return;
      double minY = list.Min<CDTPlate>((Func<CDTPlate, double>) (p => p.MinY));
      double topPlateMinY = list.Min<CDTPlate>((Func<CDTPlate, double>) (p => p.MinYValue.ConvertedValue));
      foreach (ICDTMember icdtMember in allMembers.Where<ICDTMember>((Func<ICDTMember, bool>) (m => m.MaxY.IsEqual(minY, Tolerance.Distance))))
        icdtMember.WidthValue.ConvertedValue = topPlateMinY - icdtMember.MinYValue.ConvertedValue;
    }

    /// <summary>
    /// Top-corner cuts take the Y value of the first top plate whose MaxY matches the cut's Y
    /// within tolerance, and bottom-corner cuts do the same with bottom-plate MinY. Cuts with no
    /// match, or with any other position, are left alone.
    /// </summary>
    private void AdjustPanelCutsPosition()
    {
      foreach (CDTPanelCut panelCut in this.PanelCuts)
      {
        switch (panelCut.CutPosition)
        {
          case CDTPanelCutPosition.TopLeft:
          case CDTPanelCutPosition.TopRight:
            CDTValue cdtValue1 = this.FramingLayer.TopPlates.Select<CDTPlate, CDTValue>((Func<CDTPlate, CDTValue>) (p => p.MaxYValue)).FirstOrDefault<CDTValue>((Func<CDTValue, bool>) (v => v.Value.IsEqual(panelCut.YPosition.Value, Tolerance.Distance)));
            if (cdtValue1 != null)
            {
              panelCut.YPosition = cdtValue1;
              continue;
            }
            continue;
          case CDTPanelCutPosition.BottomLeft:
          case CDTPanelCutPosition.BottomRight:
            CDTValue cdtValue2 = this.FramingLayer.BottomPlates.Select<CDTPlate, CDTValue>((Func<CDTPlate, CDTValue>) (p => p.MinYValue)).FirstOrDefault<CDTValue>((Func<CDTValue, bool>) (v => v.Value.IsEqual(panelCut.YPosition.Value, Tolerance.Distance)));
            if (cdtValue2 != null)
            {
              panelCut.YPosition = cdtValue2;
              continue;
            }
            continue;
          default:
            continue;
        }
      }
    }

    /// <summary>
    /// Every splice on a plate is placed at that plate's MinY. Both plates are dereferenced
    /// directly, so the panel must have a top and a bottom plate by this step.
    /// </summary>
    private void AdjustSplicesPosition()
    {
      foreach (CDTSplice plateSplice in this.TopPlate.PlateSpliceList)
        plateSplice.YPosition = this.TopPlate.MinYValue;
      foreach (CDTSplice plateSplice in this.BottomPlate.PlateSpliceList)
        plateSplice.YPosition = this.BottomPlate.MinYValue;
    }
  }
}
