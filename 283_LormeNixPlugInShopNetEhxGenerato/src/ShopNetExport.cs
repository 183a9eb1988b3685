/*
 * Turns the selected beams, bundles, wood walls and base walls of a job into a JobObj tree of
 * levels, bundles and panels, where each panel carries boards, sheets, bracing, subassemblies,
 * loose members, junctions, lifting points and supported-member marks, with dimensions converted
 * to inches. CreateJobObj is the entry point: it finds or creates the level and bundle for each
 * wall, then runs a chain of Get* helpers that all append to the same PanelObj. Those helpers
 * share a running part index and, for most of them, a set of upper-cased member IDs that stops a
 * member from being emitted twice for one wall. Errors are not thrown to the caller;
 * AddExceptionToList tags them and stores them in Exceptions, and CreateJobObj returns true only
 * while that list is empty. After all walls are processed, empty bundles and levels are pruned and
 * the panels in each bundle are sorted and given layer positions.
 */
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.Production.Output.ProductionItemObjects;
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Entity.SheetZones;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using Daldaren.Entity.InternationalResidentialCode;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  /// <summary>
  /// Holds the export state for one run: the JobObj being built, the inch converter and the
  /// collected exceptions. CreateJobObj replaces the job tree on each call, but the exception list
  /// and the precut warning flag are instance fields, so they carry over if the same instance is
  /// used again.
  /// </summary>
  class ShopNetExport
  {
    // Class defines
    public ShopNetGenerator Generator { get; set; }

    // Class members
    private JobObj _jobObj;

    public JobObj JobObj
    {
      get { return _jobObj; }
    }

    /// <summary>
    /// Every dimension written to the output objects is converted from internal units with
    /// GetInches on this instance before rounding.
    /// </summary>
    readonly Units _units = UnitsFactory.DefaultInstance;
    /// <summary>
    /// Receives every error and warning raised during export, including non-fatal ones such as the
    /// duplicate-label notice, so any entry here makes CreateJobObj return false.
    /// </summary>
    List<Exception> _exceptions = new List<Exception>();
    public List<Exception> Exceptions
    {
      get { return _exceptions; }
    }

    /// <summary>
    /// Set by the first member whose precut lookup reports a nonzero row code, so the out-of-sync
    /// material warning is recorded once per instance no matter how many members hit it.
    /// </summary>
    private bool warnForMaterialOutOfSync = false;


    /// <summary>
    /// Builds _jobObj in up to four passes (beams, bundles, wood walls, sill plates), each chosen
    /// by options and, for beams and bundles, by the generator flags. It then removes empty bundles
    /// and levels, orders the panels, and reports duplicate wall names. Per-wall failures are
    /// recorded and the loop moves on to the next wall; any other throw is caught by the outer
    /// handler, recorded, and ends the build early. The result is true only when no exception of
    /// any kind was recorded.
    /// </summary>
    public bool CreateJobObj(Daldaren.ServiceInterfaces.IJob job, string fileOutput, ShopNetGenerator generator, DataSet dataset, Settings.SchemeDef options, string jobName)
    {
      // Each repeat of a wall name adds one entry, so a name used three times appears twice in the
      // final warning text.
      var dupNames = new List<string>();
      try
      {
        _jobObj = new JobObj();
        _jobObj.JobId = jobName;
        _jobObj.DesignerPerson = job.JobInfoProperties.Designer;
        _jobObj.JobPath = job.FullPath;
        // The null-conditional gives null when no version is stored, and concatenating null leaves
        // just the prefix.
        _jobObj.DesignSoftware = "Structure " + job.ApplicationSerializedWithVersion?.ToString();

        // Each pass reuses this list to name the entity types that must not count when it checks
        // whether the selection holds anything relevant to that pass.
        List<Type> typesToExclude;
        if (options.IncludeIBeam && generator.HasBeams)
        {
          typesToExclude = new List<Type> { typeof(IWoodWall), typeof(IBaseWall) };
          // VerifySimpleSelectionContext returns true when the selection is empty or holds at
          // least one entity outside the excluded types, so an empty selection lets every pass
          // run.
          if (VerifySimpleSelectionContext(job.SelectedItems, typeof(IBeam), typesToExclude))
          {
            ShopNetProductionItemObjectHelpers.GetBeamsCollection(ref _jobObj, job, dataset, generator);
          }
          // Completion is reported as 100 of 100 whether or not the selection check let the beams
          // be collected.
          generator.Fire(100, 100, "Completed!");
        }

        // Default total used by the final progress call when no pass replaces it with an entity
        // count.
        int progress = 100;
        if (options.IncludeBundledWalls && generator.HasBundles)
        {
          typesToExclude = new List<Type> { typeof(IBeam), typeof(IBaseWall) };
          if (VerifySimpleSelectionContext(job.SelectedItems, typeof(IBundle), typesToExclude))
          {
            try
            {
              // The entity count becomes the progress total, and the bundle index returned below
              // is used as the progress value.
              EntityCollection bundles = job.SelectedItems.GetEntityCollectionForReports(job, typeof(IBundle));
              progress = bundles.Count;
              foreach (IBundle bi in bundles)
              {
                BribeLio ci = bi.ContainingLevel;
                // Levels are matched case-insensitively on Description, which
                // GetJobLevelIndexForNewAddedLevel sets from the level's EntityName, so a second
                // bundle on the same level reuses the LevelObj.
                int lvlIndex = GetJobLevelIndexForLevelName(_jobObj, ci.EntityName);
                if (lvlIndex == -1) lvlIndex = GetJobLevelIndexForNewAddedLevel(_jobObj, ci);
                // Adds a BundleObj for this bundle, or finds the existing one when the same bundle
                // ID is already on this level; a name clash with a different bundle gets a
                // numbered suffix.
                int bi2 = GetBundleIndexForNewAddedBundle(_jobObj, lvlIndex, bi, bi.EntityName);
                generator.Fire(bi2, progress, bi.EntityName);
              }
            }
            catch (Exception)
            {
            }
            // Reached after the bundle loop finishes or after the try block above catches an
            // error.
            generator.Fire(progress, progress, "Completed!");
          }
        }
        var bundledPanels = new HashSet<string>();
        // Either option enables this pass; the stacked-panel check below then decides, per wall,
        // which of the two options applies to it.
        if (options.IncludeBundledWalls || options.IncludeNonBundledWalls)
        {
          typesToExclude = new List<Type> { typeof(IBeam), typeof(IBaseWall) };
          if (VerifySimpleSelectionContext(job.SelectedItems, typeof(IWoodWall), typesToExclude))
          {
            // Counts how often each wall name has been seen so that repeats can be given a
            // numbered suffix.
            Dictionary<string, int> panelIds = new Dictionary<string, int>();
            EntityCollection bundles = job.SelectedItems.GetEntityCollectionForReports(job, typeof(IWoodWall));
            int progress2 = 0;
            progress = bundles.Count;
            foreach (IWoodWall wall in bundles)
            {
              try
              {
                // The counter is incremented as it is passed, so the first wall reports 0 of the
                // total.
                generator.Fire(progress2++, progress, wall.EntityName);
                // Created fresh for each wall: the upper-cased IDs of members already exported for
                // this panel. The plate, multi-ply stud, subcomponent, truss, tie plate and gang
                // box helpers check and fill it so that a member reached by two of them is written
                // once.
                var bundledPanels2 = new HashSet<string>();
                BribeLio lvl = wall.ContainingLevel;
                int lvlIndex = GetJobLevelIndexForLevelName(_jobObj, lvl.EntityName);
                if (lvlIndex == -1) lvlIndex = GetJobLevelIndexForNewAddedLevel(_jobObj, lvl);
                // A wall placed in a bundle stack has an associated stacked panel; null means the
                // wall is treated as unbundled.
                IStackedPanel bp = ((IStackable)(wall)).AssociatedStackedPanel as IStackedPanel;
                IBundle wallStackedBundle = null;
                if (bp != null)
                {
                  wallStackedBundle = bp.ParentBundle;
                  // A bundled wall is skipped when bundled walls are excluded, and an unbundled
                  // wall is skipped when unbundled walls are excluded.
                  if (!options.IncludeBundledWalls) continue;
                }
                else if (!options.IncludeNonBundledWalls) continue;

                string bundleName = string.Empty;
                bool notBundled = wallStackedBundle == null;
                // Unbundled walls are grouped per level and per side into a synthetic bundle, so
                // an exterior wall on a level named L1 lands in NoB_ExtL1 and an interior one in
                // NoB_IntL1.
                if (notBundled)
                  bundleName = string.Format("NoB_{0}{1}", (wall as ICommonWallStructural).IsExterior ? "Ext" : "Int", lvl.EntityName);
                else
                  bundleName = wallStackedBundle.EntityName;
                // Passing notBundled makes the helper reuse a synthetic bundle with the same name
                // on this level instead of adding a second one; a real bundle is matched by its
                // ID.
                var bundleIndex = GetBundleIndexForNewAddedBundle(_jobObj, lvlIndex, wallStackedBundle, bundleName, notBundled); // new bundle add if not found

                // Called before any helper below reads the wall's members and their material list
                // entries.
                wall.UpdateMaterialListItems();

                string uniqueKeyName = wall.EntityName;
                // The first wall named E15 stores count 1 and keeps its name; the second raises
                // the count to 2 and becomes E15(1), and the third becomes E15(2). Only the
                // suffixed copies have their name trimmed.
                if (panelIds.ContainsKey(wall.EntityName))
                {
                  panelIds[wall.EntityName]++;
                  dupNames.Add(wall.EntityName);
                  uniqueKeyName = string.Format(string.Format("{0}({1})", wall.EntityName.Trim(), ((int)panelIds[wall.EntityName] - 1)));
                }
                else
                {
                  panelIds.Add(wall.EntityName, 1);
                }

                PanelObj panelObj = new PanelObj();
                panelObj.PanelId = wall.ID.ToString();
                panelObj.WallName = uniqueKeyName;
                // Level and bundle identity are copied from the LevelObj and BundleObj the wall
                // was filed under, so panel, level and bundle stay consistent in the output.
                panelObj.LevelId = _jobObj.Levels[lvlIndex].LevelId;
                panelObj.LevelNo = _jobObj.Levels[lvlIndex].LevelNo;
                panelObj.JobId = _jobObj.JobId;
                panelObj.BundleId = _jobObj.Levels[lvlIndex].Bundles[bundleIndex].BundleId;
                panelObj.BundleName = _jobObj.Levels[lvlIndex].Bundles[bundleIndex].BundleName;
                panelObj.LoadBearing = wall.IsLoadBearing ? "YES" : "NO";
                panelObj.Category = (wall as ICommonWallStructural).IsExterior ? "Exterior" : "Interior";
                // Panel weight is also added to the bundle weight once the panel has been stored.
                panelObj.Weight = wall.TotalShippingWeight();

                // The direct cast throws for a wood wall that is not a CommonWall; the per-wall
                // catch then records the error and skips the wall.
                CommonWall cw = (CommonWall)wall;
                panelObj.IsRaked = cw.IsTopRaked || cw.IsBottomRaked ? "YES" : "NO";
                // A note is set only when the production notes are non-empty, leaving the PanelObj
                // default otherwise.
                if (wall.Properties.ProductionNotes.Length > 0) panelObj.Note = wall.Properties.ProductionNotes;

                // Wall length is measured along the bottom plate points, then converted to inches
                // and rounded like the other panel dimensions.
                float length = LormeNix.PlugIn.PanelUtils.WallUtils.GetPlateLength(cw.BottomPlatePoints);
                panelObj.WallLength = OutputFormat.RoundAndTruncate(_units.GetInches(length));
                panelObj.Height = OutputFormat.RoundAndTruncate(_units.GetInches(wall.VerticalLength));
                panelObj.Thickness = OutputFormat.RoundAndTruncate(_units.GetInches(wall.Thickness));
                panelObj.StudSpacing = OutputFormat.RoundAndTruncate(_units.GetInches(wall.CommonStudsComponent.StudSpacing));
                // The fixed 0.75 is added after conversion, so it is in inches.
                panelObj.FirstStudCenterLine = OutputFormat.RoundAndTruncate(_units.GetInches(wall.CommonStudsComponent.FirstStudLocation) + 0.75f);
                // For walls that start at the right end, the layout direction name is reversed so
                // the exported direction matches the flipped elevation.
                panelObj.StudLayoutDirection = GetCorrectedStudLayoutDirection(string.Format("{0}", wall.CommonStudsComponent.LayoutDirection), wall.StartsAtRightEnd);

                if (bp != null)
                {
                  // Bundle Layer: Worker defines the order.
                  if (bp.ParentRow != null)
                  {
                    // The stacked row's name is parsed as the layer number; a name that is not an
                    // integer throws, and the wall is recorded as an error and left out.
                    panelObj.BundleLayer = int.Parse(bp.ParentRow.EntityName);
                    // Start and stop come from the stacked panel's position in its row; when there
                    // is no parent row, layer, start and stop keep their PanelObj defaults.
                    panelObj.Start = OutputFormat.RoundAndTruncate(_units.GetInches(bp.Start));
                    panelObj.Stop = OutputFormat.RoundAndTruncate(_units.GetInches(bp.End));
                  }
                }
                else
                {
                  // Each unbundled wall gets a layer of its own, one past the number of panels
                  // already in its synthetic bundle; the third wall added to NoB_IntL1 gets layer
                  // 3, spanning from 0 to its own length.
                  panelObj.BundleLayer = _jobObj.Levels[lvlIndex].Bundles[bundleIndex].Panels.Count + 1;
                  panelObj.LayerPosition = 1;
                  panelObj.Start = OutputFormat.RoundAndTruncate(0); // user defined wall in bundle(wall edit setting)
                  panelObj.Stop = OutputFormat.RoundAndTruncate(panelObj.WallLength); // user defined wall in bundle(wall edit setting)
                }
                panelObj.StudHeight = GetPanelStudHeight(wall);
                // Board feet are summed from every non-loose framing member through
                // GetPanelBoardFeet and rounded here.
                panelObj.BoardFeet = OutputFormat.RoundAndTruncate(GetPanelBoardFeet(wall, job.FacilityAccessor, options));

                // The bounding rectangle of the top and bottom multi-plates, in inches, is the
                // reference for the sheathing hold-back values computed next.
                var wallRectangle = GetWallReferenceRectangle(wall);
                // One counter for the whole panel; every helper numbers its boards with
                // ++partIndex, so part numbers follow the order of the calls below.
                int partIndex = 0;
                GetSheathingOverHang(ref panelObj, wall, wallRectangle);
                // Sheathing and strip bracing do not consult the shared ID set, so their members
                // are always added.
                GetSheathingData(ref panelObj, wall, ref partIndex);
                GetStripBracingData(ref panelObj, wall, ref partIndex);
                // Multi-ply common studs are handled before GetSubComponentData, which skips the
                // common-stud component when the ply is not 1.
                GetMultiPlyCommonStudsData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref bundledPanels2, options);
                // Plates run before the subcomponents so their IDs are already in the set, and
                // they widen the panel's support-mark bounds used by
                // AttachSupportedMembersLocation.
                GetPlatesData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref bundledPanels2, options);
                // GetSubComponentData fills this list with the truss headers it finds, and
                // GetTrussDesignSubComponentData then exports their members, so the two calls must
                // stay in this order.
                var trussHeaders = new List<Daldaren.Entity.WoodWallTrussHeader>();
                GetSubComponentData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref bundledPanels2, trussHeaders, options);
                GetTrussDesignSubComponentData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref bundledPanels2, trussHeaders, options);
                GetJunctionWallData(ref panelObj, wall, ref partIndex);
                // Lifting points run after boards and subassemblies exist, because they copy those
                // board lists and add holes to the matching boards.
                GetLiftingPoints(ref panelObj, wall);

                var dependencies = new List<Daldaren.Entity.IWall>();
                // Tie plates add every other wood wall they connect to into dependencies, widening
                // the set of walls searched for bearings below.
                GetWallTiePlatesData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref dependencies, ref bundledPanels2, options);
                GetWallGangboxData(ref panelObj, wall, ref partIndex, job.FacilityAccessor, ref bundledPanels2, options);

                if (options.IncludeSupportedMemberDetails)
                  AttachSupportedMembersLocation(ref panelObj, wall, dependencies, job, 0);

                // Wall sequence is the 1-based order in which panels were added to the bundle,
                // taken before the add.
                panelObj.WallSequence = _jobObj.Levels[lvlIndex].Bundles[bundleIndex].Panels.Count + 1;
                _jobObj.Levels[lvlIndex].Bundles[bundleIndex].Panels.Add(panelObj);

                _jobObj.Levels[lvlIndex].Bundles[bundleIndex].Weight += panelObj.Weight;


              }
              catch (Exception ex)
              {
                // Only this wall is dropped; the loop continues with the next wall.
                AddExceptionToList(ex, "CreateJobObj-IWoodWall", wall.EntityName, "", "");
              }

            }
          }
        }

        if (options.IncludeSillPlate)
        {
          typesToExclude = new List<Type> { typeof(IBeam), typeof(IWoodWall) };
          if (VerifySimpleSelectionContext(job.SelectedItems, typeof(IBaseWall), typesToExclude))
          {
            // All sill plate panels go into one bundle with this fixed name. If a level already
            // holds a bundle with this name, that level is used; otherwise the level of the first
            // qualifying base wall is used.
            string sillPlateBundle = "B_SillPlates";
            int sillPlateBundleIdx = -1;
            int ltIdx = GetJobLevelIndexForGivenBundle(_jobObj, sillPlateBundle);
            // False until the sill plate bundle has been added for this pass, so the level lookup
            // and the bundle creation happen for the first qualifying wall only.
            bool noPreview = false;

            EntityCollection bundles = job.SelectedItems.GetEntityCollectionForReports(job, typeof(IBaseWall));
            int progress2 = 0;
            progress = bundles.Count;
            foreach (IBaseWall wall in bundles)
            {
              try
              {
                generator.Fire(progress2++, progress, ((EntityBase)(wall as CommonWall)).EntityName);
                PanelObj panelObj = new PanelObj();
                Daldaren.Entity.IWall panel = wall as Daldaren.Entity.IWall;
                var bundledPanels2 = new HashSet<string>();
                // A base wall that is not an IWall, or that has no sill plate, is skipped before
                // any bundle is created for it.
                if (panel == null) continue;
                if (!((panel as ICommonWallStructural) as IStructuralWithNailingMember).HasSillPlate) continue;

                if (!noPreview)
                {
                  BribeLio wallLevel = ((EntityBase)(wall as CommonWall)).ContainingLevel;
                  if (ltIdx == -1)
                  {
                    ltIdx = GetJobLevelIndexForLevelName(_jobObj, wallLevel.EntityName);
                    if (ltIdx == -1)
                    {
                      ltIdx = GetJobLevelIndexForNewAddedLevel(_jobObj, wallLevel);
                    }
                  }
                  // With a null bundle and notBundled false, the helper always appends a new
                  // bundle with a fresh GUID, and this runs only once because of the flag below.
                  sillPlateBundleIdx = GetBundleIndexForNewAddedBundle(_jobObj, ltIdx, null, sillPlateBundle);
                  noPreview = true;
                }

                if (wall is CommonWall cw)
                {
                  // A second sill plate check on the concrete wall type; non-CommonWall base walls
                  // fall to the else branch and are skipped.
                  if (!cw.HasSillPlate) continue;

                  panelObj.PanelId = cw.ID.ToString();
                  panelObj.WallName = cw.EntityName;
                  panelObj.LevelId = _jobObj.Levels[ltIdx].LevelId;
                  panelObj.LevelNo = _jobObj.Levels[ltIdx].LevelNo;
                  panelObj.JobId = _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].JobId;
                  panelObj.BundleId = _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].BundleId;
                  panelObj.BundleName = _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].BundleName;
                  panelObj.LoadBearing = "NO";
                  // Base walls are exported as non-load-bearing and take the fixed BaseWall
                  // category.
                  panelObj.Category = "BaseWall";
                  panelObj.Weight = cw.Weight();

                  panelObj.IsRaked = cw.IsTopRaked || cw.IsBottomRaked ? "YES" : "NO";

                  float length = LormeNix.PlugIn.PanelUtils.WallUtils.GetPlateLength(cw.BottomPlatePoints);
                  panelObj.WallLength = OutputFormat.RoundAndTruncate(_units.GetInches(length));
                  panelObj.Height = OutputFormat.RoundAndTruncate(_units.GetInches(panel.TopHeight));
                  panelObj.Thickness = OutputFormat.RoundAndTruncate(_units.GetInches(cw.Thickness));

                  // Each sill plate panel gets its own layer, one past the current panel count,
                  // like unbundled wood walls.
                  panelObj.BundleLayer = _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].Panels.Count + 1;
                  panelObj.LayerPosition = 1;
                  // Start and stop are the wall's local start and end X in inches, the same origin
                  // later subtracted from the sill plate geometry and the contact points.
                  panelObj.Start = OutputFormat.RoundAndTruncate(_units.GetInches(panel.LocalStartX));
                  panelObj.Stop = OutputFormat.RoundAndTruncate(_units.GetInches(panel.LocalEndX));
                }
                else
                  continue;

                int partIndex = 0;
                var dependencies = new List<Daldaren.Entity.IWall>();
                // Connecting walls are gathered so their bearings can also be checked for
                // supported-member marks.
                foreach (Daldaren.Entity.IWall dependency in ((ICommonWall)panel).ConnectingWalls)
                {
                  dependencies.Add(dependency);
                }

                // Fills LooseMembers with the sill plate boards; a base wall that yields none is
                // dropped without adding a panel.
                GetWallSillPlatesData(ref panelObj, panel as Daldaren.ServiceInterfaces.IEntityContainer, ref partIndex, job.FacilityAccessor, ref bundledPanels2, options);
                if (panelObj.LooseMembers.Count == 0) continue;

                if (options.IncludeSupportedMemberDetails)
                  AttachSupportedMembersLocation(ref panelObj, panel, dependencies, job, panel.LocalStartX);

                panelObj.WallSequence = _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].Panels.Count + 1;
                _jobObj.Levels[ltIdx].Bundles[sillPlateBundleIdx].Panels.Add(panelObj);
              }
              catch (Exception ex)
              {
                AddExceptionToList(ex, "CreateJobObj-IBaseWall", ((EntityBase)(wall as CommonWall)).EntityName, "", "");
              }
            }
          }
        }

        // Removal is done after each scan, because removing from a List inside its own foreach
        // throws.
        var levelsToRemove = new List<LevelObj>();
        foreach (LevelObj lvl in _jobObj.Levels)
        {
          var bundlesToRemove = new List<BundleObj>();
          foreach (BundleObj bundle in lvl.Bundles)
          {
            if (bundle.Panels.Count == 0)
            {
              bundlesToRemove.Add(bundle);
            }
          }
          foreach (BundleObj bundle in bundlesToRemove)
          {
            lvl.Bundles.Remove(bundle);
          }
          // A level is dropped only when it has no bundles left after the empty ones were removed.
          if (lvl.Bundles.Count == 0)
          {
            levelsToRemove.Add(lvl);
          }

        }
        foreach (LevelObj lvl in levelsToRemove)
        {
          // JobObj returns the same _jobObj instance, so this removes from the tree being built.
          JobObj.Levels.Remove(lvl);
        }

        foreach (var level in _jobObj.Levels)
        {
          foreach (var bundle in level.Bundles)
          {
            // Orders panels by layer and then by start, so within one layer they run left to
            // right.
            bundle.Panels.Sort((p1, p2) =>
            {
              int result = p1.BundleLayer.CompareTo(p2.BundleLayer);
              if (result == 0)
              {
                return p1.Start.CompareTo(p2.Start);
              }
              return result;
            });

            // Layers 1, 1, 2 after sorting get positions 1, 2, 1. The first panel always gets 1;
            // each later one compares its layer with the panel just before it (index
            // prevBundleLayer - 1) and either continues the count or restarts at 1. This
            // overwrites the positions set earlier.
            int layerPosition = 1;
            int prevBundleLayer = 0;
            foreach (var wallObj in bundle.Panels)
            {
              layerPosition = prevBundleLayer == 0 ? 1 : (wallObj.BundleLayer == bundle.Panels[prevBundleLayer - 1].BundleLayer) ? layerPosition + 1 : 1;
              wallObj.LayerPosition = layerPosition;
              prevBundleLayer++;
            }

          }
        }
        // All repeated names are reported as one warning entry in Exceptions, so CreateJobObj
        // returns false even though the renamed panels were exported.
        if (dupNames.Count > 0)
        {
          string dupString = "";
          foreach (string name in dupNames)
          {
            dupString +=$"{name},";
          }
          var alarmExceptioin = new Exception(string.Format("The following panels have duplicate labels :\n {0} Duplicates labels will be output with an index appended to the label. (ex. E15(1))", dupString));
          AddExceptionToList(alarmExceptioin, "", "", "", "");
        }


        if (_jobObj != null)
          generator.Fire(progress, progress, "Completed!");

      }
      catch (Exception ex)
      {
        // Reached only by errors outside the per-wall handlers; the job tree keeps whatever was
        // added before the throw.
        AddExceptionToList(ex, "CreateJobObj", "", "", "");

      }

      // Any recorded entry, warnings included, counts as failure.
      return _exceptions.Count == 0;
    }


    /// <summary>
    /// Adds each gang box found anywhere in the wall as a board, unless its ID is already in the
    /// shared set. Attached boxes are non-loose and unattached ones are loose. A board with fewer
    /// than four elevation points is still added, with a warning recorded. If the gang box overload
    /// of GetMemberData fails, it rethrows an ApplicationException, which is recorded here, and
    /// that box is not added.
    /// </summary>
    private void GetWallGangboxData(ref PanelObj pnlObj, IWoodWall wall, ref int partIndex, Daldaren.SuiteHelpers.FacilityAccessor facilityAccessor, ref HashSet<string> wallMemberIDSet, Settings.SchemeDef options)
    {
      EntityEnumerator se = wall.Entities.GetAllEntitiesOfType(typeof(IGangBox), true);
      while (se.MoveNext())
      {
        IGangBox gangBox = (IGangBox)se.Current;
        // IDs are compared upper-cased, matching how every helper adds them to the set.
        if (wallMemberIDSet.Contains(gangBox.ID.ToString().ToUpper()))
          continue;

        BoardObj obj = new BoardObj();
        try
        {
          obj.BoardGuid = gangBox.Properties.GangBoxMaterialList.MaterialSelection.SelectedMaterial.ID.ToString();
          obj.Material.BoardGuid = obj.BoardGuid;
          obj.JobId = pnlObj.JobId;
          obj.LevelId = pnlObj.LevelId;
          obj.LevelNo = pnlObj.LevelNo;
          obj.BundleId = pnlObj.BundleId;
          obj.BundleName = pnlObj.BundleName;
          obj.PanelId = pnlObj.PanelId;
          obj.WallName = pnlObj.WallName;
          obj.IsLooseMember = gangBox.Properties.Attached ? 0 : 1;
          obj.FamilyMember = (int)BoardLabel.EHXFutCode.FlatMemberType; ; // Non-attached gangboxes have possibility of being contained in subassemblies, which will always be hardware.
          obj.FamilyMemberName = MemberType.LormeNixPart.ToString();

          GetMemberData(ref obj, gangBox, wall, ref partIndex, (IFacilityAccessor)facilityAccessor, options);
          if (obj.ElevationView.Count < 4)
          {
            Exception ex = new Exception("Elevation view must have at least 4 points");
            AddExceptionToList(ex, "GetWallGangboxData", wall.EntityName, obj.FamilyMemberName, obj.Label);
          }
          pnlObj.Boards.Add(obj);
          // The ID is added only after the board has been stored, so a box that failed above can
          // still be picked up by a later helper.
          wallMemberIDSet.Add(gangBox.ID.ToString().ToUpper());

        }
        catch (Exception ex)
        {
          AddExceptionToList(ex, "GetSubComponentData", wall.EntityName, obj.FamilyMemberName, obj.Label);
        }
      }
    }

    /// <summary>
    /// Creates one LiftingPointObj for each computed location point of an in-bounds lifting point,
    /// or one at its centre when no points were computed. For members other than DGLAM, it also
    /// adds a hole to the first exported board whose BoardGuid matches that member's material list
    /// entry. Boards from both the panel and its subassemblies are searched.
    /// </summary>
    private void GetLiftingPoints(ref PanelObj pnlObj, IWoodWall wall)
    {
      // Round lifting points map to circular holes and any other shape to rectangular ones.
      PanelObstructionCrossSection shapeOfLiftingPoint = wall.Properties.WoodWallLiftingPointProps.Shape == Daldaren.Shared.DisplayProperties.LiftingPointShape.Round ? PanelObstructionCrossSection.Circle : PanelObstructionCrossSection.Polygon;
      var MembersUsedForLiftingPoints = Daldaren.Entity.WoodWallPanelLiftingPointHelper.GetMembersUsedForLiftingPoints(wall).ToList();

      // Boards are collected once here, so any board added to the panel after this call is not
      // searched.
      var allBoards = new List<BoardObj>();
      allBoards.AddRange(pnlObj.Boards);
      allBoards.AddRange(pnlObj.SubAssemblies.SelectMany(sub => sub.Boards));

      Func<Daldaren.ServiceManager.PanelLifting.ILiftingPoint, List<BoardObj>, FPoint, LiftingPointObj> createLiftingPointObj = (liftingPoint, wallBoards, point) =>
      {
        // For walls that start at the right end, the point is mirrored before it is tested against
        // the member polygons.
        FPoint adjustedPoint = wall.StartsAtRightEnd ? wall.MirrorElevation(point) : point;
        var member = MembersUsedForLiftingPoints.Find(m => m.Poly.IsPointInside(adjustedPoint));
        // A point inside a DGLAM member is moved down by that member's height and searched again,
        // so the hole lands in the member beneath. A point at Y 100 inside a DGLAM 10 high is
        // retested at Y 90.
        if (member?.Type == MemberType.DGLAM)
        {
          adjustedPoint = new FPoint(adjustedPoint.X, adjustedPoint.Y - Math.Abs(member.Poly.Top() - member.Poly.Bottom()));
          member = MembersUsedForLiftingPoints.Find(m => m.Poly.IsPointInside(adjustedPoint));
        }

        // Defaults put the point at mid-thickness of the wall with zero depth; the member branches
        // below replace the position and depth.
        var liftObj = new LiftingPointObj
        {
          Width = _units.GetInches(liftingPoint.Width),
          Length = _units.GetInches(liftingPoint.Length),
          Radius = _units.GetInches(liftingPoint.Radius),
          Depth = 0,
          Point = new Point3DObj(_units.GetInches(adjustedPoint.X), _units.GetInches(adjustedPoint.Y), _units.GetInches(wall.Thickness / 2)),
        };

        if (member != null)
        {
          // Board and member are matched by the material list entry ID, ignoring case, and only
          // the first match is edited.
          var boardsUsingMaterial = wallBoards.Where(board => board.BoardGuid.Equals(member.MaterialListEntry.ID.ToString(), StringComparison.InvariantCultureIgnoreCase)).ToList();
          if (boardsUsingMaterial.Any())
          {
            var boardToEdit = boardsUsingMaterial.First();
            var memberSlopeAngle = member.CenterSegment.FindPerpAngleToHorizontal();

            liftObj.AssociatedMemberType = PanelObjectMemberType.NA;
            if (member.Type != MemberType.DGLAM)
            {
              // A member whose centre segment has a nonzero perpendicular angle is treated as a
              // plate, which gets a vertical span through the member's full height at the input
              // point's X.
              if (memberSlopeAngle.IsNotZero(Units.ToleranceAngle)) // plates
              {
                liftObj.AssociatedMemberType = PanelObjectMemberType.TP;
                float topY = member.Poly.Top();
                float bottomY = member.Poly.Bottom();
                // X is taken from the input point, not the mirrored one; Y is the higher polygon
                // edge and EndPoint the lower one, so Depth is the member's height.
                float mx = point.X;
                liftObj.Point.X = _units.GetInches(mx);
                liftObj.Point.Y = _units.GetInches(topY > bottomY ? topY : bottomY);
                liftObj.EndPoint = new Point3DObj(liftObj.Point.X, _units.GetInches(topY < bottomY ? topY : bottomY), liftObj.Point.Z);
                liftObj.Depth = Math.Abs(liftObj.Point.Y - liftObj.EndPoint.Y);
              }
              else // studs, headers and other stuff
              {
                liftObj.AssociatedMemberType = PanelObjectMemberType.S;
                // Other members get a horizontal span across their mirrored width; a member from X
                // 10 to 11.5 in gives Point.X 10, EndPoint.X 11.5 and Depth 1.5.
                float leftX = wall.StartsAtRightEnd ? wall.MirrorElevation(member.Poly.Left()) : member.Poly.Left();
                float rightX = wall.StartsAtRightEnd ? wall.MirrorElevation(member.Poly.Right()) : member.Poly.Right();
                liftObj.Point.X = _units.GetInches(leftX > rightX ? rightX : leftX);
                // EndPoint.Y is the current Y minus the member's bottom in inches, and Point.Y is
                // then set to the same value so both ends lie on one line.
                liftObj.EndPoint = new Point3DObj(_units.GetInches(leftX < rightX ? rightX : leftX), liftObj.Point.Y - _units.GetInches(member.Poly.Bottom()), liftObj.Point.Z);
                liftObj.Point.Y = liftObj.EndPoint.Y;
                liftObj.Depth = Math.Abs(liftObj.Point.X - liftObj.EndPoint.X);
              }

              if (shapeOfLiftingPoint == PanelObstructionCrossSection.Polygon)
              {
                var holeFeature = new RectangularHoleFeature();
                liftObj.Shape = ObstructionShape.Rectangular;
                liftObj.Width = _units.GetInches(liftingPoint.Width);
                liftObj.Length = _units.GetInches(liftingPoint.Length);
                // The hole copies the lifting point's position, its width, and its depth as the
                // hole height.
                setFeature(holeFeature, liftObj);

                boardToEdit.Holes.Add(holeFeature);

              }
              else if (shapeOfLiftingPoint == PanelObstructionCrossSection.Circle)
              {
                var holeFeature = new CircularHoleFeature();
                liftObj.Shape = ObstructionShape.Circular;
                liftObj.Radius = _units.GetInches(liftingPoint.Radius);
                setFeature(holeFeature, liftObj);

                boardToEdit.Holes.Add(holeFeature);
              }
            }
          }
        }
        return liftObj;
      };

      // Points flagged out of bounds are skipped entirely and produce neither a LiftingPointObj
      // nor a hole.
      var liftingPoints = WoodWallPanelLiftingPointHelper.GetWallLiftingPoints(wall);
      foreach (var liftingPoint in liftingPoints)
      {
        var locationInfo = liftingPoint.CalculateLocationInfo();
        if (locationInfo.IsOutOfBounds) continue;

        if (locationInfo.Points.Any())
        {
          pnlObj.LiftingPoints.AddRange(locationInfo.Points.Select(point => createLiftingPointObj(liftingPoint, allBoards, point)).ToList());
        }
        else
        {
          FPoint point = liftingPoint.Center.Point2D();
          pnlObj.LiftingPoints.Add(createLiftingPointObj(liftingPoint, allBoards, point));
        }
      }
    }

    /// <summary>
    /// For each panel obstruction that creates holes, finds where its centre segment meets this
    /// member's elevation polygon, then adds a circular or rectangular hole to the board, placed
    /// relative to the board's lowest elevation Y. The board's ElevationView must already be
    /// filled, because Min throws on an empty sequence.
    /// </summary>
    private void GetObstructionElevationView(ref BoardObj board, IWoodWall wall, IWoodWallMember member, Units units)
    {
      float boardBottomY = board.ElevationView.Min(pt => pt.Y);
      bool boolv = false;

      foreach (IPanelObstruction panelObstruction in wall.GetAllEntitiesOfType(typeof(IPanelObstruction), true))
      {
        if (!panelObstruction.CreateHoles) continue;

        var panelObstructionSeg = panelObstruction.ObstructionCenterSeg;
        // Normalises the obstruction segment to run left to right, or bottom to top when both ends
        // share an X, so the overlap segments come back in a consistent direction.
        if (panelObstructionSeg.StartPoint.X > panelObstructionSeg.EndPoint.X
          || (panelObstructionSeg.StartPoint.X.IsEqual(panelObstructionSeg.EndPoint.X, Units.ToleranceDistance) & panelObstructionSeg.StartPoint.Y > panelObstructionSeg.EndPoint.Y))
          panelObstructionSeg.SwapEnds();

        // Obstruction may extend up to wall thickness. Using obstruction center segment to calc this.
        var memberPoly = wall.StartsAtRightEnd ? wall.MirrorElevation(member.Poly) : member.Poly;

        // Edges shared with the member outline are preferred; if there are none, the crossing
        // segments are used, and the first result decides the hole position.
        var boundaryOverlapSegments = memberPoly.GetBoundaryOverlapSegments(panelObstructionSeg, Units.ToleranceDistance);
        LineSeg obstructionSideToUse = null;
        if (boundaryOverlapSegments.Count == 0)
        {
          boundaryOverlapSegments = memberPoly.GetIntersectLineSegments(panelObstructionSeg, Units.ToleranceDistance);
        }
        if (boundaryOverlapSegments.Count > 0)
        {
          obstructionSideToUse = boundaryOverlapSegments[0];
        }

        // Obstructions that miss this member, or touch it only at a point, add no hole.
        if (obstructionSideToUse == null || obstructionSideToUse.Length().IsZero(Units.ToleranceDistance))
          continue;

        bool relatedToVertical = member.IsVertical;
        // Vertical members use the overlap's start point; other members use its end X with a Y
        // derived from the board's actual thickness.
        FPoint sideStartPointInPanel = relatedToVertical
          ? new FPoint(obstructionSideToUse.StartPoint.X, obstructionSideToUse.StartPoint.Y)
          : new FPoint(obstructionSideToUse.EndPoint.X, board.Material.ActualThickness / 12f);
        var memberSmallestX = memberPoly.Points.Min(pt => pt.X);
        // The angle between the member's centre line and the overlap is converted to degrees;
        // setFeature keeps it as the slope only when it is between -89 and 89.
        var rotation = UnitsFactory.DefaultInstance.InternalToAngle((float)member.CenterSegment.Angle(obstructionSideToUse, out boolv), Units.AngleUnits.Degrees);
        var memberWidth = member.Width;

        if (panelObstruction.PanelObstructionShape == PanelObstructionCrossSection.Circle)
          board.Holes.Add(SetCircularValues(units, panelObstruction, relatedToVertical, memberSmallestX, memberWidth, rotation, boardBottomY, sideStartPointInPanel));
        else if (panelObstruction.PanelObstructionShape == PanelObstructionCrossSection.Polygon)
          board.Holes.Add(SetRectangularValues(units, panelObstruction, relatedToVertical, memberSmallestX, memberWidth, rotation, boardBottomY, sideStartPointInPanel));

      }
    }

    private bool ObstructionOverlapMember(LineSeg panelObstructionSeg, IWoodWallMember member, Units units)
    {
      float obsSegStartX = units.GetInches(panelObstructionSeg.StartPoint.X);
      float obsSegStartY = units.GetInches(panelObstructionSeg.StartPoint.Y);
      float obsSegEndX = units.GetInches(panelObstructionSeg.EndPoint.X);
      float obsSegEndY = units.GetInches(panelObstructionSeg.EndPoint.Y);

      float memStartX = units.GetInches(member.Start.X);
      float memStartY = units.GetInches(member.Start.Y);
      float memEndX = units.GetInches(member.End.X);
      float memEndY = units.GetInches(member.End.Y);

      return (obsSegStartX <= memStartX && obsSegEndX >= memEndX) && (memStartY <= obsSegStartY && memEndY >= obsSegEndY);
    }

    /// <summary>
    /// Returns the rounded inch length of the first non-loose member in the first common-stud or
    /// header-type component that has one, in enumeration order, and 0 when there is none. Only the
    /// wall's direct components are searched.
    /// </summary>
    public float GetPanelStudHeight(IWoodWall wall)
    {
      float height = 0;

      EntityEnumerator se = wall.GetAllEntitiesOfType(typeof(IWoodWallComponent), false);
      while (se.MoveNext())
      {
        bool found = false;
        IWoodWallComponent subComponent = (IWoodWallComponent)se.Current;
        switch (subComponent.ComponentTypeName)
        {
          case WoodWallComponent.CommonStuds:
          case WoodWallComponent.Header:
          case WoodWallComponent.BearingHeader:
          case WoodWallComponent.WindowHeader:
            foreach (IEntity child in subComponent.Entities)
            {
              if (child is IWoodWallMember && !((IWoodWallMember)child).IsLooseMember)
              {
                found = true;
                // The inner break stops the member loop, and the found flag then stops the
                // component loop after the switch.
                height = OutputFormat.RoundAndTruncate(_units.GetInches(((IWoodWallMember)child).MaterialListEntry.length));
                break;
              }
            }
            break;
        }
        if (found) break;
      }
      return height;
    }

    /// <summary>
    /// Sums board feet over every non-loose material member in every direct component, building a
    /// throwaway BoardObj for each member only to read its BoardFeet. These boards are not plates,
    /// so the precut lookup also runs for each one and can record the one-time material warning.
    /// </summary>
    private float GetPanelBoardFeet(IWoodWall wall, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      float boardFoot = 0;

      IEntityEnumerator en1 = (EntityEnumerator)wall.GetAllEntitiesOfType(typeof(IWoodWallComponent), false);
      while (en1.MoveNext())
      {
        EntityEnumerator en = ((IWoodWallComponent)en1.Current).GetAllEntitiesOfType(typeof(IWoodWallMember), true);
        while (en.MoveNext())
        {
          // Entities that are not material entities carry no material and are skipped.
          if (!(en.Current is IMaterialEntity)) continue;
          IWoodWallMember iwm = (IWoodWallMember)en.Current;
          if (iwm.IsLooseMember) continue;

          BoardObj obj = new BoardObj();
          GetWoodwallMemberMaterialData(ref obj, ((IWoodWallMember)iwm).Properties.MaterialPicker, ((IWoodWallMember)iwm).LongestLength(), ((IWoodWallMember)iwm).Properties.ThinDepth, ((IWoodWallMember)iwm).Properties.ThinWidth, facilityAccessor, options);
          boardFoot += obj.BoardFeet;

        }
      }

      return boardFoot;
    }
    /// <summary>
    /// Adds one board per sheet member in each sheet zone. A zone whose material is neither a sheet
    /// nor a user-defined flat material is skipped and recorded.
    /// </summary>
    private void GetSheathingData(ref PanelObj pnlObj, IWoodWall wall, ref int PartIndex)
    {
      try
      {
        // Only the wall's direct sheet zones are read; each zone supplies the sheet size and
        // material ID for all of its sheet members.
        EntityEnumerator se = wall.GetAllEntitiesOfType(typeof(ISheetZone), false);
        while (se.MoveNext())
        {
          ISheetZone sheet = (ISheetZone)se.Current;
          // Used only to carry the zone's ID and name onto each sheet board; it is not added to
          // the panel.
          var subAssemblyObj = new SheetZoneObj()
          {
            JobId = pnlObj.JobId,
            LevelId = pnlObj.LevelId,
            LevelNo = pnlObj.LevelNo,
            BundleId = pnlObj.BundleId,
            BundleName = pnlObj.BundleName,
            PanelId = pnlObj.PanelId,
            WallName = pnlObj.WallName,
            SubAssemblyId = sheet.ID.ToString(),
            SubAssemblyName = sheet.EntityName,
            FamilyMemberName = sheet.EntityTypeName,
            PartCount = sheet.InternalEntities.Count,
          };

          // These defaults are replaced in both accepted material branches, and the only other
          // branch records the zone and skips it.
          float sheetWidth = _units.GetInches(4);
          float sheetLength = _units.GetInches(8);
          string materialId = "";
          if (sheet.Properties.PrimaryMaterialPicker.MaterialSelection.SelectedInventoryMaterial is IInventorySheetMaterial inventorySheet)
          {
            // Sizes are rounded to whole inches, so a sheet 47.9 in wide and 96 in long gives the
            // size string 48X96.
            sheetWidth = (float)Math.Round(_units.GetInches(inventorySheet.ActualWidth), 0);
            sheetLength = (float)Math.Round(_units.GetInches(inventorySheet.Length), 0);
            materialId = inventorySheet.ID.ToString();
          }
          else if (sheet.Properties.PrimaryMaterialPicker.MaterialSelection.SelectedInventoryMaterial is IInventoryUserDefinedFlatMaterial inventoryUDF)
          {
            sheetWidth = (float)Math.Round(_units.GetInches(inventoryUDF.ActualWidth), 0);
            sheetLength = (float)Math.Round(_units.GetInches(inventoryUDF.Length), 0);
            materialId = inventoryUDF.ID.ToString();
          }
          else
          {
            AddExceptionToList(new ApplicationException("Unknown inventory material for Sheet Materials. Please investigate"), "GetSheathingData", wall.EntityName, "", "");
            continue;
          }

          // Only members shown in the wall's cut list are exported, searched recursively inside
          // the zone.
          foreach (ISheetMember sheetMember in  wall.GetAllEntitiesInCutlistOfType(sheet.Entities, true, typeof(ISheetMember)))
          {
            BoardObj boardObj = new BoardObj();
            try
            {
              boardObj.JobId = pnlObj.JobId;
              boardObj.LevelId = pnlObj.LevelId;
              boardObj.LevelNo = pnlObj.LevelNo;
              boardObj.BundleId = pnlObj.BundleId;
              boardObj.BundleName = pnlObj.BundleName;
              boardObj.PanelId = pnlObj.PanelId;
              boardObj.WallName = pnlObj.WallName;
              boardObj.IsLooseMember = 0;
              boardObj.IsFullSheet = sheetMember.IsFullSheet ? 1 : 0;
              boardObj.SubAssemblyId = subAssemblyObj.SubAssemblyId;
              boardObj.SubAssemblyName = subAssemblyObj.SubAssemblyName;

              // Without specified fasteners, spacing values are zeroed and the fastener type is
              // set to a fixed text.
              if (sheet.Properties.SpecifyFasteners)
              {
                boardObj.FieldSpacing = _units.GetInches(sheet.Properties.InteriorSpacingPrimary);
                boardObj.EdgeSpacing = _units.GetInches(sheet.Properties.PerimeterSpacingPrimary);
                boardObj.FastenerEndGap = _units.GetInches(sheet.Properties.FastenerEndGapPrimary);
                // Inch marks in the fastener name are replaced with the word inch so the text
                // carries no double quote.
                boardObj.TypeOfFastener = sheet.Properties.FastenerPrimary.SelectedMaterialName.Replace("\"", " inch ");
              }
              else
              {
                boardObj.FieldSpacing = 0;
                boardObj.EdgeSpacing = 0;
                boardObj.FastenerEndGap = 0;
                boardObj.TypeOfFastener = "Not Specified";
              }

              boardObj.Label = GetPartLabel(sheetMember, wall);
              boardObj.BoardGuid = sheetMember.MaterialListEntry.ID.ToString();
              boardObj.Material.MaterialsId = materialId;
              boardObj.Material.PreCut = 0;
              boardObj.Material.BoardGuid = boardObj.BoardGuid;
              boardObj.Material.Description = sheetMember.MaterialListEntry.material;
              boardObj.Material.ActualLength = OutputFormat.RoundAndTruncate(_units.GetInches(sheetMember.MaterialListEntry.length));
              float thick = OutputFormat.RoundAndTruncate(_units.GetInches(sheetMember.MaterialListEntry.depth));
              float width = OutputFormat.RoundAndTruncate(_units.GetInches(sheetMember.MaterialListEntry.width));
              // The smaller of depth and width is treated as thickness, so a 0.5 by 48 entry gives
              // thickness 0.5 and width 48.
              SwapWidthAndThickNess(ref thick, ref width);
              boardObj.Material.ActualThickness = OutputFormat.RoundAndTruncate(thick);
              boardObj.Material.ActualWidth = OutputFormat.RoundAndTruncate(width);
              boardObj.Material.Width = boardObj.Material.ActualWidth;
              boardObj.Material.Thickness = boardObj.Material.ActualThickness;
              boardObj.Material.NominalLength = sheetLength;
              boardObj.Material.Size = string.Format("{0:N0}X{1:N0}", sheetWidth, sheetLength);
              boardObj.FamilyMemberName = "Sheathing";
              boardObj.FamilyMember = (int)BoardLabel.EHXFutCode.SheathingType;
              PolygonN elevPoly = sheetMember.ElevationViewPolygon;
              // The outside face is used for the bottom view; GetMemberGeometry then shifts it
              // down by the wall thickness.
              PolygonN botPoly = sheetMember.BottomPolygon(BottomPlateViewSide.Outside);

              GetMemberGeometry(ref boardObj, elevPoly, botPoly, wall.Thickness);

              // Sheets are numbered in the same sequence as every other part on the panel.
              boardObj.PartIndex = ++PartIndex;
              pnlObj.Sheets.Add(boardObj);
            }
            catch (Exception ex)
            {
              AddExceptionToList(ex, "GetSheathingData", wall.EntityName, boardObj.FamilyMemberName, boardObj.Label);
            }

          }
        }
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetSheathingData", wall.EntityName, "", "");
      }
    }
    /// <summary>
    /// Adds every strip brace member shown in the cut list as a bracing board. These members are
    /// not checked against the shared ID set. The elevation polygon is mirrored for walls that
    /// start at the right end, and the bottom view is built from the member thickness by the
    /// rectangle overload of GetMemberGeometry.
    /// </summary>
    private void GetStripBracingData(ref PanelObj pnlObj, IWoodWall wall, ref int partIndex)
    {
      EntityEnumerator em = wall.GetAllEntitiesInCutlistOfType(true, typeof(IStripBraceMember));
      while (em.MoveNext())
      {
        IStripBraceMember wallMember = (IStripBraceMember)em.Current;
        BoardObj board = new BoardObj();
        try
        {
          board.JobId = pnlObj.JobId;
          board.LevelId = pnlObj.LevelId;
          board.LevelNo = pnlObj.LevelNo;
          board.BundleId = pnlObj.BundleId;
          board.BundleName = pnlObj.BundleName;
          board.PanelId = pnlObj.PanelId;
          board.WallName = pnlObj.WallName;
          board.FamilyMember = (int)BoardLabel.EHXFutCode.BracingType;
          board.FamilyMemberName = "Bracing";
          board.Label = GetPartLabel(wallMember, wall);
          // Length is converted to inches but, unlike the width and thickness below, not rounded.
          board.Material.ActualLength = _units.GetInches(wallMember.MaterialListEntry.length);
          board.BoardGuid = wallMember.MaterialListEntry.ID.ToString();
          board.Material.BoardGuid = board.BoardGuid;
          board.Material.MaterialsId = wallMember.StripMaterial.ID.ToString();
          var thickness = _units.GetInches(wallMember.MaterialListEntry.depth);
          var width = _units.GetInches(wallMember.MaterialListEntry.width);
          // Sorts the converted values so thickness is never greater than width.
          SwapWidthAndThickNess(ref thickness, ref width);
          board.Material.ActualThickness = OutputFormat.RoundAndTruncate(thickness);
          board.Material.ActualWidth = OutputFormat.RoundAndTruncate(width);
          board.Material.Thickness = OutputFormat.RoundAndTruncate(thickness);
          board.Material.Width = OutputFormat.RoundAndTruncate(width);
          board.Material.Description = wallMember.MaterialListEntry.material;
          board.Material.Width = OutputFormat.RoundAndTruncate(board.Material.ActualWidth);
          board.Material.Thickness = OutputFormat.RoundAndTruncate(board.Material.ActualThickness);
          // Cut angles and bevels are copied as stored in the material list entry.
          board.StartAngle = wallMember.MaterialListEntry.startAngleCuts;
          board.EndAngle = wallMember.MaterialListEntry.endAngleCuts;
          board.StartBevel = wallMember.MaterialListEntry.startBevelCuts;
          board.EndBevel = wallMember.MaterialListEntry.endBevelCuts;
          PolygonN poly = wallMember.StripPolygon;
          if (wallMember.ParentWall.StartsAtRightEnd)
            poly = wallMember.ParentWall.MirrorElevation(poly);
          GetMemberGeometry(ref board, poly, wallMember.Thickness, wall.Thickness);
          board.PartIndex = ++partIndex;

          pnlObj.Bracings.Add(board);
        }
        catch (Exception ex)
        {
          AddExceptionToList(ex, "GetStripBracingData", wall.EntityName, board.FamilyMemberName, board.Label);
        }
      }
    }
    /// <summary>
    /// Fills a wood wall member's label, material, family name and code, material list ID, cuts and
    /// both views. The elevation view is the union of all the member's elevation polygons. Errors
    /// are recorded here rather than thrown, so the caller still gets a partly filled board; the
    /// callers' checks for fewer than four elevation points catch the boards whose geometry never
    /// arrived.
    /// </summary>
    private void GetMemberData(ref BoardObj board, IWoodWallMember member, IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      try
      {
        board.Label = GetPartLabel(member, wall);
        GetWoodwallMemberMaterialData(ref board, ((IWoodWallMember)member).Properties.MaterialPicker,
          ((IWoodWallMember)member).LongestLength(),
          ((IWoodWallMember)member).Properties.ThinDepth, ((IWoodWallMember)member).Properties.ThinWidth, facilityAccessor, options);
        board.FamilyMemberName = member.Type.ToString();
        board.FamilyMember = GetEHXFutCode(member);
        board.BoardGuid = member.MaterialListEntry.ID.ToString();
        board.Material.BoardGuid = board.BoardGuid;
        board.StartAngle = member.MaterialListEntry.startAngleCuts;
        board.EndAngle = member.MaterialListEntry.endAngleCuts;
        board.StartBevel = member.MaterialListEntry.startBevelCuts;
        board.EndBevel = member.MaterialListEntry.endBevelCuts;

        // The member's elevation polygons come back as an ArrayList and are copied into a typed
        // array for the union.
        PolygonN[] polys = (PolygonN[])((IWallMember)member).GetElevationPolys(true).ToArray(typeof(PolygonN));
        PolygonN elevationPoly = GetPolygonsUnion(polys);
        PolygonN bottomPoly = ((IWallMember)member).BottomPolygon(BottomPlateViewSide.Outside);

        // Both views are required, so a missing one stops the geometry step and leaves the board
        // without points.
        if (elevationPoly == null) throw new ApplicationException("Elevation view of member is required!");
        if (bottomPoly == null) throw new ApplicationException("Bottom view of member is required!");

        GetMemberGeometry(ref board, elevationPoly, bottomPoly, wall.Thickness);
        board.PartIndex = ++partIndex;
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetMemberData", board.WallName, board.FamilyMemberName, board.Label);
      }
    }

    /// <summary>
    /// Sill plate overload: fills material data and fixed sill plate family values, then shifts
    /// both views so X is measured from the wall's local start. A point at X 120 in a wall starting
    /// at 100 becomes 20. No label is set here; the caller takes it from the plate markup. A null
    /// union polygon throws inside the try and is recorded.
    /// </summary>
    private void GetMemberData(ref BoardObj board, Daldaren.Entity.BaseWallMember member, Daldaren.Entity.IWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      try
      {
        GetWoodwallMemberMaterialData(ref board, ((CommonWallMember)member).Properties.MaterialPicker,
          ((CommonWallMember)member).LongestLength(),
          ((CommonWallMember)member).Properties.ThinDepth, ((CommonWallMember)member).Properties.ThinWidth, facilityAccessor, options);
        board.FamilyMemberName = "Sill Plate";
        board.FamilyMember = (int)BoardLabel.EHXFutCode.SillplateType;

        PolygonN[] polys = ((Daldaren.Entity.CommonWallMember)member).GetElevationPolys(true).ToArray(typeof(PolygonN)) as PolygonN[];
        var elevationPoly = GetPolygonsUnion(polys);

        // Get relative start to end of the wall
        PolygonN nPPoly = new PolygonN();
        foreach (FPoint pt in elevationPoly.Points)
          nPPoly.AddPoint(new FPoint(pt.X - wall.LocalStartX, pt.Y));
        elevationPoly = nPPoly;

        PolygonN bottomPoly = ((Daldaren.Entity.CommonWallMember)member).BottomPolygon(BottomPlateViewSide.Outside);
        nPPoly = new PolygonN();
        foreach (FPoint pt in bottomPoly.Points)
          nPPoly.AddPoint(new FPoint(pt.X - wall.LocalStartX, pt.Y));
        bottomPoly = nPPoly;

        GetMemberGeometry(ref board, elevationPoly, bottomPoly, wall.Thickness);
        board.PartIndex = ++partIndex;
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetMemberData", board.WallName, board.FamilyMemberName, board.Label);
      }
    }


    /// <summary>
    /// Writes both views in inches after giving each polygon the same winding. StartX and EndX are
    /// widened across both views; StartY takes the lowest elevation Y and BottomStartY the highest
    /// bottom Y. These fields are only ever widened here, so the results also depend on their
    /// starting values. The view points are rounded, but the extents use the unrounded values.
    /// </summary>
    private void GetMemberGeometry(ref BoardObj board, PolygonN elevPoly, PolygonN botPoly, float wallThickness)
    {
      elevPoly.MakeClockwiseOrAntiClockwise(true);

      foreach (FPoint point in elevPoly.Points)
      {
        float x = _units.GetInches(point.X);
        float y = _units.GetInches(point.Y);
        board.ElevationView.Add(new PointObj(OutputFormat.RoundAndTruncate(x), OutputFormat.RoundAndTruncate(y)));
        board.StartX = Math.Min(board.StartX, x);
        board.EndX = Math.Max(board.EndX, x);
        board.StartY = Math.Min(board.StartY, y);
      }

      botPoly.MakeClockwiseOrAntiClockwise(true);

      foreach (FPoint point in botPoly.Points)
      {
        float x = _units.GetInches(point.X);
        // Bottom view Y is shifted down by the wall thickness, so a point at Y equal to the wall
        // thickness maps to 0.
        float y = _units.GetInches(point.Y - wallThickness);
        board.BottomView.Add(new PointObj(OutputFormat.RoundAndTruncate(x), OutputFormat.RoundAndTruncate(y)));
        board.StartX = Math.Min(board.StartX, x);
        board.EndX = Math.Max(board.EndX, x);
        board.BottomStartY = Math.Max(board.BottomStartY, y);
      }
    }

    /// <summary>
    /// Builds a rectangular bottom view from the elevation's X extent, running from the wall
    /// thickness down by the member thickness. After the shift in the other overload it spans 0 to
    /// minus the member thickness. The rectangle and the elevation then go through the main
    /// overload.
    /// </summary>
    private void GetMemberGeometry(ref BoardObj board, PolygonN elevPoly, float memberThickness, float wallThickness)
    {
      PolygonN polyb = new PolygonN();
      Rect elevPolyRect = Rect.Empty;
      foreach (FPoint point in elevPoly.Points)
      {
        elevPolyRect = Rect.Union(elevPolyRect, new Point(point.X, point.Y));
      }
      polyb.AddPoint(new FPoint((float)elevPolyRect.Left, wallThickness));
      polyb.AddPoint(new FPoint((float)elevPolyRect.Left, wallThickness - memberThickness));
      polyb.AddPoint(new FPoint((float)elevPolyRect.Right, wallThickness - memberThickness));
      polyb.AddPoint(new FPoint((float)elevPolyRect.Right, wallThickness));
      GetMemberGeometry(ref board, elevPoly, polyb, wallThickness);
    }

    /// <summary>
    /// Tie plate overload: the member's front points are mapped back through the wall's plan view
    /// transformer, and the elevation uses X against height above the level (Z minus the level
    /// height). The polygon is mirrored for walls that start at the right end, and the bottom view
    /// depth comes from the material's actual width.
    /// </summary>
    private void GetMemberData(ref BoardObj board, Daldaren.Entity.TiePlates member, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      try
      {
        GetWoodwallMemberMaterialData(ref board, member.MaterialPicker, member.Length, 0, 0, facilityAccessor, options);
        board.FamilyMemberName = "Tie Plate";
        board.FamilyMember = (int)BoardLabel.EHXFutCode.TieplateType;
        ArrayList ppts = member.Member.ExtractFrontPoints();
        PolygonN poly = new PolygonN();
        foreach (Point3D point in ppts)
        {
          Point3D pointNew = wall.PlanViewTransformer.Reverse(point);
          pointNew = new Point3D(pointNew.X, pointNew.Y, pointNew.Z - wall.LevelHeight);
          poly.AddPoint(new FPoint(pointNew.X, pointNew.Z));
        }
        if (wall.StartsAtRightEnd)
          poly = wall.MirrorElevation(poly);
        GetMemberGeometry(ref board, poly, board.Material.ActualWidth / 12, wall.Thickness);
        board.PartIndex = ++partIndex;
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetMemberData", board.WallName, board.FamilyMemberName, board.Label);
      }
    }
    /// <summary>
    /// Truss design member overload: the label comes from the truss member's external label, and
    /// material data comes from the lumber-only overload. BoardGuid is the entity's own ID, not a
    /// material list entry. The bottom view spans the simple polygon's X extent, and sloped
    /// outlines are rebuilt by AdjustTrussMemberPolygon before the geometry is written.
    /// </summary>
    private void GetMemberData(ref BoardObj board, Daldaren.Entity.TrussDesignWoodMember member, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      try
      {
        board.Label = member.Member.ExternalLabel;
        GetWoodwallMemberMaterialData(ref board, member.Member.Material, 0, 0, 0, facilityAccessor);
        board.FamilyMemberName = member.Member.MemberType.ToString();
        board.FamilyMember = GetEHXFutCode(member.Member.MemberType);
        board.BoardGuid = member.ID.ToString();
        board.Material.BoardGuid = board.BoardGuid;
        board.StartAngle = member.Member.Angle.ToString();
        PolygonN simpPoly = member.SimplePolygon;
        PolygonN poly = new PolygonN();
        Rect polyRect = Rect.Empty;
        foreach (FPoint point in simpPoly.Points)
        {
          polyRect = Rect.Union(polyRect, new Point(point.X, point.Y));
        }
        poly.AddPoint(new FPoint((float)polyRect.Left, 0));
        poly.AddPoint(new FPoint((float)polyRect.Left, board.Material.ActualWidth / 12));
        poly.AddPoint(new FPoint((float)polyRect.Right, board.Material.ActualWidth / 12));
        poly.AddPoint(new FPoint((float)polyRect.Right, 0));
        simpPoly = AdjustTrussMemberPolygon(simpPoly, member.ReferenceSegment);
        GetMemberGeometry(ref board, simpPoly, poly, wall.Thickness);
        board.PartIndex = ++partIndex;
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetMemberData", board.WallName, board.FamilyMemberName, board.Label);
      }
    }

    /// <summary>
    /// Gang box overload: builds the box outline in the wall elevation and a bottom view from the
    /// box depth, sizes the material from the outline, and adds a rectangular or circular hole
    /// positioned by SetFeature. Any failure, including a null material, is replaced by an
    /// ApplicationException that names the label and is thrown to the caller.
    /// </summary>
    private void GetMemberData(ref BoardObj board, IGangBox gangBox, IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      try
      {
        board.Label = GetPartLabel(gangBox as IDisplayInWallCutList, wall);
        board.PrimarySide = gangBox.Properties.WallFace == WallFace.Primary;
        IUserDefinedMaterial usedMaterial = gangBox.Properties.GangBoxMaterialList.SelectedInstanceMaterial as IUserDefinedMaterial;

        var receptacleShape = ReceptacleShapeEnum.Rectangular;
        // The hole is circular only when the inventory item is a receptacle handle with a circular
        // shape; everything else stays rectangular.
        if (gangBox.Properties.GangBoxMaterialList.SelectedInventoryMaterial.SuiteMaterial is UDMReceptacleHandle udmDetails && udmDetails.Shape == ReceptacleShapeEnum.Circular)
        {
          receptacleShape = udmDetails.Shape;
        }

        PolygonN boardOutline = GangBoxHelper.GetElevationGangBoxPolygon(gangBox.ContainingWall, gangBox.Properties, gangBox.PlacementLocation, gangBox.Properties.GangBoxMaterialWidth, gangBox.Properties.GangBoxMaterialHeight, false, false);
        GetMemberGeometry(ref board, boardOutline, gangBox.Properties.GangBoxMaterialDepth, wall.Thickness);

        // On the secondary face the bottom Y values are flipped to the other side: with a 3.5 in
        // wall, -1 becomes 1 - 3.5 = -2.5.
        if (gangBox.Properties.WallFace == WallFace.Secondary)
        {
          foreach (PointObj pt in board.BottomView)
            pt.Y = -pt.Y - _units.GetInches(wall.Thickness);
        }

        // Sorting the two outline sides makes width the shorter one and length the longer one, so
        // a 4 by 2 outline gives width 2 and length 4 before conversion.
        var dimensions = new List<float> { boardOutline.Right() - boardOutline.Left(), boardOutline.Top() - boardOutline.Bottom() };
        dimensions.Sort();
        board.Material.MaterialsId = usedMaterial.ID.ToString();
        board.Material.MaterialType = string.Empty;
        board.Material.ActualThickness = _units.GetInches(gangBox.Properties.GangBoxMaterialDepth);
        board.Material.ActualWidth = _units.GetInches(dimensions[0]);
        board.Material.ActualLength = _units.GetInches(dimensions[1]);
        board.Material.NominalThickness = board.Material.ActualThickness;
        board.Material.NominalWidth = board.Material.ActualWidth;
        board.Material.NominalLength = board.Material.ActualLength;
        board.Material.Thickness = board.Material.ActualThickness;
        var inventoryUserDefinedMaterial = (IInventoryUserDefinedMaterial)gangBox.Properties.GangBoxMaterialList.SelectedInventoryMaterial;
        if (inventoryUserDefinedMaterial != null)
        {
          // A user-defined thickness replaces only Thickness; ActualThickness and NominalThickness
          // keep the box depth.
          if (inventoryUserDefinedMaterial.UDMThickness.HasValue)
          {
            board.Material.Thickness = _units.GetInches(inventoryUserDefinedMaterial.UDMThickness.Value);
          }
        }
        board.Material.Width = board.Material.ActualWidth;
        board.Length = board.Material.ActualLength;
        board.Material.Grade = usedMaterial.Grade;
        board.Material.Species = string.Empty;
        board.Material.SpeciesGrade = string.Empty;
        board.Material.Description = gangBox.Properties.GangBoxMaterialList.SelectedMaterialName;
        board.Material.PartCode = GetMaterialPartCode(gangBox.Properties.GangBoxMaterialList.SelectedInventoryMaterial, facilityAccessor);
        board.Material.Size = $"{OutputFormat.RoundAndTruncate(board.Material.NominalWidth)}X{OutputFormat.RoundAndTruncate(board.Material.NominalLength)}";
        board.Material.Treatment = string.Empty;

        board.PartIndex = ++partIndex;
        if (receptacleShape == ReceptacleShapeEnum.Rectangular)
        {
          var holeFeature = new RectangularHoleFeature
          {
            Attachment = gangBox.Properties.StudMarkingText
          };
          SetFeature(holeFeature, _units, gangBox);
          board.Holes.Add(holeFeature);
        }
        else if (receptacleShape == ReceptacleShapeEnum.Circular)
        {
          var holeFeature = new CircularHoleFeature
          {
            Attachment = gangBox.Properties.StudMarkingText
          };
          SetFeature(holeFeature, _units, gangBox);
          board.Holes.Add(holeFeature);
        }
      }
      catch
      {
        throw new ApplicationException("Missing gang box (" + board.Label + ") information. Please investigate");
      }
    }

    /// <summary>
    /// A part code of N/A, in any case, is returned as an empty string so the output holds no
    /// placeholder code.
    /// </summary>
    private static string GetMaterialPartCode(Daldaren.Materials.IInventoryMaterial inventoryMaterial, IFacilityAccessor facilityAccessor)
    {
      var partCode = Daldaren.SuiteHelpers.Materials.GetPartCode(inventoryMaterial, facilityAccessor, (float)0);
      return partCode.Equals("N/A", StringComparison.OrdinalIgnoreCase) ? string.Empty : partCode;
    }

    /// <summary>
    /// Polygons with more than four points are rebuilt from their sides that run parallel to the
    /// reference segment. Each such side is extended to the vertical lines through the polygon's
    /// left and right X, then duplicate and collinear points are removed. When Intersect reports
    /// through boolv, collection stops with what has been gathered. Polygons with four points or
    /// fewer are returned unchanged.
    /// </summary>
    private PolygonN AdjustTrussMemberPolygon(PolygonN elevPoly, LineSeg refSeg)
    {
      if (elevPoly.NumPoints > 4) // Only adjust sloped members
      {
        LineEq eqL = new LineEq(new FPoint(elevPoly.Left(), elevPoly.Bottom()), new FPoint(elevPoly.Left(), elevPoly.Top()));
        LineEq eqR = new LineEq(new FPoint(elevPoly.Right(), elevPoly.Bottom()), new FPoint(elevPoly.Right(), elevPoly.Top()));
        PolygonN nPoly = new PolygonN();
        foreach (LineSeg seg in elevPoly.Sides)
        {
          if (!seg.IsParallel(refSeg))
            continue;

          bool boolv = false;
          LineEq eqB = new LineEq(seg.StartPoint, seg.EndPoint);
          FPoint ptLeft = eqL.Intersect(eqB, ref boolv);
          if (boolv) break;

          FPoint ptRight = eqR.Intersect(eqB, ref boolv);
          if (boolv) break;
          nPoly.AddPoint(ptLeft);
          nPoly.AddPoint(ptRight);
        }
        nPoly = WallUtils.GetPolyWithoutUnnecessaryPoints(nPoly);
        nPoly.MakeClockwiseOrAntiClockwise(true);

        return nPoly;
      }
      return elevPoly;
    }

    /// <summary>
    /// Returns the inch bounding rectangle of the non-loose top and bottom multi-plates' elevation
    /// outlines, or Rect.Empty when the wall has none.
    /// </summary>
    private Rect GetWallReferenceRectangle(IWoodWall wall)
    {
      Rect wallRect = Rect.Empty;
      foreach (IWoodWallMember member in wall.Entities.Filter(true, typeof(IWoodWallMember)))
      {
        if (member.IsLooseMember) continue;
        if (member.Type != MemberType.BottomMultiPlate && member.Type != MemberType.TopMultiPlate) continue;

        PolygonN[] polys = (PolygonN[])member.GetElevationPolys(true).ToArray(typeof(PolygonN));
        PolygonN elevationPoly = GetPolygonsUnion(polys);
        elevationPoly.MakeClockwiseOrAntiClockwise(true);
        foreach (FPoint point in elevationPoly.Points)
        {
          float x = _units.GetInches(point.X);
          float y = _units.GetInches(point.Y);
          wallRect = Rect.Union(wallRect, new Point(x, y));
        }
      }
      return wallRect;
    }

    public void IncompleteElevationViewMessage(BoardObj board)
    {
      string message = "Panel - " + board.WallName + "\nMember - " + board.Label + " " + board.FamilyMemberName;
    }

    /// <summary>
    /// Returns a board with the square family code and the name Dummy in both name fields; no IDs
    /// or geometry are set.
    /// </summary>
    public BoardObj CreateDummyBoard()
    {
      BoardObj board = new BoardObj();
      board.FamilyMember = (int)BoardLabel.EHXFutCode.SquareType;
      board.FamilyMemberName = "Dummy";
      board.SubAssemblyName = "Dummy";
      return board;
    }

    /// <summary>
    /// Puts the smaller value in Thick: 3.5 and 1.5 become 1.5 and 3.5, and equal values stay as
    /// they are.
    /// </summary>
    public void SwapWidthAndThickNess(ref float Thick, ref float Width)
    {
      if (Thick > Width)
      {
        var holdMyVal = Thick;
        Thick = Width;
        Width = holdMyVal;
      }
    }

    /// <summary>
    /// Removes duplicate points first and then collinear points, both within the distance
    /// tolerance.
    /// </summary>
    static PolygonN GetPolyWithoutUnnecessaryPoints(PolygonN ppoly)
    {
      PolygonN mpoly = ppoly.RemovedDuplicatePoints(Units.ToleranceDistance);
      mpoly = mpoly.RemoveCollinearPoints(Units.ToleranceDistance);
      return mpoly;
    }


    /// <summary>
    /// Returns the index of the first level that holds a bundle with exactly this name
    /// (case-sensitive), or -1 when none does.
    /// </summary>
    private int GetJobLevelIndexForGivenBundle(JobObj job, string bundleName)
    {
      int pos = 0;
      foreach (LevelObj lvl in job.Levels)
      {
        int bundlePos = lvl.Bundles.FindIndex(b => b.BundleName.Equals(bundleName));
        if (bundlePos >= 0)
        {
          return pos;
        }
        pos++;
      }
      return -1;
    }
    private int GetJobLevelIndexForLevelName(JobObj job, string levelName)
    {
      // Matches on Description ignoring case; -1 means the level has not been added yet.
      return job.Levels.FindIndex(l => l.Description.Equals(levelName, StringComparison.OrdinalIgnoreCase));
    }
    /// <summary>
    /// Appends a level built from the model level and returns its index; it does not check for
    /// duplicates, so callers look the level up first.
    /// </summary>
    private int GetJobLevelIndexForNewAddedLevel(JobObj job, BribeLio lvl)
    {
      LevelObj lvlObj = new LevelObj();
      lvlObj.JobId = job.JobId;
      lvlObj.LevelId = lvl.ID.ToString();
      lvlObj.Description = lvl.EntityName;
      lvlObj.LevelNo = lvl.SortedNumber;
      job.Levels.Add(lvlObj);
      return job.Levels.Count - 1;
    }
    private int GetBundleIndexInLevel(LevelObj lvl, string bundleName)
    {
      return lvl.Bundles.FindIndex(b => b.BundleName.Equals(bundleName));
    }
    /// <summary>
    /// Returns the index in the given level of the bundle a wall belongs to, adding the bundle if
    /// needed. For a real bundle, the ID is kept and the name is made unique across the whole job
    /// among bundles with other IDs. An existing bundle with that ID on this level is reused,
    /// otherwise one is appended. For a null bundle, notBundled reuses a same-named bundle on this
    /// level; otherwise a new bundle with a fresh GUID is always appended.
    /// </summary>
    private int GetBundleIndexForNewAddedBundle(JobObj job, int lvlIndex, IBundleEx bi, string alternateName, bool notBundled = false)
    {
      BundleObj bundleObj = new BundleObj();
      bundleObj.JobId = job.JobId;
      bundleObj.LevelId = job.Levels[lvlIndex].LevelId;
      bundleObj.LevelNo = job.Levels[lvlIndex].LevelNo;
      bundleObj.Weight = 0;

      bool n_Bundle = true; // New bundle to be added
      if (bi != null)
      {
        string bundleId = bi.ID.ToString();
        // n_Bundle starts as true only when no level anywhere holds this bundle ID.
        n_Bundle = !job.Levels.Any(lvl => lvl.Bundles.Any(b => b.BundleId.Equals(bundleId)));
        string bundleName = bi.EntityName.Trim();
        bool found = true;
        int pLink = 1;
        // If another bundle already uses B1, the name becomes B1(1), then B1(2), until no bundle
        // with a different ID uses it.
        while (found)
        {
          found = job.Levels.Any(lvl => lvl.Bundles.Any(b => !b.BundleId.Equals(bundleId) && b.BundleName.Equals(bundleName, StringComparison.InvariantCultureIgnoreCase)));
          if (found)
          {
            bundleName = String.Format(String.Format("{0}({1})", bi.EntityName.Trim(), pLink++));
          }
        }
        bundleObj.BundleId = bundleId;
        bundleObj.BundleName = bundleName;
        bundleObj.Type = bi.EntityTypeName;

        // A bundle ID that exists only on another level still gets a new entry here, so the same
        // bundle can appear once under each level it spans.
        if (!n_Bundle && job.Levels[lvlIndex].Bundles.FindIndex(b => b.BundleId.Equals(bi.ID.ToString())) < 0)
        {
          n_Bundle = true;
        }
      }
      else
      {
        if (notBundled)
        {
          int bundleIndex = job.Levels[lvlIndex].Bundles.FindIndex(b => b.BundleName.Equals(alternateName));
          if (bundleIndex >= 0)
          {
            return bundleIndex;
          }
        }
        bundleObj.BundleId = Guid.NewGuid().ToString();
        bundleObj.BundleName = alternateName;
        bundleObj.Type = "ShopNet Bundle";
      }

      if (n_Bundle)
      {
        job.Levels[lvlIndex].Bundles.Add(bundleObj);
      }
      else
      {
        // When the bundle exists on this level, its index is returned and the new BundleObj built
        // above is discarded.
        int pos = job.Levels[lvlIndex].Bundles.FindIndex(b => b.BundleId.Equals(bi.ID.ToString()));
        if (pos >= 0)
          return pos;
      }
      return job.Levels[lvlIndex].Bundles.Count - 1;
    }
    /// <summary>
    /// Adds a supported-member mark for each bearing connected on the level to this wall or to its
    /// dependencies, when the contact falls on the panel. Contact points are mapped into the wall's
    /// frame through its plan view transformer, with Z made relative to the level height. The
    /// transformer is reset once all points are mapped. Panels marked raked get no marks, and the X
    /// bounds come from the plate, tie plate and sill plate helpers, so this must run after them.
    /// </summary>
    private void AttachSupportedMembersLocation(ref PanelObj pnlObj, Daldaren.Entity.IWall wall, List<Daldaren.Entity.IWall> dependencies, Daldaren.ServiceInterfaces.IJob job, float wallStartX)
    {
      if (wall == null) return;
      if (pnlObj.IsRaked.Equals("YES")) return;

      var PVT = wall.PlanViewTransformer;
      List<SupportedMemberDetail> supportedMemberDetails = new List<SupportedMemberDetail>();
      var walls = new List<Daldaren.Entity.IWall>();
      walls.Add(wall);
      if (dependencies.Count > 0)
        walls.AddRange(dependencies);
      foreach (var dependency in walls)
      {
        var bearings = job.ConnectionManager.GetAllBearings(job).Filter(BearingFilter.ByOnLevelConnected, dependency as Daldaren.ServiceInterfaces.IStructural, false);
        foreach (Daldaren.ServiceInterfaces.IBearing bearing in bearings)
        {
          Point3D[] cPts = new Point3D[bearing.GetContact().Count];
          for (int j = 0; j < bearing.GetContact().Count; j++)
          {
            // The wall's own transformer is used for the contact points of every dependency, so
            // all marks share this wall's frame.
            Point3D pt = PVT.Reverse(bearing.GetContact().ElementAt(j));
            cPts[j] = new Point3D(pt.X, pt.Y, pt.Z - wall.LevelHeight);
          }
          supportedMemberDetails.Add(new SupportedMemberDetail(cPts, ((Daldaren.ServiceInterfaces.Truss.ITrussTypingConnection)bearing).SupportedEntity.EntityName));
        }
      }

      wall.ResetPlanViewTransformer();

      foreach (SupportedMemberDetail supMemDetail in supportedMemberDetails)
      {
        var supMemDetailObj = new SupportedMemberDetailObj();
        supMemDetailObj.SupportedMemberName = supMemDetail.supportedMemberName;
        List<Point3DObj> contactPointObjs = new List<Point3DObj>();
        float minY = float.MaxValue;
        float maxY = float.MinValue;
        float minX = float.MaxValue;
        float maxX = float.MinValue;
        var contactWithinMarkingBound = false;
        foreach (Point3D cp in supMemDetail.contactPoints)
        {
          FPoint pt = new FPoint(cp.X, cp.Y);
          if (wall.StartsAtRightEnd)
          {
            pt = wall.MirrorElevation(pt);
          }
          // Y is clamped between minus the wall thickness and twice the wall thickness before
          // conversion; with a thickness of 0.5, a Y of 3 becomes 1 and a Y of -2 becomes -0.5.
          var y = wall.Thickness * 2 < pt.Y ? wall.Thickness * 2 : pt.Y < -wall.Thickness ? -wall.Thickness : pt.Y;
          y = _units.GetInches(y);
          // The wall start offset is subtracted before conversion, which is 0 for wood walls and
          // the local start for base walls.
          var x = _units.GetInches(pt.X - wallStartX);
          var z = _units.GetInches(cp.Z);
          contactPointObjs.Add(new Point3DObj(x, y, z));
          contactWithinMarkingBound = contactWithinMarkingBound || x.IsBetweenOrEqual(pnlObj.SupportMarkMinBound, pnlObj.SupportMarkMaxBound, Units.ToleranceDistance);
          minY = Math.Min(y, minY);
          maxY = Math.Max(y, maxY);
          minX = Math.Min(x, minX);
          maxX = Math.Max(x, maxX);
        }
        // A mark is kept only when at least one contact X lies within the support bounds, the
        // contacts differ in Y and overlap the wall's depth between 0 and its thickness in inches,
        // and their X span overlaps the bounds.
        if (contactWithinMarkingBound &&
          maxY.IsNotEqual(minY, Units.ToleranceDistance) &&
          maxY.IsGreaterThan(0.0f, Units.ToleranceDistance) &&
          minY.IsLessThan(_units.GetInches(wall.Thickness), Units.ToleranceDistance) &&
          maxX.IsGreaterThan(pnlObj.SupportMarkMinBound, Units.ToleranceDistance) &&
          minX.IsLessThan(pnlObj.SupportMarkMaxBound, Units.ToleranceDistance) &&
          contactPointObjs.Count > 0)
        {
          supMemDetailObj.StartX = minX;
          supMemDetailObj.StartY = minY;
          supMemDetailObj.ContactPoints.AddRange(contactPointObjs);
          pnlObj.SupportedMemberDetails.Add(supMemDetailObj);
        }
      }
    }

    /// <summary>
    /// Fills material fields from the selected material: length, sizes, grade, species, treatment,
    /// part code, precut flag and board feet. Nominal sizes start equal to the actual ones and are
    /// replaced for dimension lumber, odd-size and user-defined materials. Both pairs are then
    /// sorted so thickness is never greater than width. Dimension lumber nominals are rounded to
    /// whole numbers, so 1.9 becomes 2.
    /// </summary>
    private void GetWoodwallMemberMaterialData(ref BoardObj board, MaterialSelectionBase matBase, float length,
      float thinThickness, float thinDepth, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      board.Material.ActualLength = _units.GetInches(length);
      board.Length = _units.GetInches(length);
      Daldaren.Materials.IMaterial selectedMaterial = matBase.SelectedInstanceMaterial;

      var actualDepth = selectedMaterial.ActualDepth;
      var actualWidth = selectedMaterial.ActualWidth;
      var nomDepth = selectedMaterial.ActualDepth;
      var nomWidth = selectedMaterial.ActualWidth;

      board.Material.Grade = selectedMaterial.InventoryMaterial.Name;
      board.Material.Species = selectedMaterial.InventoryMaterial.Name;
      board.Material.SpeciesGrade = selectedMaterial.InventoryMaterial.Name;
      board.Material.Treatment = string.Empty;
      if (selectedMaterial is IDimensionLumber dlvr)
      {
        nomDepth = dlvr.NominalDepth;
        nomWidth = dlvr.NominalWidth;
        actualDepth = dlvr.ActualDepth;
        actualWidth = dlvr.ActualWidth;
        board.Material.Grade = dlvr.Grade;
        board.Material.Species = dlvr.SpeciesShort;
        board.Material.SpeciesGrade = dlvr.SpeciesLong;
        // A treatment of "-" counts as no treatment, as does an empty one.
        if (!string.IsNullOrEmpty(dlvr.Treatment) && !dlvr.Treatment.Equals("-"))
        {
          board.Material.Treatment = dlvr.Treatment;
          if (options.IncludeTreatmentInGrade)
            board.Material.Grade += " " + dlvr.Treatment; // append treatment name to grade so user can search by it
        }
      }
      else if (selectedMaterial is IOddSizeMaterial isvr)
      {
        nomDepth = isvr.NominalDepth;
        nomWidth = isvr.NominalWidth;
        actualDepth = isvr.ActualDepth;
        actualWidth = isvr.ActualWidth;
        if (isvr.Grade.Length > 0)
        {
          board.Material.Grade = board.Material.Species = board.Material.SpeciesGrade = isvr.Grade;
        }
      }
      else if (selectedMaterial is IUserDefinedMaterial isvr2)
      {
        nomDepth = isvr2.NominalDepth;
        nomWidth = isvr2.NominalWidth;
        actualDepth = isvr2.ActualDepth;
        actualWidth = isvr2.ActualWidth;
        if (isvr2.Grade.Length > 0)
        {
          board.Material.Grade = board.Material.Species = board.Material.SpeciesGrade = isvr2.Grade;
        }
      }
      SwapWidthAndThickNess(ref actualDepth, ref actualWidth);
      SwapWidthAndThickNess(ref nomDepth, ref nomWidth);
      board.Material.ActualThickness = _units.GetInches(actualDepth);
      board.Material.ActualWidth = _units.GetInches(actualWidth);
      board.Material.NominalThickness = _units.GetInches(nomDepth);
      board.Material.NominalWidth = _units.GetInches(nomWidth);

      if (selectedMaterial is IDimensionLumber)
      {
        board.Material.NominalThickness = float.Parse(board.Material.NominalThickness.ToString("N0"));
        board.Material.NominalWidth = float.Parse(board.Material.NominalWidth.ToString("N0"));
      }

      board.Material.Size = $"{OutputFormat.RoundAndTruncate(board.Material.NominalThickness)}X{OutputFormat.RoundAndTruncate(board.Material.NominalWidth)}";
      board.Material.Width = board.Material.ActualWidth;
      board.Material.Thickness = board.Material.ActualThickness;
      // Board feet is the product of the sorted nominal depth and width as stored in the material
      // and the length in inches.
      board.BoardFeet = nomDepth * nomWidth * board.Material.ActualLength;
      // Plates are always marked as not precut; for other members the stock lookup decides, and a
      // positive row code from it records the one-time out-of-sync warning.
      if (board.IsPlate)
      {
        board.Material.PreCut = 0;
      }
      else
      {
        int precutRowCode = 0;
        var isPrecut = Daldaren.SuiteHelpers.Materials.IsPrecutInStock(selectedMaterial, length, matBase.SelectedInventoryConsiderList, facilityAccessor, out precutRowCode);
        board.Material.PreCut = isPrecut == true ? 1 : 0;
        if (precutRowCode > 0 && warnForMaterialOutOfSync == false)
        {
          warnForMaterialOutOfSync = true;
          var resultMsg = "Some member materials were not found in the SAPPHIRE Materials list.\n Therefore the precut status of certain materials was not able to be determined.\n Rebuilding the walls with current material lists will fix this issue.";
          Exception ex = new Exception(resultMsg);
          AddExceptionToList(ex, "GetWoodwallMemberMaterialData", board.WallName, board.FamilyMemberName, board.Label);
        }
      }

      board.Material.Description = selectedMaterial.ProductName;
      board.Material.MaterialsId = selectedMaterial.ID.ToString();

      if (matBase.SelectedInventoryMaterial != null)
      {
        board.Material.PartCode = GetMaterialPartCode(matBase.SelectedInventoryMaterial, facilityAccessor);
      }

      // Takes the smaller of the two thin values; when it is nonzero and differs from the actual
      // thickness, it becomes Thickness and is appended to the description, e.g. " (Act. 1.25 X
      // 3.50)".
      var comparativeThickness = _units.GetInches(thinDepth < thinThickness ? thinDepth : thinThickness);
      if (!comparativeThickness.IsZero(Units.ToleranceDistance) && board.Material.ActualThickness.IsNotEqual(comparativeThickness, Units.ToleranceDistance))
      {
        board.Material.Description += $" (Act. {comparativeThickness.ToString("N2")} X {board.Material.ActualWidth.ToString("N2")})";
        board.Material.Thickness = comparativeThickness;
      }
    }


    /// <summary>
    /// Lumber-only overload used for truss design members: only ILumber materials fill any fields,
    /// with nominal and actual depth going to width and width going to thickness. Any other
    /// material leaves the board's material fields at their defaults.
    /// </summary>
    private void GetWoodwallMemberMaterialData(ref BoardObj board, LormeNix.MaterialManagement.BusinessInterfaces.IMaterial material, float length, float thinThickness, float thinDepth, IFacilityAccessor facilityAccessor)
    {
      if (material is ILumber lumber)
      {
        board.Material.Grade = lumber.Grade;
        board.Material.Description = lumber.Name;
        board.Material.NominalWidth = lumber.NominalDepth;
        board.Material.NominalThickness = lumber.NominalWidth;
        board.Material.ActualWidth = lumber.Depth;
        board.Material.ActualThickness = lumber.Width;
      }
    }

    /// <summary>
    /// Returns an empty label when the member is null, which happens when a caller's as-cast to
    /// IDisplayInWallCutList fails.
    /// </summary>
    private string GetPartLabel(IDisplayInWallCutList wallMember, Daldaren.Entity.IWoodWall wall)
    {
      string label = "";
      if (wallMember != null)
        label = wall.GetCutListMemberLabel(wallMember);

      return label;
    }

    /// <summary>
    /// True when the selection is empty or at least one selected entity is not an instance of any
    /// excluded type. The target type is not checked here; each pass filters for its target type
    /// when it collects entities. Selection details whose entity is not an IEntity are ignored.
    /// </summary>
    private bool VerifySimpleSelectionContext(HitTestDetailCollection selection, Type target, List<Type> typesToExclude)
    {
      EntityCollection ec = new EntityCollection();
      foreach (HitTestDetail htd in selection)
      {
        IEntity ent = htd.Entity as IEntity;
        if (ent != null)
        {
          bool found = false;
          foreach (Type tp in typesToExclude)
            found = found || tp.IsInstanceOfType(ent);

          if (!found)
            ec.Add(ent);
        }
      }
      return ec.Count > 0 || selection.Count == 0;
    }

    /// <summary>
    /// Keeps the stored symbol orientation for walls that start at the right end. Otherwise it
    /// turns 1 into 0 and any other value into 1. The tie plate helper always passes true, so its
    /// orientations pass through unchanged.
    /// </summary>
    private int GetCorrectedPlateMarkupWalEnd(IPlateMarkupDetail markup, bool wallStartAtRightEnd)
    {
      int walEnd = (int)markup.SymbolOrientation;
      if (wallStartAtRightEnd)
      {
        return walEnd;
      }
      else
      {
        return walEnd == 1 ? 0 : 1;
      }
    }

    /// <summary>
    /// Swaps StartToEnd and EndToStart, ignoring case, for walls that start at the right end; any
    /// other text, or any left-start wall, keeps the value as given.
    /// </summary>
    private string GetCorrectedStudLayoutDirection(string direction, bool wallStartAtRightEnd)
    {
      if (wallStartAtRightEnd)
      {
        if (direction.ToUpper().Equals("STARTTOEND"))
          direction = "EndToStart";
        else if (direction.ToUpper().Equals("ENDTOSTART"))
          direction = "StartToEnd";
      }

      return direction;
    }

    private static CircularHoleFeature SetCircularValues(Units units, IPanelObstruction panelObstruction, bool memberIsVertical, float memberSmallestX,
      float memberWidth, float memberSlope, float boardBottomY, FPoint obstructionPoint)
    {
      var circularHoleFeature = new CircularHoleFeature();
      // Only the hole type differs between this method and the rectangular one; setFeature fills
      // both in the same way.
      setFeature(circularHoleFeature, units, panelObstruction, memberIsVertical, memberSmallestX, memberWidth, memberSlope, boardBottomY, obstructionPoint);

      return circularHoleFeature;
    }

    private static RectangularHoleFeature SetRectangularValues(Units units, IPanelObstruction panelObstruction, bool memberIsVertical, float memberSmallestX,
      float memberWidth, float memberSlope, float boardBottomY, FPoint obstructionPoint)
    {
      var rectangularHoleFeature = new RectangularHoleFeature();
      setFeature(rectangularHoleFeature, units, panelObstruction, memberIsVertical, memberSmallestX, memberWidth, memberSlope, boardBottomY, obstructionPoint);

      return rectangularHoleFeature;
    }

    /// <summary>
    /// Places an obstruction hole on a member. Width and depth come from the obstruction, a circle
    /// uses its width for both, and the slope is kept only strictly between -89 and 89 degrees, so
    /// 90 gives 0. Vertical members take the member's smallest X and a Y relative to the board's
    /// bottom; other members take X along the member and the obstruction's Y. Justification strings
    /// must match exactly; for unmatched values the defaults stay, and ZLocation is not set.
    /// </summary>
    private static void setFeature(IHoleFeature feature, Units units, IPanelObstruction panelObstruction, bool memberIsVertical, float memberSmallestX,
      float memberWidth, float memberSlope, float boardBottomY, FPoint obstructionPoint)
    {
      var obstructionThickness = memberWidth / 2; // Assuming obstruction is at center of member.
      feature.Width = units.GetInches(panelObstruction.Width);
      feature.Height = units.GetInches(panelObstruction.Depth);
      if (panelObstruction.PanelObstructionShape == PanelObstructionCrossSection.Circle)
      {
        feature.Height = feature.Width;
      }
      feature.Slope = 0;
      if (memberSlope > -89 && memberSlope < 89) feature.Slope = memberSlope;
      feature.XLocation = memberIsVertical ?  units.GetInches(memberSmallestX) : units.GetInches(obstructionPoint.X - memberSmallestX);
      feature.YLocation = memberIsVertical ? units.GetInches(obstructionPoint.Y) - boardBottomY : units.GetInches(obstructionPoint.Y);

      if (memberIsVertical)
      {
        if (panelObstruction.VerticalJustification == "Center")
        {
          feature.YLocation = units.GetInches(obstructionPoint.Y) - boardBottomY;
        }
        else if (panelObstruction.VerticalJustification == "Top")
        {
          // Top and Bottom shift the centre by half the obstruction width: a centre at 50 with
          // width 4 gives 48 for Top and 52 for Bottom, before conversion.
          feature.YLocation = units.GetInches(obstructionPoint.Y - panelObstruction.Width / 2) - boardBottomY;
        }
        else if (panelObstruction.VerticalJustification == "Bottom")
        {
          feature.YLocation = units.GetInches(obstructionPoint.Y + panelObstruction.Width / 2) - boardBottomY;
        }
      }
      else
      {
        if (panelObstruction.VerticalJustification == "Center")
        {
          feature.XLocation = feature.XLocation;
        }
        else if (panelObstruction.VerticalJustification == "Top")
        {
          feature.XLocation = feature.XLocation + units.GetInches(panelObstruction.Width / 2);
        }
        else if (panelObstruction.VerticalJustification == "Bottom")
        {
          feature.XLocation = feature.XLocation - units.GetInches(panelObstruction.Width / 2);
        }
      }
      // Depth into the member is half the member width, moved by half the obstruction width for
      // Left or Right.
      if (panelObstruction.HorizontalJustification == "Center")
      {
        feature.ZLocation = units.GetInches(obstructionThickness);
      }
      else if (panelObstruction.HorizontalJustification == "Left")
      {
        feature.ZLocation = units.GetInches(obstructionThickness - panelObstruction.Width / 2);
      }
      else if (panelObstruction.HorizontalJustification == "Right")
      {
        feature.ZLocation = units.GetInches(obstructionThickness + panelObstruction.Width / 2);
      }
    }

    /// <summary>
    /// Places a gang box hole. X is the distance from whichever end of the wall's centre segment is
    /// its start, Y is the vertical offset adjusted for justification, and Z is half the box depth.
    /// When routing tolerance is on, each positive tolerance enlarges the hole and applies its
    /// offset. Size is written only when the feature is a SimpleHoleFeature.
    /// </summary>
    private static void SetFeature(IHoleFeature feature, Units units, IGangBox gangBox)
    {
      float verticalOffset = gangBox.Properties.VerticalOffset; // vertical placement measured from bottom of member
      var placementPointFromWallStart = gangBox.ContainingWall.StartsAtRightEnd ? gangBox.ContainingWall.CenterSegment.EndPoint.Distance(gangBox.PlacementLocation.Point2D()) :
              gangBox.ContainingWall.CenterSegment.StartPoint.Distance(gangBox.PlacementLocation.Point2D());

      // Bottom lowers the offset by half the box height and Top raises it, so an offset of 12 with
      // a height of 4 becomes 10 or 14 before conversion.
      if (gangBox.Properties.VerticalJustification.Equals(VerticalJustification.Bottom))
      {
        verticalOffset -= gangBox.Properties.GangBoxMaterialHeight / 2;
      }
      else if (gangBox.Properties.VerticalJustification.Equals(VerticalJustification.Top))
      {
        verticalOffset += gangBox.Properties.GangBoxMaterialHeight / 2;
      }

      feature.XLocation = units.GetInches(placementPointFromWallStart);
      feature.YLocation = units.GetInches(verticalOffset);
      feature.ZLocation = units.GetInches(gangBox.Properties.GangBoxMaterialDepth / 2);
      feature.Slope = 0;

      float width = gangBox.Properties.GangBoxMaterialWidth;
      float height = gangBox.Properties.GangBoxMaterialHeight;

      if (feature is SimpleHoleFeature sHoleFeature)
      {
        // Add routing tolerance
        if (gangBox.Properties.IncludeRoutingTolerance)
        {
          // Circular holes grow by the diameter tolerance in both directions; rectangular ones
          // grow by the vertical and horizontal tolerances independently, each with its own
          // offset.
          if (sHoleFeature.IsCircular)
          {
            if (gangBox.Properties.DiameterTolerance.IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
              height += gangBox.Properties.DiameterTolerance;
              width += gangBox.Properties.DiameterTolerance;

              if (gangBox.Properties.ToleranceVerticalOffset.IsNotZero(Units.ToleranceDistance))
              {
                var verticalOffSetInches = units.GetInches(gangBox.Properties.ToleranceVerticalOffset);
                feature.YLocation += verticalOffSetInches;
              }

              if (gangBox.Properties.ToleranceHorizontalOffset.IsNotZero(Units.ToleranceDistance))
              {
                var horizontalOffSetInches = units.GetInches(gangBox.Properties.ToleranceHorizontalOffset);
                feature.XLocation += horizontalOffSetInches;
              }
            }
          }
          else
          {
            if (gangBox.Properties.VerticalTolerance.IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
              height += gangBox.Properties.VerticalTolerance;

              if (gangBox.Properties.ToleranceVerticalOffset.IsNotZero(Units.ToleranceDistance))
              {
                var verticalOffSetInches = units.GetInches(gangBox.Properties.ToleranceVerticalOffset);
                feature.YLocation += verticalOffSetInches;
              }
            }
            if (gangBox.Properties.HorizontalTolerance.IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
              width += gangBox.Properties.HorizontalTolerance;

              if (gangBox.Properties.ToleranceHorizontalOffset.IsNotZero(Units.ToleranceDistance))
              {
                var horizontalOffSetInches = units.GetInches(gangBox.Properties.ToleranceHorizontalOffset);
                feature.XLocation += horizontalOffSetInches;
              }
            }
          }

        }

        sHoleFeature.Width = units.GetInches(width);
        sHoleFeature.Height = units.GetInches(height);
      }
    }

    /// <summary>
    /// Copies the lifting point position into the hole and uses its Width and Depth as the hole's
    /// width and height; the slope is always 0.
    /// </summary>
    private static void setFeature(IHoleFeature feature, LiftingPointObj liftingPointObj)
    {
      feature.XLocation = liftingPointObj.Point.X;
      feature.YLocation = liftingPointObj.Point.Y;
      feature.ZLocation = liftingPointObj.Point.Z;
      feature.Slope = 0;
      if (feature is RectangularHoleFeature rect)
      {
        rect.Width = liftingPointObj.Width;
        rect.Height = liftingPointObj.Depth;
      }
      else if (feature is CircularHoleFeature circular)
      {
        circular.Width = liftingPointObj.Width;
        circular.Height = liftingPointObj.Depth;
      }
    }


    /// <summary>
    /// Top plates try every PlateType value in enum order; bottom plates try only the five bottom
    /// and sole types listed.
    /// </summary>
    private System.Collections.Generic.IEnumerable<PlateType> GetContextPlateTypes(bool isTopPlate)
    {
      if (isTopPlate)
      {
        foreach (PlateType type in Enum.GetValues(typeof(PlateType)))
          yield return type;
      }
      else
      {
        yield return PlateType.BottomPlate;
        yield return PlateType.Sole;
        yield return PlateType.DoubleBottomPlate;
        yield return PlateType.TripleBottomPlate;
        yield return PlateType.DoubleBottomPlateWithThirdGirt;
      }
    }

    /// <summary>
    /// Cleans each polygon and unions it into the running result, keeping only the first polygon of
    /// each union. A union that returns nothing resets the result, so the next polygon starts over.
    /// Returns null for empty input, otherwise the cleaned result.
    /// </summary>
    private Daldaren.Geometry.PolygonN GetPolygonsUnion(Daldaren.Geometry.PolygonN[] polygons)
    {
      Daldaren.Geometry.PolygonN pr = null;
      foreach (var polygon in polygons)
      {
        var wPoly = GetPolyWithoutUnnecessaryPoints(polygon);
        if (wPoly != null)
          pr = pr == null ? wPoly : PolygonN.Union(pr, wPoly, false).Cast<PolygonN>().FirstOrDefault();
      }
      if (pr == null) return pr;
      return GetPolyWithoutUnnecessaryPoints(pr);
    }


    /// <summary>
    /// Sets the four hold-back values from the difference between the bounding box of all sheet
    /// polygons and the wall's plate rectangle, both in inches. In a WPF Rect, Bottom is the larger
    /// Y, which in the elevation is the physical top. Positive values mean the sheets extend past
    /// the plates: plates spanning X 0 to 120 with sheets from -0.5 to 120 give a left value of 0.5
    /// and a right value of 0. A wall without sheets gets all zeros.
    /// </summary>
    private void GetSheathingOverHang(ref PanelObj pnlObj, IWoodWall wall, System.Windows.Rect wallRectangle)
    {
      Rect sheetPolyChildRect = Rect.Empty;
      foreach (IEntity ientity in wall.Entities.Filter(true, typeof(ISheetMember)))
      {
        ISheetMember sheetMember = (ISheetMember)ientity;
        PolygonN sheetPoly = sheetMember.SheetPolygon;
        if (wall.StartsAtRightEnd)
          sheetPoly = wall.MirrorElevation(sheetPoly);
        sheetPoly.MakeClockwiseOrAntiClockwise(true);

        foreach (FPoint point in sheetPoly.Points)
        {
          float x = _units.GetInches(point.X);
          float y = _units.GetInches(point.Y);
          sheetPolyChildRect = Rect.Union(sheetPolyChildRect, new Point(x, y));
        }
      }
      pnlObj.LeftEdgeHoldBack = 0;
      pnlObj.RightEdgeHoldBack = 0;
      pnlObj.TopEdgeHoldBack = 0;
      pnlObj.BotEdgeHoldBack = 0;
      if (!sheetPolyChildRect.IsEmpty)
      {
        pnlObj.LeftEdgeHoldBack = (float)(wallRectangle.BottomLeft.X - sheetPolyChildRect.BottomLeft.X);
        pnlObj.RightEdgeHoldBack = (float)(sheetPolyChildRect.BottomRight.X - wallRectangle.BottomRight.X);
        pnlObj.TopEdgeHoldBack = (float)(sheetPolyChildRect.BottomLeft.Y - wallRectangle.BottomLeft.Y);
        pnlObj.BotEdgeHoldBack = (float)(wallRectangle.TopLeft.Y - sheetPolyChildRect.TopLeft.Y);
      }
    }

    /// <summary>
    /// Adds each tie plate associated with the wall as a loose member, unless its ID is already in
    /// the set. Every other wood wall the plate depends on is appended to dependencies and named in
    /// OtherPanels, comma-separated. A non-blank markup label replaces the board label. The
    /// support-mark bounds are widened before the elevation check, so a board rejected by that
    /// check still widens them.
    /// </summary>
    private void GetWallTiePlatesData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, ref List<Daldaren.Entity.IWall> dependencies, ref HashSet<string> wallMemberIDSet, Settings.SchemeDef options)
    {

      foreach (ITiePlates tiePlate in wall.AssociatedTiePlates(true))
      {
        Daldaren.Entity.TiePlates member = (Daldaren.Entity.TiePlates)tiePlate;
        if (wallMemberIDSet.Contains(member.ID.ToString().ToUpper()))
          continue;

        BoardObj obj = new BoardObj();
        try
        {
          foreach (IEntity dependency in member.Dependencies)
          {
            if (dependency is Daldaren.Entity.IWoodWall && !(dependency as Daldaren.Entity.IWoodWall).Equals(wall))
            {
              dependencies.Add(dependency as Daldaren.Entity.IWall);
              obj.OtherPanels += (obj.OtherPanels.Length > 0 ? "," : "") + (dependency as Daldaren.Entity.IWoodWall).EntityName;
            }
          }

          obj.BoardGuid = member.Properties.TiePlateMaterialSelector.SelectedInstanceMaterial.ID.ToString();
          obj.Material.BoardGuid = obj.BoardGuid;
          obj.JobId = pnlObj.JobId;
          obj.LevelId = pnlObj.LevelId;
          obj.LevelNo = pnlObj.LevelNo;
          obj.BundleId = pnlObj.BundleId;
          obj.BundleName = pnlObj.BundleName;
          obj.PanelId = pnlObj.PanelId;
          obj.WallName = pnlObj.WallName;
          obj.IsLooseMember = 1;
          GetMemberData(ref obj, member, wall, ref partIndex, facilityAccessor, options);
          var pmd = member.GetPlateMarkupDetails();
          if (pmd != null)
          {
            // Adding a space before Trim lets a null label count as blank, so the existing label
            // is kept.
            obj.Label = (pmd.Label + " ").Trim().Length > 0 ? pmd.Label : obj.Label;
            obj.WallEnd = GetCorrectedPlateMarkupWalEnd(pmd, true);
          }

          pnlObj.SupportMarkMinBound = Math.Min(pnlObj.SupportMarkMinBound, obj.StartX);
          pnlObj.SupportMarkMaxBound = Math.Max(pnlObj.SupportMarkMaxBound, obj.EndX);
          if (obj.ElevationView.Count < 4) throw new ApplicationException("Elevation view must have at least 4 points");

          pnlObj.LooseMembers.Add(obj);
          wallMemberIDSet.Add(member.ID.ToString().ToUpper());
        }
        catch (Exception ex)
        {
          AddExceptionToList(ex, "GetWallTiePlatesData", wall.EntityName, obj.FamilyMemberName, obj.Label);
        }
      }
    }
    /// <summary>
    /// Adds every sill plate member of each sill plate in the wall as a loose member, unless its ID
    /// is already in the set. Geometry is measured from the member's parent wall, and the markup
    /// label and wall end come from that wall. Each board widens the panel's support-mark bounds
    /// before the elevation check, which rejects boards with fewer than four points.
    /// </summary>
    private void GetWallSillPlatesData(ref PanelObj pnlObj, Daldaren.ServiceInterfaces.IEntityContainer wall, ref int partIndex, IFacilityAccessor facilityAccessor, ref HashSet<string> wallMemberIDSet, Settings.SchemeDef options)
    {
      foreach (IEntity sp in wall.Entities.Filter(true, typeof(Daldaren.Entity.SillPlate)))
      {
        Daldaren.Entity.SillPlate sillPlate = (Daldaren.Entity.SillPlate)sp;
        foreach (IEntity bwm in sillPlate.Entities.Filter(true, typeof(Daldaren.Entity.BaseWallMember)))
        {
          Daldaren.Entity.BaseWallMember member = (Daldaren.Entity.BaseWallMember)bwm;

          if (wallMemberIDSet.Contains(member.ID.ToString().ToUpper()))
            continue;

          BoardObj obj = new BoardObj();
          try
          {
            obj.BoardGuid = member.Properties.MaterialPicker.SelectedInstanceMaterial.ID.ToString();
            obj.Material.BoardGuid = obj.BoardGuid;
            // Identity fields are set after GetMemberData, so any error recorded inside it is
            // tagged with the board's empty wall name.
            GetMemberData(ref obj, member, member.ParentWall, ref partIndex, facilityAccessor, options);

            obj.JobId = pnlObj.JobId;
            obj.LevelId = pnlObj.LevelId;
            obj.LevelNo = pnlObj.LevelNo;
            obj.BundleId = pnlObj.BundleId;
            obj.BundleName = pnlObj.BundleName;
            obj.PanelId = pnlObj.PanelId;
            obj.WallName = pnlObj.WallName;
            obj.IsLooseMember = 1;
            var pmd = member.ParentWall.GetPlateMarkupDetails(member);
            if (pmd != null)
            {
              obj.Label = (pmd.Label + " ").Trim().Length > 0 ? pmd.Label : obj.Label;
              obj.WallEnd = GetCorrectedPlateMarkupWalEnd(pmd, member.ParentWall.StartsAtRightEnd);
            }

            pnlObj.SupportMarkMinBound = Math.Min(pnlObj.SupportMarkMinBound, obj.StartX);
            pnlObj.SupportMarkMaxBound = Math.Max(pnlObj.SupportMarkMaxBound, obj.EndX);
            if (obj.ElevationView.Count < 4) throw new ApplicationException("Elevation view must have at least 4 points");

            pnlObj.LooseMembers.Add(obj);
            wallMemberIDSet.Add(member.ID.ToString().ToUpper());
          }
          catch (Exception ex)
          {
            AddExceptionToList(ex, "GetWallSillPlatesData", pnlObj.WallName, obj.FamilyMemberName, obj.Label);
          }
        }
      }
    }

    /// <summary>
    /// Exports the plate members of every Plates entity, row by plate type, collecting them in
    /// local lists and adding them to the panel at the end. Outer plate rows respect each member's
    /// loose flag; other rows are always treated as attached. Boards with three or fewer elevation
    /// points are dropped and their IDs stay out of the set, so a later helper may still export
    /// them. An uncaught error discards every plate gathered so far for the wall.
    /// </summary>
    private void GetPlatesData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, ref HashSet<string> wallMemberIDSet, Settings.SchemeDef options)
    {
      try
      {
        List<BoardObj> subassemblyBoards = new List<BoardObj>();
        List<BoardObj> looseBoards = new List<BoardObj>();

        foreach (Daldaren.Entity.Plates plates in wall.Entities.GetAllEntitiesOfType(typeof(Daldaren.Entity.Plates), true))
        {
          foreach (PlateType contextPlateType in GetContextPlateTypes(plates.IsTopPlate()))
          {
            if (plates.IsTopPlate() || contextPlateType != PlateType.BottomPlateWithThirdGirt)
            {
              // A plate type the Plates entity does not hold yields a null row and is skipped.
              PlateRow row = plates.GetPlateRow(contextPlateType);
              if (row != null)
              {
                if (row is Daldaren.Entity.OuterPlateRow)
                {
                  Daldaren.Entity.OuterPlateRow outerPlateRow = row as Daldaren.Entity.OuterPlateRow;
                  foreach (Daldaren.Entity.IWoodWallMember iwm in outerPlateRow.Entities.Filter(true, typeof(Daldaren.Entity.IWoodWallMember)))
                  {
                    if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()))
                      continue;
                    BoardObj obj = new BoardObj();
                    int isLoose = (iwm.IsLooseMember ? 1 : 0);
                    GetPlateBoardInfo(ref pnlObj, ref obj, iwm, wall, ref partIndex, facilityAccessor, options);

                    // Sets the loose flag and, for multi-plate members, the multi-plate family
                    // code and name.
                    ModifyPlateFamilyMember(ref obj, iwm.Type, row.PlateType, isLoose);

                    if (obj.ElevationView.Count > 3)
                    {
                      // Obstruction holes are added only after the elevation view has passed the
                      // point check, since that step reads the view's lowest Y.
                      GetObstructionElevationView(ref obj, wall, iwm, _units);
                      wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());
                      if (!iwm.IsLooseMember)
                        subassemblyBoards.Add(obj);
                      else
                        looseBoards.Add(obj);
                    }
                  }
                }
                else
                {
                  foreach (Daldaren.Entity.IWoodWallMember iwm in row.Entities.Filter(true, typeof(Daldaren.Entity.IWoodWallMember)))
                  {
                    if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()))
                      continue;

                    BoardObj obj = new BoardObj();
                    GetPlateBoardInfo(ref pnlObj, ref obj, iwm, wall, ref partIndex, facilityAccessor, options);
                    ModifyPlateFamilyMember(ref obj, iwm.Type, row.PlateType, 0);

                    if (obj.ElevationView.Count > 3)
                    {
                      GetObstructionElevationView(ref obj, wall, iwm, _units);
                      subassemblyBoards.Add(obj);
                      wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());
                    }
                  }
                }
              }
            }
          }
        }
        if (subassemblyBoards.Count > 0)
        {
          pnlObj.Boards.AddRange(subassemblyBoards);
        }
        if (looseBoards.Count > 0)
        {
          pnlObj.LooseMembers.AddRange(looseBoards);
        }
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetPlatesData", wall.EntityName, "Plates", "");
      }
    }


    /// <summary>
    /// Always stores the loose flag. The family code is changed only for top and bottom
    /// multi-plates outside the excluded member types and the third-girt plate type; every other
    /// plate keeps the code set by GetMemberData.
    /// </summary>
    private void ModifyPlateFamilyMember(ref BoardObj board, MemberType memberType, PlateType plateType, int loose)
    {
      board.IsLooseMember = loose;
      if (memberType == MemberType.BeamOrPanelPlate || memberType == MemberType.BlockingWithContinuousNew || memberType == MemberType.BlockingWithContinuous || memberType == MemberType.DGLAM)
        return;

      // Okay for 3-Ply top plates to have member type of Blocking. 3rd plate in OuterPlateRow.
      if (plateType == PlateType.DoubleBottomPlateWithThirdGirt)
        return;

      if (memberType == MemberType.BottomMultiPlate)
      {
        board.FamilyMember = (int)BoardLabel.EHXFutCode.MultiplateBottomType;// 106;
        board.FamilyMemberName = "BottomMultiPlate";
      }
      else if (memberType == MemberType.TopMultiPlate)
      {
        board.FamilyMember = (int)BoardLabel.EHXFutCode.MultiplateTopType;//105;
        board.FamilyMemberName = "TopMultiPlate";
      }
    }

    /// <summary>
    /// Fills a plate board's identity, plate flag, markup wall end and member data, then widens the
    /// panel's support-mark bounds with the board's X extent. The plate flag must be set before
    /// GetMemberData, because it skips the precut lookup for plates.
    /// </summary>
    private void GetPlateBoardInfo(ref PanelObj pnlObj, ref BoardObj board, Daldaren.Entity.IWoodWallMember member, Daldaren.Entity.IWoodWall wall,
     ref int partIndex, IFacilityAccessor facilityAccessor, Settings.SchemeDef options)
    {
      board.BoardGuid = member.MaterialListEntry.ID.ToString();
      board.Material.BoardGuid = board.BoardGuid;
      board.JobId = pnlObj.JobId;
      board.LevelId = pnlObj.LevelId;
      board.LevelNo = pnlObj.LevelNo;
      board.BundleId = pnlObj.BundleId;
      board.BundleName = pnlObj.BundleName;
      board.PanelId = pnlObj.PanelId;
      board.WallName = pnlObj.WallName;
      board.IsPlate = true;
      var pmd = wall.GetPlateMarkupDetails(member);
      if (pmd != null)
      {
        board.Label = (pmd.Label + " ").Trim().Length > 0 ? pmd.Label : board.Label;
        board.WallEnd = GetCorrectedPlateMarkupWalEnd(pmd, wall.StartsAtRightEnd);
      }
      GetMemberData(ref board, member, wall, ref partIndex, facilityAccessor, options);

      pnlObj.SupportMarkMinBound = Math.Min(pnlObj.SupportMarkMinBound, board.StartX);
      pnlObj.SupportMarkMaxBound = Math.Max(pnlObj.SupportMarkMaxBound, board.EndX);
    }

    /// <summary>
    /// Exports each direct component of the wall. The component gets a family code by type, and its
    /// cut-list members that are not loose and not yet exported become boards. Plates, soles and
    /// multi-ply common studs are skipped, because other helpers handle them. Components that hold
    /// several members and are not reset below become a SubAssemblyObj, along with any rough
    /// opening boards, when they end up with at least one board. The other components add their
    /// boards straight to the panel.
    /// </summary>
    private void GetSubComponentData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor, ref HashSet<string> wallMemberIDSet, List<Daldaren.Entity.WoodWallTrussHeader> trussHeaders, Settings.SchemeDef options)
    {
      foreach (IWoodWallComponent subComponent in wall.GetAllEntitiesOfType(typeof(IWoodWallComponent), false))
      {
        try
        {
          // Exceptions - bypass adding component and it's members to subassemblyboards to avoid memory dublication issues
          bool bypass = false;

          SubAssemblyObj subAssemblyObj = new SubAssemblyObj();
          subAssemblyObj.JobId = pnlObj.JobId;
          subAssemblyObj.LevelId = pnlObj.LevelId;
          subAssemblyObj.LevelNo = pnlObj.LevelNo;
          subAssemblyObj.BundleId = pnlObj.BundleId;
          subAssemblyObj.BundleName = pnlObj.BundleName;
          subAssemblyObj.PanelId = pnlObj.PanelId;
          subAssemblyObj.WallName = pnlObj.WallName;
          subAssemblyObj.SubAssemblyId = subComponent.ID.ToString();
          subAssemblyObj.SubAssemblyIndex = pnlObj.SubAssemblies.Count + 1;
          subAssemblyObj.SubAssemblyName = subComponent.EntityName;
          subAssemblyObj.FamilyMemberName = subComponent.EntityName;
          subAssemblyObj.PartCount = subComponent.InternalEntities.Count;
          subAssemblyObj.BoardFeet = OutputFormat.RoundAndTruncate(0.0f);

          float subMinStartX = float.MaxValue;
          float subMaxEndX = float.MinValue;
          float offsetRefX = 0;
          float offsetRefY = 0;

          // More than one internal entity marks the component as a subassembly; the switch below
          // clears this for common studs and unlisted component types.
          bool isSubcomponentMultipleMembers = subComponent.InternalEntities.Count > 1;
          switch (subComponent.ComponentTypeName)
          {
            case WoodWallComponent.Junction:
              IJunction junction = subComponent as IJunction;
              subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.UserHardwareType;
              // A junction is coded as a ladder when it has rungs or flat rungs, or when its name
              // contains LADDER in any case.
              if (junction.Properties.ContainsRungs || junction.Properties.ContainsFlatRungs)
              {
                subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.LadderType;
              }
              else if (subComponent.EntityName.ToUpper().Contains("LADDER"))
              {
                subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.LadderType;
              }
              break;
            case WoodWallComponent.Opening:
              IOpeningAssembly openingAssembly = subComponent as IOpeningAssembly;
              if (openingAssembly != null)
              {
                // Rough openings are added as boards of the subassembly, with offsets of 0 so
                // their geometry stays in wall coordinates.
                GetRoughOpeningData(ref subAssemblyObj, wall, openingAssembly.ContainedRoughOpening, offsetRefX, offsetRefY, ref partIndex);
                subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.OpeningType;
              }
              else
              {
                CustomComponent customComponent = subComponent as CustomComponent;
                foreach (IRoughOpening ro in customComponent.ContainedRoughOpenings)
                {
                  GetRoughOpeningData(ref subAssemblyObj, wall, ro, offsetRefX, offsetRefY, ref partIndex);
                }
                subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.OpeningType;
              }

              break;
            case WoodWallComponent.Subassembly:
              {
                Daldaren.Entity.Subassembly subassembly = subComponent as Daldaren.Entity.Subassembly;
                if (subassembly.Template.Properties.IsOpening)
                {
                  subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.OpeningType;
                  foreach (Daldaren.Entity.IRoughOpening ro in subassembly.ContainedRoughOpenings)
                  {
                    GetRoughOpeningData(ref subAssemblyObj, wall, ro, offsetRefX, offsetRefY, ref partIndex);
                  }
                }
                else
                {
                  subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.UserHardwareType;

                  // A multi-member subassembly whose non-loose members all have exactly the same
                  // length as the first is coded as a header: three 8 ft members qualify, 8 ft and
                  // 7 ft do not.
                  if (isSubcomponentMultipleMembers)
                  {
                    bool onlyHeaders = true;
                    float firstLength = -1;
                    foreach (IWoodWallMember member in subComponent.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
                    {
                      if (member.IsLooseMember)
                        continue;

                      if (firstLength == -1)
                      {
                        firstLength = member.MaterialListEntry.length;
                      }
                      else
                      {
                        onlyHeaders = onlyHeaders && firstLength.Equals(member.MaterialListEntry.length);
                      }
                    }
                    if (onlyHeaders)
                    {
                      subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.HeaderType;
                    }
                  }
                }
                break;
              }
            case WoodWallComponent.Header:
            case WoodWallComponent.BearingHeader:
            case WoodWallComponent.WindowHeader:
              subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.UserHardwareType;
              break;
            case WoodWallComponent.StripBrace:
              subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.FlatagType; // ShopNet always expects slope values for this subassembly
              break;
            case WoodWallComponent.CommonStuds:
              // Single-ply common studs go straight to the panel; multi-ply ones are skipped here
              // because GetMultiPlyCommonStudsData already exported them.
              isSubcomponentMultipleMembers = false;
              if (wall.CommonStudsComponent.Properties.StudPly != 1)
              {
                bypass = true;
              }
              break;
            case WoodWallComponent.BottomPlate:
            case WoodWallComponent.Sole:
              bypass = true;
              break;
            default:
              isSubcomponentMultipleMembers = false;
              break;
          }
          if (bypass) continue;

          // Truss headers are collected without exporting them here;
          // GetTrussDesignSubComponentData turns them into subassemblies after this method
          // returns.
          foreach (WoodWallTrussHeader trussHeader in subComponent.GetAllEntitiesOfType(typeof(WoodWallTrussHeader), false))
          {
            trussHeaders.Add(trussHeader);
          }

          foreach (IWoodWallMember iwm in wall.GetAllEntitiesInCutlistOfType(subComponent.Entities, true, typeof(IWoodWallMember)))
          {
            // Loose members are left for the helpers that export loose members.
            if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()) || iwm.IsLooseMember)
              continue;

            BoardObj obj = new BoardObj();
            try
            {
              obj.BoardGuid = iwm.MaterialListEntry.ID.ToString();
              obj.Material.BoardGuid = obj.BoardGuid;
              obj.JobId = pnlObj.JobId;
              obj.LevelId = pnlObj.LevelId;
              obj.LevelNo = pnlObj.LevelNo;
              obj.BundleId = pnlObj.BundleId;
              obj.BundleName = pnlObj.BundleName;
              obj.PanelId = pnlObj.PanelId;
              obj.WallName = pnlObj.WallName;
              obj.IsLooseMember = 0;

              GetMemberData(ref obj, iwm, wall, ref partIndex, facilityAccessor, options);

              GetObstructionElevationView(ref obj, wall, iwm, _units);

              if (isSubcomponentMultipleMembers)
              {
                obj.SubAssemblyId = subAssemblyObj.SubAssemblyId;
                obj.SubAssemblyIndex = subAssemblyObj.SubAssemblyIndex;
                subAssemblyObj.BoardFeet += obj.BoardFeet;
                // The subassembly's start and stop are the smallest and largest member X in
                // inches.
                subMinStartX = Math.Min(subMinStartX, _units.GetInches(iwm.SmallestX));
                subMaxEndX = Math.Max(subMaxEndX, _units.GetInches(iwm.GreatestX));

                if (obj.ElevationView.Count < 4)
                  throw new ApplicationException("Elevation view must have at least 4 points");

                subAssemblyObj.Boards.Add(obj);
                wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());

              }
              else
              {
                // A standalone continuous-blocking member is exported with the blocking code
                // instead of the code GetMemberData gave it.
                if (iwm.Type == MemberType.BlockingWithContinuous)
                {
                  obj.FamilyMember = (int)BoardLabel.EHXFutCode.GABlockingType;
                }
                if (obj.ElevationView.Count < 4)
                  throw new ApplicationException("Elevation view must have at least 4 points");

                pnlObj.Boards.Add(obj);
                wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());
              }

            }
            catch (Exception ex)
            {
              AddExceptionToList(ex, "GetSubComponentData", wall.EntityName, obj.FamilyMemberName, obj.Label);
            }
          }
          // A component that produced no boards, for example one whose members were all exported
          // earlier, adds no subassembly.
          if (subAssemblyObj.Boards.Count > 0)
          {
            subAssemblyObj.BoardFeet = OutputFormat.RoundAndTruncate(subAssemblyObj.BoardFeet);
            System.Windows.Size size = WallUtils.GetComponentSize(subComponent);
            subAssemblyObj.Width = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Width));
            subAssemblyObj.Height = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Height));
            subAssemblyObj.Start = OutputFormat.RoundAndTruncate(subMinStartX);
            subAssemblyObj.Stop = OutputFormat.RoundAndTruncate(subMaxEndX);
            pnlObj.SubAssemblies.Add(subAssemblyObj);
          }
        }
        catch (Exception ex)
        {
          AddExceptionToList(ex, "GetSubComponentData", wall.EntityName, subComponent.EntityName, subComponent.EntityName);
        }
      }
    }

    /// <summary>
    /// Turns each truss header collected by GetSubComponentData into a subassembly of its truss
    /// design members, skipping IDs already in the set. Unlike GetSubComponentData, the subassembly
    /// is added even when it has no boards, and there is no elevation point check. Start and stop
    /// come from the members' simple polygon extents in inches.
    /// </summary>
    private void GetTrussDesignSubComponentData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int partIndex, IFacilityAccessor facilityAccessor,
      ref HashSet<string> wallMemberIDSet, List<Daldaren.Entity.WoodWallTrussHeader> trussHeaders, Settings.SchemeDef options)
    {
      foreach (Daldaren.Entity.WoodWallTrussHeader subComponent in trussHeaders)
      {
        try
        {
          SubAssemblyObj subAssemblyObj = new SubAssemblyObj();
          subAssemblyObj.JobId = pnlObj.JobId;
          subAssemblyObj.LevelId = pnlObj.LevelId;
          subAssemblyObj.LevelNo = pnlObj.LevelNo;
          subAssemblyObj.BundleId = pnlObj.BundleId;
          subAssemblyObj.BundleName = pnlObj.BundleName;
          subAssemblyObj.PanelId = pnlObj.PanelId;
          subAssemblyObj.WallName = pnlObj.WallName;
          subAssemblyObj.SubAssemblyId = subComponent.ID.ToString();
          subAssemblyObj.SubAssemblyIndex = pnlObj.SubAssemblies.Count + 1;
          subAssemblyObj.SubAssemblyName = subComponent.EntityName;
          subAssemblyObj.FamilyMemberName = subComponent.EntityName;
          subAssemblyObj.PartCount = subComponent.InternalEntities.Count;
          subAssemblyObj.BoardFeet = OutputFormat.RoundAndTruncate(0.0f);

          float subMinStartX = float.MaxValue;
          float subMaxEndX = float.MinValue;
          subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.TrussDesignWallType;

          foreach (Daldaren.Entity.TrussDesignWoodMember iwm in subComponent.TrussDesignEntities.GetAllEntitiesOfType(typeof(Daldaren.Entity.TrussDesignWoodMember), true))
          {
            if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()))
              continue;

            BoardObj obj = new BoardObj();
            try
            {
              obj.BoardGuid = iwm.ID.ToString();
              obj.Material.BoardGuid = obj.BoardGuid;
              obj.JobId = pnlObj.JobId;
              obj.LevelId = pnlObj.LevelId;
              obj.LevelNo = pnlObj.LevelNo;
              obj.BundleId = pnlObj.BundleId;
              obj.BundleName = pnlObj.BundleName;
              obj.PanelId = pnlObj.PanelId;
              obj.WallName = pnlObj.WallName;
              obj.IsLooseMember = 0;

              GetMemberData(ref obj, iwm, wall, ref partIndex, facilityAccessor, options);
              obj.SubAssemblyId = subAssemblyObj.SubAssemblyId;
              obj.SubAssemblyIndex = subAssemblyObj.SubAssemblyIndex;
              subAssemblyObj.BoardFeet += obj.BoardFeet;
              subMinStartX = Math.Min(subMinStartX, _units.GetInches(iwm.SimplePolygon.Left()));
              subMaxEndX = Math.Max(subMaxEndX, _units.GetInches(iwm.SimplePolygon.Right()));

              subAssemblyObj.Boards.Add(obj);
              wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());
            }
            catch (Exception ex)
            {
              AddExceptionToList(ex, "GetTrussDesignSubComponentData", wall.EntityName, obj.FamilyMemberName, obj.Label);
            }

          }
          subAssemblyObj.BoardFeet = OutputFormat.RoundAndTruncate(subAssemblyObj.BoardFeet);
          System.Windows.Size size = WallUtils.GetComponentSize(subComponent);
          subAssemblyObj.Width = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Width));
          subAssemblyObj.Height = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Height));
          subAssemblyObj.Start = OutputFormat.RoundAndTruncate(subMinStartX);
          subAssemblyObj.Stop = OutputFormat.RoundAndTruncate(subMaxEndX);
          pnlObj.SubAssemblies.Add(subAssemblyObj);
        }
        catch (Exception ex)
        {
          AddExceptionToList(ex, "GetTrussDesignSubComponentData", wall.EntityName, subComponent.EntityName, subComponent.EntityName);
        }
      }
    }
    /// <summary>
    /// Stores the calling function, entity, family member and label in the exception's Data before
    /// queuing it. Recording the same exception twice overwrites these keys and adds it to the list
    /// twice.
    /// </summary>
    private void AddExceptionToList(Exception ex, string function, string entity, string familyMemberName, string label)
    {
      ex.Data["Function"] = function;
      ex.Data["Entity"] = entity;
      ex.Data["FamilyMember"] = familyMemberName;
      ex.Data["Label"] = label;
      _exceptions.Add(ex);
    }

    /// <summary>
    /// For a common-stud component whose ply is not 1, groups the non-loose members into plies. A
    /// member joins the first group that already holds a member whose first elevation polygon
    /// touches its own; otherwise it starts a new group. Groups are never merged, so with A
    /// touching B and B touching C, visiting A, C, B gives the groups {A, B} and {C}. Groups of two
    /// or more become a HeaderType subassembly; single members go to the panel with panel
    /// obstruction holes.
    /// </summary>
    private void GetMultiPlyCommonStudsData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int PartIndex, IFacilityAccessor facilityAccessor, ref HashSet<string> wallMemberIDSet, Settings.SchemeDef options)
    {
      try
      {
        // Walls with multi-ply studs should display each ply stud perimeter separately as they may not be perfectly nailed together, this may need to be revisited.
        foreach (IWoodWallComponent subComponent in wall.GetAllEntitiesOfType(typeof(IWoodWallComponent), false))
        {
          if (subComponent.ComponentTypeName != WoodWallComponent.CommonStuds || wall.CommonStudsComponent.Properties.StudPly == 1) continue;

          List<List<IWoodWallMember>> lstWoodWallMbrs = new List<List<IWoodWallMember>>();
          foreach (IWoodWallMember member in subComponent.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
          {
            if (member.IsLooseMember) continue;

            bool traversed = false;
            foreach (List<IWoodWallMember> wms in lstWoodWallMbrs)
            {
              foreach (IWoodWallMember wm in wms)
              {
                if (member.ID == wm.ID) { traversed = true; }
              }
            }

            if (!traversed)
            {
              bool passed = false;
              foreach (List<IWoodWallMember> wms in lstWoodWallMbrs)
              {
                foreach (IWoodWallMember wm in wms)
                {
                  if (wm.ID != member.ID)
                  {
                    PolygonN[] b1 = (PolygonN[])member.GetElevationPolys(true).ToArray(typeof(PolygonN));
                    b1[0].MakeClockwiseOrAntiClockwise(true);

                    PolygonN[] b2 = (PolygonN[])wm.GetElevationPolys(true).ToArray(typeof(PolygonN));
                    b2[0].MakeClockwiseOrAntiClockwise(true);
                    if (WallUtils.PolygonTouch(b1[0], b2[0]))
                    {
                      passed = true;
                      wms.Add(member);
                      break;
                    }
                  }
                }
                if (passed) break;
              }

              if (!passed)
              {
                List<IWoodWallMember> lst = new List<IWoodWallMember>();
                lst.Add(member);
                lstWoodWallMbrs.Add(lst);
              }
            }
          }

          foreach (List<IWoodWallMember> mbrs in lstWoodWallMbrs)
          {
            // Members hidden from the cut list or already exported are skipped in both branches.
            if (mbrs.Count > 1)
            {
              SubAssemblyObj subAssemblyObj = new SubAssemblyObj();
              subAssemblyObj.JobId = pnlObj.JobId;
              subAssemblyObj.LevelId = pnlObj.LevelId;
              subAssemblyObj.LevelNo = pnlObj.LevelNo;
              subAssemblyObj.BundleId = pnlObj.BundleId;
              subAssemblyObj.BundleName = pnlObj.BundleName;
              subAssemblyObj.PanelId = pnlObj.PanelId;
              subAssemblyObj.WallName = pnlObj.WallName;
              subAssemblyObj.SubAssemblyId = subComponent.ID.ToString();
              subAssemblyObj.SubAssemblyIndex = pnlObj.SubAssemblies.Count + 1;
              subAssemblyObj.SubAssemblyName = subComponent.EntityName;
              subAssemblyObj.FamilyMemberName = subComponent.EntityTypeName;
              subAssemblyObj.PartCount = subComponent.InternalEntities.Count;

              subAssemblyObj.FamilyMember = (int)BoardLabel.EHXFutCode.HeaderType;
              subAssemblyObj.BoardFeet = 0;

              float minStartX = float.MaxValue;
              float maxEndX = float.MinValue;

              foreach (IWoodWallMember iwm in mbrs)
              {
                if (iwm.IsLooseMember)
                  continue;

                if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()) || !wall.IsDisplayedInCutlist(iwm))
                  continue;

                BoardObj obj = new BoardObj();
                try
                {
                  obj.BoardGuid = iwm.MaterialListEntry.ID.ToString();
                  obj.Material.BoardGuid = obj.BoardGuid;
                  obj.JobId = subAssemblyObj.JobId;
                  obj.LevelId = subAssemblyObj.LevelId;
                  obj.LevelNo = subAssemblyObj.LevelNo;
                  obj.BundleId = subAssemblyObj.BundleId;
                  obj.BundleName = subAssemblyObj.BundleName;
                  obj.PanelId = subAssemblyObj.PanelId;
                  obj.WallName = subAssemblyObj.WallName;
                  obj.SubAssemblyId = subAssemblyObj.SubAssemblyId;
                  obj.SubAssemblyIndex = subAssemblyObj.SubAssemblyIndex;
                  obj.SubAssemblyName = subAssemblyObj.SubAssemblyName;
                  obj.IsLooseMember = 0;

                  // Extents are taken before GetMemberData, so a member that fails later still
                  // widens the subassembly's start and stop.
                  minStartX = Math.Min(minStartX, _units.GetInches(iwm.SmallestX));
                  maxEndX = Math.Max(maxEndX, _units.GetInches(iwm.GreatestX));
                  GetMemberData(ref obj, iwm, wall, ref PartIndex, facilityAccessor, options);

                  if (obj.ElevationView.Count < 4)
                    throw new ApplicationException("Elevation view must have at least 4 points");

                  // Obstruction holes are added only after the elevation view has passed the point
                  // check.
                  GetObstructionElevationView(ref obj, wall, iwm, _units);
                  subAssemblyObj.BoardFeet += obj.BoardFeet;
                  subAssemblyObj.Boards.Add(obj);
                  wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());

                }
                catch (Exception ex)
                {
                  AddExceptionToList(ex, "GetMultiPlyCommonStudsData", wall.EntityName, obj.FamilyMemberName, obj.Label);
                }
              }
              if (subAssemblyObj.Boards.Count > 0)
              {
                subAssemblyObj.BoardFeet = OutputFormat.RoundAndTruncate(subAssemblyObj.BoardFeet);
                System.Windows.Size size = WallUtils.GetComponentSize(subComponent);
                subAssemblyObj.Width = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Width));
                subAssemblyObj.Height = OutputFormat.RoundAndTruncate(_units.GetInches((float)size.Height));
                subAssemblyObj.Start = OutputFormat.RoundAndTruncate(minStartX);
                subAssemblyObj.Stop = OutputFormat.RoundAndTruncate(maxEndX);
                pnlObj.SubAssemblies.Add(subAssemblyObj);
              }
            }
            else
            {
              foreach (IWoodWallMember iwm in mbrs)
              {
                if (iwm.IsLooseMember)
                  continue;

                if (wallMemberIDSet.Contains(iwm.ID.ToString().ToUpper()) || !wall.IsDisplayedInCutlist(iwm))
                  continue;
                BoardObj obj = new BoardObj();
                try
                {
                  // Single plies take their holes from MPOHelpers instead of
                  // GetObstructionElevationView.
                  obj.Holes = MPOHelpers.GetPanelObstructionHoles(_units, iwm);
                  obj.BoardGuid = iwm.MaterialListEntry.ID.ToString();
                  obj.Material.BoardGuid = obj.BoardGuid;
                  obj.JobId = pnlObj.JobId;
                  obj.LevelId = pnlObj.LevelId;
                  obj.LevelNo = pnlObj.LevelNo;
                  obj.BundleId = pnlObj.BundleId;
                  obj.BundleName = pnlObj.BundleName;
                  obj.PanelId = pnlObj.PanelId;
                  obj.WallName = pnlObj.WallName;
                  obj.IsLooseMember = 0;
                  GetMemberData(ref obj, iwm, wall, ref PartIndex, facilityAccessor, options);

                  if (obj.ElevationView.Count < 4)
                    throw new ApplicationException("Elevation view must have at least 4 points");

                  pnlObj.Boards.Add(obj);
                  wallMemberIDSet.Add(iwm.ID.ToString().ToUpper());
                }
                catch (Exception ex)
                {
                  AddExceptionToList(ex, "GetMultiPlyCommonStudsData", wall.EntityName, obj.FamilyMemberName, obj.Label);
                }

              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        AddExceptionToList(ex, "GetMultiPlyCommonStudsData", wall.EntityName, "Common Studs", "Common Studs");
      }
    }

    /// <summary>
    /// Adds one AttachedWall board for each connection of every junction in the wall, labelled with
    /// the wall on the other side and described as FRONT or BACK by face. Its rectangle covers the
    /// junction span, with the ends swapped and mirrored for walls that start at the right end. The
    /// bottom view runs from minus one to minus two wall thicknesses after the shift, and the
    /// elevation points lie flat at 0. Span 2 to 3 on a wall of thickness T gives bottom points at
    /// X 3, 2, 2, 3 and Y -T, -T, -2T, -2T, converted to inches.
    /// </summary>
    private void GetJunctionWallData(ref PanelObj pnlObj, Daldaren.Entity.IWoodWall wall, ref int PartIndex)
    {
      foreach (IJunction junction in wall.GetAllEntitiesOfType(typeof(IJunction), true))
      {
        foreach (JunctionConnectionObject jco in junction.ConnectionObjects)
        {


          try
          {
            BoardObj obj = new BoardObj();
            obj.JobId = pnlObj.JobId;
            obj.LevelId = pnlObj.LevelId;
            obj.LevelNo = pnlObj.LevelNo;
            obj.BundleId = pnlObj.BundleId;
            obj.BundleName = pnlObj.BundleName;
            obj.PanelId = pnlObj.PanelId;
            obj.WallName = pnlObj.WallName;
            obj.SubAssemblyId = junction.ID.ToString();
            obj.SubAssemblyName = junction.EntityName;
            obj.FamilyMember = 70;
            obj.FamilyMemberName = "AttachedWall";
            obj.BoardFeet = 0;
            obj.IsLooseMember = 0;

            // Four points are always written, so the elevation check below always passes.
            FPoint[] p = new FPoint[4]; //assuming 4 pts for now. may never need more.
            float thickn = wall.Thickness;
            Daldaren.Entity.IWall attachedwall = (Daldaren.Entity.IWall)(((jco.Supporter == wall) ? jco.Supported : jco.Supporter));
            string label = attachedwall.EntityName;
            obj.Label = label;
            obj.Material.Description = jco.PrimarySide ? "FRONT" : "BACK";
            float jStart = jco.Start;
            float jEnd = jco.End;
            if (junction.ParentWall.StartsAtRightEnd)
            {
              jEnd = junction.ParentWall.MirrorElevation(jco.Start);
              jStart = junction.ParentWall.MirrorElevation(jco.End);
            }

            p[0] = new FPoint(jEnd, 0);
            p[1] = new FPoint(jStart, 0);
            p[2] = new FPoint(jStart, -thickn);
            p[3] = new FPoint(jEnd, -thickn);
            foreach (FPoint point in p)
            {
              float x = _units.GetInches(point.X);
              float y = _units.GetInches(point.Y - wall.Thickness);
              obj.BottomView.Add(new PointObj(x, y));
              obj.ElevationView.Add(new PointObj(x, (float)0));
              obj.StartX = Math.Min(obj.StartX, x);
              obj.EndX = Math.Max(obj.EndX, x);
              obj.StartY = Math.Min(obj.StartY, y);
            }
            obj.BottomStartY = 0;

            obj.PartIndex = ++PartIndex;

            if (obj.ElevationView.Count > 3)
              pnlObj.Junctions.Add(obj);
            else
              IncompleteElevationViewMessage(obj);
          }
          catch
          {

          }
        }
      }
    }

    /// <summary>
    /// Maps a wood wall member type to its output code; types not listed fall back to the square
    /// code. Several member types share one code, and both SillMultiStud and SillPlateFull map to
    /// the sill plate code.
    /// </summary>
    private int GetEHXFutCode(Daldaren.Entity.IWoodWallMember iwm)
    {
      switch (iwm.Type)
      {
        case MemberType.BearingWallStud:
          return (int)BoardLabel.EHXFutCode.EndStudType;
        case MemberType.CommonStud:
        case MemberType.CondensedMS:
          return (int)BoardLabel.EHXFutCode.CommonStudType;
        case MemberType.NarrowDeepMS:
        case MemberType.NarrowShallowMS:
          return (int)BoardLabel.EHXFutCode.SingleStudType;
        case MemberType.RAMultiStudOrStanchion:
          return (int)BoardLabel.EHXFutCode.CrippleType;
        case MemberType.NonBearingWallStud:
        case MemberType.NonBearingWallStudNotches:
        case MemberType.Mandoor:
          return (int)BoardLabel.EHXFutCode.StudType;
        case MemberType.Splice:
        case MemberType.SpliceVersion2:
          return (int)BoardLabel.EHXFutCode.SpliceType;
        case MemberType.SinglerWireTrimmer:
          return (int)BoardLabel.EHXFutCode.SuspensionType;
        case MemberType.SingleWireTrimmer:
          return (int)BoardLabel.EHXFutCode.AssistorType;
        case MemberType.TrimmerFlush:
          return (int)BoardLabel.EHXFutCode.FlushTrimmerType;
        case MemberType.TrimmerSlotted:
          return (int)BoardLabel.EHXFutCode.SlotTrimmerType;
        case MemberType.TrimmerTenoned:
          return (int)BoardLabel.EHXFutCode.TenonTrimmerType;
        case MemberType.SillMultiStud:
          return (int)BoardLabel.EHXFutCode.SillplateType;
        case MemberType.RoofTruss:
          return (int)BoardLabel.EHXFutCode.TrussType;
        case MemberType.TrussBearingDetailPiece:
          return (int)BoardLabel.EHXFutCode.SupportingTrussType;
        case MemberType.InteriorMS:
          return (int)BoardLabel.EHXFutCode.FlatagType;
        case MemberType.BlockingJacked:
          return (int)BoardLabel.EHXFutCode.BlockingType;
        case MemberType.BlockingBracingX:
          return (int)BoardLabel.EHXFutCode.XBracingType;
        case MemberType.BraceRigid:
          return (int)BoardLabel.EHXFutCode.BracingType;
        case MemberType.HeaderFlat:
          return (int)BoardLabel.EHXFutCode.FlatHeaderType;
        case MemberType.HeaderCorner:
          return (int)BoardLabel.EHXFutCode.CornerHeaderType;
        case MemberType.HeaderBoxed:
          return (int)(BoardLabel.EHXFutCode.BoxedHeaderType);
        case MemberType.JackLikeMember:
          return (int)BoardLabel.EHXFutCode.RAJackType;
        case MemberType.RALInterior:
          return (int)BoardLabel.EHXFutCode.RALinkType;
        case MemberType.RALExterior:
          return (int)BoardLabel.EHXFutCode.ERALinkType;
        case MemberType.CrossBracingX:
        case MemberType.CrossBracingWJoist:
          return (int)BoardLabel.EHXFutCode.BlockingcrossbraceType;
        case MemberType.StruttedStudReverseT:
          return (int)BoardLabel.EHXFutCode.RevTStrutType;
        case MemberType.StruttedStudStabilizingPlate:
          return (int)BoardLabel.EHXFutCode.GableStabilizerType;
        case MemberType.StruttedStudStrutting:
          return (int)BoardLabel.EHXFutCode.StrutType;
        case MemberType.SplitBlocking:
          return (int)BoardLabel.EHXFutCode.SplitBlockingType;
        case MemberType.TopPlate:
          return (int)BoardLabel.EHXFutCode.TopplateType;
        case MemberType.BottomPlate:
          return (int)BoardLabel.EHXFutCode.BottomplateType;
        case MemberType.TrimmerOutlooker:
          return (int)BoardLabel.EHXFutCode.OutriggerType;
        case MemberType.OpenLadderWeb:
        case MemberType.EWPExtraWeb:
          return (int)BoardLabel.EHXFutCode.WebType;
        case MemberType.BridgingMiscPieces:
        case MemberType.BridgingUserDefined:
        case MemberType.BridgingUnspecified:
          return (int)BoardLabel.EHXFutCode.HRSuspenType;
        case MemberType.DGLAM:
          return (int)BoardLabel.EHXFutCode.LiftingAssemblyType;
        case MemberType.BeamOrPanelPlate:
          return (int)BoardLabel.EHXFutCode.GABlockingType;
        case MemberType.SillPlateFull:
          return (int)BoardLabel.EHXFutCode.SillplateType;
        case MemberType.BondedDrywallTape:
        case MemberType.BondedStudNail:
          return (int)BoardLabel.EHXFutCode.NonUsedType;
        default:
          return (int)BoardLabel.EHXFutCode.SquareType;
      }
    }

    private int GetEHXFutCode(LormeNix.FabricatedItems.MemberType memberType)
    {
      return (int)BoardLabel.EHXFutCode.InteriorType; // may need more detail
    }

    // This function defines rough opening 2-D PolyGons. These geometries are used to create holes in wallmember cut pieces.
    public void GetRoughOpeningData(ref SubAssemblyObj openingObj, Daldaren.Entity.IWoodWall wall, IRoughOpening ro, float refx, float refy, ref int partIndex)
    {
      // Builds a RoughOpening board, coded -1, from the opening's projected elevation extents,
      // offset by refx and refy and left unrounded. The bottom view is flat at 0, length is the
      // extent's height and width its width. RoutOpening is 1 only when the sheet runs through the
      // opening and the opening's own property asks for routing. The board is added to the
      // subassembly only when it has more than three points.
      BoardObj board = new BoardObj();
      bool isSheetThrough = ro.SheetThroughOpening();
      Polygon4 polyRO = ro.CalcOpeningElevProjExtents(true, (Daldaren.Entity.IWall)(wall as CommonWall));

      board.JobId = openingObj.JobId;
      board.LevelId = openingObj.LevelId;
      board.LevelNo = openingObj.LevelNo;
      board.BundleId = openingObj.BundleId;
      board.BundleName = openingObj.BundleName;
      board.PanelId = openingObj.PanelId;
      board.WallName = openingObj.WallName;
      board.SubAssemblyId = openingObj.SubAssemblyId;
      board.SubAssemblyName = openingObj.SubAssemblyName;
      board.Label = ro.EntityName;
      board.FamilyMember = -1;
      board.FamilyMemberName = "RoughOpening";
      board.Material.Description = ro.EntityName;
      board.IsLooseMember = 0;
      if (ro is RoughOpening)
      {
        RoughOpening ipbe = ro as RoughOpening;
        // The nested conditional gives 0 whenever the sheet does not run through the opening,
        // whatever the routing property says.
        board.RoutOpening = isSheetThrough ? ipbe.Properties.RoutOpening ? 1 : 0 : 0;
      }
      else if (ro is CustomComponentRoughOpening)
      {
        CustomComponentRoughOpening ipbe = ro as CustomComponentRoughOpening;
        board.RoutOpening = isSheetThrough ? ipbe.Properties.RoutOpening ? 1 : 0 : 0;
      }

      Rect elevPolyRect = Rect.Empty;
      foreach (FPoint point in polyRO.Points)
      {
        float x = _units.GetInches(point.X - refx);
        float y = _units.GetInches(point.Y - refy);
        elevPolyRect = Rect.Union(elevPolyRect, new Point(x, y));
        board.ElevationView.Add(new PointObj(x, y));
        board.BottomView.Add(new PointObj(x, 0));
        board.StartX = Math.Min(board.StartX, x);
        board.EndX = Math.Max(board.EndX, x);
        board.StartY = Math.Min(board.StartY, y);
      }
      board.BottomStartY = 0;
      board.Material.ActualLength = (float)elevPolyRect.Height;
      board.Length = board.Material.ActualLength;
      board.Material.ActualWidth = (float)elevPolyRect.Width;
      board.PartIndex = ++partIndex;
      if (board.ElevationView.Count > 3)
        openingObj.Boards.Add(board);
      else
        IncompleteElevationViewMessage(board);
    }
  }
}
