/*
 * Gathers the context for one member's design notes and cautions and writes them into that
 * member's solution. The constructor looks up the member's product and caches its class, name,
 * dimensions, stiffener flag, maximum plies and availability for the US or Canada locale. Generate
 * then adds the design-code note and runs the product, bracing, web stiffener and bearing note
 * builders in that order, each sharing this instance. Every message goes through AddText, which
 * fetches the solution each time and drops the message without error when there is none.
 */
using QualaRio.Product;
using QualaRio.Utils;
using BCCalcProductBasicProto;
using BCCalcProductEnumProto;
using AlveRen;
using RenteVio;
using System.Linq;

namespace QualaRio.Notes
{
  public class NotesCautions
  {
    internal ReportGeneratedHeader rgh;
    internal MemberPayload member;

    /// <summary>
    /// When no product is found these fields keep their defaults, apart from an empty name and
    /// availability set to true.
    /// </summary>
    internal ProductDataUtils.ProductClassID productClass;
    internal string productName;
    internal double productDepth;
    internal double productWidth;
    internal bool productStiffenerRequired;
    internal bool productAvailability;
    internal int productMaxPlies;

    public NotesCautions(ReportGeneratedHeader rgh, MemberPayload member)
    {
      productName = "";
      productAvailability = true;
      this.rgh = rgh;
      this.member = member;
      var product = ProductDataUtils.GetProduct(member.product.materialID);
      if (product != null)
      {
        productClass = (ProductDataUtils.ProductClassID)product.universalData.classId;
        productName = product.universalData.displayString;
        productDepth = product.engineeringUniversalData.depth;
        productWidth = product.engineeringUniversalData.width;
        productStiffenerRequired = product.engineeringUniversalData.webStiffenersRequired;
        productMaxPlies = product.engineeringUniversalData.maxMembers;


        // Any header that is not US is treated as Canada when choosing the locale data.
        var metric = LocaleUtils.IsUS(rgh.analysisHeader) ? BCLocaleType.LT_UnitedStates : BCLocaleType.LT_Canada;
        var locale = product.engineeringLocaleDataList.FirstOrDefault(x => x.localeId == metric);
        // A product with no entry for the chosen locale counts as unavailable.
        productAvailability = locale != null ? locale.status == BCProductStatus.PS_Available : false;

      }
      
    }
    public void Generate()
    {
      // An undefined product class yields no notes at all, not even the design-code note.
      if (productClass == ProductDataUtils.ProductClassID.kUndefined)
        return;

      // This call order sets the order of messages in the solution's noteColl, with the
      // design-code note first.
      General();
      var mp = new MemberProduct(this);
      mp.Execute();
      var ltb = new LateralTorsionnalBracing(this);
      ltb.Execute();

      var ws = new WebStiffeners(this);
      ws.Execute();

      var b = new Bearings(this);
      b.Execute();

      
    }


    private void General()
    {

      var desMeth = rgh.analysisHeader.payloadHeader.analysisProblem.designMethodEnum;

      // Only the four NBCC limit-states methods count as CSA, and every other method takes the IBC
      // branch below.
      var isCSA =
        desMeth == AnalysisProblems.DesignMethodologyEnum.LSD_NBCC
        || desMeth == AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2015
        || desMeth == AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2020
        || desMeth == AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2025;

      // csaYear stays 0 and metName stays empty for methods without a case, so an unlisted non-CSA
      // method gets the IBC template with an empty name.
      var csaYear = 0;

      var metName = "";
      switch (desMeth)
      {
        case AnalysisProblems.DesignMethodologyEnum.ASD_ASCE7:
          metName = "IBC 2009";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2012:
          metName = "IBC 2012";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2015:
          metName = "IBC 2015";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2018:
          metName = "IBC 2018";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2021:
          metName = "IBC 2021";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IBC_ASD_2024:
          metName = "IBC 2024";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2015:
          metName = "IRC 2015";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2018:
          metName = "IRC 2018";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2021:
          metName = "IRC 2021";
          break;
        case AnalysisProblems.DesignMethodologyEnum.IRC_ASD_2024:
          metName = "IRC 2024";
          break;
        case AnalysisProblems.DesignMethodologyEnum.LSD_NBCC:
          csaYear = 2010;
          break;
        case AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2015:
          csaYear = 2015;
          break;
        case AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2020:
          csaYear = 2020;
          break;
        case AnalysisProblems.DesignMethodologyEnum.LSD_NBCC_2025:
          csaYear = 2025;
          break;
      }

      // CSA methods add two notes, the resistance factor and then the code year, while others add
      // one.
      if (isCSA)
      {

        AddNote(Resources.Web.ResistanceFactorphihasbeenappliedtoallpresentedresultsperCSA086);
        AddNote(string.Format(Resources.Web.AnalysisbasedCanadianLimitStatesDesign, csaYear));
      }
      else
      {
        AddNote(string.Format(Resources.Web.AnalysisbasedIBC, metName));
      }
    }

    internal Solution GetSolution()
    {
      // The solution is fetched again on every call rather than cached, so each added message
      // performs a fresh lookup.
      return SolutionUtil.GetSolution(rgh, member);
    }

    internal void AddNote(string note)
    {
      AddText(note, Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL);
    }
    internal void AddCaution(string note)
    {
      AddText(note, Note.DesignNoteMessageTypeEnum.WARNING_LEVEL);
    }

    private void AddText(string note, Note.DesignNoteMessageTypeEnum level)
    {
      var sol = GetSolution();
      if (sol == null)
        return;

      // Every message is flagged for the member report, and its text is stored as a byte array
      // through CSUtil.
      var n = new Note();
      n.includeInMemberReportDesignNotes = true;
      n.messageType = level;
      n.strText = CSUtil.StringUtil.GetByteArrayFromString(note);
      sol.noteColl.Add(n);
    }
  }
}
