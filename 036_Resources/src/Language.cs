/*
 * Exposes localized interface and report strings as static read-only properties of the partial
 * class Language. Each property forwards a fixed key, together with the shared resourceCulture
 * value, to ResourceManager.GetString. None of the text lives in this code. Every getter does a
 * fresh lookup when it is read, so the string returned depends on the resource data and on what
 * resourceCulture holds at that moment. The properties share no state besides those two static
 * members, and they need no call order among themselves.
 */
namespace Resources {
    public partial class Language {
        
        /// <summary>
        /// Here the key string and the property name are identical, as in each getter below.
        /// Reading SNOWLOADDURATIONFORTHISPROJECTISSETTO115 therefore ends up calling GetString
        /// with exactly that text as the key, plus the current resourceCulture.
        /// </summary>
        public static string SNOWLOADDURATIONFORTHISPROJECTISSETTO115 {
            get {
                // The key comes first and the culture second. resourceCulture is read on each call
                // and is not captured, so assigning a different culture to it changes what this
                // getter and every other getter return on their next read. Nothing else needs to
                // happen first.
                return ResourceManager.GetString("SNOWLOADDURATIONFORTHISPROJECTISSETTO115", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits inside this key are part of the key itself. The lookup matches the whole
        /// string, so dropping or reordering any of them would point the getter at a different
        /// entry.
        /// </summary>
        public static string SNOWLOADINGPERREFERENCEINNATOBSEN1991132003TOANNEXBINEN1991132003 {
            get {
                // The value from GetString is returned as it comes. The getter adds no fallback
                // text, formatting or trimming, so a null or empty result reaches the caller
                // unchanged.
                return ResourceManager.GetString("SNOWLOADINGPERREFERENCEINNATOBSEN1991132003TOANNEXBINEN1991132003", resourceCulture);
            }
        }
        
        /// <summary>
        /// SOCS and SPACINGOCS further down are separate keys. They share letters but nothing else,
        /// and editing the text stored under one leaves the other untouched.
        /// </summary>
        public static string SOCS {
            get {
                return ResourceManager.GetString("SOCS", resourceCulture);
            }
        }
        
        public static string SOFTWOODPLYWOOD {
            get {
                return ResourceManager.GetString("SOFTWOODPLYWOOD", resourceCulture);
            }
        }
        
        /// <summary>
        /// No value is cached. Each read of SOLIDSAWN starts a new lookup, so reading it ten times
        /// inside a loop makes ten GetString calls.
        /// </summary>
        public static string SOLIDSAWN {
            get {
                return ResourceManager.GetString("SOLIDSAWN", resourceCulture);
            }
        }
        
        /// <summary>
        /// A message meant for the user is fetched the same way as a short label. The getter does
        /// not know the kind of text it returns, so any decision to show it in a dialog rests with
        /// the caller.
        /// </summary>
        public static string SOMEMODIFICATIONSHAVENOTBEENSAVED {
            get {
                return ResourceManager.GetString("SOMEMODIFICATIONSHAVENOTBEENSAVED", resourceCulture);
            }
        }
        
        public static string SOURCE {
            get {
                return ResourceManager.GetString("SOURCE", resourceCulture);
            }
        }
        
        public static string SOUTHEAST {
            get {
                return ResourceManager.GetString("SOUTHEAST", resourceCulture);
            }
        }
        
        public static string SOUTHERNPINE {
            get {
                return ResourceManager.GetString("SOUTHERNPINE", resourceCulture);
            }
        }
        
        /// <summary>
        /// A two-letter key such as SP is looked up exactly as written. The string it produces is
        /// decided by the resource data, not by this code.
        /// </summary>
        public static string SP {
            get {
                return ResourceManager.GetString("SP", resourceCulture);
            }
        }
        
        public static string SPACINGOCS {
            get {
                return ResourceManager.GetString("SPACINGOCS", resourceCulture);
            }
        }
        
        /// <summary>
        /// SPAN, SPAND, SPANDEPTH and SPANS are four independent entries. All are typed string, so
        /// using the wrong sibling compiles cleanly and shows up only as different text at run
        /// time.
        /// </summary>
        public static string SPAN {
            get {
                return ResourceManager.GetString("SPAN", resourceCulture);
            }
        }
        
        public static string SPAND {
            get {
                return ResourceManager.GetString("SPAND", resourceCulture);
            }
        }
        
        public static string SPANDEPTH {
            get {
                return ResourceManager.GetString("SPANDEPTH", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property takes no arguments, so it cannot insert values into its text. If the stored
        /// string holds placeholders, they come back unfilled, and any substitution is done by the
        /// code that reads this property.
        /// </summary>
        public static string SPANLENGTHMUSTBEATLEASTS {
            get {
                return ResourceManager.GetString("SPANLENGTHMUSTBEATLEASTS", resourceCulture);
            }
        }
        
        public static string SPANS {
            get {
                return ResourceManager.GetString("SPANS", resourceCulture);
            }
        }
        
        /// <summary>
        /// SPECIALLOAD and STANDARDLOAD further down are separate keys. Swapping them in a caller
        /// compiles without complaint because both return string.
        /// </summary>
        public static string SPECIALLOAD {
            get {
                return ResourceManager.GetString("SPECIALLOAD", resourceCulture);
            }
        }
        
        public static string SPECIFIER {
            get {
                return ResourceManager.GetString("SPECIFIER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore and the suffix belong to the key. SPECIFIER_REPORT_HEADER is therefore a
        /// different entry from SPECIFIER above, and changing one translation does not alter the
        /// other.
        /// </summary>
        public static string SPECIFIER_REPORT_HEADER {
            get {
                return ResourceManager.GetString("SPECIFIER_REPORT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        /// SPF and SPRUCEPINEFIR below are looked up under separate keys. The resource data may
        /// give them related or unrelated text, and this code does not tie them together.
        /// </summary>
        public static string SPF {
            get {
                return ResourceManager.GetString("SPF", resourceCulture);
            }
        }
        
        public static string SPRUCEPINEFIR {
            get {
                return ResourceManager.GetString("SPRUCEPINEFIR", resourceCulture);
            }
        }
        
        public static string SQUARECUT {
            get {
                return ResourceManager.GetString("SQUARECUT", resourceCulture);
            }
        }
        
        /// <summary>
        /// SSLOPE and SSLOPEDEG are distinct entries. Each returns only the text stored under its
        /// own key.
        /// </summary>
        public static string SSLOPE {
            get {
                return ResourceManager.GetString("SSLOPE", resourceCulture);
            }
        }
        
        public static string SSLOPEDEG {
            get {
                return ResourceManager.GetString("SSLOPEDEG", resourceCulture);
            }
        }
        
        public static string SSTARTSSENDSSDURATIONS {
            get {
                return ResourceManager.GetString("SSTARTSSENDSSDURATIONS", resourceCulture);
            }
        }
        
        public static string ST {
            get {
                return ResourceManager.GetString("ST", resourceCulture);
            }
        }
        
        public static string STANDARDLOAD {
            get {
                return ResourceManager.GetString("STANDARDLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        /// START, START_CALCREPORT and START_COLUMNLOADDESC share a stem but resolve independently.
        /// The suffix alone decides which entry GetString reads.
        /// </summary>
        public static string START {
            get {
                return ResourceManager.GetString("START", resourceCulture);
            }
        }
        
        public static string START_CALCREPORT {
            get {
                return ResourceManager.GetString("START_CALCREPORT", resourceCulture);
            }
        }
        
        public static string START_COLUMNLOADDESC {
            get {
                return ResourceManager.GetString("START_COLUMNLOADDESC", resourceCulture);
            }
        }
        
        /// <summary>
        /// STARTPOS and STARTVALUE are two separate lookups with no shared logic. Each getter
        /// stands alone, so adding or removing one property does not affect the others.
        /// </summary>
        public static string STARTPOS {
            get {
                return ResourceManager.GetString("STARTPOS", resourceCulture);
            }
        }
        
        public static string STARTVALUE {
            get {
                return ResourceManager.GetString("STARTVALUE", resourceCulture);
            }
        }
        
        /// <summary>
        /// STATE, STATUS and STATUSBAR resolve to three entries. Keys are compared as whole
        /// strings, so a shorter key that is a prefix of a longer one does not match the longer
        /// key's entry.
        /// </summary>
        public static string STATE {
            get {
                return ResourceManager.GetString("STATE", resourceCulture);
            }
        }
        
        public static string STATUS {
            get {
                return ResourceManager.GetString("STATUS", resourceCulture);
            }
        }
        
        public static string STATUSBAR {
            get {
                return ResourceManager.GetString("STATUSBAR", resourceCulture);
            }
        }
        
        public static string STEEL {
            get {
                return ResourceManager.GetString("STEEL", resourceCulture);
            }
        }
        
        public static string STRAPPING {
            get {
                return ResourceManager.GetString("STRAPPING", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits in this key are kept character for character. The getter passes the literal
        /// through untouched, so the resource entry must use the same spelling for the lookup to
        /// find it.
        /// </summary>
        public static string STRAPPING1SSPF3STUD2DPERSPAN {
            get {
                return ResourceManager.GetString("STRAPPING1SSPF3STUD2DPERSPAN", resourceCulture);
            }
        }
        
        /// <summary>
        /// STRAPPINGNONE is its own key, not STRAPPING with a modifier. Reading it never consults
        /// the entry for STRAPPING above.
        /// </summary>
        public static string STRAPPINGNONE {
            get {
                return ResourceManager.GetString("STRAPPINGNONE", resourceCulture);
            }
        }
        
        public static string STRENGTHLIMIT {
            get {
                return ResourceManager.GetString("STRENGTHLIMIT", resourceCulture);
            }
        }
        
        public static string STRENGTHLIMITSTATES {
            get {
                return ResourceManager.GetString("STRENGTHLIMITSTATES", resourceCulture);
            }
        }
        
        /// <summary>
        /// STRIBUTARY, TRIB and TRIBUTARY near the end of the class are three unrelated lookups. A
        /// change to any one resource string affects only the property with that exact key.
        /// </summary>
        public static string STRIBUTARY {
            get {
                return ResourceManager.GetString("STRIBUTARY", resourceCulture);
            }
        }
        
        public static string STRONGAXIS {
            get {
                return ResourceManager.GetString("STRONGAXIS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like other short keys here, STS is resolved purely by its literal. The getter does
        /// nothing with the text beyond returning it.
        /// </summary>
        public static string STS {
            get {
                return ResourceManager.GetString("STS", resourceCulture);
            }
        }
        
        public static string STUDINWALL {
            get {
                return ResourceManager.GetString("STUDINWALL", resourceCulture);
            }
        }
        
        public static string SUBFLOOR {
            get {
                return ResourceManager.GetString("SUBFLOOR", resourceCulture);
            }
        }
        
        public static string SUBFLOORANDCEILING {
            get {
                return ResourceManager.GetString("SUBFLOORANDCEILING", resourceCulture);
            }
        }
        
        public static string SUBFLOORSSS {
            get {
                return ResourceManager.GetString("SUBFLOORSSS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys work the same way as short ones: the full string is the lookup key. The length
        /// of the name has no effect on how GetString is called.
        /// </summary>
        public static string SUBFLOORTHICKNESSOF0ORLESSISNOTALLOWEDWITHANOCSGREATERTHAN1 {
            get {
                return ResourceManager.GetString("SUBFLOORTHICKNESSOF0ORLESSISNOTALLOWEDWITHANOCSGREATERTHAN1", resourceCulture);
            }
        }
        
        public static string SUMMARYREPORT {
            get {
                return ResourceManager.GetString("SUMMARYREPORT", resourceCulture);
            }
        }
        
        public static string SUPPORT {
            get {
                return ResourceManager.GetString("SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        /// SUPPORTBEARING and its _CONTROLS, _ENGINEERINGVIEW and _PROJECTTAB variants are four
        /// entries. A caller picks the wording it needs by choosing the property, not by passing
        /// any context to a getter.
        /// </summary>
        public static string SUPPORTBEARING {
            get {
                return ResourceManager.GetString("SUPPORTBEARING", resourceCulture);
            }
        }
        
        public static string SUPPORTBEARING_CONTROLS {
            get {
                return ResourceManager.GetString("SUPPORTBEARING_CONTROLS", resourceCulture);
            }
        }
        
        public static string SUPPORTBEARING_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("SUPPORTBEARING_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string SUPPORTBEARING_PROJECTTAB {
            get {
                return ResourceManager.GetString("SUPPORTBEARING_PROJECTTAB", resourceCulture);
            }
        }
        
        public static string SUPPORTDIM {
            get {
                return ResourceManager.GetString("SUPPORTDIM", resourceCulture);
            }
        }
        
        public static string SUPPORTDIMENSIONS {
            get {
                return ResourceManager.GetString("SUPPORTDIMENSIONS", resourceCulture);
            }
        }
        
        public static string SUPPORTMATERIAL {
            get {
                return ResourceManager.GetString("SUPPORTMATERIAL", resourceCulture);
            }
        }
        
        public static string SUPPORTTYPE {
            get {
                return ResourceManager.GetString("SUPPORTTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        /// SVCCLASS, SVERSIONS and SYSTEMFACTORK follow the same one-line pattern. The only thing
        /// that differs between them is the key literal.
        /// </summary>
        public static string SVCCLASS {
            get {
                return ResourceManager.GetString("SVCCLASS", resourceCulture);
            }
        }
        
        public static string SVERSIONS {
            get {
                return ResourceManager.GetString("SVERSIONS", resourceCulture);
            }
        }
        
        public static string SYSTEMFACTORK {
            get {
                return ResourceManager.GetString("SYSTEMFACTORK", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key text doubles as a C# identifier, so it can hold only letters, digits and
        /// underscores and cannot begin with a digit. A resource key outside those rules could not
        /// be exposed by a property with the same name.
        /// </summary>
        public static string T1219CENTRESRATINGWITHFACEGRAINPERPENDICULARTOJOISTSANDTONGUEANDGROOVE {
            get {
                return ResourceManager.GetString("T1219CENTRESRATINGWITHFACEGRAINPERPENDICULARTOJOISTSANDTONGUEANDGROOVE", resourceCulture);
            }
        }
        
        public static string T2LAYERSOF1THICKEXPOSURE14824RATEDCDXORSTRUCTURALCDXSHEATHING {
            get {
                return ResourceManager.GetString("T2LAYERSOF1THICKEXPOSURE14824RATEDCDXORSTRUCTURALCDXSHEATHING", resourceCulture);
            }
        }
        
        public static string T48OCRATINGWITHFACEGRAINPERPENDICULARTOJOISTSANDTONGUEANDGROOVE {
            get {
                return ResourceManager.GetString("T48OCRATINGWITHFACEGRAINPERPENDICULARTOJOISTSANDTONGUEANDGROOVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAG_CALCREPORT, TAG_COLUMNLOADTITLES, TAG_LOADTABCALC and TAGS are separate keys. The
        /// TAG_ prefix is part of each literal, not a grouping the code uses.
        /// </summary>
        public static string TAG_CALCREPORT {
            get {
                return ResourceManager.GetString("TAG_CALCREPORT", resourceCulture);
            }
        }
        
        public static string TAG_COLUMNLOADTITLES {
            get {
                return ResourceManager.GetString("TAG_COLUMNLOADTITLES", resourceCulture);
            }
        }
        
        public static string TAG_LOADTABCALC {
            get {
                return ResourceManager.GetString("TAG_LOADTABCALC", resourceCulture);
            }
        }
        
        public static string TAGS {
            get {
                return ResourceManager.GetString("TAGS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key must match the resource entry exactly, down to its final characters. GetString
        /// does no partial or prefix matching for the getter.
        /// </summary>
        public static string TAPERCUTLENGTHEXCEEDS3TIMESTHEDEPTHOFTHEMEMBERINCREASETHEBEVELSLOPEORTHEHEE {
            get {
                return ResourceManager.GetString("TAPERCUTLENGTHEXCEEDS3TIMESTHEDEPTHOFTHEMEMBERINCREASETHEBEVELSLOPEORTHEHEE", resourceCulture);
            }
        }
        
        public static string TEDGESGLUEDWITHAFG01CONSTRUCTIONADHESIVE {
            get {
                return ResourceManager.GetString("TEDGESGLUEDWITHAFG01CONSTRUCTIONADHESIVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// TEMPERATURE, TERRAIN and TESTING are independent entries, resolved each time with the
        /// current resourceCulture.
        /// </summary>
        public static string TEMPERATURE {
            get {
                return ResourceManager.GetString("TEMPERATURE", resourceCulture);
            }
        }
        
        public static string TERRAIN {
            get {
                return ResourceManager.GetString("TERRAIN", resourceCulture);
            }
        }
        
        public static string TESTING {
            get {
                return ResourceManager.GetString("TESTING", resourceCulture);
            }
        }
        
        public static string TFNAIL {
            get {
                return ResourceManager.GetString("TFNAIL", resourceCulture);
            }
        }
        
        public static string TFNAILS {
            get {
                return ResourceManager.GetString("TFNAILS", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter only supplies message text for a required-field case. No check of any field
        /// happens here, and callers decide when the message applies.
        /// </summary>
        public static string THEANALYSISFIELDISREQUIRED {
            get {
                return ResourceManager.GetString("THEANALYSISFIELDISREQUIRED", resourceCulture);
            }
        }
        
        public static string THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHBSEN1995112004ANDISLIMIT {
            get {
                return ResourceManager.GetString("THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHBSEN1995112004ANDISLIMIT", resourceCulture);
            }
        }
        
        public static string THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHCSA086ANDISLIMITEDTOTHEO {
            get {
                return ResourceManager.GetString("THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHCSA086ANDISLIMITEDTOTHEO", resourceCulture);
            }
        }
        
        public static string THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHTHENDSANDISLIMITEDTOTHEO {
            get {
                return ResourceManager.GetString("THEANALYSISOFSOLIDSAWNWOODMEMBERSISINACCORDANCEWITHTHENDSANDISLIMITEDTOTHEO", resourceCulture);
            }
        }
        
        public static string THEATTACHMENTYOUARETRYINGTOOPENISINVALIDPLEASECHOOSEANOPTIONBELOW {
            get {
                return ResourceManager.GetString("THEATTACHMENTYOUARETRYINGTOOPENISINVALIDPLEASECHOOSEANOPTIONBELOW", resourceCulture);
            }
        }
        
        public static string THEATTACHMENTYOUARETRYINGTOOPENISNOTINTHESAMECOUNTRYASYOURORGANIZATIONPLEAS {
            get {
                return ResourceManager.GetString("THEATTACHMENTYOUARETRYINGTOOPENISNOTINTHESAMECOUNTRYASYOURORGANIZATIONPLEAS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbers in this key are just characters of the key. The getter enforces no range, so
        /// a limit stated in the returned text is checked, if at all, elsewhere.
        /// </summary>
        public static string THEBLOCKINGNOPERSPANMUSTBEBETWEEN0AND10 {
            get {
                return ResourceManager.GetString("THEBLOCKINGNOPERSPANMUSTBEBETWEEN0AND10", resourceCulture);
            }
        }
        
        public static string THEBUILDERFIELDISREQUIRED {
            get {
                return ResourceManager.GetString("THEBUILDERFIELDISREQUIRED", resourceCulture);
            }
        }
        
        public static string THECHECKBOXESATTHEENDOFEACHLINETOGGLEWHETHERORNOTTHEENTRYISSAVEDASADEFAULTV {
            get {
                return ResourceManager.GetString("THECHECKBOXESATTHEENDOFEACHLINETOGGLEWHETHERORNOTTHEENTRYISSAVEDASADEFAULTV", resourceCulture);
            }
        }
        
        public static string THECORRECTUSEOFTHISPROGRAMISDESCRIBEDINTHEACCOMPANYINGONLINEUSERSMANUALTHEU {
            get {
                return ResourceManager.GetString("THECORRECTUSEOFTHISPROGRAMISDESCRIBEDINTHEACCOMPANYINGONLINEUSERSMANUALTHEU", resourceCulture);
            }
        }
        
        public static string THECURRENTPRODUCTDOESNOTSUPPORTWETCONDITIONS {
            get {
                return ResourceManager.GetString("THECURRENTPRODUCTDOESNOTSUPPORTWETCONDITIONS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The message text is fetched without any member or hole data. Any value the caller wants
        /// to show alongside it must be added after the string is returned.
        /// </summary>
        public static string THEEDGEOFHOLEDISOFFTHEENDOFTHEMEMBER {
            get {
                return ResourceManager.GetString("THEEDGEOFHOLEDISOFFTHEENDOFTHEMEMBER", resourceCulture);
            }
        }
        
        /// <summary>
        /// THEENDLOCATIONCANNOTBELONGERTHANTHEMEMBERLENGTH and
        /// THEENDLOCATIONMUSTBEGREATERTHANTHESTARTLOCATION below are separate keys for two separate
        /// messages. Neither getter compares any locations.
        /// </summary>
        public static string THEENDLOCATIONCANNOTBELONGERTHANTHEMEMBERLENGTH {
            get {
                return ResourceManager.GetString("THEENDLOCATIONCANNOTBELONGERTHANTHEMEMBERLENGTH", resourceCulture);
            }
        }
        
        public static string THEENDLOCATIONMUSTBEGREATERTHANTHESTARTLOCATION {
            get {
                return ResourceManager.GetString("THEENDLOCATIONMUSTBEGREATERTHANTHESTARTLOCATION", resourceCulture);
            }
        }
        
        public static string THEFOLDERPATHFIELDISREQUIRED {
            get {
                return ResourceManager.GetString("THEFOLDERPATHFIELDISREQUIRED", resourceCulture);
            }
        }
        
        public static string THEFOLLOWINGGARAGESURFACEANDSHEATHINGREQUIREMENTSAPPLY {
            get {
                return ResourceManager.GetString("THEFOLLOWINGGARAGESURFACEANDSHEATHINGREQUIREMENTSAPPLY", resourceCulture);
            }
        }
        
        public static string THEFOLLOWINGINFORMATIONWILLBEINCLUDEDINYOUREMAILORYOUMAYSAVETOFILEFORAFAXAB {
            get {
                return ResourceManager.GetString("THEFOLLOWINGINFORMATIONWILLBEINCLUDEDINYOUREMAILORYOUMAYSAVETOFILEFORAFAXAB", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returning this text performs no test on a diameter. The property yields the same
        /// resource string whatever value is being validated.
        /// </summary>
        public static string THEHOLEDIAMETERMUSTBEGREATERTHAN0 {
            get {
                return ResourceManager.GetString("THEHOLEDIAMETERMUSTBEGREATERTHAN0", resourceCulture);
            }
        }
        
        /// <summary>
        /// THELOADMUSTHAVEATLEASTONECOMPONENT, THELOCATIONISINVALID and THEMEMBERHASNOLOADS each
        /// return one fixed entry for the current culture.
        /// </summary>
        public static string THELOADMUSTHAVEATLEASTONECOMPONENT {
            get {
                return ResourceManager.GetString("THELOADMUSTHAVEATLEASTONECOMPONENT", resourceCulture);
            }
        }
        
        public static string THELOCATIONISINVALID {
            get {
                return ResourceManager.GetString("THELOCATIONISINVALID", resourceCulture);
            }
        }
        
        public static string THEMEMBERHASNOLOADS {
            get {
                return ResourceManager.GetString("THEMEMBERHASNOLOADS", resourceCulture);
            }
        }
        
        public static string THENUMBEROFSPANSMUSTBEBETWEEN0AND10 {
            get {
                return ResourceManager.GetString("THENUMBEROFSPANSMUSTBEBETWEEN0AND10", resourceCulture);
            }
        }
        
        public static string THEPROJECTANDFOLDERPATHFIELDSAREREQUIRED {
            get {
                return ResourceManager.GetString("THEPROJECTANDFOLDERPATHFIELDSAREREQUIRED", resourceCulture);
            }
        }
        
        public static string THEPROJECTFIELDISREQUIRED {
            get {
                return ResourceManager.GetString("THEPROJECTFIELDISREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Digits that appear mid-key are literal characters of the key. Any count shown to the
        /// user comes from the stored text or from the caller, not from this getter.
        /// </summary>
        public static string THEREARE1DHOLESINSPAN2DONLY3HOLESPERSPANALLOWEDINVLPRODUCTS {
            get {
                return ResourceManager.GetString("THEREARE1DHOLESINSPAN2DONLY3HOLESPERSPANALLOWEDINVLPRODUCTS", resourceCulture);
            }
        }
        
        /// <summary>
        /// THECURRENTPRODUCTDOESNOTSUPPORTWETCONDITIONS above and
        /// THESELECTEDPRODUCTDOESNTSUPPORTWETSERVICECONDITION here are distinct keys. Each can
        /// carry its own wording in the resource data.
        /// </summary>
        public static string THESELECTEDPRODUCTDOESNTSUPPORTWETSERVICECONDITION {
            get {
                return ResourceManager.GetString("THESELECTEDPRODUCTDOESNTSUPPORTWETSERVICECONDITION", resourceCulture);
            }
        }
        
        public static string THESELECTIONSINTHEGROUPJOISTSWILLAPPLYTODESIGN {
            get {
                return ResourceManager.GetString("THESELECTIONSINTHEGROUPJOISTSWILLAPPLYTODESIGN", resourceCulture);
            }
        }
        
        public static string THESTARTLOCATIONISINVALID {
            get {
                return ResourceManager.GetString("THESTARTLOCATIONISINVALID", resourceCulture);
            }
        }
        
        public static string THESTRAPPINGNOPERSPANMUSTBEBETWEEN0AND10 {
            get {
                return ResourceManager.GetString("THESTRAPPINGNOPERSPANMUSTBEBETWEEN0AND10", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit is part of the key. Dropping it would make GetString look up a
        /// different entry.
        /// </summary>
        public static string THETRIBFORONESIDECANNOTEXCEEDTHETOTALTRIBFORTHEMEMBER0 {
            get {
                return ResourceManager.GetString("THETRIBFORONESIDECANNOTEXCEEDTHETOTALTRIBFORTHEMEMBER0", resourceCulture);
            }
        }
        
        /// <summary>
        /// THICKNESS and THICKNESSS differ by one letter and are two separate entries. Each
        /// resolves only to the text stored under its own key.
        /// </summary>
        public static string THICKNESS {
            get {
                return ResourceManager.GetString("THICKNESS", resourceCulture);
            }
        }
        
        public static string THICKNESSS {
            get {
                return ResourceManager.GetString("THICKNESSS", resourceCulture);
            }
        }
        
        /// <summary>
        /// THISCUSTOMERALREADYEXISTSPLEASESPECIFYDIFFERENTCUSTOMERNAME only supplies the message
        /// text. Detecting a duplicate customer is not done in this getter.
        /// </summary>
        public static string THISCUSTOMERALREADYEXISTSPLEASESPECIFYDIFFERENTCUSTOMERNAME {
            get {
                return ResourceManager.GetString("THISCUSTOMERALREADYEXISTSPLEASESPECIFYDIFFERENTCUSTOMERNAME", resourceCulture);
            }
        }
        
        public static string THISFILECONTAINSWALLCOMPONENTDESIGNSWHICHARENOTCOMPATIBLEWITHTHEDESKTOPVERS {
            get {
                return ResourceManager.GetString("THISFILECONTAINSWALLCOMPONENTDESIGNSWHICHARENOTCOMPATIBLEWITHTHEDESKTOPVERS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each of these long message keys resolves independently. When resourceCulture changes,
        /// the next read of any of them returns the text for the new culture.
        /// </summary>
        public static string THISFILEWASCREATEDINTHESVERSIONOFSPLEASERUNTHESVERSIONOFBCCALCTOOPENTHISFIL {
            get {
                return ResourceManager.GetString("THISFILEWASCREATEDINTHESVERSIONOFSPLEASERUNTHESVERSIONOFBCCALCTOOPENTHISFIL", resourceCulture);
            }
        }
        
        public static string THISFOLDERALREADYCONTAINSADESIGNNAMED1WOULDYOULIKETOREPLACETHEEXISTINGDESIG {
            get {
                return ResourceManager.GetString("THISFOLDERALREADYCONTAINSADESIGNNAMED1WOULDYOULIKETOREPLACETHEEXISTINGDESIG", resourceCulture);
            }
        }
        
        public static string THISFOLDERALREADYCONTAINSAFOLDERNAMED1 {
            get {
                return ResourceManager.GetString("THISFOLDERALREADYCONTAINSAFOLDERNAMED1", resourceCulture);
            }
        }
        
        public static string THISVERSIONOFBCCALCHASEXPIREDPLEASEUSETHEWEBVERSIONOFBCCALCORCONTACTBCSOFTW {
            get {
                return ResourceManager.GetString("THISVERSIONOFBCCALCHASEXPIREDPLEASEUSETHEWEBVERSIONOFBCCALCORCONTACTBCSOFTW", resourceCulture);
            }
        }
        
        public static string THISVERSIONOFBCCALCWILLEXPIREINDDAYSPLEASEUSETHEWEBVERSIONOFBCCALCORCONTACT {
            get {
                return ResourceManager.GetString("THISVERSIONOFBCCALCWILLEXPIREINDDAYSPLEASEUSETHEWEBVERSIONOFBCCALCORCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        /// TILEHORIZONTALLY and TILEVERTICALLY are a pair of separate lookups. The getters have no
        /// link to any window layout action.
        /// </summary>
        public static string TILEHORIZONTALLY {
            get {
                return ResourceManager.GetString("TILEHORIZONTALLY", resourceCulture);
            }
        }
        
        public static string TILEVERTICALLY {
            get {
                return ResourceManager.GetString("TILEVERTICALLY", resourceCulture);
            }
        }
        
        public static string TJOINTSSHOULDBESTAGGEREDBETWEENLAYERSWITHBOTHLAYERSAPPLIEDWITHFACEGRAINPERP {
            get {
                return ResourceManager.GetString("TJOINTSSHOULDBESTAGGEREDBETWEENLAYERSWITHBOTHLAYERSAPPLIEDWITHFACEGRAINPERP", resourceCulture);
            }
        }
        
        public static string TLAYEROF1CONCRETEREINFORCEDWITH2X21010WIREMESH {
            get {
                return ResourceManager.GetString("TLAYEROF1CONCRETEREINFORCEDWITH2X21010WIREMESH", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four TOCHANGETHEDURATIONTO… properties differ only in the number inside the key, and
        /// each number selects its own entry. A further variant would need both a new property and
        /// a matching resource entry.
        /// </summary>
        public static string TOCHANGETHEDURATIONTO100PLEASEGOTOTHEPROJECTMENUDURATIONS {
            get {
                return ResourceManager.GetString("TOCHANGETHEDURATIONTO100PLEASEGOTOTHEPROJECTMENUDURATIONS", resourceCulture);
            }
        }
        
        public static string TOCHANGETHEDURATIONTO115PLEASEGOTOTHEPROJECTMENUDURATIONS {
            get {
                return ResourceManager.GetString("TOCHANGETHEDURATIONTO115PLEASEGOTOTHEPROJECTMENUDURATIONS", resourceCulture);
            }
        }
        
        public static string TOCHANGETHEDURATIONTO133PLEASEGOTOTHEPROJECTMENUDURATIONS {
            get {
                return ResourceManager.GetString("TOCHANGETHEDURATIONTO133PLEASEGOTOTHEPROJECTMENUDURATIONS", resourceCulture);
            }
        }
        
        public static string TOCHANGETHEDURATIONTO160PLEASEGOTOTHEPROJECTMENUDURATIONS {
            get {
                return ResourceManager.GetString("TOCHANGETHEDURATIONTO160PLEASEGOTOTHEPROJECTMENUDURATIONS", resourceCulture);
            }
        }
        
        public static string TONELAYEROFSINGLEFLOORPANELSUNDERLAYMENTCCPLUGGED1THICK {
            get {
                return ResourceManager.GetString("TONELAYEROFSINGLEFLOORPANELSUNDERLAYMENTCCPLUGGED1THICK", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOOLBAR and TOOLS below are independent keys, each returned exactly as the resource data
        /// stores it.
        /// </summary>
        public static string TOOLBAR {
            get {
                return ResourceManager.GetString("TOOLBAR", resourceCulture);
            }
        }
        
        public static string TOOLS {
            get {
                return ResourceManager.GetString("TOOLS", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOOMANYHOLES is a separate entry from the longer holes message above. The two can hold
        /// different text.
        /// </summary>
        public static string TOOMANYHOLES {
            get {
                return ResourceManager.GetString("TOOMANYHOLES", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOP and its suffixed forms, such as TOP_BEVEL, TOP_CALCREPORT, TOP_COLUMNBRACE,
        /// TOP_COLUMNBRACING and TOP_COLUMNREPORT, are six keys. The suffix chooses the entry, and
        /// editing one leaves the rest unchanged.
        /// </summary>
        public static string TOP {
            get {
                return ResourceManager.GetString("TOP", resourceCulture);
            }
        }
        
        public static string TOP_BEVEL {
            get {
                return ResourceManager.GetString("TOP_BEVEL", resourceCulture);
            }
        }
        
        public static string TOP_CALCREPORT {
            get {
                return ResourceManager.GetString("TOP_CALCREPORT", resourceCulture);
            }
        }
        
        public static string TOP_COLUMNBRACE {
            get {
                return ResourceManager.GetString("TOP_COLUMNBRACE", resourceCulture);
            }
        }
        
        public static string TOP_COLUMNBRACING {
            get {
                return ResourceManager.GetString("TOP_COLUMNBRACING", resourceCulture);
            }
        }
        
        public static string TOP_COLUMNREPORT {
            get {
                return ResourceManager.GetString("TOP_COLUMNREPORT", resourceCulture);
            }
        }
        
        public static string TOPFACENOTCHESARENOTALLOWEDONSLOPEDMEMBERS {
            get {
                return ResourceManager.GetString("TOPFACENOTCHESARENOTALLOWEDONSLOPEDMEMBERS", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOPFLANGE and TOPFLANGEORFACEMOUNT resolve separately. The longer key does not fall back
        /// to the shorter one.
        /// </summary>
        public static string TOPFLANGE {
            get {
                return ResourceManager.GetString("TOPFLANGE", resourceCulture);
            }
        }
        
        public static string TOPFLANGEORFACEMOUNT {
            get {
                return ResourceManager.GetString("TOPFLANGEORFACEMOUNT", resourceCulture);
            }
        }
        
        public static string TOPPLATE_BEARINGCAUTIONS {
            get {
                return ResourceManager.GetString("TOPPLATE_BEARINGCAUTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The deflection labels that follow, including the _CONTROLS and _ENGINEERINGVIEW
        /// variants, are distinct keys. Callers choose the wording for each screen by reading a
        /// different property.
        /// </summary>
        public static string TOTALDEFL {
            get {
                return ResourceManager.GetString("TOTALDEFL", resourceCulture);
            }
        }
        
        public static string TOTALDEFL_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("TOTALDEFL_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string TOTALDEFL2NDPLANE {
            get {
                return ResourceManager.GetString("TOTALDEFL2NDPLANE", resourceCulture);
            }
        }
        
        public static string TOTALDEFLECTION {
            get {
                return ResourceManager.GetString("TOTALDEFLECTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 1 and 2 in this key are ordinary characters of the literal. Any values placed into
        /// the message are supplied by the caller after the text is returned.
        /// </summary>
        public static string TOTALDEFLECTION1SDOESNOTMEETCODEMINIMUM2S {
            get {
                return ResourceManager.GetString("TOTALDEFLECTION1SDOESNOTMEETCODEMINIMUM2S", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys here and on the next property differ only in their last digits, so each fetches
        /// its own entry. The getters do not compute or compare any deflection.
        /// </summary>
        public static string TOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML180 {
            get {
                return ResourceManager.GetString("TOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML180", resourceCulture);
            }
        }
        
        public static string TOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML240 {
            get {
                return ResourceManager.GetString("TOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML240", resourceCulture);
            }
        }
        
        public static string TOTALDEFLXZ {
            get {
                return ResourceManager.GetString("TOTALDEFLXZ", resourceCulture);
            }
        }
        
        public static string TOTALFINALCANTDEFL {
            get {
                return ResourceManager.GetString("TOTALFINALCANTDEFL", resourceCulture);
            }
        }
        
        public static string TOTALFINALDEFL {
            get {
                return ResourceManager.GetString("TOTALFINALDEFL", resourceCulture);
            }
        }
        
        public static string TOTALHORIZONTALPRODUCTLENGTH {
            get {
                return ResourceManager.GetString("TOTALHORIZONTALPRODUCTLENGTH", resourceCulture);
            }
        }
        
        public static string TOTALLOADDEFL {
            get {
                return ResourceManager.GetString("TOTALLOADDEFL", resourceCulture);
            }
        }
        
        public static string TOTALMAXINSTDEFL {
            get {
                return ResourceManager.GetString("TOTALMAXINSTDEFL", resourceCulture);
            }
        }
        
        public static string TOTALNEGDEFL {
            get {
                return ResourceManager.GetString("TOTALNEGDEFL", resourceCulture);
            }
        }
        
        public static string TOTALNEGDEFL_CONTROLS {
            get {
                return ResourceManager.GetString("TOTALNEGDEFL_CONTROLS", resourceCulture);
            }
        }
        
        public static string TOTALNEGDEFL_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("TOTALNEGDEFL_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string TOTALNEGDEFLECTION {
            get {
                return ResourceManager.GetString("TOTALNEGDEFLECTION", resourceCulture);
            }
        }
        
        public static string TOTALOFHORIZONTALDESIGNSPANS {
            get {
                return ResourceManager.GetString("TOTALOFHORIZONTALDESIGNSPANS", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOTALOFSPANLENGTHSCANNOTEXCEEDS only returns text. No span lengths are summed or limited
        /// by this code.
        /// </summary>
        public static string TOTALOFSPANLENGTHSCANNOTEXCEEDS {
            get {
                return ResourceManager.GetString("TOTALOFSPANLENGTHSCANNOTEXCEEDS", resourceCulture);
            }
        }
        
        /// <summary>
        /// TOWN and TOWNCOUNTYPOSTCODE are separate entries. The longer key is not built from the
        /// shorter one.
        /// </summary>
        public static string TOWN {
            get {
                return ResourceManager.GetString("TOWN", resourceCulture);
            }
        }
        
        public static string TOWNCOUNTYPOSTCODE {
            get {
                return ResourceManager.GetString("TOWNCOUNTYPOSTCODE", resourceCulture);
            }
        }
        
        /// <summary>
        /// TRAPAZOIDALLINEARLOAD and TRAPEZOIDALLINEARLOAD below differ by one letter and are two
        /// distinct keys. Each returns only what is stored under its own spelling.
        /// </summary>
        public static string TRAPAZOIDALLINEARLOAD {
            get {
                return ResourceManager.GetString("TRAPAZOIDALLINEARLOAD", resourceCulture);
            }
        }
        
        public static string TRAPEZOIDAL {
            get {
                return ResourceManager.GetString("TRAPEZOIDAL", resourceCulture);
            }
        }
        
        public static string TRAPEZOIDALLINEARLOAD {
            get {
                return ResourceManager.GetString("TRAPEZOIDALLINEARLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        /// The KNM and LBFT suffixes make these two keys distinct from each other and from
        /// TRAPEZOIDALLINEARLOAD. Choosing between them is left to the caller.
        /// </summary>
        public static string TRAPEZOIDALLINEARLOADKNM {
            get {
                return ResourceManager.GetString("TRAPEZOIDALLINEARLOADKNM", resourceCulture);
            }
        }
        
        public static string TRAPEZOIDALLINEARLOADLBFT {
            get {
                return ResourceManager.GetString("TRAPEZOIDALLINEARLOADLBFT", resourceCulture);
            }
        }
        
        /// <summary>
        /// TRIB and TRIBUTARY are separate keys and may hold different text. Reading one never
        /// consults the other.
        /// </summary>
        public static string TRIB {
            get {
                return ResourceManager.GetString("TRIB", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter in this class, TRIBUTARY returns the result of a fresh GetString call
        /// made with the culture current at the time it is read.
        /// </summary>
        public static string TRIBUTARY {
            get {
                return ResourceManager.GetString("TRIBUTARY", resourceCulture);
            }
        }
    }
}
