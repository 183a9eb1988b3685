/*
 * Flattens a design report's members into tab-separated rows of text and ships them to cloud
 * storage. ExtractFrom checks the registry switch and that the report came from SPE or Calculator,
 * then passes the report and solution header to a new thread. That thread collects horizontal and
 * then vertical members from the folder tree and builds one row per member from general,
 * member-geometry and control-result cells. It appends the rows to Horizontal.txt and Vertical.txt
 * under the common application data folder, then uploads the matching files and deletes the ones
 * accepted. Rows rely on fixed cell positions, so the builders pad absent values with blank cells
 * instead of dropping them, and a static lock makes concurrent extractions take turns writing and
 * uploading.
 */
using QualaRio.Product;
using LanvaNor.BPIReport;
using LanvaNor.Models;
using LanvaNor.Report;
using LanvaNor.Utils;
using PritaTra.Models;
using PritaTra.Models.AzureAPIModels;
using PritaTra.Utils;
using AlveRen;
using RenteVio;
using CSUtil;
using Newtonsoft.Json;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static AlveRen.AnalysisProblems;

namespace PritaTra
{
  public class DataMining
  {
    /// <summary>
    /// Single-space placeholder written for a missing value, so the cell still occupies its column
    /// when the row is tab-joined.
    /// </summary>
    private const string BLANK = " ";
    /// <summary>
    /// Tolerance, in the same units as member length and support positions, used when testing for
    /// cantilevers and when measuring the last span to the member end.
    /// </summary>
    private const double dTol = .0001;

    /// <summary>
    /// Converter used for the numeric cells; the factor passed to ConvertToUnit differs by quantity
    /// and is written inline at each call.
    /// </summary>
    private BCUnitConversion unitConversion = BCUnitConversion.Instance();

    /// <summary>
    /// Static so that threads started from different DataMining objects share it; Instance hands
    /// out a new object on every call, so a per-instance lock would not make them take turns.
    /// </summary>
    private static readonly object fileLock = new object();

    public DataMining()
    { }

    /// <summary>
    /// Returns a fresh object on each call rather than a shared one; per-run state lives in locals,
    /// so separate objects meet only through the files guarded by fileLock.
    /// </summary>
    public static DataMining Instance()
    {
      return new DataMining();
    }

    /// <summary>
    /// Returns immediately; extraction, file writing and upload all happen on a new thread. The
    /// thread is created with default settings, so it is a foreground thread and the process waits
    /// for it before exiting.
    /// </summary>
    public void ExtractFrom(ReportDescriptionHeader rdh, SolutionHeader solutionHeader)
    {
      if (!Activated(rdh))
        return;

      // ExtractThread takes a single object parameter, so the two headers travel as one value
      // tuple and are unpacked there.
      var thread = new Thread(ExtractThread);
      thread.Start((rdh, solutionHeader));
    }

    /// <summary>
    /// Both the registry switch and a report source of SPE or Calculator are required; any other
    /// source disables extraction even when the switch is on.
    /// </summary>
    bool Activated(ReportDescriptionHeader rdh)
    {
      return RegistryUtil.ActivateDataMining() && (rdh.source == SourceEnum.SPE || rdh.source == SourceEnum.Calculator);
    }

    private void ExtractThread(object obj)
    {
      // The cast must match the exact tuple element types passed to Start in ExtractFrom.
      var (rdh, solutionHeader) = ((ReportDescriptionHeader, SolutionHeader))obj;

      var horizontalText = new List<string>();
      var verticalText = new List<string>();

      // Horizontal and vertical rows are built in separate passes over the same folder tree, each
      // pass filtering members by the payload they carry.
      Extract(rdh, solutionHeader, horizontalText, true);
      Extract(rdh, solutionHeader, verticalText, false);

      // Both files are appended before the upload, so the export picks up this run's rows together
      // with any left from earlier runs.
      lock (fileLock)
      {
        WriteFile(horizontalText, "Horizontal");
        WriteFile(verticalText, "Vertical");

        // Blocks this thread until the upload finishes while still holding the lock, so another
        // extraction cannot append to a file while it is being read and deleted.
        ExportFileToCloud().Wait();
      }
    }

