/*
 * Adds one informational note describing the top and bottom lateral bracing the calculations
 * assumed for a horizontal member. Both edges default to fully braced. Only Beam, Major, MT_RAFTER
 * and MT_JOIST members of kVL, kGlulam, kSolidSawn or kRim products that have bracing details take
 * their real top and bottom bracing types. Each type becomes a phrase, with unbraced lengths
 * formatted for metric or imperial reports. The two phrases then fill a resource template, which
 * differs for user-supplied bracing, and a reference sentence is added when either edge is braced
 * at all supports.
 */
using QualaRio.Product;
using AlveRen;
using BCUnits;

namespace QualaRio.Notes
{
  internal class LateralTorsionnalBracing
  {

    private NotesCautions helper;

    internal LateralTorsionnalBracing(NotesCautions h)
    {
      helper = h;
    }

    internal void Execute()
    {
      // Vertical members get no bracing note, and this guard lets the rest of the method read
      // horizontalMemberPayload without further checks.
      if (helper.member.horizontalMemberPayload == null)
        return;
      // Backspan members under unfactored loads are skipped entirely and get no note.
      if (helper.member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Backspan_of_a_cantilever_unfactored_loads)
        return;
      var applicMember = helper.member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Beam
                         || helper.member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.Major
                         || helper.member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_RAFTER
                         || helper.member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST;
      var applicProduct = helper.productClass == ProductDataUtils.ProductClassID.kVL
                          || helper.productClass == ProductDataUtils.ProductClassID.kGlulam
                          || helper.productClass == ProductDataUtils.ProductClassID.kSolidSawn
                          || helper.productClass == ProductDataUtils.ProductClassID.kRim;

      // These defaults stay in place for any member or product outside the lists above, or when
      // bracing details are absent, so the note then reads fully braced on both edges.
      var topBraceType = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.FULLY_BRACED;
      var bottomBraceType = HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.FULLY_BRACED;
      if (applicMember
          && applicProduct
          && helper.member.horizontalMemberPayload.horizontalBracingDetails != null)
      {
        topBraceType = helper.member.horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeTop;
        bottomBraceType = helper.member.horizontalMemberPayload.horizontalBracingDetails.memberBracingTypeBottom;
      }

      var topString = "";
      var bottomString = "";
      switch (topBraceType)
      {
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.FULLY_BRACED:
          // Fully braced and braced at member ends are lowercased, while the braced-at-supports
          // phrase is used as the resource gives it.
          topString = Resources.Web.FullyBraced.ToLower();
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS:
          topString = Resources.Web.BracedAtMemberEnds.ToLower();
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_ALL_SUPPORTS:
          topString = Resources.Web.BracedAtSupports;
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.SPECIFY_UNBRACED_LENGTH:
          if (helper.member.horizontalMemberPayload.horizontalBracingDetails == null)
            return;
          // Unit type and decimal count follow the report's metric flag: metric output gets three
          // decimals and imperial output none.
          var topunits = helper.rgh.analysisHeader.printMetricReport ? (BCUnitTool.UnitsType)3 : (BCUnitTool.UnitsType)1;
          var topdec = helper.rgh.analysisHeader.printMetricReport ? 3 : 0;
          var topVal = BCUnitTool.GetString(helper.member.horizontalMemberPayload.horizontalBracingDetails.UnbracedLengthAtTop, topunits, topdec);
          // For user-entered bracing the phrase is just the formatted length. For computed bracing
          // the BracedAt phrase, a space and the length are joined.
          if (helper.member.horizontalMemberPayload.horizontalBracingDetails.bracingSource == HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum.BRACING_SOURCE_USER)
          {
            topString = topVal;
          }
          else
          {
            topString = Resources.Web.BracedAt + " " + topVal;
          }
          break;
      }

      // Mirrors the top switch for the bottom edge, reading UnbracedLengthAtBottom instead.
      switch (bottomBraceType)
      {
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.FULLY_BRACED:
          bottomString = Resources.Web.FullyBraced.ToLower();
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_MEMBER_ENDS:
          bottomString = Resources.Web.BracedAtMemberEnds.ToLower();
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_ALL_SUPPORTS:
          bottomString = Resources.Web.BracedAtSupports;
          break;
        case HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.SPECIFY_UNBRACED_LENGTH:
          if (helper.member.horizontalMemberPayload.horizontalBracingDetails == null)
            return;
          var bottomunits = helper.rgh.analysisHeader.printMetricReport ? (BCUnitTool.UnitsType)3 : (BCUnitTool.UnitsType)1;
          var bottomdec = helper.rgh.analysisHeader.printMetricReport ? 3 : 0;
          var bottomVal = BCUnitTool.GetString(helper.member.horizontalMemberPayload.horizontalBracingDetails.UnbracedLengthAtBottom, bottomunits, bottomdec);
          if (helper.member.horizontalMemberPayload.horizontalBracingDetails.bracingSource == HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum.BRACING_SOURCE_USER)
          {
            bottomString = bottomVal;
          }
          else
          {
            bottomString = Resources.Web.BracedAt + " " + bottomVal;
          }
          break;
      }
 

      // Both phrases fill the general template first, and a user bracing source replaces it below
      // with the user-input template built from the same two phrases.
      var noteText = string.Format(Resources.Web.CalculationsBasedOnTopAndBottom, topString, bottomString);
      // Details are checked for null again here because a member or product outside the lists
      // above can still reach this point without them.
      if (helper.member.horizontalMemberPayload.horizontalBracingDetails != null
          && helper.member.horizontalMemberPayload.horizontalBracingDetails.bracingSource == HorizontalMemberPayloadDTO.HorizontalBracingDetails.BracingSourceEnum.BRACING_SOURCE_USER)
      {
        noteText = string.Format(Resources.Web.CalculationBasedOnUserInputOfUnbracedLengthOfTop, topString, bottomString);
      }
            
      // The reference sentence is appended after whichever template was chosen, so a user-sourced
      // note can also carry it.
      if (topBraceType == HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_ALL_SUPPORTS
          || bottomBraceType == HorizontalMemberPayloadDTO.HorizontalBracingDetails.MemberBracingType.BRACED_AT_ALL_SUPPORTS)
      {
        noteText = noteText + " " + Resources.Web.SeeEngineeringReportUnbracedLength;
      }
            
      // Every call that gets past the early returns adds exactly one note.
      helper.AddNote(noteText);

    }
  }
}
