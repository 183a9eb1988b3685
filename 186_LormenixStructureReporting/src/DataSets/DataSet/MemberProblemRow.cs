/*
 * Presents one row of the member-problem report as typed properties, each a thin accessor over an
 * entry of the containedFields collection. Every property here uses a string key equal to its own
 * name. The getter casts the entry's Value to String, Single or Boolean, and the setter writes the
 * given value back under the same key. The row keeps no state of its own, so the collection is the
 * only store, and any code holding the same collection sees the same values. The properties fall
 * into job and member text, support and load positions, per-load-case reactions and loads,
 * per-check design results, and Boolean flags.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public partial class MemberProblemRow:BaseReportingRow
    {
        /// <summary>
        /// BuildingCode opens the job-level text values. Data is found by the literal key
        /// "BuildingCode", not by the property name. Renaming the property alone keeps reading and
        /// writing the same entry, while changing the literal moves it to another entry.
        /// </summary>
        public String BuildingCode
        {
            // The getter and the setter each repeat the key as a separate literal, and the two
            // must match exactly. If they differ, a value written through the setter is read back
            // from a different entry or from none, and the compiler cannot notice, because the
            // keys are plain strings.
            get { return (String) containedFields["BuildingCode"].Value; }
            // The setter does no checking or conversion. A null, an empty string or any other text
            // is stored exactly as passed. For String properties the getter's cast returns a
            // stored null as null rather than failing.
            set { containedFields["BuildingCode"].Value = value; }
        }

        /// <summary>
        /// DesignMethod is free text like the other String values. Nothing in the row restricts it
        /// to a fixed set of words, so code that branches on it must handle any spelling it is
        /// given.
        /// </summary>
        public String DesignMethod
        {
            get { return (String) containedFields["DesignMethod"].Value; }
            set { containedFields["DesignMethod"].Value = value; }
        }

        /// <summary>
        /// Example of a round trip: setting MemberCutLength to 144f stores 144f under
        /// "MemberCutLength", and reading the property casts that entry back and returns 144f. The
        /// row keeps no other copy of the number.
        /// </summary>
        public Single MemberCutLength
        {
            // Writing through this property always stores a Single, which is what the cast here
            // expects back. A value placed under "MemberCutLength" by other code is only usable
            // here if it converts cleanly to Single.
            get { return (Single) containedFields["MemberCutLength"].Value; }
            set { containedFields["MemberCutLength"].Value = value; }
        }

        /// <summary>
        /// Support, SupportStart, SupportEnd and SupportSource describe one support: two Single
        /// positions and two text values. The row does not require SupportStart to be no greater
        /// than SupportEnd, or either to fall within MemberCutLength.
        /// </summary>
        public String Support
        {
            get { return (String) containedFields["Support"].Value; }
            set { containedFields["Support"].Value = value; }
        }

        /// <summary>
        /// SupportStart and SupportEnd are independent entries. Setting one never adjusts the
        /// other, so a caller moving a support has to set both.
        /// </summary>
        public Single SupportStart
        {
            get { return (Single) containedFields["SupportStart"].Value; }
            set { containedFields["SupportStart"].Value = value; }
        }

        public Single SupportEnd
        {
            get { return (Single) containedFields["SupportEnd"].Value; }
            set { containedFields["SupportEnd"].Value = value; }
        }

        /// <summary>
        /// SupportSource is text kept apart from Support, so the two can be set and cleared
        /// separately.
        /// </summary>
        public String SupportSource
        {
            get { return (String) containedFields["SupportSource"].Value; }
            set { containedFields["SupportSource"].Value = value; }
        }

        /// <summary>
        /// The four AnalysisReaction properties hold one reaction split by load case into dead,
        /// floor live, roof live and snow parts, each under its own Single key. Further down the
        /// same four cases recur with Negative, NegativeEnd and End suffixes, giving sixteen
        /// reaction entries. No total is stored: a reader needing one adds the parts, so 120 + 300
        /// + 0 + 0 gives 420.
        /// </summary>
        public Single AnalysisReactionDead
        {
            get { return (Single) containedFields["AnalysisReactionDead"].Value; }
            set { containedFields["AnalysisReactionDead"].Value = value; }
        }

        /// <summary>
        /// Floor live and roof live have separate keys, so the row never merges them. A caller that
        /// sets only one leaves the other at whatever the collection already holds.
        /// </summary>
        public Single AnalysisReactionFloorLive
        {
            get { return (Single) containedFields["AnalysisReactionFloorLive"].Value; }
            set { containedFields["AnalysisReactionFloorLive"].Value = value; }
        }

        public Single AnalysisReactionRoofLive
        {
            get { return (Single) containedFields["AnalysisReactionRoofLive"].Value; }
            set { containedFields["AnalysisReactionRoofLive"].Value = value; }
        }

        /// <summary>
        /// Snow closes the per-case order used throughout the row: dead, floor live, roof live,
        /// snow. The applied-load group and the negative variants below follow the same order.
        /// </summary>
        public Single AnalysisReactionSnow
        {
            get { return (Single) containedFields["AnalysisReactionSnow"].Value; }
            set { containedFields["AnalysisReactionSnow"].Value = value; }
        }

        /// <summary>
        /// LoadType, LoadStart, LoadEnd and LoadSource describe one applied load the same way the
        /// support group describes a support. They are positions as Single values plus text, and
        /// nothing checks that LoadStart is at most LoadEnd.
        /// </summary>
        public String LoadType
        {
            get { return (String) containedFields["LoadType"].Value; }
            set { containedFields["LoadType"].Value = value; }
        }

        /// <summary>
        /// LoadStart and LoadEnd are stored separately. For a load given at a single point, a
        /// caller can store the same number in both, for example 60f and 60f.
        /// </summary>
        public Single LoadStart
        {
            get { return (Single) containedFields["LoadStart"].Value; }
            set { containedFields["LoadStart"].Value = value; }
        }

        public Single LoadEnd
        {
            get { return (Single) containedFields["LoadEnd"].Value; }
            set { containedFields["LoadEnd"].Value = value; }
        }

        public String LoadSource
        {
            get { return (String) containedFields["LoadSource"].Value; }
            set { containedFields["LoadSource"].Value = value; }
        }

        /// <summary>
        /// UserLoadNote is free text alongside LoadSource and LoadDescription. Each is its own
        /// entry, so filling one never fills the others.
        /// </summary>
        public String UserLoadNote
        {
            get { return (String) containedFields["UserLoadNote"].Value; }
            set { containedFields["UserLoadNote"].Value = value; }
        }

        /// <summary>
        /// LoadFace is text, not a flag or number, so any set of allowed values is decided by
        /// whoever writes it.
        /// </summary>
        public String LoadFace
        {
            get { return (String) containedFields["LoadFace"].Value; }
            set { containedFields["LoadFace"].Value = value; }
        }

        /// <summary>
        /// LoadDead, LoadFloorLive, LoadRoofLive and LoadSnow hold the applied load split into the
        /// same four cases as the reaction group. They are Single values kept under keys separate
        /// from the reactions, so changing a load never changes a reaction stored in the row.
        /// </summary>
        public Single LoadDead
        {
            get { return (Single) containedFields["LoadDead"].Value; }
            set { containedFields["LoadDead"].Value = value; }
        }

        public Single LoadFloorLive
        {
            get { return (Single) containedFields["LoadFloorLive"].Value; }
            set { containedFields["LoadFloorLive"].Value = value; }
        }

        public Single LoadRoofLive
        {
            get { return (Single) containedFields["LoadRoofLive"].Value; }
            set { containedFields["LoadRoofLive"].Value = value; }
        }

        public Single LoadSnow
        {
            get { return (Single) containedFields["LoadSnow"].Value; }
            set { containedFields["LoadSnow"].Value = value; }
        }

        /// <summary>
        /// Disclaimer6 and Disclaimer7 are two independent text entries. The row does not build
        /// them, combine them or check that they are set.
        /// </summary>
        public String Disclaimer6
        {
            get { return (String) containedFields["Disclaimer6"].Value; }
            set { containedFields["Disclaimer6"].Value = value; }
        }

        public String Disclaimer7
        {
            get { return (String) containedFields["Disclaimer7"].Value; }
            set { containedFields["Disclaimer7"].Value = value; }
        }

        /// <summary>
        /// MaterialName, MemberLabel, Pitch and Ply identify the member. All four are text, so the
        /// row does no numeric handling of any of them.
        /// </summary>
        public String MaterialName
        {
            get { return (String) containedFields["MaterialName"].Value; }
            set { containedFields["MaterialName"].Value = value; }
        }

        public String MemberLabel
        {
            get { return (String) containedFields["MemberLabel"].Value; }
            set { containedFields["MemberLabel"].Value = value; }
        }

        /// <summary>
        /// Pitch is held as text, so any units or formatting must already be in the string when it
        /// is set. Comparing two pitches as strings is done character by character, which puts "10"
        /// before "9".
        /// </summary>
        public String Pitch
        {
            get { return (String) containedFields["Pitch"].Value; }
            set { containedFields["Pitch"].Value = value; }
        }

        /// <summary>
        /// Ply is text as well, so a ply count of 2 arrives as "2". Code that needs arithmetic on
        /// it has to parse it itself.
        /// </summary>
        public String Ply
        {
            get { return (String) containedFields["Ply"].Value; }
            set { containedFields["Ply"].Value = value; }
        }

        /// <summary>
        /// DesignStatus and DesignStatusDescription are separate text entries. Updating the status
        /// does not refresh its description, so both must be written together to stay consistent.
        /// </summary>
        public String DesignStatus
        {
            get { return (String) containedFields["DesignStatus"].Value; }
            set { containedFields["DesignStatus"].Value = value; }
        }

        public String DesignStatusDescription
        {
            get { return (String) containedFields["DesignStatusDescription"].Value; }
            set { containedFields["DesignStatusDescription"].Value = value; }
        }

        public String ProgramDescription
        {
            get { return (String) containedFields["ProgramDescription"].Value; }
            set { containedFields["ProgramDescription"].Value = value; }
        }

        public String UseDescription
        {
            get { return (String) containedFields["UseDescription"].Value; }
            set { containedFields["UseDescription"].Value = value; }
        }

        /// <summary>
        /// TimeStamp is held as a string rather than a date type. Its format is whatever the caller
        /// wrote, and no parsing or time-zone handling happens here.
        /// </summary>
        public String TimeStamp
        {
            get { return (String) containedFields["TimeStamp"].Value; }
            set { containedFields["TimeStamp"].Value = value; }
        }

        public String JobName
        {
            get { return (String) containedFields["JobName"].Value; }
            set { containedFields["JobName"].Value = value; }
        }

        /// <summary>
        /// LoadDescription is text kept apart from LoadType and LoadSource, so a report can show a
        /// description different from the type.
        /// </summary>
        public String LoadDescription
        {
            get { return (String) containedFields["LoadDescription"].Value; }
            set { containedFields["LoadDescription"].Value = value; }
        }

        /// <summary>
        /// MemberSpacing is text even though UnbracedLengthTop and UnbracedLengthBottom just below
        /// are Single values. Spacing therefore reaches the row already formatted, while the
        /// unbraced lengths stay raw numbers.
        /// </summary>
        public String MemberSpacing
        {
            get { return (String) containedFields["MemberSpacing"].Value; }
            set { containedFields["MemberSpacing"].Value = value; }
        }

        public String SupportedCondition
        {
            get { return (String) containedFields["SupportedCondition"].Value; }
            set { containedFields["SupportedCondition"].Value = value; }
        }

        /// <summary>
        /// UnbracedLengthTop and UnbracedLengthBottom are independent Single entries. Setting the
        /// top value does not copy it to the bottom one.
        /// </summary>
        public Single UnbracedLengthTop
        {
            get { return (Single) containedFields["UnbracedLengthTop"].Value; }
            set { containedFields["UnbracedLengthTop"].Value = value; }
        }

        public Single UnbracedLengthBottom
        {
            get { return (Single) containedFields["UnbracedLengthBottom"].Value; }
            set { containedFields["UnbracedLengthBottom"].Value = value; }
        }

        /// <summary>
        /// CalcID is text, so any identifier format is accepted, and two rows may carry the same
        /// value. The row does not enforce uniqueness.
        /// </summary>
        public String CalcID
        {
            get { return (String) containedFields["CalcID"].Value; }
            set { containedFields["CalcID"].Value = value; }
        }

        /// <summary>
        /// The Connector properties describe the connector at a support, all as text. They are not
        /// tied to the RowContainsConnectorInfo flag further down: setting connector text does not
        /// set that flag, and setting the flag does not fill or clear the text.
        /// </summary>
        public String ConnectorSupportID
        {
            get { return (String) containedFields["ConnectorSupportID"].Value; }
            set { containedFields["ConnectorSupportID"].Value = value; }
        }

        public String ConnectorManufacturer
        {
            get { return (String) containedFields["ConnectorManufacturer"].Value; }
            set { containedFields["ConnectorManufacturer"].Value = value; }
        }

        public String ConnectorModel
        {
            get { return (String) containedFields["ConnectorModel"].Value; }
            set { containedFields["ConnectorModel"].Value = value; }
        }

        /// <summary>
        /// ConnectorLormenixEquivalent sits next to ConnectorManufacturer and ConnectorModel as a
        /// separate text value. Filling the model does not derive the equivalent.
        /// </summary>
        public String ConnectorLormenixEquivalent
        {
            get { return (String) containedFields["ConnectorLormenixEquivalent"].Value; }
            set { containedFields["ConnectorLormenixEquivalent"].Value = value; }
        }

        public String ConnectorTop
        {
            get { return (String) containedFields["ConnectorTop"].Value; }
            set { containedFields["ConnectorTop"].Value = value; }
        }

        public String ConnectorFace
        {
            get { return (String) containedFields["ConnectorFace"].Value; }
            set { containedFields["ConnectorFace"].Value = value; }
        }

        public String ConnectorMember
        {
            get { return (String) containedFields["ConnectorMember"].Value; }
            set { containedFields["ConnectorMember"].Value = value; }
        }

        /// <summary>
        /// ConnectorMinSeatLength is text even though the support and load positions are Single
        /// values. Any length shown here is already formatted by the caller and is not available
        /// for arithmetic.
        /// </summary>
        public String ConnectorMinSeatLength
        {
            get { return (String) containedFields["ConnectorMinSeatLength"].Value; }
            set { containedFields["ConnectorMinSeatLength"].Value = value; }
        }

        public String ConnectorOther
        {
            get { return (String) containedFields["ConnectorOther"].Value; }
            set { containedFields["ConnectorOther"].Value = value; }
        }

        /// <summary>
        /// StrongAccessEcc and WeakAccessEcc are text, while their matching StrongAccessDepth and
        /// WeakAccessDepth just below are Single values. Each strong/weak pair is therefore written
        /// with two different types.
        /// </summary>
        public String StrongAccessEcc
        {
            get { return (String) containedFields["StrongAccessEcc"].Value; }
            set { containedFields["StrongAccessEcc"].Value = value; }
        }

        public String WeakAccessEcc
        {
            get { return (String) containedFields["WeakAccessEcc"].Value; }
            set { containedFields["WeakAccessEcc"].Value = value; }
        }

        public Single StrongAccessDepth
        {
            get { return (Single) containedFields["StrongAccessDepth"].Value; }
            set { containedFields["StrongAccessDepth"].Value = value; }
        }

        public Single WeakAccessDepth
        {
            get { return (Single) containedFields["WeakAccessDepth"].Value; }
            set { containedFields["WeakAccessDepth"].Value = value; }
        }

        /// <summary>
        /// The moment check follows a six-part pattern: Design, Location and Control as Single
        /// values, then Result, LDF and LoadCombo as text. Each part appears in a plain, a Positive
        /// and a Negative variant, giving eighteen moment entries under distinct keys.
        /// </summary>
        public Single MomentDesign
        {
            get { return (Single) containedFields["MomentDesign"].Value; }
            set { containedFields["MomentDesign"].Value = value; }
        }

        public Single PositiveMomentDesign
        {
            get { return (Single) containedFields["PositiveMomentDesign"].Value; }
            set { containedFields["PositiveMomentDesign"].Value = value; }
        }

        public Single NegativeMomentDesign
        {
            get { return (Single) containedFields["NegativeMomentDesign"].Value; }
            set { containedFields["NegativeMomentDesign"].Value = value; }
        }

        /// <summary>
        /// MomentLocation, NegativeMomentLocation and PositiveMomentLocation are stored
        /// independently. The plain location is not computed from the signed ones, so a caller that
        /// fills all three sets each.
        /// </summary>
        public Single MomentLocation
        {
            get { return (Single) containedFields["MomentLocation"].Value; }
            set { containedFields["MomentLocation"].Value = value; }
        }

        public Single NegativeMomentLocation
        {
            get { return (Single) containedFields["NegativeMomentLocation"].Value; }
            set { containedFields["NegativeMomentLocation"].Value = value; }
        }

        public Single PositiveMomentLocation
        {
            get { return (Single) containedFields["PositiveMomentLocation"].Value; }
            set { containedFields["PositiveMomentLocation"].Value = value; }
        }

        /// <summary>
        /// MomentControl is stored next to MomentDesign, but the row never compares them. The
        /// MomentResult text below stays whatever was last written, even after either number
        /// changes.
        /// </summary>
        public Single MomentControl
        {
            get { return (Single) containedFields["MomentControl"].Value; }
            set { containedFields["MomentControl"].Value = value; }
        }

        public Single PositiveMomentControl
        {
            get { return (Single) containedFields["PositiveMomentControl"].Value; }
            set { containedFields["PositiveMomentControl"].Value = value; }
        }

        public Single NegativeMomentControl
        {
            get { return (Single) containedFields["NegativeMomentControl"].Value; }
            set { containedFields["NegativeMomentControl"].Value = value; }
        }

        /// <summary>
        /// This block spells the type as "string", while the earlier properties use "String". Both
        /// name the same type, so the casts and stored values behave identically.
        /// </summary>
        public string MomentResult
        {
            get { return (string) containedFields["MomentResult"].Value; }
            set { containedFields["MomentResult"].Value = value; }
        }


        public string PositiveMomentResult
        {
            get { return (string) containedFields["PositiveMomentResult"].Value; }
            set { containedFields["PositiveMomentResult"].Value = value; }
        }


        public string NegativeMomentResult
        {
            get { return (string) containedFields["NegativeMomentResult"].Value; }
            set { containedFields["NegativeMomentResult"].Value = value; }
        }


        /// <summary>
        /// MomentLDF and its signed variants are text entries. The row does no numeric handling of
        /// them, so whatever formatting they need is applied before they are set.
        /// </summary>
        public string MomentLDF
        {
            get { return (string) containedFields["MomentLDF"].Value; }
            set { containedFields["MomentLDF"].Value = value; }
        }

        public string PositiveMomentLDF
        {
            get { return (string) containedFields["PositiveMomentLDF"].Value; }
            set { containedFields["PositiveMomentLDF"].Value = value; }
        }

        public string NegativeMomentLDF
        {
            get { return (string) containedFields["NegativeMomentLDF"].Value; }
            set { containedFields["NegativeMomentLDF"].Value = value; }
        }

        /// <summary>
        /// MomentLoadCombo and the signed LoadCombo entries are text, independent of the LDF
        /// entries. Changing one does not change the others.
        /// </summary>
        public string MomentLoadCombo
        {
            get { return (string) containedFields["MomentLoadCombo"].Value; }
            set { containedFields["MomentLoadCombo"].Value = value; }
        }

        public string PositiveMomentLoadCombo
        {
            get { return (string) containedFields["PositiveMomentLoadCombo"].Value; }
            set { containedFields["PositiveMomentLoadCombo"].Value = value; }
        }

        public string NegativeMomentLoadCombo
        {
            get { return (string) containedFields["NegativeMomentLoadCombo"].Value; }
            set { containedFields["NegativeMomentLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The shear check uses the same six parts as the moment check (Design, Location, Control,
        /// Result, LDF, LoadCombo) but in a single variant, so it has six entries.
        /// </summary>
        public Single ShearDesign
        {
            get { return (Single) containedFields["ShearDesign"].Value; }
            set { containedFields["ShearDesign"].Value = value; }
        }

        public Single ShearLocation
        {
            get { return (Single) containedFields["ShearLocation"].Value; }
            set { containedFields["ShearLocation"].Value = value; }
        }

        public Single ShearControl
        {
            get { return (Single) containedFields["ShearControl"].Value; }
            set { containedFields["ShearControl"].Value = value; }
        }

        public string ShearResult
        {
            get { return (string) containedFields["ShearResult"].Value; }
            set { containedFields["ShearResult"].Value = value; }
        }

        public string ShearLDF
        {
            get { return (string) containedFields["ShearLDF"].Value; }
            set { containedFields["ShearLDF"].Value = value; }
        }

        public string ShearLoadCombo
        {
            get { return (string) containedFields["ShearLoadCombo"].Value; }
            set { containedFields["ShearLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The live-load deflection check keeps Design, Control, Result and LDF once each. Its
        /// Location and LoadCombo also come in Positive and Negative variants, each under its own
        /// key.
        /// </summary>
        public Single LiveLoadDeflectionDesign
        {
            get { return (Single) containedFields["LiveLoadDeflectionDesign"].Value; }
            set { containedFields["LiveLoadDeflectionDesign"].Value = value; }
        }

        public Single LiveLoadDeflectionLocation
        {
            get { return (Single) containedFields["LiveLoadDeflectionLocation"].Value; }
            set { containedFields["LiveLoadDeflectionLocation"].Value = value; }
        }

        /// <summary>
        /// PositiveLiveLoadDeflectionLocation and NegativeLiveLoadDeflectionLocation sit beside the
        /// plain LiveLoadDeflectionLocation. None of the three is derived from the others.
        /// </summary>
        public Single PositiveLiveLoadDeflectionLocation
        {
            get { return (Single) containedFields["PositiveLiveLoadDeflectionLocation"].Value; }
            set { containedFields["PositiveLiveLoadDeflectionLocation"].Value = value; }
        }

        public Single NegativeLiveLoadDeflectionLocation
        {
            get { return (Single) containedFields["NegativeLiveLoadDeflectionLocation"].Value; }
            set { containedFields["NegativeLiveLoadDeflectionLocation"].Value = value; }
        }

        public Single LiveLoadDeflectionControl
        {
            get { return (Single) containedFields["LiveLoadDeflectionControl"].Value; }
            set { containedFields["LiveLoadDeflectionControl"].Value = value; }
        }

        public string LiveLoadDeflectionResult
        {
            get { return (string) containedFields["LiveLoadDeflectionResult"].Value; }
            set { containedFields["LiveLoadDeflectionResult"].Value = value; }
        }

        public string LiveLoadDeflectionLDF
        {
            get { return (string) containedFields["LiveLoadDeflectionLDF"].Value; }
            set { containedFields["LiveLoadDeflectionLDF"].Value = value; }
        }

        public string LiveLoadDeflectionLoadCombo
        {
            get { return (string) containedFields["LiveLoadDeflectionLoadCombo"].Value; }
            set { containedFields["LiveLoadDeflectionLoadCombo"].Value = value; }
        }

        public string PositiveLiveLoadDeflectionLoadCombo
        {
            get { return (string) containedFields["PositiveLiveLoadDeflectionLoadCombo"].Value; }
            set { containedFields["PositiveLiveLoadDeflectionLoadCombo"].Value = value; }
        }

        public string NegativeLiveLoadDeflectionLoadCombo
        {
            get { return (string) containedFields["NegativeLiveLoadDeflectionLoadCombo"].Value; }
            set { containedFields["NegativeLiveLoadDeflectionLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The total-load deflection check uses the single-variant six-part layout of the shear
        /// check: three Single values followed by three text values.
        /// </summary>
        public Single TotalLoadDeflectionDesign
        {
            get { return (Single) containedFields["TotalLoadDeflectionDesign"].Value; }
            set { containedFields["TotalLoadDeflectionDesign"].Value = value; }
        }

        public Single TotalLoadDeflectionLocation
        {
            get { return (Single) containedFields["TotalLoadDeflectionLocation"].Value; }
            set { containedFields["TotalLoadDeflectionLocation"].Value = value; }
        }

        public Single TotalLoadDeflectionControl
        {
            get { return (Single) containedFields["TotalLoadDeflectionControl"].Value; }
            set { containedFields["TotalLoadDeflectionControl"].Value = value; }
        }

        public string TotalLoadDeflectionResult
        {
            get { return (string) containedFields["TotalLoadDeflectionResult"].Value; }
            set { containedFields["TotalLoadDeflectionResult"].Value = value; }
        }

        public string TotalLoadDeflectionLDF
        {
            get { return (string) containedFields["TotalLoadDeflectionLDF"].Value; }
            set { containedFields["TotalLoadDeflectionLDF"].Value = value; }
        }

        public string TotalLoadDeflectionLoadCombo
        {
            get { return (string) containedFields["TotalLoadDeflectionLoadCombo"].Value; }
            set { containedFields["TotalLoadDeflectionLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The cantilever deflection check repeats the same six-part single-variant layout under
        /// its own keys. It shares no entry with the total-load or live-load checks.
        /// </summary>
        public Single CantileverDeflectionDesign
        {
            get { return (Single) containedFields["CantileverDeflectionDesign"].Value; }
            set { containedFields["CantileverDeflectionDesign"].Value = value; }
        }

        public Single CantileverDeflectionLocation
        {
            get { return (Single) containedFields["CantileverDeflectionLocation"].Value; }
            set { containedFields["CantileverDeflectionLocation"].Value = value; }
        }

        public Single CantileverDeflectionControl
        {
            get { return (Single) containedFields["CantileverDeflectionControl"].Value; }
            set { containedFields["CantileverDeflectionControl"].Value = value; }
        }

        public string CantileverDeflectionResult
        {
            get { return (string) containedFields["CantileverDeflectionResult"].Value; }
            set { containedFields["CantileverDeflectionResult"].Value = value; }
        }

        public string CantileverDeflectionLDF
        {
            get { return (string) containedFields["CantileverDeflectionLDF"].Value; }
            set { containedFields["CantileverDeflectionLDF"].Value = value; }
        }

        public string CantileverDeflectionLoadCombo
        {
            get { return (string) containedFields["CantileverDeflectionLoadCombo"].Value; }
            set { containedFields["CantileverDeflectionLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The bare-joist deflection check uses the same layout again, with the text parts declared
        /// as "String". That is the same type as "string" in the preceding blocks.
        /// </summary>
        public Single BareJoistDeflectionDesign
        {
            get { return (Single) containedFields["BareJoistDeflectionDesign"].Value; }
            set { containedFields["BareJoistDeflectionDesign"].Value = value; }
        }

        public Single BareJoistDeflectionLocation
        {
            get { return (Single) containedFields["BareJoistDeflectionLocation"].Value; }
            set { containedFields["BareJoistDeflectionLocation"].Value = value; }
        }

        public Single BareJoistDeflectionControl
        {
            get { return (Single) containedFields["BareJoistDeflectionControl"].Value; }
            set { containedFields["BareJoistDeflectionControl"].Value = value; }
        }

        public String BareJoistDeflectionResult
        {
            get { return (String) containedFields["BareJoistDeflectionResult"].Value; }
            set { containedFields["BareJoistDeflectionResult"].Value = value; }
        }

        public String BareJoistDeflectionLDF
        {
            get { return (String) containedFields["BareJoistDeflectionLDF"].Value; }
            set { containedFields["BareJoistDeflectionLDF"].Value = value; }
        }

        public String BareJoistDeflectionLoadCombo
        {
            get { return (String) containedFields["BareJoistDeflectionLoadCombo"].Value; }
            set { containedFields["BareJoistDeflectionLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The elastic-load deflection group stores a Single location, then its control as the text
        /// entry ElasticLoadControlLOverDeflection, then a Result and a LoadCombo. There is no
        /// Single Design or Control entry, so its control value reaches the row already formatted.
        /// </summary>
        public Single ElasticLoadDeflectionLocation
        {
            get { return (Single) containedFields["ElasticLoadDeflectionLocation"].Value; }
            set { containedFields["ElasticLoadDeflectionLocation"].Value = value; }
        }

        public String ElasticLoadControlLOverDeflection
        {
            get { return (String) containedFields["ElasticLoadControlLOverDeflection"].Value; }
            set { containedFields["ElasticLoadControlLOverDeflection"].Value = value; }
        }

        public String ElasticLoadDeflectionResult
        {
            get { return (String) containedFields["ElasticLoadDeflectionResult"].Value; }
            set { containedFields["ElasticLoadDeflectionResult"].Value = value; }
        }

        public String ElasticLoadDeflectionLoadCombo
        {
            get { return (String) containedFields["ElasticLoadDeflectionLoadCombo"].Value; }
            set { containedFields["ElasticLoadDeflectionLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The permanent-load deflection group has three entries (a Single location, a text control
        /// and a text result) laid out like the elastic group but without a LoadCombo.
        /// </summary>
        public Single PermanentLoadDeflectionLocation
        {
            get { return (Single) containedFields["PermanentLoadDeflectionLocation"].Value; }
            set { containedFields["PermanentLoadDeflectionLocation"].Value = value; }
        }

        public String PermanentLoadControlLOverDeflection
        {
            get { return (String) containedFields["PermanentLoadControlLOverDeflection"].Value; }
            set { containedFields["PermanentLoadControlLOverDeflection"].Value = value; }
        }

        public String PermanentLoadDeflectionResult
        {
            get { return (String) containedFields["PermanentLoadDeflectionResult"].Value; }
            set { containedFields["PermanentLoadDeflectionResult"].Value = value; }
        }

        /// <summary>
        /// The interaction equation check keeps all five parts as text, including Design and
        /// Control. Unlike the moment and shear checks, its numbers are stored already formatted.
        /// </summary>
        public String InteractionEquationDesign
        {
            get { return (String) containedFields["InteractionEquationDesign"].Value; }
            set { containedFields["InteractionEquationDesign"].Value = value; }
        }

        public String InteractionEquationControl
        {
            get { return (String) containedFields["InteractionEquationControl"].Value; }
            set { containedFields["InteractionEquationControl"].Value = value; }
        }

        public String InteractionEquationResult
        {
            get { return (String) containedFields["InteractionEquationResult"].Value; }
            set { containedFields["InteractionEquationResult"].Value = value; }
        }

        public String InteractionEquationLDF
        {
            get { return (String) containedFields["InteractionEquationLDF"].Value; }
            set { containedFields["InteractionEquationLDF"].Value = value; }
        }

        public String InteractionEquationLoadCombo
        {
            get { return (String) containedFields["InteractionEquationLoadCombo"].Value; }
            set { containedFields["InteractionEquationLoadCombo"].Value = value; }
        }

        /// <summary>
        /// The slenderness ratio check has only three parts, Design, Control and Result, all text.
        /// </summary>
        public String SlendernessRatioDesign
        {
            get { return (String) containedFields["SlendernessRatioDesign"].Value; }
            set { containedFields["SlendernessRatioDesign"].Value = value; }
        }

        public String SlendernessRatioControl
        {
            get { return (String) containedFields["SlendernessRatioControl"].Value; }
            set { containedFields["SlendernessRatioControl"].Value = value; }
        }

        public String SlendernessRatioResult
        {
            get { return (String) containedFields["SlendernessRatioResult"].Value; }
            set { containedFields["SlendernessRatioResult"].Value = value; }
        }

        /// <summary>
        /// BearingStressControl is a Single, while BearingStressResult is text. These two entries
        /// are all the row holds for bearing stress.
        /// </summary>
        public Single BearingStressControl
        {
            get { return (Single) containedFields["BearingStressControl"].Value; }
            set { containedFields["BearingStressControl"].Value = value; }
        }

        public String BearingStressResult
        {
            get { return (String) containedFields["BearingStressResult"].Value; }
            set { containedFields["BearingStressResult"].Value = value; }
        }

        /// <summary>
        /// DesignTag, UseDescription2 and Warning are independent text entries. UseDescription2 has
        /// its own key, separate from UseDescription, so writing one leaves the other unchanged.
        /// </summary>
        public String DesignTag
        {
            get { return (String) containedFields["DesignTag"].Value; }
            set { containedFields["DesignTag"].Value = value; }
        }

        public String UseDescription2
        {
            get { return (String) containedFields["UseDescription2"].Value; }
            set { containedFields["UseDescription2"].Value = value; }
        }

        /// <summary>
        /// Warning is stored as given. An empty string and a null are both kept as they are, and
        /// the getter returns either one unchanged.
        /// </summary>
        public String Warning
        {
            get { return (String) containedFields["Warning"].Value; }
            set { containedFields["Warning"].Value = value; }
        }

        /// <summary>
        /// The RowContains flags are plain Boolean entries, and none is computed from the other
        /// properties. RowContainsConnectorInfo stays false or true exactly as last set, whatever
        /// the Connector text holds.
        /// </summary>
        public Boolean RowContainsConnectorInfo
        {
            get { return (Boolean) containedFields["RowContainsConnectorInfo"].Value; }
            set { containedFields["RowContainsConnectorInfo"].Value = value; }
        }

        /// <summary>
        /// DistanceTolerance is a Single stored among the flags. No property in the row applies it
        /// to the support, load or location values; the row only stores it.
        /// </summary>
        public Single DistanceTolerance
        {
            get { return (Single) containedFields["DistanceTolerance"].Value; }
            set { containedFields["DistanceTolerance"].Value = value; }
        }

        /// <summary>
        /// RowContainsSupportInfo, RowContainsLoadInfo, RowContainsDesignResults and
        /// RowContainsDesignReactions each have their own key. Any combination of them can be true
        /// at once, since nothing here makes them exclusive.
        /// </summary>
        public Boolean RowContainsSupportInfo
        {
            get { return (Boolean) containedFields["RowContainsSupportInfo"].Value; }
            set { containedFields["RowContainsSupportInfo"].Value = value; }
        }

        public Boolean RowContainsLoadInfo
        {
            get { return (Boolean) containedFields["RowContainsLoadInfo"].Value; }
            set { containedFields["RowContainsLoadInfo"].Value = value; }
        }

        public Boolean RowContainsDesignResults
        {
            get { return (Boolean) containedFields["RowContainsDesignResults"].Value; }
            set { containedFields["RowContainsDesignResults"].Value = value; }
        }

        public Boolean RowContainsDesignReactions
        {
            get { return (Boolean) containedFields["RowContainsDesignReactions"].Value; }
            set { containedFields["RowContainsDesignReactions"].Value = value; }
        }

        /// <summary>
        /// HideSlopedInfo is another independent Boolean. Setting it does not clear Pitch or any
        /// other value; it is only stored.
        /// </summary>
        public Boolean HideSlopedInfo
        {
            get { return (Boolean) containedFields["HideSlopedInfo"].Value; }
            set { containedFields["HideSlopedInfo"].Value = value; }
        }

        /// <summary>
        /// The Negative reactions repeat the four load cases (dead, floor live, roof live, snow)
        /// under keys separate from the positive ones. A member can carry both a positive and a
        /// negative dead reaction at the same time.
        /// </summary>
        public Single AnalysisReactionDeadNegative
        {
            get { return (Single) containedFields["AnalysisReactionDeadNegative"].Value; }
            set { containedFields["AnalysisReactionDeadNegative"].Value = value; }
        }

        public Single AnalysisReactionFloorLiveNegative
        {
            get { return (Single) containedFields["AnalysisReactionFloorLiveNegative"].Value; }
            set { containedFields["AnalysisReactionFloorLiveNegative"].Value = value; }
        }

        public Single AnalysisReactionRoofLiveNegative
        {
            get { return (Single) containedFields["AnalysisReactionRoofLiveNegative"].Value; }
            set { containedFields["AnalysisReactionRoofLiveNegative"].Value = value; }
        }

        public Single AnalysisReactionSnowNegative
        {
            get { return (Single) containedFields["AnalysisReactionSnowNegative"].Value; }
            set { containedFields["AnalysisReactionSnowNegative"].Value = value; }
        }

        /// <summary>
        /// The NegativeEnd reactions repeat the four cases once more, again under their own keys,
        /// so writing AnalysisReactionDeadNegative leaves AnalysisReactionDeadNegativeEnd as it
        /// was.
        /// </summary>
        public Single AnalysisReactionDeadNegativeEnd
        {
            get { return (Single) containedFields["AnalysisReactionDeadNegativeEnd"].Value; }
            set { containedFields["AnalysisReactionDeadNegativeEnd"].Value = value; }
        }

        public Single AnalysisReactionFloorLiveNegativeEnd
        {
            get { return (Single) containedFields["AnalysisReactionFloorLiveNegativeEnd"].Value; }
            set { containedFields["AnalysisReactionFloorLiveNegativeEnd"].Value = value; }
        }

        public Single AnalysisReactionRoofLiveNegativeEnd
        {
            get { return (Single) containedFields["AnalysisReactionRoofLiveNegativeEnd"].Value; }
            set { containedFields["AnalysisReactionRoofLiveNegativeEnd"].Value = value; }
        }

        public Single AnalysisReactionSnowNegativeEnd
        {
            get { return (Single) containedFields["AnalysisReactionSnowNegativeEnd"].Value; }
            set { containedFields["AnalysisReactionSnowNegativeEnd"].Value = value; }
        }

        /// <summary>
        /// The End reactions complete the sixteen reaction entries. For each of the four cases
        /// there are plain, Negative, NegativeEnd and End variants, all Single and all independent.
        /// </summary>
        public Single AnalysisReactionDeadEnd
        {
            get { return (Single) containedFields["AnalysisReactionDeadEnd"].Value; }
            set { containedFields["AnalysisReactionDeadEnd"].Value = value; }
        }

        public Single AnalysisReactionFloorLiveEnd
        {
            get { return (Single) containedFields["AnalysisReactionFloorLiveEnd"].Value; }
            set { containedFields["AnalysisReactionFloorLiveEnd"].Value = value; }
        }

        public Single AnalysisReactionRoofLiveEnd
        {
            get { return (Single) containedFields["AnalysisReactionRoofLiveEnd"].Value; }
            set { containedFields["AnalysisReactionRoofLiveEnd"].Value = value; }
        }

        public Single AnalysisReactionSnowEnd
        {
            get { return (Single) containedFields["AnalysisReactionSnowEnd"].Value; }
            set { containedFields["AnalysisReactionSnowEnd"].Value = value; }
        }

        /// <summary>
        /// LoadDeadNegative through LoadSnowNegative give the applied load a negative counterpart
        /// for each of the four cases, stored apart from LoadDead through LoadSnow.
        /// </summary>
        public Single LoadDeadNegative
        {
            get { return (Single) containedFields["LoadDeadNegative"].Value; }
            set { containedFields["LoadDeadNegative"].Value = value; }
        }

        public Single LoadFloorLiveNegative
        {
            get { return (Single) containedFields["LoadFloorLiveNegative"].Value; }
            set { containedFields["LoadFloorLiveNegative"].Value = value; }
        }

        public Single LoadRoofLiveNegative
        {
            get { return (Single) containedFields["LoadRoofLiveNegative"].Value; }
            set { containedFields["LoadRoofLiveNegative"].Value = value; }
        }

        public Single LoadSnowNegative
        {
            get { return (Single) containedFields["LoadSnowNegative"].Value; }
            set { containedFields["LoadSnowNegative"].Value = value; }
        }

        /// <summary>
        /// LoadDeadNegativeEnd has its own key, separate from LoadDead and LoadDeadNegative, so
        /// writing any one of these three never changes the other two.
        /// </summary>
        public Single LoadDeadNegativeEnd
        {
            get { return (Single) containedFields["LoadDeadNegativeEnd"].Value; }
            set { containedFields["LoadDeadNegativeEnd"].Value = value; }
        }
    }
}
