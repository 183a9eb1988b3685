using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Interfaces.Commands;
using Daldaren.LocalizedStrings;
using Daldaren.ExpressionParsing;
using Daldaren.Entity;
using Daldaren.Autoframe;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceManager.SchemesTemplates;

using LormeNix.Settings;
using Daldaren.Utilities;
using Daldaren.Geometry;
using Daldaren.Plane;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Logging;
using LormeNix.GI.Platform.Data;
using LormeNix.Foundation.Utility;
using LormeNix.Settings.Schemes;
using LormeNix.Foundation.Licensing;
using Daldaren.Member.Enums;
using Daldaren.Member;
using static LormeNix.GI.Platform.Schemes.Interface.Common;
using LormeNix.GI.DataModel.Interface;
using LormeNix.GI.Platform.GraphicalInteractions;

namespace Daldaren.EntityManager
{
    using Units = Daldaren.Shared.Units; // part 318\'s namespace Daldaren.Units would hide the class here
  /// <summary>
  /// Summary description for AutoFrameManager.
  /// </summary>
  public partial class AutoFrameManager : EntityManagerBase,
                                  IManageSimpleModify,
                                  ICanOverrideCommandState,
                                  IManageLabels,
                                  IManageDependOnOthers,
                                  IManageSmartMove,
                                  IManageModify,
                                  IManageAdjustRoofMember,
                                  IManagePropertyActions,
                                  IManageCustomSelectionFilters,
                                  IManageSelectionFilters,
                                  IManageRecognizeRoofscapes,
                                  Shared.IManageEntitiesWithReportSorting,
                                  IAutoFrameManager,
                                  IManageSchemedInputCommands,
                                  IManagePropertiesChanged,
                                  IManagePropertiesUpdate,
                                  IOverrideLibraryFavorites
  {
    #region ManagerIDs
    private static readonly Guid Group1ID = new Guid("93B73400-28C2-4f1e-8C29-471B094E0DF7");
    private static readonly Guid Group2ID = new Guid("78944394-BF7C-4b15-A644-5693B770FD25");
    private static readonly Guid AutoFrameID = new Guid("A7A3DF31-C1D0-4f05-8747-9D84472CAA95");
    private static readonly Guid IdentifySetTypesID = new Guid("FC3F1046-8D18-45ca-B515-296D44C2A3B9");
    private static readonly Guid PreviousAutoFrameID = new Guid("A70420B5-D288-487b-8AB7-388E310A57D4");
    private static readonly Guid NextAutoFrameID = new Guid("2568EDBA-0887-4955-80ED-1A47BD63108F");
    private static readonly Guid InputRoofscapeManualID = new Guid("F08D3928-571E-4e10-98E3-0A52C737A41B");
    private static readonly Guid FillGapsID = new Guid("F64A9835-FBA9-49ad-952B-E7243F4BE874");
    private static readonly Guid AssociateJobToTemplateID = new Guid("D26513FE-EB7C-4066-974D-697A763F360F");
    private static readonly Guid InputOutlookersID = new Guid("F8921BD8-B927-410a-8837-16004462944E");
    #endregion

    private static StringBuilder traceLog = new StringBuilder();

    /// <summary>
    /// This class is used to store a truss and its corresponding
    /// framing template
    /// </summary>
    private class TrussEndFixupDataContainer
    {
      private ITruss truss;
      private FramingTemplateEntity framingEntity;

      #region Property accessors
      public ITruss Truss
      {
        get { return truss; }
        set { truss = value; }
      }

      public FramingTemplateEntity FramingEntity
      {
        get { return framingEntity; }
        set { framingEntity = new FramingTemplateEntity(value); }
      }
      #endregion

      public TrussEndFixupDataContainer(ITruss aTruss, FramingTemplateEntity aFramingEntity)
      {
        truss = aTruss;
        framingEntity = aFramingEntity;
      }

      public TrussEndFixupDataContainer(TrussEndFixupDataContainer source)
      {
        truss = source.truss;
        framingEntity = source.framingEntity;
      }
    }

    /// <summary>
    /// This class provides the AutoFrameManager an IComparer interface to
    /// order a collection of Lines based on the user's click order
    /// </summary>
    private class LineSorter : IComparer
    {
      private TrussSetGeometricLineCollection clickedLines;

      /// <summary>
      /// I only need to keep track of the clicked lines to compare
      /// </summary>
      /// <param name="_clickedLines">a colleciton of the GeometricLines the
      /// user has selected in the world view.</param>
      public LineSorter(TrussSetGeometricLineCollection _clickedLines)
      {
        clickedLines = _clickedLines;
      }

      /// <summary>
      /// This function is the only function for the IComparer interface
      /// Compares the two line to determine which was earlier in the click list
      /// </summary>
      /// <param name="x">some line x = the base class will pass as a comparison</param>
      /// <param name="y">some line Y the base class will pass as the other line in the
      /// comparison</param>
      /// <returns> returns -1 if x was picked before y, 0 if x and y are the same or neither was picked
      /// or 1 if you is the line that should be ordered higher</returns>
      int IComparer.Compare(Object x, Object y)
      {
        int indexOfX = clickedLines.IndexOf((TrussSetGeometricLine)x);
        int indexOfY = clickedLines.IndexOf((TrussSetGeometricLine)y);

        // A line missing from the click list sorts after any clicked line; two unclicked lines
        // compare equal, so their relative order depends on the sort algorithm used.
        if (indexOfX == -1 || indexOfY == -1)
        {
          if (indexOfX == -1 && indexOfY == -1)
            return 0;
          else if (indexOfX != -1)
            return -1;
          else
            return 1;
        }
        else
        {
          // Both lines were clicked, so earlier clicks order first, e.g. indexes 2 and 5 give -1.
          return indexOfX.CompareTo(indexOfY);
        }
      }
    }

    /// <summary>
    /// Helps store gap data and selected highlighted areas in the same
    /// structure. Gap Data will be at the front of the collection
    /// </summary>
    internal class AutoFrameInteractionAggregator : IEnumerable
    {
      private ArrayList afInteraction = new ArrayList();

      public AutoFrameInteractionAggregator()
      {
      }

      /// <summary>
      /// Adds autoframe to the Aggregator. Can only add autoframes or
      /// an InteractiveRegion
      /// </summary>
      public void Add(int locationToAdd, ArrayList autoFrameInteraction)
      {
        // Empty lists are ignored, so every stored ArrayList has an element 0 that later type
        // checks read without a count check.
        if (autoFrameInteraction.Count > 0
          && !afInteraction.Contains(autoFrameInteraction))
        {
          // Only lists whose first element is an autoframe or an interactive region are stored;
          // any other list is silently dropped.
          if (autoFrameInteraction[0] is IAutoFrame)
          {
            afInteraction.Insert(locationToAdd, autoFrameInteraction);
          }
          else if (autoFrameInteraction[0] is IInteractiveRegion)
          {
            afInteraction.Insert(locationToAdd, autoFrameInteraction);
          }
        }
      }

      public void AddRakedOverhangs(int locationToAdd, List<TrussSetGeometricLine> rakedOverhangs)
      {
        // The location must not exceed the current count, otherwise Insert would throw; an
        // out-of-range request is ignored instead.
        if (rakedOverhangs.Count > 0 && !afInteraction.Contains(rakedOverhangs)
          && locationToAdd <= afInteraction.Count)
        {
          afInteraction.Insert(locationToAdd, rakedOverhangs);
        }
      }

      public void AddOutlookers(int locationToAdd, List<OutlookerFraming> outlookers)
      {
        if (outlookers.Count > 0 && !afInteraction.Contains(outlookers)
          && locationToAdd <= afInteraction.Count)
        {
          // A copy is stored so later changes to the caller's list do not alter the aggregator,
          // and the same instance check above then never matches a stored copy.
          afInteraction.Insert(locationToAdd, new List<OutlookerFraming>(outlookers));
        }
      }

      /// <summary>
      /// Adds new gapdata to the aggregator but first removes any gap data from the
      /// collection. This is true for new data cause a gap data cache value
      /// can be the result of another gapdata highlight which is not relevant
      /// for newly updated gap data
      /// </summary>
      /// <param name="allGapData">all of the GapData objects</param>
      public int Add(List<GapDataCache> allGapData)
      {
        // Counts how many gap data entries were removed so the caller can shift its stored
        // autoframe selection index back by that amount.
        int locationToAddAutoFrameSelection = 0;
        // remove gap data cache
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          ArrayList search = afInteraction[i] as ArrayList;
          // Reads element 0 without a count check; this relies on every stored ArrayList being
          // non-empty.
          if (search != null && search[0] is GapDataCache)
          {
            // Remove locates the first equal element, which for ArrayList instances is this same
            // reference.
            afInteraction.Remove(afInteraction[i]);
            locationToAddAutoFrameSelection++;
          }
        }

        // New gap data goes immediately before the first raked overhang or outlooker list, keeping
        // those lists at the back of the collection.
        int startLocationToAddGapData = GetAutoFrameCountWithoutOutlookers();
        foreach (GapDataCache gapData in allGapData)
        {
          ArrayList gapDatas = new ArrayList();
          gapDatas.Add(gapData);
          // The insert point is advanced each time so the gaps keep their input order, e.g. start
          // 3 puts three gaps at 3, 4 and 5.
          afInteraction.Insert(startLocationToAddGapData++, gapDatas);
        }

        return locationToAddAutoFrameSelection;
      }

      /// <summary>
      /// Replaces a given location in the AF interaction aggregator with newly
      /// updated Gap Data
      /// </summary>
      /// <param name="location">Location to replaces </param>
      /// <param name="newGapData">The new gap data to replace it with</param>
      public void ReplaceGapData(int location, GapDataCache newGapData)
      {
        // A location past the end is ignored rather than throwing.
        if (afInteraction.Count > location)
        {
          ArrayList ar = afInteraction[location] as ArrayList;
          // Only an existing gap data slot is replaced; a slot holding anything else is left as it
          // is.
          if (ar[0] is GapDataCache)
          {
            ArrayList newList = new ArrayList();
            newList.Add(newGapData);
            // A new list is stored rather than changing the old one, so any holder of the old list
            // keeps the previous gap data.
            afInteraction[location] = newList;
          }
        }
      }

      /// <summary>
      /// Swaps an ArrayList of InteractiveRegions with an existing AutoFrame
      /// if there is one there. This is used when the end user is going between
      /// highlight mode and autoframed mode and both highlights and autoframes
      /// are present
      /// </summary>
      /// <param name="location">location to do the swap at</param>
      /// <param name="autoframe">ArrayList of Autoframes to </param>
      /// <returns>success or failure</returns>
      public bool SwapHighlightWithAutoFrame(int location, ArrayList autoframe)
      {
        // No bounds check; the location must be valid and hold an ArrayList, or this throws.
        ArrayList ar = afInteraction[location] as ArrayList;
        if (ar[0] is IInteractiveRegion)
        {
          afInteraction.RemoveAt(location);
          afInteraction.Insert(location, autoframe);
          return true;
        }
        return false;
      }

      /// <summary>
      /// Swaps an ArrayList of InteractiveRegions with an existing FillGap
      /// if there is one there. This is used when the end user is going between
      /// Fill Gap mode and Highlight mode where both FillGaps and Highlights are present
      /// </summary>
      /// <param name="location">location to do the swap at</param>
      /// <param name="fillGaps">IFillGap to replace with Highlights</param>
      /// <returns>success or failure</returns>
      public bool SwapHighlightWithFillGap(int location, IFillGaps fillGaps)
      {
        ArrayList gapsToSwap = new ArrayList();
        gapsToSwap.Add(fillGaps);
        // The existing slot is replaced whatever it holds; the caller must pass a valid location.
        afInteraction.RemoveAt(location);
        afInteraction.Insert(location, gapsToSwap);

        return true;
      }

      public bool SwapRakedOverhangsWithOutlookers(int location, List<OutlookerFraming> outlookers)
      {
        if (location < 0 || location >= afInteraction.Count)
          return false;

        // Only raked overhang lists are swapped; the outlookers are inserted at the freed slot,
        // which is at most Count after the removal, so AddOutlookers accepts it.
        if (afInteraction[location] is List<TrussSetGeometricLine>)
        {
          afInteraction.RemoveAt(location);
          // If the outlooker list is empty, AddOutlookers inserts nothing and the slot simply
          // disappears, yet true is still returned.
          AddOutlookers(location, outlookers);

          return true;
        }
        return false;
      }

      public bool SwapOutlookersWithRakedOverhangs(int location)
      {
        if (location < 0 || location >= afInteraction.Count)
          return false;

        List<OutlookerFraming> outlookers = afInteraction[location] as List<OutlookerFraming>;
        if (outlookers != null)
        {
          List<TrussSetGeometricLine> rakedOverhangs = new List<TrussSetGeometricLine>();
          foreach (OutlookerFraming of in outlookers)
          {
            // Each outlooker is turned back into a raked overhang line from its 3D overhang
            // segment and plane.
            TrussSetGeometricLine l = new TrussSetGeometricLine(of.OverhangSeg3D, of.Plane, null);
            rakedOverhangs.Add(l);
          }
          afInteraction.RemoveAt(location);
          // As with the opposite swap, an empty outlooker list leaves the slot removed with
          // nothing in its place.
          AddRakedOverhangs(location, rakedOverhangs);
          return true;
        }
        return false;
      }
      /// <summary>
      /// Gets the selection at a given location which should be where the
      /// selection of InteractiveRegions for Autoframing exist
      /// </summary>
      /// <param name="location">where to get the selection
      /// from</param>
      /// <returns>ArrayList of InteractiveRegion or FramingTemplates</returns>
      public List<TrussSetGeometricLine> GetRakedOverhangsSelection(int location)
      {
        List<TrussSetGeometricLine> returnList = null;
        if (afInteraction.Count > location)
        {
          returnList = afInteraction[location] as List<TrussSetGeometricLine>;
        }
        if (returnList != null)
        {
          // A copy is returned so callers cannot change the stored selection.
          returnList = new List<TrussSetGeometricLine>(returnList);
        }
        return returnList;
      }
      /// <summary>
      /// Gets the selection at a given location which should be where the
      /// selection of InteractiveRegions for Autoframing exist
      /// </summary>
      /// <param name="location">where to get the selection
      /// from</param>
      /// <returns>ArrayList of InteractiveRegion or FramingTemplates</returns>
      public List<OutlookerFraming> GetOutlookersSelection(int location)
      {
        List<OutlookerFraming> returnList = null;
        if (afInteraction.Count > location)
        {
          // The stored list itself is returned, so changes by the caller alter the aggregator.
          returnList = afInteraction[location] as List<OutlookerFraming>;
        }
        return returnList;
      }

      /// <summary>
      /// Gets the selection at a given location which should be where the
      /// selection of InteractiveRegions for Autoframing exist
      /// </summary>
      /// <param name="location">where to get the selection
      /// from</param>
      /// <returns>ArrayList of InteractiveRegion or FramingTemplates</returns>
      public ArrayList GetAutoFrameSelection(int location)
      {
        ArrayList autoframe = null;

        if (afInteraction.Count > location)
        {
          // Returns null for an out-of-range location or a slot holding a raked overhang or
          // outlooker list, since those are not ArrayLists.
          autoframe = afInteraction[location] as ArrayList;
        }

        return autoframe;
      }

      /// <summary>
      /// Returns how many autoframes, fillgaps, and
      /// InteractiveRegions are currently selected
      /// </summary>
      /// <returns>Number of selections</returns>
      public int GetAutoFrameSelectionCount()
      {
        return afInteraction.Count;
      }

      public int GetAutoFrameCountWithoutOutlookers()
      {
        // Outlookers and raked overhangs are kept after all other entries, so the first such entry
        // marks the end of the autoframe, highlight and gap part.
        for (int i = 0; i < afInteraction.Count; i++)
        {
          if (afInteraction[i] is List<OutlookerFraming>
            || afInteraction[i] is List<TrussSetGeometricLine>)
          {
            return i;
          }
        }
        return afInteraction.Count;
      }
      /// <summary>
      /// Removes the AutoFrame from the collection and returns whether or not the
      /// ArrayList of AutoFrames should be removed as well (if the array is empty)
      /// </summary>
      /// <param name="af">Autoframe to be removed</param>
      /// <returns>whether or not the autoframe should be removed because the array
      /// is now empty</returns>
      public bool RemoveFramingSetFromAutoFrameSelection(IAutoFrame af)
      {
        bool shouldRemove = false;

        // remove deleted autoframe
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          ArrayList afSelection = afInteraction[i] as ArrayList;
          // Only lists starting with an autoframe are searched.
          if (afSelection != null && afSelection[0] is IAutoFrame)
          {
            for (int j = afSelection.Count - 1; j >= 0; j--)
            {
              if (afSelection[j] == af)
              {
                // Only the first matching occurrence is removed from each list.
                afSelection.Remove(af);
                break;
              }
            }
            // An emptied list is dropped and the search stops there; other lists are not visited
            // once one becomes empty.
            if (afSelection.Count == 0)
            {
              shouldRemove = true;
              afInteraction.Remove(afSelection);
              break;
            }
          }
        }

        return shouldRemove;
      }

