/*
 * Adds web-stiffener and squash-block cautions for a horizontal member from its solution's
 * accessories and support solutions. Execute stops early if there is no horizontal payload,
 * solution, spanning solution or accessories. It then runs four checks in order: supports with
 * cantilever reinforcement at the start or end, remaining bearings that need stiffeners,
 * stiffeners lying away from every bearing, and supports needing squash blocks. The first check
 * fills the list of reinforced supports, and the second check skips those supports, so the two
 * must run in this order.
 */
using System.Collections.Generic;
using System.Linq;
using AlveRen;
using RenteVio;
using BCUnits;

namespace QualaRio.Notes
{
  internal class WebStiffeners
  {

    private NotesCautions helper;

    internal WebStiffeners(NotesCautions h)
    {
      helper = h;
    }

    internal void Execute()
    {
      if (helper.member.horizontalMemberPayload == null)
        return;
      var sol = helper.GetSolution();
      if (sol == null)
        return;

      if (sol.horizontalSpanningSolution == null)
        return;

      if (sol.horizontalSpanningSolution.accessories == null)
        return;

      var stiffened = new List<Support>();

      WSCantReinforcement(sol, ref stiffened);
      WSBearings(sol, stiffened);
      WSLargeLoads(sol);
      SquashBlocks(sol);
    }

    private void WSCantReinforcement(Solution sol, ref List<Support> stiffened)
    {
      var s = Resources.Web.ApplyWebStiffenersToEachSidOfTheJoistAtBearing;
      if (sol.horizontalSpanningSolution.accessories.reinforcementAtStart != null)
      {

        // Start reinforcement is tied to the first support and end reinforcement to the last, in
        // supportColl order, so supportColl must be non-empty whenever reinforcement exists.
        var supp = helper.member.horizontalMemberPayload.supportColl.First();
        helper.AddCaution(string.Format(s, supp.name));
        stiffened.Add(supp);
      }

      if (sol.horizontalSpanningSolution.accessories.reinforcementAtEnd != null)
      {
        var supp = helper.member.horizontalMemberPayload.supportColl.Last();
        helper.AddCaution(string.Format(s, supp.name));
        stiffened.Add(supp);
      }
    }

    private void WSBearings(Solution sol, List<Support> stiffened)
    {

      // I-joists whose product always needs stiffeners get one blanket caution with a formatted
      // length, and the reinforced-support list is not used on this path.
      if (helper.productClass == Product.ProductDataUtils.ProductClassID.kIJoist && helper.productStiffenerRequired)
      {
        var units = helper.rgh.analysisHeader.printMetricReport ? BCUnitTool.UnitsType.kMmFmt : BCUnitTool.UnitsType.kInchesFractionFmt;
        var ls = BCUnitTool.GetString(0.4064, units, 0);
        var s = Resources.Web.WebStiffenersAreRequiredAtEachBearingLocationForAllAndIjoist;
        helper.AddCaution(string.Format(s, ls));
      }
      else
      {
        var slist = "";
        // A support qualifies if a stiffener other than a squash block lies within its bearing.
        // Failing that, it qualifies if the support solution with the same name has a hanger
        // stiffener type other than none. Names are joined with commas, for example "A, B".
        foreach (var supp in helper.member.horizontalMemberPayload.supportColl.Where(x => !stiffened.Contains(x)))
        {

          var w = sol.horizontalSpanningSolution.accessories.webStiffenerColl.FirstOrDefault(x => WSoverlapBearing(supp, x) && !WSblock(x));

          if (w != null)
          {
            if (slist.Length > 0)
              slist += ", ";
            slist += supp.name;
          }
          else
          {
            var s = sol.horizontalSpanningSolution.supportSolutionColl.FirstOrDefault(x => x.support != null && x.support.name == supp.name);
            if (s != null && s.support != null && s.support.hangerInformation != null)
            {
              if ((Support.WebStiffenerType)s.support.hangerInformation.webStiffener != Support.WebStiffenerType.kNone)
              {
                if (slist.Length > 0)
                  slist += ", ";
                slist += supp.name;
              }
            }
          }

        }
        if (slist.Length > 0)
        {
          var s = Resources.Web.WebStiffenersAreRequiredAtBearingInstallTheWebStiffenersTightToTheTopFlange;
          helper.AddCaution(string.Format(s, slist));
        }
      }
    }


    private void WSLargeLoads(Solution sol)
    {
      var supps = helper.member.horizontalMemberPayload.supportColl;
      // This is true when at least one stiffener lies outside every support's bearing range.
      // Squash blocks are not filtered out here, so they count too.
      if (sol.horizontalSpanningSolution.accessories.webStiffenerColl.Exists(x => supps.Exists(y => WSoverlapBearing(y, x)) == false))
      {
        var s = BCUnitTool.GetString(4448.2216152605, BCUnitTool.UnitsType.kLBSWSuffixFmt);
        var note = "Web stiffeners (WSl) are always required under concentrated loads that exceed {0}. Install the web stiffeners tight to the top flange. Follow the nailing schedule for intermediate bearings.";
        helper.AddCaution(string.Format(note, s));
      }

    }

    private bool WSoverlapBearing(Support sup, WebStiffener ws)
    {
      // The bearing range is widened by 0.0625 inch on each side, and the comparisons are strict,
      // so a stiffener exactly on a widened edge does not overlap.
      var length = 0.0625 * MathG.GetInch();
      return (sup.start - length < ws.location && ws.location < sup.end + length);
    }
    private bool WSblock(WebStiffener ws)
    {
      // Blocks are recognized only by this exact decoded name.
      return CSUtil.StringUtil.GetStringFromByteArray(ws.strName) == "Squash Block/Blocking";
    }

    private void SquashBlocks(Solution sol)
    {
      var slist = "";
      foreach (Support supp in helper.member.horizontalMemberPayload.supportColl)
      {
        var s = sol.horizontalSpanningSolution.supportSolutionColl.FirstOrDefault(x => x.support != null && x.support.name == supp.name);
        if (s != null)
        {
          // A support is listed if its solution requires a block or the support itself specifies
          // any block type. Supports with no support solution of the same name are skipped.
          if (s.squashBlockRequired || supp.squashBlock != Support.SquashBlockType.SBT_NONE)
          {
            if (slist.Length > 0)
              slist += ", ";
            slist += supp.name;
          }
        }
      }
      if (slist.Length > 0)
      {
        var s = Resources.Web.SquashBlocksRequiredAtSupport;
        helper.AddCaution(string.Format(s, slist));
      }
    }
  }
}