    /// <summary>
    /// Appends one row per member to texts. A row is a "\r\n" cell, 16 general cells, the member
    /// section for this pass's orientation, a Passed/Failed cell and the control result cells;
    /// WriteFile later joins every cell with tabs.
    /// </summary>
    private void Extract(ReportDescriptionHeader rdh, SolutionHeader solutionHeader, List<string> texts, bool horizontal)
    {
      var members = new List<MemberPayload>();
      ExtractMembers(rdh.payloadHeader.analysisProblem.folderColl, members, horizontal);
      foreach (var member in members)
      {
        try
        {
          // The choice does not depend on the member, so every row uses the same solution: the
          // first one in the given header or, when none is given, in the first report detail. With
          // no details the rows get no build number and no results, and are marked Failed.
          var solution = solutionHeader is null ? rdh.reportDetailColl != null && rdh.reportDetailColl.Count() > 0 
            ? rdh.reportDetailColl.ElementAt(0).solutionHeader.solutionColl.ElementAt(0) 
            : null 
            : solutionHeader.solutionColl.ElementAt(0);

          // Row separator added before the sections are built; if a builder throws, this row holds
          // only the separator.
          texts.Add("\r\n");
          var generalSection = new List<string>();
          var horizontalMemberSection = new List<string>();
          var verticalMemberSection = new List<string>();
          var controlResultSection = new List<string>();

          CreateGeneralInfo(rdh, solution, member, ref generalSection);

          // Members were already filtered by orientation in ExtractMembers; the other
          // orientation's section stays empty and adds no cells.
          if (horizontal && member.horizontalMemberPayload != null)
          {
            CreateHorizontalMemberInfo(member.horizontalMemberPayload, ref horizontalMemberSection);
            if (solution != null)
              CreateHorizontalMemberResults(solution, ref controlResultSection);
          }

          if (!horizontal && member.verticalMemberPayload != null)
          {
            CreateVerticalMemberInfo(member.verticalMemberPayload, ref verticalMemberSection);
            if (solution != null)
              CreateVerticalMemberResult(solution, ref controlResultSection);
          }

          texts.AddRange(generalSection);
          texts.AddRange(horizontalMemberSection);
          texts.AddRange(verticalMemberSection);
          // A missing solution counts as Failed.
          texts.Add(solution != null && solution.pass ? "Passed" : "Failed");
          texts.AddRange(controlResultSection);
        }
        catch (Exception ex)
        {
          // A failure for one member is logged and the loop moves on to the next member.
          Console.WriteLine("Retrieving the member information failed: {0}", ex.ToString());
        }
      }
    }


    /// <summary>
    /// Unlike the lookup in CreateMemberControlResultsBySection, which takes the first control of a
    /// type, this picks the one with the largest percentAllowable; null when the type is absent.
    /// </summary>
    private RenteVio.ControlValueDO GetHighestPercentageControl(RenteVio.ControlValueDO.ComplianceTypeEnum complianceType, List<RenteVio.ControlValueDO> controls)
    {
      return controls.Where(x => x.complianceType == complianceType).OrderByDescending(x => x.percentAllowable).FirstOrDefault();
    }