      public bool RemoveFillGapSelection(IFillGaps fillGap)
      {
        bool shouldRemove = false;

        // remove deleted fill gap
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          ArrayList afSelection = afInteraction[i] as ArrayList;
          // Same pattern as autoframe removal, applied to lists of fill gaps.
          if (afSelection != null && afSelection[0] is IFillGaps)
          {
            for (int j = afSelection.Count - 1; j >= 0; j--)
            {
              if (afSelection[j] == fillGap)
              {
                afSelection.Remove(fillGap);
                break;
              }
            }
            if (afSelection.Count == 0)
            {
              shouldRemove = true;
              afInteraction.Remove(afSelection);
              break;
            }
          }
        }

        return shouldRemove;
      }

      /// <summary>
      /// Removes the highlight (InteractiveRegion) from the collection and returns
      /// whether or not the ArrayList of InteractiveRegions should be removed
      /// as well (if the array is empty).
      /// </summary>
      /// <param name="iIR">InteractiveRegion to be removed</param>
      /// <returns>whether or not the collection should be removed because it
      /// is now empty</returns>
      public bool RemoveHighlightFromAutoFrameSelection(IInteractiveRegion iIR)
      {
        bool shouldRemove = false;

        // remove deleted highlight
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          ArrayList afSelection = afInteraction[i] as ArrayList;
          // Same pattern as autoframe removal, applied to lists of highlights.
          if (afSelection != null && afSelection[0] is IInteractiveRegion)
          {
            for (int j = afSelection.Count - 1; j >= 0; j--)
            {
              if (afSelection[j] == iIR)
              {
                afSelection.Remove(iIR);
                break;
              }
            }
            if (afSelection.Count == 0)
            {
              shouldRemove = true;
              afInteraction.Remove(afSelection);
              break;
            }
          }
        }

        return shouldRemove;
      }

      /// <summary>
      /// This should be called after removing something from a list
      /// (when autoframes are manually deleted) to see if the Gap
      /// Data Cache needs to be removed and the color reset.
      /// </summary>
      /// <returns>whether or not gap data should be removed</returns>
      public bool UpdateAggregatorByRemovingGapDataCache()
      {
        bool removeGapData = false;
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          ArrayList al = afInteraction[i] as ArrayList;
          // Removes every gap data entry and reports whether any existed, so the caller knows
          // colours need resetting.
          if (al != null && al[0] is GapDataCache)
          {
            afInteraction.Remove(al);
            removeGapData = true;
          }
        }
        return removeGapData;
      }

      /// <summary>
      /// After autoframing, when FillGaps return InteractiveRegions (not
      /// the FillGap object, then this should be called after autoframing)
      /// </summary>
      /// <param name="locationOfAutoFrameSelection">Where to add the InteractiveRegions to</param>
      /// <param name="highlights">The InteractiveRegions to add</param>
      public void UpdateFillGapDataCacheHighlight(int locationOfAutoFrameSelection, ArrayList highlights)
      {
        // Assumes the location is valid; the old entry there is replaced by the highlights
        // whatever it held.
        afInteraction.RemoveAt(locationOfAutoFrameSelection);
        afInteraction.Insert(locationOfAutoFrameSelection, highlights);
      }

      /// <summary>
      /// Use to remove the highlights that the truss set replaced when Autoframing a FlippedTrussSet
      /// Should be run after autoframing a FlippedTrussSet. This also recursively checks and removes highlights
      /// from flipped truss sets (if a flipped set got flipped again)
      /// </summary>
      /// <param name="locationOfAutoFrameSelection">The location of the current autoframe in the autoframe interaction aggregator</param>
      /// <param name="autoframe">The current autoframe selection</param>
      /// <returns>the number of removed locations before the current autoframe</returns>
      public int UpdateAggregatorByFramingSetRemovingHighlights(int locationOfAutoFrameSelection, ArrayList autoframe)
      {
        int numLocationsDeleted = 0;

        // Every autoframe in the selection is compared with every highlight, so the cost grows
        // with the product of their counts.
        foreach (IAutoFrame af in autoframe)
        {
          for (int i = afInteraction.Count - 1; i >= 0; i--)
          {
            ArrayList al = afInteraction[i] as ArrayList;
            if (al != null && al[0] is IInteractiveRegion)
            {
              // Walks backwards so removing a highlight keeps the remaining indexes valid.
              for (int neighbor = (al.Count - 1); neighbor >= 0; neighbor--)
              {
                IInteractiveRegion highLight = al[neighbor] as IInteractiveRegion;
                TrussSetGeometricLine tsLine;

                for (int lines = 0; lines < highLight.RoofLines.Count; lines++)
                {
                  tsLine = highLight.RoofLines[lines] as TrussSetGeometricLine;
                  // Lines marked for reuse never cause a highlight to be removed, even when the
                  // autoframe uses them.
                  if (!tsLine.ReuseInAutoframe)
                  {
                    // One shared roof line is enough to drop the whole highlight.
                    if (af.Properties.RoofLines.Contains(tsLine))
                    {
                      al.Remove(highLight);
                      break;
                    }
                  }
                }
              }// end inner for to search for matching regions
              if (al.Count == 0)
              {
                afInteraction.Remove(al);
                // Counts emptied lists that sat before the current selection, so the caller can
                // shift its index down by that many.
                if (locationOfAutoFrameSelection > i)
                {
                  numLocationsDeleted++;
                }
              }
            }// end if highlight
          }
        }

        return numLocationsDeleted;
      }

      internal void CleanEmptyLists()
      {
        // Walks backwards so RemoveAt does not skip entries; any empty IList, whatever its element
        // type, is removed.
        for (int i = afInteraction.Count - 1; i >= 0; i--)
        {
          IList list = afInteraction[i] as IList;
          if (list != null && list.Count == 0)
          {
            afInteraction.RemoveAt(i);
          }
        }
      }

      #region GetEnumerator
      IEnumerator IEnumerable.GetEnumerator()
      {
        // The enumerator yields the stored lists themselves, each an ArrayList or a typed list,
        // not their elements.
        return afInteraction.GetEnumerator();
      }
      #endregion
    }

    /// <summary>
    /// This class largely encapsulates all that you need to know to run the MapAutoFrameOntoTruss
    /// method for a repeater framing template
    /// 
    /// NOTE: Output is class is only valid for repeater templates (will be empty otherwise)
    /// </summary>
    private partial class FramingRunData
    {
      private FramingTemplateEntityEntity ftee;
      private FramingTemplateEntity fte;
      private RoofscapeRecognizer recognizer;
      private IAutoFrame autoFrameEntity;
      private TrussCreationDataContainer firstContainer, middleContainer, lastContainer, firstAndLastContainer;
      private LineEq sLine, eLine;
      private LineSeg perpSeg, firstRefSeg;
      private float spacing;
      private int numberOfRuns;

      /// <summary>
      /// Returns the underlying FTE
      /// </summary>
      public FramingTemplateEntity FramingTemplateEntity
      {
        get
        {
          return fte;
        }
      }

      public FramingRunData(FramingTemplateEntity fte, RoofscapeRecognizer recognizer, IAutoFrame autoFrameEntity,
        TrussCreationDataContainer firstContainer)
      {
        this.fte = fte;
        // The lookup key is the lower-cased template name; a missing or differently typed item
        // leaves ftee null.
        this.ftee = ExpressionParser.Items[fte.Properties.Name.ToLower()] as FramingTemplateEntityEntity;
        this.recognizer = recognizer;
        this.autoFrameEntity = autoFrameEntity;
        this.firstContainer = firstContainer;
        // Non-repeater templates skip initialisation, so spacing, run count, lines and the other
        // containers stay unset.
        if (fte.Properties.Repeater)
          InitializeRepeaterData();
      }

      private void InitializeRepeaterData()
      {
        FramingTemplateEntityProperties fteProperties = fte.Properties;
        // Spacing is the divisor below, so a zero value would make the run count infinite or
        // undefined.
        spacing = (float)Convert.ToDouble(fteProperties.Spacing.Value);
        LineEq3D sLine = null;
        LineEq3D eLine = null;
        LineSeg3D perpSeg = null;
        LineSeg3D refSeg = null;

        FramingTemplateDynamicImage.GetStartEndLines(ref sLine, ref eLine,
          ref perpSeg, ref refSeg, fteProperties);

        // The tolerance is added before flooring so a distance just under a whole number of
        // spacings still counts that run, e.g. 2399.9 plus tolerance over 600 floors to 4.
        float numberOfRunsFloat = (sLine.ShortestDistanceBetween(eLine) +
          Units.ToleranceDistance) / spacing;

        numberOfRuns = (int)Math.Floor(numberOfRunsFloat);

        // The 3D segments are projected to plan by dropping Z.
        this.sLine = new LineEq(new FPoint(perpSeg[0].X, perpSeg[0].Y),
          new FPoint(perpSeg[1].X, perpSeg[1].Y));
        this.eLine = new LineEq(new FPoint(refSeg[0].X, refSeg[0].Y),
          new FPoint(refSeg[1].X, refSeg[1].Y));

        this.firstRefSeg = new LineSeg(firstContainer.ReferenceSegment);

        // Builds a segment from the first point of the perpendicular segment to its projection on
        // the end line, measuring across the run.
        this.perpSeg = new LineSeg(new FPoint(perpSeg[0].X, perpSeg[0].Y),
          this.eLine.Project(new FPoint(perpSeg[0].X, perpSeg[0].Y)));

        // Middle trusses copy the first container but are never girders and use the middle ply
        // count.
        middleContainer = new TrussCreationDataContainer(firstContainer);
        middleContainer.IsGirder = false;
        middleContainer.ForceGirderFlag = false;
        middleContainer.Plies = AutoFrameManager.GetPlies(fteProperties.MiddlePlies);

        LineSeg refSegTwo = new LineSeg(new FPoint(refSeg[0].X, refSeg[0].Y),
          new FPoint(refSeg[1].X, refSeg[1].Y));
        firstAndLastContainer = new TrussCreationDataContainer(firstContainer);
        // When set, a one-truss run uses the last truss's justification, plies and girder flags;
        // otherwise it uses the first truss's settings.
        if ((bool)fteProperties.AlwaysUseLastTrussProperties.Value)
        {
          firstAndLastContainer.Justification = FramingTemplateDynamicImage.GetTrussEdgeJustification(
            (JustificationType)fteProperties.LastJustification.Value,
            fteProperties.JustificationReferencePoint, refSegTwo);
          firstAndLastContainer.Plies = AutoFrameManager.GetPlies(fteProperties.LastPlies);
          firstAndLastContainer.IsGirder = (bool)fteProperties.LastIsGirder.Value;
          firstAndLastContainer.ForceGirderFlag = (bool)fteProperties.LastForceGirderFlag.Value;
        }
        else
        {
          firstAndLastContainer.Justification = FramingTemplateDynamicImage.GetTrussEdgeJustification(
            (JustificationType)fteProperties.FirstJustification.Value,
            fteProperties.JustificationReferencePoint, this.firstRefSeg);
          firstAndLastContainer.Plies = AutoFrameManager.GetPlies(fteProperties.FirstPlies);
          firstAndLastContainer.IsGirder = (bool)fteProperties.FirstIsGirder.Value;
          firstAndLastContainer.ForceGirderFlag = (bool)fteProperties.FirstForceGirderFlag.Value;
        }

        // The last container starts from the first-and-last container and then always takes the
        // last truss's settings and reference segment.
        lastContainer = new TrussCreationDataContainer(firstAndLastContainer);
        lastContainer.ReferenceSegment = new LineSeg(refSegTwo);
        lastContainer.Justification = FramingTemplateDynamicImage.GetTrussEdgeJustification(
          (JustificationType)fteProperties.LastJustification.Value,
          fteProperties.JustificationReferencePoint, refSegTwo);
        lastContainer.Plies = AutoFrameManager.GetPlies(fteProperties.LastPlies);
        lastContainer.IsGirder = (bool)fteProperties.LastIsGirder.Value;
        lastContainer.ForceGirderFlag = (bool)fteProperties.LastForceGirderFlag.Value;
      }
    }


    #region Interface Implementation

    #region IUsesDynamicSelectionFilters
    /// <summary>
    /// Returns list of selection filters created from roofscape container library
    /// and added to established selection filter types
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    public DialogSelectionFilter[] GetSelectionFilters(Type entityType)
    {
      ArrayList list = new ArrayList();
      // add default filters
      list.AddRange(DialogSelectionFilter.GetDefaultSelectionFilters(this, entityType));

      // add autoframes aggregated as IFilterable
      Hashtable templates = new Hashtable();
      // Collects every autoframe in the job, including nested entities when the final argument
      // enables that, to group them by template.
      EntityCollection locatableStructures = EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job, typeof(IAutoFrame), true);

      // for each template name create a DialogSelectionFilter with aggregated ids
      foreach (IAutoFrame nextStruct in locatableStructures)
      {
        // get template name
        string name = nextStruct.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.Name;
        // Autoframes whose template has no name are left out of the framing set filters.
        if (!string.IsNullOrEmpty(name))
        {
          // look for filter by same template name in the hash table
          DialogSelectionFilter filter = templates[name] as DialogSelectionFilter;
          if (filter == null)
          {
            filter = new DialogSelectionFilter(name);
            templates.Add(name, filter);
          }
          filter.ids.Add(nextStruct.ID);
        }
      }
      // The Framing Set group is only added when at least one named template exists.
      if (templates.Count > 0)
      {
        DialogSelectionFilter filterSet = new DialogSelectionFilter(DialogSelectionFilter.DialogSelectionFilterType.PropertySet, "Framing Set");
        filterSet.propertySetFilters = new DialogSelectionFilter[templates.Count];

        int j = 0;
        // Hashtable order is not defined, so the order of the sub-filters can vary.
        foreach (DialogSelectionFilter t in templates.Values)
        {
          filterSet.propertySetFilters[j++] = t;
        }

        list.Add(filterSet);
      }

      // add common filters that exist on these AutoFrames
      list.AddRange(DialogSelectionFilter.GetCommonSelectionFilters(DialogSelectionFilter.CommonFilterTypes.AllAttributes, locatableStructures));

      // return array 
      return (DialogSelectionFilter[])list.ToArray(typeof(DialogSelectionFilter));
    }

    /// <summary>
    /// Returns type for matching resources
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    public Type GetSelectionFilterAlternateType(Type entityType)
    {
      Type alternateType = null;
      return alternateType;
    }

    /// <summary>
    /// Returns display name for matching resources
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    public string GetSelectionFilterAlternateDisplayName(Type entityType)
    {
      string alternateType = null;
      // The interface is matched by simple name, so any interface named like IAutoFrame counts.
      if (entityType.GetInterface(typeof(IAutoFrame).Name) != null)
      {
        alternateType = Strings.Text(Strings.ID.FramingSets);
      }
      return alternateType;
    }
    #endregion

    /// <summary>
    /// Truss Job PRoperties object for convenience
    /// </summary>
    private TrussProperties TrussJobProperties
    {
      get
      {
        return TrussMgr.GetJobTrussProperties();
      }
    }

    #endregion // end Interface Implementation

    #region Overrides
    public override ReportTableCollection GetReportingDataForEntity(IEntity entity)
    {
      ReportTableCollection tables = new ReportTableCollection();
      if (IsMyEntity(entity) && entity is Shared.IReportable)
      {
        tables = (entity as Shared.IReportable).GetReportData();
      }

      // When the entity is not handled here, the table collection is empty and this loop does
      // nothing.
      foreach (IReportTable t in tables)
      {
        if (t is Entity.TrussSuperTable)
        {
          // Sorting data exists only after InitializeReportSortingData has run for the entities
          // being reported.
          if (layoutOneTrussSorter.ContainsKey((t as Entity.TrussSuperTable).Trsref))
          {
            (t as Entity.TrussSuperTable).LayoutOneSorting = layoutOneTrussSorter[(t as Entity.TrussSuperTable).Trsref];
          }
        }
      }

      return tables;
    }

    public void InitializeReportSortingData(System.Collections.ICollection entities)
    {
      // If the collection is not an EntityCollection, null is passed for the entities.
      layoutOneTrussSorter = Daldaren.ServiceManager.Reporting.LayoutOneSorting.GetSortingDictionary(entities as EntityCollection);
    }

    /// <summary>
    /// Returns whether or not the invalid overhang message should be displayed
    /// </summary>
    /// <returns>Whether or not to display the invalid overhang message</returns>
    public bool ShouldDisplayInvalidOverhangMessage()
    {
      return shouldDisplayInvalidOverhangMessage;
    }

    /// <summary>
    /// Tells managers what to do with override messages
    /// </summary>
    /// <param name="disp">Whether or not to display the invalid overhang message</param>
    public void DisplayInvalidOverhangMessage(bool disp)
    {
      shouldDisplayInvalidOverhangMessage = disp;
    }
    #endregion

    public void GetLibraryFavoritesCategory(ref LormeNix.DisplayProperties.PropertiesBase libraryCollection)
    {
      if (libraryCollection is Autoframe.RoofscapeCollection)
      {
        DisplayLibraryFavoritesCategory libraryFavoritesCategory = LibraryManager.GetLibraryFavoriteLists(typeof(DisplayRoofscapeContainer), JobPortal.Job.FacilityID);
        libraryCollection = libraryFavoritesCategory.GetBaseProperties();
      }
    }

    #region IManageSchemedInputCommands

    private const int Category1 = 15;
    IJobPortalEx IManageSchemedInputCommands.JobPortal
    {
      get
      {
        return JobPortal;
      }
    }

    IEnumerable<SchemedCommandInfo> IManageSchemedInputCommands.SchemedCommandInformation
    {
      get
      {
        yield return new SchemedCommandInfo(typeof(DisplayRoofscapeContainer),
                                            Category1,
                                            "Framing Sets",
                                            "autoframe.inputFramingTemplates.ico",
                                            ViewType.World,
                                            new Guid(schemedFramingSetCommandID),
                                            CreateFramingSetCommands,
                                            true);
      }
    }

    Command IManageSchemedInputCommands.ParentCommand
    {
      get
      {
        return parentQuickInputCommand;
      }
    }

    void IManagePropertiesUpdate.DisplayPropertiesUpdated(LormeNix.DisplayProperties.IDisplayProperties updatedProperties)
    {
      (this as IManagePropertiesChanged).DisplayPropertiesChanged(updatedProperties);
    }

    bool IManagePropertiesUpdate.IsMyDisplayProperties(LormeNix.DisplayProperties.IDisplayProperties properties)
    {
      if (properties is DisplayRoofscapeContainer)
      {
        return true;
      }
      if (properties is DisplayScheme
        && (properties as DisplayScheme).SchemeDisplayProperties is DisplayRoofscapeContainer)
      {
        return true;
      }

      return false;
    }
    void IManagePropertiesChanged.ChangesNotificationsComplete()
    {
      // Commands queued by property changes are regenerated once, after all notifications, and the
      // queue is then cleared.
      if (commandsToRegenerate != null)
      {
        foreach (var commandID in commandsToRegenerate)
        {
          ManageSchemedInputCommandsHelper.RegenerateSchemedCommand(this, commandID);
        }
        commandsToRegenerate = null;
      }
    }

    void IManagePropertiesChanged.DisplayPropertiesChanged(LormeNix.DisplayProperties.IDisplayProperties updatedProperties)
    {
      if (commandsToRegenerate == null)
      {
        commandsToRegenerate = new List<Guid>();
      }

      // The framing set command is queued only once, however many property change notifications
      // arrive.
      if ((!commandsToRegenerate.Contains(new Guid(schemedFramingSetCommandID))))
      {
        commandsToRegenerate.Add(new Guid(schemedFramingSetCommandID));
      }
    }

    private Command CreateFramingSetCommands(object schemeObj, SchemedCommandInfo propInfo)
    {
      var propX = schemeObj as ILibraryFavoritesComponent;
      if (propX != null && propInfo != null)
      {
        return CreateDynamicInputCommand(propX);
      }
      return null;
    }

    public Shared.Command CreateDynamicInputCommand(ILibraryFavoritesComponent props)
    {
      if (props != null)
      {
        Shared.Command topCommand = CreateCommand(props);
        AddSubCommands(topCommand, props as LormeNix.DisplayProperties.PropertiesBase);
        return topCommand;
      }
      return null;
    }

    private Shared.Command CreateCommand(ILibraryFavoritesComponent props)
    {
      string name = props.LibraryComponentName;
      CommandDefinition commandDef = new CommandDefinition(Category1, "Framing Sets_" + props.LibraryComponentName, props.LibraryComponentID, Strings.ID.InputFramingSetMiscFavorites, props.LibraryComponentIconName);
      Shared.Command command;
      // A favourites list gives a plain parent command and a list item gives a schemed command
      // carrying its ID; any other component gives no command.
      if (props is LibraryFavoritesList)
        command = new Shared.Command(commandDef, props.LibraryComponentValidViews, Shared.MenuCategories.Main, Shared.BarCategories.All);
      else if (props is LibraryFavoritesListItem)
        command = new SchemedCommand(commandDef, (props as LibraryFavoritesListItem).LibraryComponentID, props.LibraryComponentValidViews, Shared.MenuCategories.Main, Shared.BarCategories.All);
      else
        return null;

      command.AddShortcut(Shared.DisplayProperties.ShortcutPicker.ValidShortcuts.None);
      command.SupportedUserModes = UserMode.AllUserModesSupported;
      command.SupportedInputModes = InputMode.AllInputModesSupported;
      command.DisplayName = name;
      // Commands are built hidden.
      command.AllowCommandToBeDisplayed = false;

      return command;
    }

    #endregion
  }
}
