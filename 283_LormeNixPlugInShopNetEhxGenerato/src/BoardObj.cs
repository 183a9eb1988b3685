/*
 * Holds one board or sheet of a panel and turns it into an XML element whose child names come from
 * XmlMD70aDataFormat. Callers fill the public properties, then call ToXml with the element name.
 * ToXml writes the identifiers, material, point views, cut data, fasteners, features and holes.
 * Each optional group is written only when it has content. CompareTo orders boards by StartX, then
 * StartY, then BottomStartY, so a list of boards can be sorted before it is written. HoleToXml
 * writes a single circular or rectangular hole and is called from ToXml for each matching entry in
 * Holes.
 */
using LormeNix.Production.Output.ProductionItemObjects;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class BoardObj : IComparable<BoardObj>
  {
    #region Public Properties

    public string JobId {get; set;}
    public string LevelId {get; set;}
    public int LevelNo {get; set;}
    public string BundleId {get; set;}
    public string BundleName {get; set;}
    public string PanelId {get; set;}
    public string WallName {get; set;}
    public string SubAssemblyId {get; set;}
    public int SubAssemblyIndex {get; set;}
    public string SubAssemblyName {get; set;}
    public string PartId {get; set;}
    public string Label {get; set;}
    public int FamilyMember {get; set;}
    public string FamilyMemberName {get; set;}
    public string BoardGuid {get; set;}
    public MaterialObj Material {get; set;}
    public int PartIndex {get; set;}
    /// <summary>
    /// BottomView and ElevationView points are written in list order; ToXml does not sort them.
    /// </summary>
    public List<PointObj> BottomView {get; set;}
    public List<PointObj> ElevationView {get; set;}
    public float Length {get; set;}
    public string StartAngle {get; set;}
    public string EndAngle {get; set;}
    public string StartBevel {get; set;}
    public string EndBevel {get; set;}
    public string StartRip {get; set;}
    public string EndRip {get; set;}
    public float BoardFeet {get; set;}
    public string TypeOfFastener {get; set;}
    public float FastenerEndGap { get; set; }
    public float EdgeSpacing { get; set; }
    public float FieldSpacing { get; set; }
    public int IsLooseMember {get; set;}
    public int IsFullSheet {get; set;}
    /// <summary>
    /// Negative means unset: the constructor sets -1, and ToXml writes the element only for 0 or
    /// more.
    /// </summary>
    public int WallEnd {get; set;}
    public List<PartFeatureObj> Features {get; set;} 
    /// <summary>
    /// Written only when non-empty; the constructor sets it to an empty string, so by default it is
    /// left out.
    /// </summary>
    public string OtherPanels { get; set; }
    public float StartX {get; set;}
    public float EndX {get; set;}
    public bool IsPlate { get; set; }

    // NOTE: StartY is the smallest elevation (Z-coordinate), and BottomStartY
    // is the smallest bottom view (Y-coordinate).  We need a BottomStartY
    // to get the left-most board in the bottom view.
    public float StartY {get; set;}
    public float BottomStartY {get; set;}

    /// <summary>
    /// Nullable: null leaves it out of the XML; otherwise 1 is written as YES and any other value
    /// as NO, and only for boards whose FamilyMemberName is RoughOpening.
    /// </summary>
    public int? RoutOpening {get; set;}
    public String HorizontalJustification { get; set; }
    public String VerticalJustification { get; set; }

    public String ReferenceSide { get; set; }
    /// <summary>
    /// Chooses the Side value of every hole written by ToXml: FRONT when true, BACK when false.
    /// </summary>
    public Boolean PrimarySide { get; set; }

    /// <summary>
    /// Only CircularHoleFeature and RectangularHoleFeature entries are written; entries of any
    /// other type are skipped.
    /// </summary>
    public List<ItemFeature> Holes { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// The collections and Material are created here so that ToXml can read Count and call
    /// Material.ToXml without null checks. StartX, EndX and StartY begin at extreme values. As a
    /// result, a board whose StartX was never set sorts after every board with a real StartX.
    /// </summary>
    public BoardObj()
    {
      Material = new MaterialObj();
      ElevationView = new List<PointObj>();
      BottomView = new List<PointObj>();
      Features = new List<PartFeatureObj>();
      SubAssemblyIndex = 0;
      BoardFeet = 0f;
      EdgeSpacing = 0f;
      FieldSpacing = 0f;
      FastenerEndGap = 0f;
      IsLooseMember = 0;
      WallEnd = -1;
      OtherPanels = string.Empty;
      IsPlate = false;
      StartX = float.MaxValue;
      EndX = float.MinValue;
      StartY = float.MaxValue;
      BottomStartY = float.MinValue;
      RoutOpening = null;
      Holes = new List<ItemFeature>();
    }

    /// <summary>
    /// Builds the element in a fixed order: identifiers, label and family data, material, views,
    /// cut data, fasteners, wall end, other panels, rout flag, features, holes. compactXml true
    /// drops the job, level, bundle, panel and sub-assembly identifiers. Every numeric measurement
    /// goes through OutputFormat.RoundAndTruncate with the caller's precision and truncate.
    /// Features is sorted in place, so calling this reorders the caller's list.
    /// </summary>
    public XElement ToXml(bool compactXml, string elementName, string precision, int truncate)
    {
      XElement elem = new XElement(elementName);
      // Decided once, up front: when FamilyMember is 888 the board keeps its identifiers, material
      // and views, but the Length, angle, bevel, rip and BoardFeet elements below are not written.
      bool removePartOfPlaceholders = FamilyMember == 888;

      if (!compactXml)
      {
        elem.Add(new XElement(XmlMD70aDataFormat.JobID, JobId));
        elem.Add(new XElement(XmlMD70aDataFormat.LevelGuid, LevelId));
        elem.Add(new XElement(XmlMD70aDataFormat.LevelNo, LevelNo));
        elem.Add(new XElement(XmlMD70aDataFormat.BundleGuid, BundleId));
        elem.Add(new XElement(XmlMD70aDataFormat.BundleName, BundleName));
        elem.Add(new XElement(XmlMD70aDataFormat.PanelGuid, PanelId));
        elem.Add(new XElement(XmlMD70aDataFormat.PanelID, WallName));
        elem.Add(new XElement(XmlMD70aDataFormat.SubAssemblyGuid, SubAssemblyId));
        elem.Add(new XElement(XmlMD70aDataFormat.SubAssemblyID, SubAssemblyIndex));
        elem.Add(new XElement(XmlMD70aDataFormat.SubAssemblyName, SubAssemblyName));
      }

      elem.Add(new XElement(XmlMD70aDataFormat.Label, Label));
      elem.Add(new XElement(XmlMD70aDataFormat.FamilyMember, FamilyMember));
      elem.Add(new XElement(XmlMD70aDataFormat.FamilyMemberName, FamilyMemberName));
      elem.Add(new XElement(XmlMD70aDataFormat.BoardGuid, BoardGuid));
      elem.Add(new XElement(XmlMD70aDataFormat.PartIndex, PartIndex));
      elem.Add(new XElement(XmlMD70aDataFormat.IsLooseMember, IsLooseMember));
      // The test is an exact, case-sensitive match on the element name passed by the caller, so
      // only elements named Sheet carry IsFullSheet.
      if (elementName.Equals("Sheet"))
      {
        elem.Add(new XElement(XmlMD70aDataFormat.IsFullSheet, IsFullSheet));
      }
      elem.Add(Material.ToXml(precision,truncate));

      // Each view becomes a wrapper of point elements only when it has at least one point; an
      // empty view leaves no wrapper at all.
      if (BottomView.Count > 0)
      {
        XElement bottomView = new XElement(XmlMD70aDataFormat.BottomView);

        foreach (PointObj bottomPoint in BottomView)
        {
          bottomView.Add(bottomPoint.ToXml(precision,truncate));
        }

        elem.Add(bottomView);
      }

      if (ElevationView.Count > 0)
      {
        XElement elevationView = new XElement(XmlMD70aDataFormat.ElevationView);

        foreach (PointObj elevationPoint in ElevationView)
        {
          elevationView.Add(elevationPoint.ToXml(precision,truncate));
        }

        elem.Add(elevationView);
      }

      if (!removePartOfPlaceholders)  // If part of placeholder --> don't add
      {
        elem.Add(new XElement(XmlMD70aDataFormat.Length, OutputFormat.RoundAndTruncate(Length, precision, truncate)));
        elem.Add(new XElement(XmlMD70aDataFormat.StartAngle, StartAngle));
        elem.Add(new XElement(XmlMD70aDataFormat.EndAngle, EndAngle));
        elem.Add(new XElement(XmlMD70aDataFormat.StartBevel, StartBevel));
        elem.Add(new XElement(XmlMD70aDataFormat.EndBevel, EndBevel));
        elem.Add(new XElement(XmlMD70aDataFormat.StartRip, StartRip));
        elem.Add(new XElement(XmlMD70aDataFormat.EndRip, EndRip));
        elem.Add(new XElement(XmlMD70aDataFormat.BoardFeet, OutputFormat.RoundAndTruncate(BoardFeet, precision, truncate)));
      }

      // The fastener type gates all four fastener elements. A null, empty or whitespace type drops
      // the spacing and end-gap values too, even when they are nonzero.
      if (!string.IsNullOrWhiteSpace(TypeOfFastener))
      {
        elem.Add(new XElement(XmlMD70aDataFormat.TypeOfFastener, TypeOfFastener));
        elem.Add(new XElement(XmlMD70aDataFormat.EdgeSpacing, OutputFormat.RoundAndTruncate(EdgeSpacing, precision, truncate)));
        elem.Add(new XElement(XmlMD70aDataFormat.FieldSpacing, OutputFormat.RoundAndTruncate(FieldSpacing, precision, truncate)));
        elem.Add(new XElement(XmlMD70aDataFormat.FastenerEndGap, OutputFormat.RoundAndTruncate(FastenerEndGap, precision, truncate)));
      }

      if (WallEnd >= 0)
      {
        elem.Add(new XElement(XmlMD70aDataFormat.WallEnd, WallEnd));
      }

      if (OtherPanels.Length > 0)
      {
        elem.Add(new XElement(XmlMD70aDataFormat.OtherPanels, OtherPanels));
      }

      // Example: FamilyMemberName RoughOpening with RoutOpening 0 writes NO, and with null writes
      // nothing. A board of any other name writes nothing, whatever RoutOpening holds.
      if (FamilyMemberName.Equals("RoughOpening"))
      {
        if (RoutOpening.HasValue)
        {
          string routOpeningStr = (RoutOpening == 1) ? "YES" : "NO";
          elem.Add(new XElement(XmlMD70aDataFormat.RoutOpening, routOpeningStr));
        }
      }

      // Features
      if (Features.Count > 0)
      {
        XElement features = new XElement(XmlMD70aDataFormat.Features);

        // Sort uses PartFeatureObj's own ordering and changes Features itself, so the list stays
        // reordered after this call.
        Features.Sort();

        foreach (PartFeatureObj feature in Features)
        {
          features.Add(feature.ToXml(precision, truncate));
        }

        elem.Add(features);
      }

      // Holes (Support more than one)
      if (Holes.Count > 0)
      {
        Units units = UnitsFactory.DefaultInstance;
        XElement features = new XElement(XmlMD70aDataFormat.Holes);
        // The Holes wrapper is added only if at least one entry was a circular or rectangular
        // hole; a list holding only other feature types leaves no Holes element.
        Boolean addedHoleElements = false;

        foreach (ItemFeature feature in Holes)
        {
          if (feature is CircularHoleFeature || feature is RectangularHoleFeature)
          {
            features.Add(HoleToXml(feature, units, precision, truncate, PrimarySide));
            addedHoleElements = true; 
          }
        }

        if (addedHoleElements)
        {
          elem.Add(features);
        }
      }

      return elem;
    }

    /// <summary>
    /// Gives ascending order by StartX, with ties broken by StartY and then BottomStartY. Example:
    /// StartX 2 against 2 ties; StartY 5 against 3 then gives a positive result, so this board
    /// sorts after the other. A null argument sorts before this board.
    /// </summary>
    public int CompareTo(BoardObj compareObj)
    {
      // If other is not a valid object reference, this instance is greater.
      if (compareObj == null) return 1;

      int result = StartX.CompareTo(compareObj.StartX);

      if(result == 0)
      {
        result = StartY.CompareTo(compareObj.StartY);

        if(result == 0)
        {
          result = BottomStartY.CompareTo(compareObj.BottomStartY);
        }
      }
      
      return result;
    }

    /// <summary>
    /// Writes one hole as a CircularHoleFeature or RectangularHoleFeature element. Both kinds get
    /// the same children: Side, the three locations, width, height, slope, skew, and the Attachment
    /// value under Marking. Any other feature type returns null; ToXml calls this only for the two
    /// handled types.
    /// </summary>
    public XElement HoleToXml(ItemFeature itemFeature, Units units, string PRECISION, int TRUNCATE, bool Side)
    {
      if (itemFeature is CircularHoleFeature)
      {
        CircularHoleFeature ssHole = itemFeature as CircularHoleFeature;
        XElement newItemFeatureElem = new XElement("CircularHoleFeature");
        newItemFeatureElem.Add(new XElement("Side", (Side ? "FRONT" : "BACK")));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.XLocation, OutputFormat.RoundAndTruncate(ssHole.XLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.YLocation, OutputFormat.RoundAndTruncate(ssHole.YLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.ZLocation, OutputFormat.RoundAndTruncate(ssHole.ZLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Width, OutputFormat.RoundAndTruncate(ssHole.Width, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Height, OutputFormat.RoundAndTruncate(ssHole.Height, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Slope, OutputFormat.RoundAndTruncate(ssHole.Slope, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Skew, OutputFormat.RoundAndTruncate(ssHole.Skew, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Marking, ssHole.Attachment));
        return newItemFeatureElem;
      }
      else if (itemFeature is RectangularHoleFeature)
      {
        RectangularHoleFeature ssHole = itemFeature as RectangularHoleFeature;
        XElement newItemFeatureElem = new XElement("RectangularHoleFeature");
        newItemFeatureElem.Add(new XElement("Side", (Side ? "FRONT" : "BACK")));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.XLocation, OutputFormat.RoundAndTruncate(ssHole.XLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.YLocation, OutputFormat.RoundAndTruncate(ssHole.YLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.ZLocation, OutputFormat.RoundAndTruncate(ssHole.ZLocation, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Width, OutputFormat.RoundAndTruncate(ssHole.Width, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Height, OutputFormat.RoundAndTruncate(ssHole.Height, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Slope, OutputFormat.RoundAndTruncate(ssHole.Slope, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Skew, OutputFormat.RoundAndTruncate(ssHole.Skew, PRECISION, TRUNCATE)));
        newItemFeatureElem.Add(new XElement(XmlMD70aDataFormat.Marking, ssHole.Attachment));
        return newItemFeatureElem;
      }
      return null;
    }
    #endregion Public Methods
  }
}