    /// <summary>
    /// Appends 45 cells in a fixed order: 2 types of 4 cells, 4 types of 4 cells, 4 cells for
    /// eM2KmL, 1 cell for the build-up pass/fail type, then 4 more types of 4 cells. Each group
    /// passes its own conversion factor.
    /// </summary>
    private void CreateHorizontalMemberResults(Solution solution, ref List<string> controlResultSection)
    {
      var ceilingSPanControlsBestFit = new List<RenteVio.ControlValueDO.ComplianceTypeEnum>() {
          RenteVio.ControlValueDO.ComplianceTypeEnum.eStrengthGivenDeflection,
          RenteVio.ControlValueDO.ComplianceTypeEnum.eStaticDiaphragmDeflection,
        };
      CreateMemberControlResultsBySection(solution, ceilingSPanControlsBestFit, ref controlResultSection, 1.35582f);


      var roofMemberDesignControls = new List<RenteVio.ControlValueDO.ComplianceTypeEnum>() {
          RenteVio.ControlValueDO.ComplianceTypeEnum.eStaticDiaphragmBendingStrength,
          RenteVio.ControlValueDO.ComplianceTypeEnum.ePointLoadRatio,
          RenteVio.ControlValueDO.ComplianceTypeEnum.eShear,
          RenteVio.ControlValueDO.ComplianceTypeEnum.eRoofedPitchAllowable,
        };
      CreateMemberControlResultsBySection(solution, roofMemberDesignControls, ref controlResultSection, 4.448217f);

 
      var buildUpStrengthControl = new List<RenteVio.ControlValueDO.ComplianceTypeEnum>() {
          RenteVio.ControlValueDO.ComplianceTypeEnum.eM2KmL,
          RenteVio.ControlValueDO.ComplianceTypeEnum.eBuildUpBearingStrengthPassFail,
        };

      // These two types are chosen by highest percentage rather than first match and have
      // different widths, so each keeps its width when absent.
      foreach (var controlType in buildUpStrengthControl)
      {
        var control = GetHighestPercentageControl(controlType, solution.rawControlValuesColl);
        if (control is null)
        {
          // Blank widths match the found case: four cells for eM2KmL and one for the pass/fail
          // type.
          if (controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eM2KmL)
            controlResultSection.AddRange(new string[] { " ", " ", " ", " " });
          else
            controlResultSection.AddRange(new string[] { " " });
        }
        else
        {
          var formattedAllowablePercent = unitConversion.GetPercentAllowable(control.percentAllowable);
          if (controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eM2KmL)
          {
            var formattedCalculated = unitConversion.ConvertToUnit(control.valueSI, 4.448217f, 3).ToString();
            var formattedAllowable = unitConversion.ConvertToUnit(control.allowableValueSI, 4.448217f, 3).ToString();
            var location = unitConversion.ConvertToUnit(control.location, 0.3048f, 3).ToString();
            controlResultSection.AddRange(new string[] { formattedAllowablePercent, formattedCalculated, formattedAllowable, location });
          }
          else if (controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eBuildUpBearingStrengthPassFail)
          {
            // Only the percentage is written for the pass/fail type.
            controlResultSection.Add(formattedAllowablePercent);
          }
        }
      }

      var controlDesigns = new List<RenteVio.ControlValueDO.ComplianceTypeEnum>() { RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLength,
            RenteVio.ControlValueDO.ComplianceTypeEnum.eDeflection,
            RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLengthForExterior,
            RenteVio.ControlValueDO.ComplianceTypeEnum.eMinWebDepth};

      // These four types take the lOverD branch in CreateMemberControlResultsBySection, where this
      // factor applies only to the allowable cell.
      CreateMemberControlResultsBySection(solution, controlDesigns, ref controlResultSection, 0.0254f);
    }

