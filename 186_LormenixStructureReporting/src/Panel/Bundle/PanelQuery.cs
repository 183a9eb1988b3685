/*
 * Builds a report table with one row for each IStackedPanel, IDummyPanel or IEmptyRow in each
 * bundle, and hands out copies of those rows filtered by bundle ID. DoQuery resolves bundles from
 * the context parts, fills each row through FillPanelData, FillFalsePanelData or FillEmptyRowData,
 * and stores the finished table in the shared OfsQuery cache under the context part ID. A later
 * DoQuery with the same key copies the cached rows instead of rebuilding them. GetAssociatedRows
 * looks first in that cache, then in every cached BundlePanelTable, and runs a fresh job-wide
 * query only when neither gives rows.
 */
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Structure.Reporting.Panel.Bundle
{
  public class PanelQuery : BasePanelQuery
  {
    /// <summary>
    /// Every distance, polygon and weight written into a row is converted with this default units
    /// instance.
    /// </summary>
    private Units units = UnitsFactory.DefaultInstance;

    public override string ReportingEngineKey
    {
      get
      {
        return "Bundle.Panel";
      }
    }

    protected override IEnumerable<DataContextType> PreferredReportingType
    {
      get
      {
        // Only a stacking-bundle context is preferred for this query.
        return (IEnumerable<DataContextType>) new DataContextType[1]
        {
          DataContextType.StackingBundle
        };
      }
    }

    /// <summary>
    /// Every field except BundleUniqueID is compared, whatever newJob is; the row instance exists
    /// only so nameof can name the property.
    /// </summary>
    public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
    {
      BundlePanelRow bundlePanelRow = new BundlePanelRow();
      if (fieldName == nameof (bundlePanelRow.BundleUniqueID))
        return false;
      return true;
    }

    public override IReportingTable CreateTable()
    {
      return (IReportingTable) new BundlePanelTable();
    }

    /// <summary>
    /// This is a lazy iterator, so nothing runs until enumeration starts. bundleID must parse as a
    /// Guid, or the Guid constructor throws FormatException on the first MoveNext.
    /// </summary>
    public static IEnumerable<BundlePanelRow> GetAssociatedRows(string bundleID)
    {
      BundlePanelTable cachedTable = OfsQuery.GetCachedTable<BundlePanelTable>(new OfsQuery.CachedTableID((IEnumerable<Guid>) new Guid[1]
      {
        new Guid(bundleID)
      }));
      // A hit means a table was cached under a key made of this one bundle GUID, and its matching
      // rows are returned.
      if (cachedTable != null)
      {
        foreach (BundlePanelRow specificPanelRow in PanelQuery.GetSpecificPanelRows(cachedTable, bundleID))
          yield return specificPanelRow;
      }
      else
      {
        bool foundTable = false;
        // Otherwise every cached table is scanned. Only a BundlePanelTable counts, and each row it
        // yields is wrapped in yet another BundlePanelRow copy.
        foreach (OfsQuery.CachedTableID key in (IEnumerable<OfsQuery.CachedTableID>) OfsQuery.CachedTables.Keys)
        {
          foreach (IReportingTable reportingTable in OfsQuery.CachedTables.GetValues(key))
          {
            if (reportingTable is BundlePanelTable automationResultMessagesTable)
            {
              foreach (BundlePanelRow specificPanelRow in PanelQuery.GetSpecificPanelRows(automationResultMessagesTable, bundleID))
              {
                foundTable = true;
                yield return new BundlePanelRow(specificPanelRow);
              }
              // The search ends at the first table that holds matching rows; tables with none do
              // not stop the scan.
              if (foundTable)
                yield break;
            }
          }
        }
        // The fallback queries the whole job through a Job-level context part that carries jobInfo
        // as ApplicationData. Because DoQuery caches its result, a later call can find these rows
        // in the scan above.
        if (!foundTable)
        {
          string xrefJobID;
          IJob jobInfo;
          JobUtils.GetJobInfo(out jobInfo, out xrefJobID);
          DataContextPart dataContextPart = new DataContextPart(DataContextType.Job, xrefJobID, DataContextValueType.Id)
          {
            ApplicationData = (object) jobInfo
          };
          PanelQuery panelQuery = new PanelQuery();
          BundlePanelTable table = panelQuery.CreateTable() as BundlePanelTable;
          panelQuery.DoQuery((IReportingTable) table, (IEnumerable<DataContextPart>) new DataContextPart[1]
          {
            dataContextPart
          });
          foreach (BundlePanelRow specificPanelRow in PanelQuery.GetSpecificPanelRows(table, bundleID))
            yield return specificPanelRow;
        }
      }
    }

    /// <summary>
    /// Matching is an exact string comparison against BundleUniqueID, which the fill methods set
    /// from ParentBundle.ID.ToString(). Callers get rows built by the copy constructor, not the
    /// table's own instances.
    /// </summary>
    private static IEnumerable<BundlePanelRow> GetSpecificPanelRows(
      BundlePanelTable table,
      string bundleID)
    {
      foreach (BundlePanelRow bundlePanelRow in table.DataRows)
      {
        if (bundlePanelRow.BundleUniqueID == bundleID)
          yield return new BundlePanelRow(bundlePanelRow);
      }
    }

    protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
    {
      BundlePanelTable table = (BundlePanelTable) dataTable;
      // This key both looks up and later stores the table, so the same context parts reuse one
      // build.
      OfsQuery.CachedTableID contextPartId = this.GetContextPartID(allParts);
      BundlePanelTable cachedTable = OfsQuery.GetCachedTable<BundlePanelTable>(contextPartId);
      if (cachedTable == null)
      {
        IJob job;
        IJobPortalEx jobPortalEx;
        string xrefJobID;
        JobUtils.GetJobInfo(out jobPortalEx, out job, out xrefJobID);
        EntityCollection entityCollection;
        // When every part is a StackingBundle, the walls under the parts are mapped to their
        // bundles by WallUtils.GetBundles; otherwise IBundleEx entities are collected directly.
        // All returns true on an empty sequence, so no parts takes the first branch.
        if (allParts.All<DataContextPart>((Func<DataContextPart, bool>) (part => part.ContextType == DataContextType.StackingBundle)))
          entityCollection = WallUtils.GetBundles(new EntityCollection((IEnumerable<IEntity>) JobUtils.GetEntitiesFromParent(allParts, typeof (IWoodWall)).Select<Tuple<IEntity, IJobPortalEx>, IEntity>((Func<Tuple<IEntity, IJobPortalEx>, IEntity>) (p => p.Item1))));
        else
          entityCollection = new EntityCollection((IEnumerable<IEntity>) JobUtils.GetEntitiesFromParent(allParts, typeof (IBundleEx)).Select<Tuple<IEntity, IJobPortalEx>, IEntity>((Func<Tuple<IEntity, IJobPortalEx>, IEntity>) (b => b.Item1)));
        // The foreach casts each entity to IBundle, so a non-bundle entity throws
        // InvalidCastException.
        foreach (IBundle bundle in (IEnumerable<IEntity>) entityCollection)
        {
          // The counter restarts at 1 for each bundle and advances only for IDummyPanel and
          // IEmptyRow entries, while FillPanelData sets 0. For example, panel, dummy, empty row,
          // panel gives 0, 1, 2, 0.
          int consolidationNumber = 1;
          foreach (IEntity entity in bundle.Entities.Filter(true, typeof (IStackedPanel), typeof (IDummyPanel), typeof (IEmptyRow)))
          {
            IBundleEntity bundleEntity = (IBundleEntity) entity;
            BundlePanelRow row = new BundlePanelRow();
            // The row joins the table before its fields are set. The same object is then filled,
            // so the table sees the values.
            table.Add((IDataRow) row);
            row.BundleName = bundle.EntityName;
            row.MFBaseUnit = WallUtils.MFBaseUnitName(bundle);
            row.MFRefUnit = WallUtils.MFReferenceUnitName(bundle);
            if (bundleEntity is IStackedPanel)
              this.FillPanelData(bundleEntity as IStackedPanel, row);
            else if (bundleEntity is IDummyPanel)
            {
              row.PanelConsolidationNumber = consolidationNumber;
              this.FillFalsePanelData(bundleEntity as IDummyPanel, row);
              ++consolidationNumber;
            }
            else if (bundleEntity is IEmptyRow)
            {
              row.PanelConsolidationNumber = consolidationNumber;
              this.FillEmptyRowData(bundleEntity as IEmptyRow, row);
              ++consolidationNumber;
            }
          }
        }
        // The new table is cached under the context key for later DoQuery and GetAssociatedRows
        // calls.
        OfsQuery.CachedTables.Add(contextPartId, (IReportingTable) table);
      }
      else
      {
        // On a cache hit, the caller's table gets its own copies of the cached rows.
        foreach (BundlePanelRow dataRow in cachedTable.DataRows)
          table.GetNewCopiedRow((IDataRow) dataRow);
      }
    }

    private void FillPanelData(IStackedPanel panel, BundlePanelRow row)
    {
      row.IsEmptyRow = false;
      row.WallName = panel.EntityName;
      row.BundleUniqueID = panel.ParentBundle.ID.ToString();
      // The panel entity is cast to CommonWall here and to IWoodWall below, so an entity that is
      // not both throws.
      CommonWall entity = (CommonWall) panel.Entity;
      row.IsBundleElevationLabelCentered = panel.ParentBundle.BundleElevationLabelLocation == BundleElevationLabelLocation.Center;
      row.WallHeight = ConvertUtils.ConvertDistanceToReportInternal(this.units, entity.VerticalLength);
      row.WallThickness = ConvertUtils.ConvertDistanceToReportInternal(this.units, entity.Thickness);
      row.WallLength = ConvertUtils.ConvertDistanceToReportInternal(this.units, entity.WallLength);
      IWoodWall wall = (IWoodWall) entity;
      row.PanelConsolidationNumber = 0;
      int rowPlaceInBundle;
      float placeOnRowPlaceInBundle;
      string horizontalSide;
      // The method gives the row index within the bundle, the offset along that row and a side
      // string, which are stored as ContainedRow, WallOffset and WallGapType.
      WallUtils.FindPlaceInBundle(panel, out rowPlaceInBundle, out placeOnRowPlaceInBundle, out horizontalSide);
      row.ContainedRow = rowPlaceInBundle;
      row.WallGapType = horizontalSide;
      row.WallOffset = ConvertUtils.ConvertDistanceToReportInternal(this.units, placeOnRowPlaceInBundle);
      PolygonN bundleElevationPolygon;
      List<PolygonN> sheetPolygons;
      wall.GetBundlePolygons(out bundleElevationPolygon, out sheetPolygons);
      row.WallSheathingMaterial = string.Empty;
      EntityCollection allEntitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType((IEntityParent) wall, typeof (ISheetMember), true);
      // A wall with no sheet members reports "<None>".
      if (allEntitiesOfType.Count == 0)
      {
        row.WallSheathingMaterial = "<None>";
      }
      else
      {
        string str1 = string.Empty;
        string str2 = string.Empty;
        bool isFactoryFitted = true;
        // A sheet with an offset below tolerance sets the first name, and any other sets "/name".
        // A later sheet overwrites an earlier one in the same group, so the result is at most two
        // names: offsets 0 and 0.5 for A and B give "A/B". The factory-fitted flag comes from the
        // last sheet only, and false turns the whole result into "<None>".
        foreach (ISheetMember sheetMember in allEntitiesOfType)
        {
          if ((double) sheetMember.Offset < (double) Units.ToleranceDistance)
            str1 = sheetMember.SheetMaterialName;
          else
            str2 = "/" + sheetMember.SheetMaterialName;
          isFactoryFitted = sheetMember.IsFactoryFitted;
        }
        row.WallSheathingMaterial = !isFactoryFitted ? "<None>" : str1 + str2;
      }
      this.RetrieveAndSetPlateSizeAndGrade(wall, row);
      row.WallType = wall.Properties.Name;
      row.BoardFootage = ConvertUtils.ConvertDistanceToReportInternal(this.units, WallUtils.GetWallBoardFootage(wall));
      row.BoardFootageActualLength = ConvertUtils.ConvertDistanceToReportInternal(this.units, WallUtils.GetWallBoardFootage_ActualLength(wall));
      row.BoardFootageSheathing = ConvertUtils.ConvertDistanceToReportInternal(this.units, WallUtils.GetWallBoardFootage_Sheathing(wall));
      // The outline's winding is set before conversion so its points come out in the orientation
      // selected by true.
      bundleElevationPolygon.MakeClockwiseOrAntiClockwise(true);
      row.BundleElevPoints = ConvertUtils.ConvertPolygonToPoints(bundleElevationPolygon, this.units);
      row.BundleElevLeftLoc = ConvertUtils.ConvertDistanceToReportInternal(this.units, bundleElevationPolygon.Left());
      List<PolygonN> polygonNList = new List<PolygonN>();
      List<OpeningType> openingTypeList = new List<OpeningType>();
      // Openings come only from internal entities that implement IContainRoughOpenings. The
      // polygon and type lists grow in step, so index i in one matches index i in the other.
      foreach (IEntity internalEntity in wall.InternalEntities)
      {
        if (internalEntity is IContainRoughOpenings)
        {
          foreach (IRoughOpening containedRoughOpening in ((IContainRoughOpenings) internalEntity).ContainedRoughOpenings)
          {
            polygonNList.Add(containedRoughOpening.CalcOpeningElevProjPolygon(true, (IWall) entity));
            openingTypeList.Add(containedRoughOpening.Type);
          }
        }
      }
      row.BundleWallOpenings = new Point[polygonNList.Count][];
      row.BundleWallOpeningsTypes = new OpeningType[openingTypeList.Count];
      Daldaren.Geometry.Transform panelTransform = panel.PanelTransform;
      // Each opening is moved into bundle space by PanelTransform, and only its left and right
      // extent is kept. Its height is replaced by a band from panel.Bottom to Bottom plus wall
      // thickness: left 10, right 40, bottom 5 and thickness 6 give (10,5), (10,11), (40,11),
      // (40,5).
      for (int index = 0; index < polygonNList.Count; ++index)
      {
        PolygonN polygonN = panelTransform.TransformPolygon(polygonNList[index]);
        float num1 = polygonN.Left();
        float num2 = polygonN.Right();
        float bottom = panel.Bottom;
        float num3 = bottom + wall.Thickness;
        FPoint[] points = new FPoint[4]
        {
          new FPoint(num1, bottom),
          new FPoint(num1, num3),
          new FPoint(num2, num3),
          new FPoint(num2, bottom)
        };
        row.BundleWallOpenings[index] = ConvertUtils.ConvertPolygonToPoints(new PolygonN(points), this.units);
        row.BundleWallOpeningsTypes[index] = openingTypeList[index];
      }
      // Sheet polygons are converted as returned by GetBundlePolygons, without the panel
      // transform.
      row.BundleSheetPolygons = new Point[sheetPolygons.Count][];
      for (int index = 0; index < sheetPolygons.Count; ++index)
        row.BundleSheetPolygons[index] = ConvertUtils.ConvertPolygonToPoints(sheetPolygons[index], this.units);
      row.TopPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Properties.PlateTrenchingProps.TopPlateTrenchDepth);
      row.BotPlateTrenchDepth = ConvertUtils.ConvertDistanceToReportInternal(this.units, wall.Properties.PlateTrenchingProps.BotPlateTrenchDepth);
      row.Weight = ConvertUtils.ConvertMassToReportInternal(this.units, wall.TotalShippingWeight());
    }

    /// <summary>
    /// Top and bottom plate members anywhere under the wall are collected. When several of one kind
    /// exist the last one wins, and fields stay unset when there are none.
    /// </summary>
    private void RetrieveAndSetPlateSizeAndGrade(IWoodWall woodWall, BundlePanelRow row)
    {
      EntityCollection entityCollection = new EntityCollection();
      entityCollection.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(woodWall.Entities, typeof (ITopPlates), true));
      entityCollection.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(woodWall.Entities, typeof (IBottomPlates), true));
      // Each collected entity is cast to Daldaren.Entity.Plates; anything not an ITopPlates is
      // treated as a bottom plate.
      foreach (Daldaren.Entity.Plates plates in (IEnumerable<IEntity>) entityCollection)
      {
        if (plates is ITopPlates)
        {
          row.TopPlateGrade = plates.PlateGrade;
          row.TopPlateSize = plates.PlateSize;
        }
        else
        {
          row.BotPlateGrade = plates.PlateGrade;
          row.BotPlateSize = plates.PlateSize;
        }
      }
    }

    /// <summary>
    /// An IDummyPanel gets its bundle placement and outline, but no wall data. Its Height goes to
    /// WallThickness, Depth to WallHeight and Width to WallLength. Footage, trench depths and
    /// weight are zero, and the polygon arrays are empty rather than null.
    /// </summary>
    private void FillFalsePanelData(IDummyPanel dummyPanel, BundlePanelRow row)
    {
      int rowPlaceInBundle;
      float placeOnRowPlaceInBundle;
      string horizontalSide;
      WallUtils.FindPlaceInBundle((IBundleRowMember) dummyPanel, out rowPlaceInBundle, out placeOnRowPlaceInBundle, out horizontalSide);
      row.ContainedRow = rowPlaceInBundle;
      row.WallGapType = horizontalSide;
      row.WallOffset = ConvertUtils.ConvertDistanceToReportInternal(this.units, placeOnRowPlaceInBundle);
      row.BundleUniqueID = dummyPanel.ParentBundle.ID.ToString();
      // WallType and WallName both take the entity name.
      row.WallType = row.WallName = dummyPanel.EntityName;
      row.BundleElevPoints = ConvertUtils.ConvertPolygonToPoints(new PolygonN(dummyPanel.BundleElevationPolygon), this.units);
      row.BundleElevLeftLoc = ConvertUtils.ConvertDistanceToReportInternal(this.units, dummyPanel.BundleElevationPolygon.Left());
      row.WallThickness = ConvertUtils.ConvertDistanceToReportInternal(this.units, dummyPanel.Height);
      row.WallHeight = ConvertUtils.ConvertDistanceToReportInternal(this.units, dummyPanel.Depth);
      row.WallLength = ConvertUtils.ConvertDistanceToReportInternal(this.units, dummyPanel.Width);
      row.BoardFootage = 0.0f;
      row.BoardFootageActualLength = 0.0f;
      row.BoardFootageSheathing = 0.0f;
      row.IsEmptyRow = false;
      row.WallSheathingMaterial = string.Empty;
      row.BundleSheetPolygons = new Point[0][];
      row.BundleWallOpenings = new Point[0][];
      row.BundleWallOpeningsTypes = new OpeningType[0];
      row.TopPlateTrenchDepth = 0.0f;
      row.BotPlateTrenchDepth = 0.0f;
      row.Weight = 0.0f;
    }

    /// <summary>
    /// An IEmptyRow gets IsEmptyRow true, its row number from the parent bundle, its Height as
    /// WallThickness and its outline. Every other measure is zero or empty, and the arrays are
    /// empty rather than null, so the report can read them without null checks.
    /// </summary>
    private void FillEmptyRowData(IEmptyRow emptyRow, BundlePanelRow row)
    {
      row.IsEmptyRow = true;
      row.ContainedRow = emptyRow.ParentBundle.RowNumber((IBundleRow) emptyRow);
      row.WallName = emptyRow.EntityName;
      row.WallThickness = ConvertUtils.ConvertDistanceToReportInternal(this.units, emptyRow.Height);
      row.BundleElevPoints = ConvertUtils.ConvertPolygonToPoints(new PolygonN(emptyRow.BundleElevationPolygon), this.units);
      row.BundleElevLeftLoc = ConvertUtils.ConvertDistanceToReportInternal(this.units, emptyRow.BundleElevationPolygon.Left());
      row.BundleUniqueID = emptyRow.ParentBundle.ID.ToString();
      row.BoardFootage = 0.0f;
      row.BoardFootageActualLength = 0.0f;
      row.BoardFootageSheathing = 0.0f;
      row.BundleSheetPolygons = new Point[0][];
      row.BundleWallOpenings = new Point[0][];
      row.BundleWallOpeningsTypes = new OpeningType[0];
      row.WallGapType = string.Empty;
      row.WallHeight = 0.0f;
      row.WallLength = 0.0f;
      row.WallOffset = 0.0f;
      row.WallSheathingMaterial = string.Empty;
      row.WallType = string.Empty;
      row.TopPlateTrenchDepth = 0.0f;
      row.BotPlateTrenchDepth = 0.0f;
      row.Weight = 0.0f;
    }
  }
}