    /// <summary>
    /// Builds a fixed 24-cell layout: slots are pre-filled with blanks, and each recognised
    /// compliance type writes its percentage, and for some types a value, at its own index. If a
    /// type occurs more than once, the last control in the collection wins. Types with no case, and
    /// those listed with an empty break, leave the layout unchanged.
    /// </summary>
    private void CreateVerticalMemberResult(Solution solution, ref List<string> controlResultSection)
    {
      // The list is expected to be empty on entry; the indexed writes below assume positions 0 to
      // 23 belong to this method.
      for (int i = 0; i < 24; i++)
        controlResultSection.Add(" ");

      foreach (var controlValue in solution.rawControlValuesColl)
      {
        var formattedAllowablePercent = unitConversion.GetPercentAllowable(controlValue.percentAllowable);
        switch (controlValue.complianceType)
        {
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eStrengthGivenDeflection:
            controlResultSection[0] = formattedAllowablePercent;
            controlResultSection[1] = unitConversion.ConvertToUnit(controlValue.valueSI, 1.35582f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCombinedLateralAxialStrengthChanged:
            controlResultSection[2] = formattedAllowablePercent;
            controlResultSection[3] = unitConversion.ConvertToUnit(controlValue.valueSI, 1.35582f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCombinedBending:
            controlResultSection[4] = formattedAllowablePercent;
            controlResultSection[5] = unitConversion.ConvertToUnit(controlValue.valueSI, 4.448217f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eBiaxialBending:
            controlResultSection[6] = formattedAllowablePercent;
            controlResultSection[7] = unitConversion.ConvertToUnit(controlValue.valueSI, 4.448217f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eDeflection:
            controlResultSection[8] = formattedAllowablePercent;
            controlResultSection[9] = unitConversion.ConvertToUnit(controlValue.valueSI, 0.0254f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eRelativeDiaphDeflection:
            controlResultSection[10] = formattedAllowablePercent;
            controlResultSection[11] = unitConversion.ConvertToUnit(controlValue.valueSI, 0.0254f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eAverageUFOverSolution:
            controlResultSection[12] = formattedAllowablePercent;
            controlResultSection[13] = unitConversion.ConvertToUnit(controlValue.valueSI, 4.448217f, 3).ToString();
            break;
           
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCripplingYieldBending:
            controlResultSection[14] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCripplingYieldTension:
            controlResultSection[15] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCripplingYieldCompression:
            controlResultSection[16] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eLocalBucklingStress:
            controlResultSection[17] = formattedAllowablePercent;
            controlResultSection[18] = unitConversion.ConvertToUnit(controlValue.valueSI, 4.448217f, 3).ToString();
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eBearingWidthAtSupportCapacity:
            controlResultSection[19] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eBearingWidthAtSupportCapacityNoCoefficients:
            controlResultSection[20] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingBuildUpCapacityWASimple:
            controlResultSection[21] = formattedAllowablePercent;
            break;
          case RenteVio.ControlValueDO.ComplianceTypeEnum.ePointLoadCoefficientVerticalMbrPass:
            controlResultSection[22] = formattedAllowablePercent;
            // This value is written as-is, without passing through ConvertToUnit.
            controlResultSection[23] = controlValue.valueSI.ToString();
            break;

          // These types produce no cells; the effect is the same as having no case.
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eMinWebDepth:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLengthForInterior:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLengthUniform:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCombinedLocalDiaphBttmBendStiffeners:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eStaticDiaphragmDeflection:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCombinedLocalDiaphBttmBendStiffenersTop:
          case RenteVio.ControlValueDO.ComplianceTypeEnum.eCombinedLocalDiaphBttmBendStiffenersBttm:
            break;
        }
      }
    }

    /// <summary>
    /// Writes 4 cells per listed compliance type (percent, calculated, allowable, location), or 4
    /// blanks when the control is absent. The exterior web-bearing case is the exception and leaves
    /// its calculated cell blank.
    /// </summary>
    private void CreateMemberControlResultsBySection(Solution solution, List<RenteVio.ControlValueDO.ComplianceTypeEnum> complianceTypeList, ref List<string> controlResultSection, float unitValue)
    {
      foreach (var controlType in complianceTypeList)
      {
        // Takes the first control of the type in the collection, not the one with the highest
        // percentage.
        var control = solution.rawControlValuesColl.Find(x => x.complianceType == controlType);
        if (control is null)
        {
          controlResultSection.AddRange(new string[] { " ", " ", " ", " " });
        }
        else
        {
          var formattedAllowablePercent = unitConversion.GetPercentAllowable(control.percentAllowable);
          string formattedCalculated;
          string formattedAllowable;
          if (controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLength ||
            controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eDeflection ||
            controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLengthForExterior ||
            controlType == RenteVio.ControlValueDO.ComplianceTypeEnum.eMinWebDepth)
          {
            // For these four design types the calculated cell holds lOverD and the allowable cell
            // holds the converted valueSI; allowableValueSI is not read. For example, lOverD 12.5
            // with iSpanLocation 4 is written as 25.
            var lOverD = control.lOverD;
            if (control.iSpanLocation == 4)
              lOverD *= 2;
            formattedCalculated = lOverD.ToString();
            formattedAllowable = (unitConversion.ConvertToUnit(control.valueSI, unitValue, 3)).ToString();
          }
          else
          {
            formattedCalculated = unitConversion.ConvertToUnit(control.valueSI, unitValue, 3).ToString();
            formattedAllowable = unitConversion.ConvertToUnit(control.allowableValueSI, unitValue, 3).ToString();
          }

          // Location always uses the 0.3048 factor, whatever unitValue is.
          var location = (unitConversion.ConvertToUnit(control.location, 0.3048f, 3)).ToString();
          controlResultSection.Add(formattedAllowablePercent);
          // A found eWebBearingLengthForExterior control leaves the calculated cell blank, so it
          // still emits 4 cells.
          if (controlType != RenteVio.ControlValueDO.ComplianceTypeEnum.eWebBearingLengthForExterior)
            controlResultSection.Add(formattedCalculated);
          else
            controlResultSection.Add(BLANK);
          controlResultSection.Add(formattedAllowable);
          controlResultSection.Add(location);
        }
      }
    }

    /// <summary>
    /// Walks the tree depth-first: a folder's own members come first, then the members inside its
    /// walls (taken from each wall entry's memberPayload), then its subfolders, so row order
    /// follows the tree. Only members carrying the payload for the requested orientation are
    /// collected, so a member with both payloads appears in both passes.
    /// </summary>
    private void ExtractMembers(List<Folder> folders, List<MemberPayload> members, bool hor)
    {
      foreach (var folder in folders)
      {
        members.AddRange(folder.memberPayloadColl.Where(x => hor ? x.horizontalMemberPayload != null : x.verticalMemberPayload != null));
        foreach (var wall in folder.wallPayloadColl)
          members.AddRange(wall.memberPayloadColl.Where(x => hor ? x.memberPayload.horizontalMemberPayload != null : x.memberPayload.verticalMemberPayload != null).Select(y => y.memberPayload));
        ExtractMembers(folder.subFolderColl, members, hor);
      }
    }

    /// <summary>
    /// Emits 4 header cells (slope, length, left and right cantilever flags), the span section,
    /// then decking thickness and the live and total deflection ratios. The span section is ten
    /// slots of seven cells (support name, type, converted support length, three hanger cells,
    /// distance onward) minus its final cell, so normally 69 cells. A left cantilever takes the
    /// first slot, a right cantilever adds one, and empty slots fill the rest.
    /// </summary>
    private void CreateHorizontalMemberInfo(HorizontalMemberPayloadDTO horizontalMember, ref List<string> horizontalMemberSection)
    {
      bool bHasLeftCantilever = false;
      bool bHasRightCantilever = false;
      string rightCantileverSpan = BLANK;
      string deckingThickness = BLANK;
      float slope = 0;
      float liveDeflectionLimit = 0;
      float totalDeflectionLimit = 0;
      var spanSection = new List<string>();

      if (horizontalMember.slope != 0)
      {
        slope = horizontalMember.slope;
      }

      var formattedMemberlength = unitConversion.ConvertToUnit(horizontalMember.length, 0.3048f, 3);
      rightCantileverSpan = formattedMemberlength.ToString();

      var supportList = horizontalMember.supportColl.ToList();
      var dsAdded = 0;
      int totalDS = 10;
      if (supportList != null && supportList.Count() > 0)
      {
        // The first support must start more than dTol past zero to count as a left cantilever; the
        // span then has dTol subtracted as well.
        bHasLeftCantilever = supportList[0].start - dTol > 0;
        var leftCantileverSpan = supportList[0].start - dTol;

        // The last support must end more than dTol short of the member length to count as a right
        // cantilever.
        bHasRightCantilever = supportList[supportList.Count() - 1].end + dTol < horizontalMember.length;
        var rightCanitileverSpan = horizontalMember.length - supportList[supportList.Count() - 1].end;

       
        // With a left cantilever, slot 0 is the cantilever and iteration i writes support i-1, so
        // at most nine supports fit; otherwise iteration i writes support i and up to ten fit.
        // Iterations past the last support add nothing and are not counted.
        for (int i = 0; i < totalDS; i++)
        {
          // The right-cantilever-only case and the no-cantilever case make the same call; only a
          // left cantilever shifts the indexing.
          if (bHasLeftCantilever || bHasRightCantilever)
          {
            if (bHasLeftCantilever)
            {
              var formattedLeftCantilever = unitConversion.ConvertToUnit(leftCantileverSpan, 0.3048f, 3);
              CreateLeftCantileverSpan(supportList, i, formattedLeftCantilever.ToString(), ref spanSection, ref dsAdded);
              if (i > 0)
              {
                CreateBasicSupportAndSpan(supportList, i - 1, horizontalMember.length, ref spanSection, ref dsAdded);
              }
            }
            else
            {
              CreateBasicSupportAndSpan(supportList, i, horizontalMember.length, ref spanSection, ref dsAdded);
            }

          }
          else
          {
            CreateBasicSupportAndSpan(supportList, i, horizontalMember.length, ref spanSection, ref dsAdded);
          }
        }

        // Example before conversion: length 20, support A from 0 to 0.5, B from 17.5 to 18. A's
        // slot gets distance 17, B's slot gets 20 + dTol - 18. That cell is then replaced by the
        // right cantilever span of 2, followed by a blank slot, so dsAdded becomes 3 and seven
        // empty slots are padded.
        if (bHasRightCantilever)
        {
          var formattedRigthtCantilever = unitConversion.ConvertToUnit(rightCanitileverSpan, 0.3048f, 3);
          CreateRightCantileverSpan(supportList, formattedRigthtCantilever.ToString(), ref spanSection, ref dsAdded);
        }
      }

      // Pads to ten slots; when a right cantilever follows ten supports, dsAdded reaches 11 and
      // the section is one slot longer.
      if (dsAdded < totalDS)
      {
        var totalOfEmptyDr = totalDS - dsAdded;
        for (int i = 0; i < totalOfEmptyDr; i++)
        {
          CreateEmptySupportAndSpan(supportList, i, ref spanSection, totalOfEmptyDr);
        }
      }

      // Drops the section's final cell, the seventh cell of its last slot.
      spanSection.RemoveAt(spanSection.Count() - 1);

      // Deflection ratios and decking thickness stay 0, 0 and a blank when their inputs are
      // absent.
      if (horizontalMember.deflectionCriteriaHorizontalMember != null)
      {
        var criteria = horizontalMember.deflectionCriteriaHorizontalMember;
        if (criteria.spanLiveLoadDeflection != null)
        {
          liveDeflectionLimit = criteria.spanLiveLoadDeflection.dFixDeflectionRatio;
        }

        if (criteria.spanTotalLoadDeflection != null)
        {
          totalDeflectionLimit = criteria.spanTotalLoadDeflection.dFixDeflectionRatio;
        }
      }

      if (horizontalMember.floorPerformance != null)
      {
        var floorPerformance = horizontalMember.floorPerformance;
        var formattedDeckingThickness = unitConversion.ConvertToUnit(floorPerformance.deckingThickness, 0.0254f, 3);
        deckingThickness = formattedDeckingThickness.ToString();
      }

      horizontalMemberSection.AddRange(new string[] { slope.ToString(), formattedMemberlength.ToString(), bHasLeftCantilever.ToString(), bHasRightCantilever.ToString() });
      horizontalMemberSection.AddRange(spanSection);
      horizontalMemberSection.AddRange(new string[] { deckingThickness, liveDeflectionLimit.ToString(), totalDeflectionLimit.ToString() });
    }

    /// <summary>
    /// Emits six cells: the first support's name, type and converted length (or three blanks), the
    /// repetitive flag, the axial-load eccentricity and the total-load deflection ratio.
    /// Eccentricity is an empty string, not BLANK, when there is no axial load.
    /// </summary>
    private void CreateVerticalMemberInfo(VerticalMemberPayloadDTO verticalMember, ref List<string> verticalMemberSection)
    {
      bool repetitiveMemberDistribution = false;
      string eccentricity = BLANK;
      float deflectionAllowable = 0;
      if (verticalMember.supportColl != null && verticalMember.supportColl.Count() > 0)
      {
        // Only the first support is reported, however many the member has.
        var support = verticalMember.supportColl.ElementAt(0);
        verticalMemberSection.AddRange(new string[] { support.name, support.supportType.ToString(), unitConversion.ConvertToUnit(support.supportLength, 0.0254f, 3).ToString() });
      }
      else
      {
        verticalMemberSection.AddRange(new string[] { BLANK, BLANK, BLANK });
      }

      repetitiveMemberDistribution = verticalMember.repetitive;
      eccentricity = verticalMember.axialLoad != null ? verticalMember.axialLoad.eccentricity.ToString() : "";
      deflectionAllowable = verticalMember.spanTotalLoadDeflection.dFixDeflectionRatio;
      verticalMemberSection.AddRange(new string[] { repetitiveMemberDistribution.ToString(), eccentricity, deflectionAllowable.ToString() });
    }

    /// <summary>
    /// Appends one seven-cell slot for support i and counts it. When i is past the end of the list
    /// it does nothing, which lets the ten-iteration loop in CreateHorizontalMemberInfo handle
    /// fewer supports.
    /// </summary>
    private void CreateBasicSupportAndSpan(List<Support> lstSupport, int i, double memberLength, ref List<string> spanSection, ref int supportAdded)
    {
      if (i < lstSupport.Count())
      {
        var formattedSupportLength = unitConversion.ConvertToUnit(lstSupport[i].supportLength, 0.0254f, 3);
        spanSection.AddRange(new string[] { lstSupport[i].name, lstSupport[i].supportType.ToString(), formattedSupportLength.ToString() });
        if (lstSupport[i].hangerInformation != null)
        {
          spanSection.AddRange(new string[] { lstSupport[i].hangerInformation.manufacturer.ToString(), lstSupport[i].hangerInformation.connectorType.ToString(), lstSupport[i].hangerInformation.model });
        }
        else
        {
          spanSection.AddRange(new string[] { BLANK, BLANK, BLANK });
        }

        string formattedDistance;
        // The last support measures to the member end plus dTol; the others measure the gap to the
        // next support's start.
        if (i + 1 >= lstSupport.Count())
        {
          var formattedDistance2 = unitConversion.ConvertToUnit(memberLength + dTol - lstSupport[i].end, 0.3048f, 3);
          formattedDistance = formattedDistance2.ToString();
        }
        else
        {
          formattedDistance = (unitConversion.ConvertToUnit(lstSupport[i + 1].start - lstSupport[i].end, 0.3048f, 3)).ToString();
        }

        spanSection.Add(formattedDistance);
        supportAdded++;
      }
    }

    /// <summary>
    /// Appends one slot of seven blanks; only the number of calls affects the layout.
    /// </summary>
    private void CreateEmptySupportAndSpan(List<Support> lstSupport, int i, ref List<string> spanSection, int totalSupports)
    {
      spanSection.AddRange(new string[] { BLANK, BLANK, BLANK, BLANK, BLANK, BLANK, BLANK });
    }

    /// <summary>
    /// Replaces the last cell written, the distance cell of the latest support slot, with the
    /// cantilever span, then adds seven blanks as a new slot and counts it.
    /// </summary>
    private void CreateRightCantileverSpan(List<Support> lstSupport, string rightCantileverSpan, ref List<string> spanSection, ref int supportAdded)
    {
      spanSection.RemoveAt(spanSection.Count() - 1);
      spanSection.AddRange(new string[] { rightCantileverSpan, BLANK, BLANK, BLANK, BLANK, BLANK, BLANK, BLANK });
      supportAdded++;
    }

    /// <summary>
    /// Only the first iteration writes: six blank support and hanger cells, with the cantilever
    /// length in the seventh, distance position.
    /// </summary>
    private void CreateLeftCantileverSpan(List<Support> lstSupport, int i, string leftCantileverSpan, ref List<string> spanSection, ref int supportAdded)
    {
      if(i == 0)
      {
        spanSection.AddRange(new string[] { BLANK, BLANK, BLANK, BLANK, BLANK, BLANK, leftCantileverSpan});
        supportAdded++;
      }
    }

    /// <summary>
    /// Appends exactly 16 cells in the order of generalData. Column usage and member length are
    /// filled only for vertical members; horizontal rows carry their length in the horizontal
    /// section.
    /// </summary>
    private void CreateGeneralInfo(ReportDescriptionHeader rdh, Solution solution, MemberPayload member, ref List<string> generalSection)
    {
      string tool = BLANK;
      string buildDate = BLANK;
      string guid = BLANK;
      string projectDescription = BLANK;
      string company = BLANK;
      string designer = BLANK;
      string buildingCode = BLANK;
      string memberMaterial = BLANK;
      string columnUsage = BLANK;
      string memberName = BLANK;
      string materialId = BLANK;
      string productMaterial = BLANK;
      string onCenterSpacing = BLANK;
      string plies = BLANK;
      string memberLength = BLANK;

      tool = rdh.source.ToString();

      if (solution != null)
        buildDate = solution.buildNumber.ToString();

      // GUID is a byte array decoded as UTF-8 text; an empty array leaves the cell blank.
      if (member.GUID.Length != 0)
        guid = Encoding.UTF8.GetString(member.GUID);

      // Falls back from name to description, then to "No Name" when both are empty strings.
      memberName = member.memberName != "" ? member.memberName : member.strMemberDescription;
      memberName = memberName == "" ? "No Name" : memberName;

      if (!string.IsNullOrEmpty(member.memberTypeEnum.ToString()))
        memberMaterial = member.memberTypeEnum.ToString();

      if (member.verticalMemberPayload != null)
      {
        columnUsage = member.verticalMemberPayload.columnUsage.ToString();
        memberLength = unitConversion.ConvertToUnit(member.verticalMemberPayload.length, 0.3048f, 3).ToString();
      }

      if (member.product != null)
      {
        var prod = member.product;
        materialId = prod.materialID.ToString();
        productMaterial = ProductDataUtils.GetProductDisplayString(prod.materialID);
        onCenterSpacing = unitConversion.ConvertToUnit(prod.onCenterSpacing, 0.0254f, 3).ToString();
        plies = prod.plies.ToString();
      }

      // Methodologies not mapped in FormatBuildingCode leave this cell blank.
      FormatBuildingCode(rdh.payloadHeader.analysisProblem.designMethodEnum, ref buildingCode);

      var reportGeneralInformation = LanvaNor.Report.ReportGenerator.GetReportGeneralInformation(rdh);
      // The create date comes from the report's general information, not from the solution.
      var createDate = ProtoUtils.GetReportDate(reportGeneralInformation, true);

      var project = rdh.payloadHeader.analysisProblem.project;
      if (project != null)
      {
        // Job description is preferred over project name.
        if (!string.IsNullOrEmpty(project.jobDescription))
          projectDescription = project.jobDescription;
        else if (!string.IsNullOrEmpty(project.name))
          projectDescription = project.name;

        if (!string.IsNullOrEmpty(project.company))
          company = project.company;

        if (!string.IsNullOrEmpty(project.designer))
          designer = project.designer;
      }

      var generalData = new List<string>
      {
        tool,
        buildDate,
        guid,
        createDate,
        projectDescription,
        company,
        designer,
        buildingCode,
        memberMaterial,
        columnUsage,
        memberName,
        materialId,
        productMaterial,
        onCenterSpacing,
        plies,
        memberLength
      };

      generalSection.AddRange(generalData);
    }

    /// <summary>
    /// Sets buildingCode to the resource text for the eight mapped methodologies; any other value
    /// leaves the caller's value unchanged.
    /// </summary>
    private void FormatBuildingCode(DesignMethodologyEnum ebuildingCode, ref string buildingCode)
    {
      switch (ebuildingCode)
      {
        case DesignMethodologyEnum.IBC2009:
          buildingCode = Resources.Web.IBC2009;
          break;
        case DesignMethodologyEnum.NBCC2010:
          buildingCode = Resources.Web.NBCC2010;
          break;
        case DesignMethodologyEnum.LSD_NBCC_2015:
          buildingCode = Resources.Web.NBCC2015;
          break;
        case DesignMethodologyEnum.LSD_NBCC_2020:
          buildingCode = Resources.Web.NBCC2020;
          break;
        case DesignMethodologyEnum.IBC2012:
          buildingCode = Resources.Web.IBC2012;
          break;
        case DesignMethodologyEnum.IBC2015:
          buildingCode = Resources.Web.IBC2015;
          break;
        case DesignMethodologyEnum.IBC2018:
          buildingCode = Resources.Web.IBC2018;
          break;
        case DesignMethodologyEnum.IBC2021:
          buildingCode = Resources.Web.IBC2021;
          break;
      }
    }

    /// <summary>
    /// Appends rather than overwrites, so rows build up in the file until an export uploads and
    /// deletes it. Cells are joined with tabs, so each row's "\r\n" cell starts a new line, with a
    /// tab after it. Nothing is written for an empty list, and any I/O error is logged and dropped.
    /// </summary>
    private void WriteFile(List<string> texts, string fileName)
    {
      if (texts.Count() == 0)
        return;

      try
      {
        // This folder must match the one ExportFileToCloud scans, or written rows would never be
        // uploaded.
        var generatePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        generatePath += @"\RentaVel\Calc API Data\";

        //Checking if the directory already exist and create it if it's not
        Directory.CreateDirectory(generatePath);
        generatePath = generatePath + fileName + ".txt";

        // AppendAllText creates the file when it does not yet exist.
        File.AppendAllText(generatePath, String.Join("\t", texts));
      }
      catch (Exception ex)
      {
        Console.WriteLine("The process failed: {0}", ex.ToString());
      }
    }

    /// <summary>
    /// Uploads every file in the data folder whose name contains Horizontal or Vertical, including
    /// files left by earlier runs. Returns false without uploading when the folder is missing,
    /// holds no such files or there is no internet. It also returns false when getting the token or
    /// an upload throws, though files uploaded before that are already deleted. Returns true once
    /// the loop ends, even if some uploads returned null.
    /// </summary>
    private async Task<bool> ExportFileToCloud()
    {
      var response = false;
      var dataMiningWebUtils = new DataMiningWebUtils();

      var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      path += @"\RentaVel\Calc API Data\";

      if (!Directory.Exists(path))
        return response;

      DirectoryInfo dir = new DirectoryInfo(path);
      // Matching uses Contains, so any file in the folder whose name includes either word is
      // uploaded.
      var listFiles = dir.GetFiles().Where(file => file.Name.Contains("Horizontal") || file.Name.Contains("Vertical")).ToList();

      if (listFiles.Count <= 0)
        return response;

      bool isInternetAvailable = await dataMiningWebUtils.IsInternetAvailable();

      if (!isInternetAvailable)
        return response;

      try
      {
        // One token is fetched and reused for every file in the loop.
        var credentialResponse = await dataMiningWebUtils.GetToken();

        foreach (var file in listFiles)
        {
          var temp = File.ReadAllText(file.FullName);
          BlobResponseModel blobResponse = await dataMiningWebUtils.UploadDataMiningFile(temp, credentialResponse);
          // A non-null response is treated as success and the file is deleted. Otherwise, or if
          // deletion fails, the file stays and is uploaded again, with any newer rows appended, on
          // a later export.
          if(blobResponse != null) 
          {
            try
            {
              file.Delete();
            }
            catch (Exception) 
            { 
            }
          }
                      
        }

        response = true;

      }
      catch(Exception) 
      {
        return response;
      }

      return response;
    }
  }
}
