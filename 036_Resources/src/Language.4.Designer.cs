namespace Resources {
    public partial class Language {
        
        public static string ERRORINSPANLENGTHS {
            get {
                return ResourceManager.GetString("ERRORINSPANLENGTHS", resourceCulture);
            }
        }
        
        public static string EXIT {
            get {
                return ResourceManager.GetString("EXIT", resourceCulture);
            }
        }
        
        public static string EXPIRES {
            get {
                return ResourceManager.GetString("EXPIRES", resourceCulture);
            }
        }
        
        public static string FACEMOUNT {
            get {
                return ResourceManager.GetString("FACEMOUNT", resourceCulture);
            }
        }
        
        public static string FACENAIL {
            get {
                return ResourceManager.GetString("FACENAIL", resourceCulture);
            }
        }
        
        public static string FACENAILS {
            get {
                return ResourceManager.GetString("FACENAILS", resourceCulture);
            }
        }
        
        public static string FACTORED {
            get {
                return ResourceManager.GetString("FACTORED", resourceCulture);
            }
        }
        
        public static string FACTOREDDEMAND {
            get {
                return ResourceManager.GetString("FACTOREDDEMAND", resourceCulture);
            }
        }
        
        public static string FACTOREDPRODUCTDATA {
            get {
                return ResourceManager.GetString("FACTOREDPRODUCTDATA", resourceCulture);
            }
        }
        
        public static string FACTOREDRESISTANCE {
            get {
                return ResourceManager.GetString("FACTOREDRESISTANCE", resourceCulture);
            }
        }
        
        public static string FACTOREDRESISTIVEINTERMEDIATEREACTIONVALUESWALOADDURATIONOF10 {
            get {
                return ResourceManager.GetString("FACTOREDRESISTIVEINTERMEDIATEREACTIONVALUESWALOADDURATIONOF10", resourceCulture);
            }
        }
        
        public static string FACTOREDRESISTIVEMOMENTWALOADDURATIONOF1S2S {
            get {
                return ResourceManager.GetString("FACTOREDRESISTIVEMOMENTWALOADDURATIONOF1S2S", resourceCulture);
            }
        }
        
        public static string FACTOREDRESISTIVESHEARWALOADDURATIONOF1S2S {
            get {
                return ResourceManager.GetString("FACTOREDRESISTIVESHEARWALOADDURATIONOF1S2S", resourceCulture);
            }
        }
        
        public static string FACTOREDVALUESAREINTERPOLATEDFORBEARINGLENGTHSBETWEEN1SAND2S {
            get {
                return ResourceManager.GetString("FACTOREDVALUESAREINTERPOLATEDFORBEARINGLENGTHSBETWEEN1SAND2S", resourceCulture);
            }
        }
        
        public static string FAILED {
            get {
                return ResourceManager.GetString("FAILED", resourceCulture);
            }
        }
        
        public static string FAILEDSEECAUTIONS {
            get {
                return ResourceManager.GetString("FAILEDSEECAUTIONS", resourceCulture);
            }
        }
        
        public static string FASCIADEPTH {
            get {
                return ResourceManager.GetString("FASCIADEPTH", resourceCulture);
            }
        }
        
        public static string FASCIADEPTHISFULLDEPTHOFRAFTER {
            get {
                return ResourceManager.GetString("FASCIADEPTHISFULLDEPTHOFRAFTER", resourceCulture);
            }
        }
        
        public static string FASCIADEPTHSD {
            get {
                return ResourceManager.GetString("FASCIADEPTHSD", resourceCulture);
            }
        }
        
        public static string FASTENERMANUFACTURER {
            get {
                return ResourceManager.GetString("FASTENERMANUFACTURER", resourceCulture);
            }
        }
        
        public static string FASTENERPREFERENCE {
            get {
                return ResourceManager.GetString("FASTENERPREFERENCE", resourceCulture);
            }
        }
        
        public static string FILE {
            get {
                return ResourceManager.GetString("FILE", resourceCulture);
            }
        }
        
        public static string FILENAME {
            get {
                return ResourceManager.GetString("FILENAME", resourceCulture);
            }
        }
        
        public static string FILENAME_REPORT_HEADER {
            get {
                return ResourceManager.GetString("FILENAME_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string FILESAVEPATH {
            get {
                return ResourceManager.GetString("FILESAVEPATH", resourceCulture);
            }
        }
        
        public static string FINISH {
            get {
                return ResourceManager.GetString("FINISH", resourceCulture);
            }
        }
        
        public static string FIXLIVEDEFL {
            get {
                return ResourceManager.GetString("FIXLIVEDEFL", resourceCulture);
            }
        }
        
        public static string FIXTOTALDEFL {
            get {
                return ResourceManager.GetString("FIXTOTALDEFL", resourceCulture);
            }
        }
        
        public static string FLANGEDEPTH {
            get {
                return ResourceManager.GetString("FLANGEDEPTH", resourceCulture);
            }
        }
        
        public static string FLATUSE {
            get {
                return ResourceManager.GetString("FLATUSE", resourceCulture);
            }
        }
        
        public static string FLL {
            get {
                return ResourceManager.GetString("FLL", resourceCulture);
            }
        }
        
        public static string FLOORBEAM {
            get {
                return ResourceManager.GetString("FLOORBEAM", resourceCulture);
            }
        }
        
        public static string FLOORHEADER {
            get {
                return ResourceManager.GetString("FLOORHEADER", resourceCulture);
            }
        }
        
        public static string FLOORTRIMMER {
            get {
                return ResourceManager.GetString("FLOORTRIMMER", resourceCulture);
            }
        }
        
        public static string FOLDER {
            get {
                return ResourceManager.GetString("FOLDER", resourceCulture);
            }
        }
        
        public static string FOLDERPATH {
            get {
                return ResourceManager.GetString("FOLDERPATH", resourceCulture);
            }
        }
        
        public static string FORCANTILEVERSPANS {
            get {
                return ResourceManager.GetString("FORCANTILEVERSPANS", resourceCulture);
            }
        }
        
        public static string FORCANTSPANS {
            get {
                return ResourceManager.GetString("FORCANTSPANS", resourceCulture);
            }
        }
        
        public static string FORMATCONVERSION {
            get {
                return ResourceManager.GetString("FORMATCONVERSION", resourceCulture);
            }
        }
        
        public static string FORMORESEEHELP {
            get {
                return ResourceManager.GetString("FORMORESEEHELP", resourceCulture);
            }
        }
        
        public static string FORPROPERREINFORCEMENTINSTALLATIONSEEBOISECASCADESPECIFIERORINSTALLATIONGUI {
            get {
                return ResourceManager.GetString("FORPROPERREINFORCEMENTINSTALLATIONSEEBOISECASCADESPECIFIERORINSTALLATIONGUI", resourceCulture);
            }
        }
        
        public static string FORROOFMEMBERSWITHSLOPE1212ORLESSFINALDESIGNMUSTACCOUNTFORRAINONSNOWSURCHAR {
            get {
                return ResourceManager.GetString("FORROOFMEMBERSWITHSLOPE1212ORLESSFINALDESIGNMUSTACCOUNTFORRAINONSNOWSURCHAR", resourceCulture);
            }
        }
        
        public static string FORROOFMEMBERSWITHSLOPE1412ORLESSFINALDESIGNMUSTENSURETHATPONDINGINSTABILIT {
            get {
                return ResourceManager.GetString("FORROOFMEMBERSWITHSLOPE1412ORLESSFINALDESIGNMUSTENSURETHATPONDINGINSTABILIT", resourceCulture);
            }
        }
        
        public static string FORROOFMEMBERSWITHSLOPE1DEGREEORLESSFINALDESIGNSHOULDACCOUNTFORPONDINGINSTA {
            get {
                return ResourceManager.GetString("FORROOFMEMBERSWITHSLOPE1DEGREEORLESSFINALDESIGNSHOULDACCOUNTFORPONDINGINSTA", resourceCulture);
            }
        }
        
        public static string FORROOFMEMBERSWITHSLOPE3DEGREESORLESSFINALDESIGNSHOULDACCOUNTFORRAINSNOWSUR {
            get {
                return ResourceManager.GetString("FORROOFMEMBERSWITHSLOPE3DEGREESORLESSFINALDESIGNSHOULDACCOUNTFORRAINSNOWSUR", resourceCulture);
            }
        }
        
        public static string FREESTANDINGCOLUMN {
            get {
                return ResourceManager.GetString("FREESTANDINGCOLUMN", resourceCulture);
            }
        }
        
        public static string FRENCH {
            get {
                return ResourceManager.GetString("FRENCH", resourceCulture);
            }
        }
        
        public static string FREQUENCY {
            get {
                return ResourceManager.GetString("FREQUENCY", resourceCulture);
            }
        }
        
        public static string FROMLIST {
            get {
                return ResourceManager.GetString("FROMLIST", resourceCulture);
            }
        }
        
        public static string FRONTBACK {
            get {
                return ResourceManager.GetString("FRONTBACK", resourceCulture);
            }
        }
        
        public static string FRONTBACK_COLUMNBRACING {
            get {
                return ResourceManager.GetString("FRONTBACK_COLUMNBRACING", resourceCulture);
            }
        }
        
        public static string FRONTBACK_COLUMNREPORT {
            get {
                return ResourceManager.GetString("FRONTBACK_COLUMNREPORT", resourceCulture);
            }
        }
        
        public static string FRONTBACKBENDING {
            get {
                return ResourceManager.GetString("FRONTBACKBENDING", resourceCulture);
            }
        }
        
        public static string FRONTBACKDEFL {
            get {
                return ResourceManager.GetString("FRONTBACKDEFL", resourceCulture);
            }
        }
        
        public static string FRONTBACKMOMENT {
            get {
                return ResourceManager.GetString("FRONTBACKMOMENT", resourceCulture);
            }
        }
        
        public static string FRONTBACKSHEAR {
            get {
                return ResourceManager.GetString("FRONTBACKSHEAR", resourceCulture);
            }
        }
        
        public static string FULLYBRACED {
            get {
                return ResourceManager.GetString("FULLYBRACED", resourceCulture);
            }
        }
        
        public static string FULLYSUPPORTEDCONCENTRATEDLOAD {
            get {
                return ResourceManager.GetString("FULLYSUPPORTEDCONCENTRATEDLOAD", resourceCulture);
            }
        }
        
        public static string FULLYSUPPORTEDDISTRIBUTEDLOAD {
            get {
                return ResourceManager.GetString("FULLYSUPPORTEDDISTRIBUTEDLOAD", resourceCulture);
            }
        }
        
        public static string FULLYUNBRACED {
            get {
                return ResourceManager.GetString("FULLYUNBRACED", resourceCulture);
            }
        }
        
        public static string GARAGEFLOORANALYSISNOTES {
            get {
                return ResourceManager.GetString("GARAGEFLOORANALYSISNOTES", resourceCulture);
            }
        }
        
        public static string GARAGELOAD {
            get {
                return ResourceManager.GetString("GARAGELOAD", resourceCulture);
            }
        }
        
        public static string GENERALDATA {
            get {
                return ResourceManager.GetString("GENERALDATA", resourceCulture);
            }
        }
        
        public static string GENERALDEFAULTS {
            get {
                return ResourceManager.GetString("GENERALDEFAULTS", resourceCulture);
            }
        }
        
        public static string GENERATEGAPITEST {
            get {
                return ResourceManager.GetString("GENERATEGAPITEST", resourceCulture);
            }
        }
        
        public static string GENERICCOLUMNCAP {
            get {
                return ResourceManager.GetString("GENERICCOLUMNCAP", resourceCulture);
            }
        }
        
        public static string GETAPROJECT {
            get {
                return ResourceManager.GetString("GETAPROJECT", resourceCulture);
            }
        }
        
        public static string GETATTACHMENT {
            get {
                return ResourceManager.GetString("GETATTACHMENT", resourceCulture);
            }
        }
        
        public static string GFLOADCASEWASGENERATEDBYRESIDENTIALGARAGEFLOORANALYSIS {
            get {
                return ResourceManager.GetString("GFLOADCASEWASGENERATEDBYRESIDENTIALGARAGEFLOORANALYSIS", resourceCulture);
            }
        }
        
        public static string GLUEDNAILED {
            get {
                return ResourceManager.GetString("GLUEDNAILED", resourceCulture);
            }
        }
        
        public static string GLUENAIL {
            get {
                return ResourceManager.GetString("GLUENAIL", resourceCulture);
            }
        }
        
        public static string GLULAM {
            get {
                return ResourceManager.GetString("GLULAM", resourceCulture);
            }
        }
        
        public static string GLULAMBENDINGSIZEFACTOR10 {
            get {
                return ResourceManager.GetString("GLULAMBENDINGSIZEFACTOR10", resourceCulture);
            }
        }
        
        public static string GLULAMENDBEARING {
            get {
                return ResourceManager.GetString("GLULAMENDBEARING", resourceCulture);
            }
        }
        
        public static string GLULAMSPECIFICFACTORS {
            get {
                return ResourceManager.GetString("GLULAMSPECIFICFACTORS", resourceCulture);
            }
        }
        
        public static string GLULAMTENSIONSIZEFACTOR10 {
            get {
                return ResourceManager.GetString("GLULAMTENSIONSIZEFACTOR10", resourceCulture);
            }
        }
        
        public static string GROUP {
            get {
                return ResourceManager.GetString("GROUP", resourceCulture);
            }
        }
        
        public static string GYPSUMCEILING {
            get {
                return ResourceManager.GetString("GYPSUMCEILING", resourceCulture);
            }
        }
        
        public static string HANGER {
            get {
                return ResourceManager.GetString("HANGER", resourceCulture);
            }
        }
        
        public static string HANGER1AT2HASA3SKEWOF4 {
            get {
                return ResourceManager.GetString("HANGER1AT2HASA3SKEWOF4", resourceCulture);
            }
        }
        
        public static string HANGER1CINCHALLFACENAILSBECAUSEFACENAILSARELONGERTHANTHEHEADERWIDTH {
            get {
                return ResourceManager.GetString("HANGER1CINCHALLFACENAILSBECAUSEFACENAILSARELONGERTHANTHEHEADERWIDTH", resourceCulture);
            }
        }
        
        public static string HANGER1HASSPECIALDIMENSIONCALLOUT2 {
            get {
                return ResourceManager.GetString("HANGER1HASSPECIALDIMENSIONCALLOUT2", resourceCulture);
            }
        }
        
        public static string HANGER1REQUIRESAMITERCUT {
            get {
                return ResourceManager.GetString("HANGER1REQUIRESAMITERCUT", resourceCulture);
            }
        }
        
        public static string HANGER1REQUIRESASTRAP {
            get {
                return ResourceManager.GetString("HANGER1REQUIRESASTRAP", resourceCulture);
            }
        }
        
        public static string HANGER1REQUIRESREDUCEDNAILPENETRATION {
            get {
                return ResourceManager.GetString("HANGER1REQUIRESREDUCEDNAILPENETRATION", resourceCulture);
            }
        }
        
        public static string HANGER1SCANNOTHANDLEUPLIFTOF2S {
            get {
                return ResourceManager.GetString("HANGER1SCANNOTHANDLEUPLIFTOF2S", resourceCulture);
            }
        }
        
        public static string HANGERLOADINGHASNOTBEENVALIDATEDFORBEARINGSVERIFICATIONTHATHANGERWILLSUPPOR {
            get {
                return ResourceManager.GetString("HANGERLOADINGHASNOTBEENVALIDATEDFORBEARINGSVERIFICATIONTHATHANGERWILLSUPPOR", resourceCulture);
            }
        }
        
        public static string HANGERMANUFACTURER {
            get {
                return ResourceManager.GetString("HANGERMANUFACTURER", resourceCulture);
            }
        }
        
        public static string HANGERSREQUIRES {
            get {
                return ResourceManager.GetString("HANGERSREQUIRES", resourceCulture);
            }
        }
        
        public static string HANGERTODBLTOPPLATE {
            get {
                return ResourceManager.GetString("HANGERTODBLTOPPLATE", resourceCulture);
            }
        }
        
        public static string HDHEELDEPTH {
            get {
                return ResourceManager.GetString("HDHEELDEPTH", resourceCulture);
            }
        }
        
        public static string HEADER {
            get {
                return ResourceManager.GetString("HEADER", resourceCulture);
            }
        }
        
        public static string HEADERFORTHEHANGER1SAT2SISA3S4S {
            get {
                return ResourceManager.GetString("HEADERFORTHEHANGER1SAT2SISA3S4S", resourceCulture);
            }
        }
        
        public static string HEADERQTY {
            get {
                return ResourceManager.GetString("HEADERQTY", resourceCulture);
            }
        }
        
        public static string HEADERTYPE {
            get {
                return ResourceManager.GetString("HEADERTYPE", resourceCulture);
            }
        }
        
        public static string HEELDEPTH {
            get {
                return ResourceManager.GetString("HEELDEPTH", resourceCulture);
            }
        }
        
        public static string HEELDEPTH1SBEVELSLOPE2S {
            get {
                return ResourceManager.GetString("HEELDEPTH1SBEVELSLOPE2S", resourceCulture);
            }
        }
        
        public static string HEELDEPTHMUSTBEGREATERTHAN00 {
            get {
                return ResourceManager.GetString("HEELDEPTHMUSTBEGREATERTHAN00", resourceCulture);
            }
        }
        
        public static string HEELDEPTHOFSISLESSTHANTHEMINIMUMALLOWABLEDEPTHOFS13THEMEMBERDEPTHINCREASETH {
            get {
                return ResourceManager.GetString("HEELDEPTHOFSISLESSTHANTHEMINIMUMALLOWABLEDEPTHOFS13THEMEMBERDEPTHINCREASETH", resourceCulture);
            }
        }
        
        public static string HEIGHT {
            get {
                return ResourceManager.GetString("HEIGHT", resourceCulture);
            }
        }
        
        public static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
        
        public static string HELPTOPICS {
            get {
                return ResourceManager.GetString("HELPTOPICS", resourceCulture);
            }
        }
        
        public static string HEMFIR {
            get {
                return ResourceManager.GetString("HEMFIR", resourceCulture);
            }
        }
        
        public static string HF {
            get {
                return ResourceManager.GetString("HF", resourceCulture);
            }
        }
        
        public static string HIDEALL {
            get {
                return ResourceManager.GetString("HIDEALL", resourceCulture);
            }
        }
        
        public static string HIDEALLMEMBERWINDOWS {
            get {
                return ResourceManager.GetString("HIDEALLMEMBERWINDOWS", resourceCulture);
            }
        }
        
        public static string HIGH {
            get {
                return ResourceManager.GetString("HIGH", resourceCulture);
            }
        }
        
        public static string HIPINPUTSUMMARY {
            get {
                return ResourceManager.GetString("HIPINPUTSUMMARY", resourceCulture);
            }
        }
        
        public static string HOLE {
            get {
                return ResourceManager.GetString("HOLE", resourceCulture);
            }
        }
        
        public static string HOLE1D1ISTOOCLOSETOTHEEDGEOFTHESUPPORTHOLESOVERLONGBEARINGSMUSTBEATLEAST2SA {
            get {
                return ResourceManager.GetString("HOLE1D1ISTOOCLOSETOTHEEDGEOFTHESUPPORTHOLESOVERLONGBEARINGSMUSTBEATLEAST2SA", resourceCulture);
            }
        }
        
        public static string HOLE1DANDBEARING2SOVERLAP {
            get {
                return ResourceManager.GetString("HOLE1DANDBEARING2SOVERLAP", resourceCulture);
            }
        }
        
        public static string HOLE1DISLARGERTHANTHEMAXIMUMOF2SHOLESOVERLONGBEARINGSARELIMITEDTO13OFTHEMEM {
            get {
                return ResourceManager.GetString("HOLE1DISLARGERTHANTHEMAXIMUMOF2SHOLESOVERLONGBEARINGSARELIMITEDTO13OFTHEMEM", resourceCulture);
            }
        }
        
        public static string HOLE1DISTOOCLOSETOHOLE2DTHEYMUSTBEATLEAST3SAPART {
            get {
                return ResourceManager.GetString("HOLE1DISTOOCLOSETOHOLE2DTHEYMUSTBEATLEAST3SAPART", resourceCulture);
            }
        }
        
        public static string HOLE1DISTOOCLOSETOTHE2SSUPPORTTHEEDGEOFTHEHOLEINVLMUSTBEATLEASTTHEBEAMDEPTH {
            get {
                return ResourceManager.GetString("HOLE1DISTOOCLOSETOTHE2SSUPPORTTHEEDGEOFTHEHOLEINVLMUSTBEATLEASTTHEBEAMDEPTH", resourceCulture);
            }
        }
        
        public static string HOLE1DISTOOCLOSETOTHEENDOFTHECANTILEVER2SISREQUIRED {
            get {
                return ResourceManager.GetString("HOLE1DISTOOCLOSETOTHEENDOFTHECANTILEVER2SISREQUIRED", resourceCulture);
            }
        }
        
        public static string HOLE1DOVERLAPS2S {
            get {
                return ResourceManager.GetString("HOLE1DOVERLAPS2S", resourceCulture);
            }
        }
        
        public static string HOLEANALYSISISNOTSUPPORTEDFORSOLIDSAWN {
            get {
                return ResourceManager.GetString("HOLEANALYSISISNOTSUPPORTEDFORSOLIDSAWN", resourceCulture);
            }
        }
        
        public static string HOLEDIAMETERMM {
            get {
                return ResourceManager.GetString("HOLEDIAMETERMM", resourceCulture);
            }
        }
        
        public static string HOLEDIAMETERS {
            get {
                return ResourceManager.GetString("HOLEDIAMETERS", resourceCulture);
            }
        }
        
        public static string HOLEDISTOOCLOSETOHOLEDTHEYMUSTBEATLEASTSAPART {
            get {
                return ResourceManager.GetString("HOLEDISTOOCLOSETOHOLEDTHEYMUSTBEATLEASTSAPART", resourceCulture);
            }
        }
        
        public static string HOLEDSHEAR {
            get {
                return ResourceManager.GetString("HOLEDSHEAR", resourceCulture);
            }
        }
        
        public static string HOLEDSHEAR12S71F {
            get {
                return ResourceManager.GetString("HOLEDSHEAR12S71F", resourceCulture);
            }
        }
        
        public static string HOLEHEIGHTMM {
            get {
                return ResourceManager.GetString("HOLEHEIGHTMM", resourceCulture);
            }
        }
        
        public static string HOLEHEIGHTOFSWOULDEXCEEDMAXIMUMALLOWEDFORTHISFRAMINGMEMBEROFS {
            get {
                return ResourceManager.GetString("HOLEHEIGHTOFSWOULDEXCEEDMAXIMUMALLOWEDFORTHISFRAMINGMEMBEROFS", resourceCulture);
            }
        }
        
        public static string HOLEHEIGHTSWIDTHS {
            get {
                return ResourceManager.GetString("HOLEHEIGHTSWIDTHS", resourceCulture);
            }
        }
        
        public static string HOLEINLVLGLULAMMUSTBEACTIVATEINTESTMENUONLYFORBOISESUPPORTENGINEERS {
            get {
                return ResourceManager.GetString("HOLEINLVLGLULAMMUSTBEACTIVATEINTESTMENUONLYFORBOISESUPPORTENGINEERS", resourceCulture);
            }
        }
        
        public static string HOLELENGTHMM {
            get {
                return ResourceManager.GetString("HOLELENGTHMM", resourceCulture);
            }
        }
        
        public static string HOLELOCATION {
            get {
                return ResourceManager.GetString("HOLELOCATION", resourceCulture);
            }
        }
        
        public static string HOLEMOMENT_CONTROLS {
            get {
                return ResourceManager.GetString("HOLEMOMENT_CONTROLS", resourceCulture);
            }
        }
        
        public static string HOLEORIENTATION {
            get {
                return ResourceManager.GetString("HOLEORIENTATION", resourceCulture);
            }
        }
        
        public static string HOLES {
            get {
                return ResourceManager.GetString("HOLES", resourceCulture);
            }
        }
        
        public static string HOLESARENOTALLOWEDINVLORGLULAMPRODUCTSLESSTHANSDEEPSEECURRENTBOISECASCADESP {
            get {
                return ResourceManager.GetString("HOLESARENOTALLOWEDINVLORGLULAMPRODUCTSLESSTHANSDEEPSEECURRENTBOISECASCADESP", resourceCulture);
            }
        }
        
        public static string HOLESARENOTCREATEDINSOLIDSAWNPRODUCTS {
            get {
                return ResourceManager.GetString("HOLESARENOTCREATEDINSOLIDSAWNPRODUCTS", resourceCulture);
            }
        }
        
        public static string HOLESETTINGS {
            get {
                return ResourceManager.GetString("HOLESETTINGS", resourceCulture);
            }
        }
        
        public static string HOLESHEAR_CONTROLS {
            get {
                return ResourceManager.GetString("HOLESHEAR_CONTROLS", resourceCulture);
            }
        }
        
        public static string HOLESHEAR_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("HOLESHEAR_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string HOLESHEAR_PROJECTTAB {
            get {
                return ResourceManager.GetString("HOLESHEAR_PROJECTTAB", resourceCulture);
            }
        }
        
        public static string HOLESHEARMOMENT {
            get {
                return ResourceManager.GetString("HOLESHEARMOMENT", resourceCulture);
            }
        }
        
        public static string HOLESINLVLGLULAM {
            get {
                return ResourceManager.GetString("HOLESINLVLGLULAM", resourceCulture);
            }
        }
        
        public static string HOLESUMMARY {
            get {
                return ResourceManager.GetString("HOLESUMMARY", resourceCulture);
            }
        }
        
        public static string HOLETOOCLOSETOHOLEDTHEYMUSTBEATLEASTSAPART {
            get {
                return ResourceManager.GetString("HOLETOOCLOSETOHOLEDTHEYMUSTBEATLEASTSAPART", resourceCulture);
            }
        }
        
        public static string HOLETYPE {
            get {
                return ResourceManager.GetString("HOLETYPE", resourceCulture);
            }
        }
        
        public static string HOLEVALIDATION {
            get {
                return ResourceManager.GetString("HOLEVALIDATION", resourceCulture);
            }
        }
        
        public static string HOLEWIDTHOFSWOULDEXCEEDTHEMAXIMUMALLOWEDFORTHISFRAMINGMEMBEROFS {
            get {
                return ResourceManager.GetString("HOLEWIDTHOFSWOULDEXCEEDTHEMAXIMUMALLOWEDFORTHISFRAMINGMEMBEROFS", resourceCulture);
            }
        }
        
        public static string HOLEWOULDPENETRATETHEIJOISTFLANGESCHANGEDUCTSIZEORHOLEELEVATION {
            get {
                return ResourceManager.GetString("HOLEWOULDPENETRATETHEIJOISTFLANGESCHANGEDUCTSIZEORHOLEELEVATION", resourceCulture);
            }
        }
        
        public static string HORIZLENGTH {
            get {
                return ResourceManager.GetString("HORIZLENGTH", resourceCulture);
            }
        }
        
        public static string HORIZONTAL {
            get {
                return ResourceManager.GetString("HORIZONTAL", resourceCulture);
            }
        }
        
        public static string HORIZONTALLENGTH {
            get {
                return ResourceManager.GetString("HORIZONTALLENGTH", resourceCulture);
            }
        }
        
        public static string HORIZONTALLENGTHL {
            get {
                return ResourceManager.GetString("HORIZONTALLENGTHL", resourceCulture);
            }
        }
        
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        public static string IGNORENEGATIVEDEFLECTIONWHENCALCULATINGCONTROLLINGDEFLECTIONS {
            get {
                return ResourceManager.GetString("IGNORENEGATIVEDEFLECTIONWHENCALCULATINGCONTROLLINGDEFLECTIONS", resourceCulture);
            }
        }
        
        public static string IJOIST {
            get {
                return ResourceManager.GetString("IJOIST", resourceCulture);
            }
        }
        
        public static string IJOISTBENDINGSIZEFACTORKH10 {
            get {
                return ResourceManager.GetString("IJOISTBENDINGSIZEFACTORKH10", resourceCulture);
            }
        }
        
        public static string IJOISTENDBEARINGKC9010 {
            get {
                return ResourceManager.GetString("IJOISTENDBEARINGKC9010", resourceCulture);
            }
        }
        
        public static string IJOISTINTERMEDIATEBEARINGKC9010 {
            get {
                return ResourceManager.GetString("IJOISTINTERMEDIATEBEARINGKC9010", resourceCulture);
            }
        }
        
        public static string IJOISTSARENOTALLOWEDFORTHISDESIGN {
            get {
                return ResourceManager.GetString("IJOISTSARENOTALLOWEDFORTHISDESIGN", resourceCulture);
            }
        }
        
        public static string IJOISTSARENOTCOMPATIBLEWITHSELECTEDMEMBERBRACINGTYPEMEMBERBRACINGTYPEWILLBE {
            get {
                return ResourceManager.GetString("IJOISTSARENOTCOMPATIBLEWITHSELECTEDMEMBERBRACINGTYPEMEMBERBRACINGTYPEWILLBE", resourceCulture);
            }
        }
        
        public static string IJOISTSPECIFICFACTORS {
            get {
                return ResourceManager.GetString("IJOISTSPECIFICFACTORS", resourceCulture);
            }
        }
        
        public static string IJOISTTENSIONSIZEFACTORKH10 {
            get {
                return ResourceManager.GetString("IJOISTTENSIONSIZEFACTORKH10", resourceCulture);
            }
        }
        
        public static string IMPERIAL {
            get {
                return ResourceManager.GetString("IMPERIAL", resourceCulture);
            }
        }
        
        public static string IMPERIALFEETINCHES {
            get {
                return ResourceManager.GetString("IMPERIALFEETINCHES", resourceCulture);
            }
        }
        
        public static string IMPORTANCE {
            get {
                return ResourceManager.GetString("IMPORTANCE", resourceCulture);
            }
        }
        
        public static string IMPORTANCEFACTOR {
            get {
                return ResourceManager.GetString("IMPORTANCEFACTOR", resourceCulture);
            }
        }
        
        public static string IN {
            get {
                return ResourceManager.GetString("IN", resourceCulture);
            }
        }
        
        public static string INCISING {
            get {
                return ResourceManager.GetString("INCISING", resourceCulture);
            }
        }
        
        public static string INCLUDERECTANGULAR {
            get {
                return ResourceManager.GetString("INCLUDERECTANGULAR", resourceCulture);
            }
        }
        
        public static string INPUTBOX {
            get {
                return ResourceManager.GetString("INPUTBOX", resourceCulture);
            }
        }
        
        public static string INST {
            get {
                return ResourceManager.GetString("INST", resourceCulture);
            }
        }
        
        public static string INSTALLSCREWSFROMBOTHSIDESSTAGGERINGSCREWSBYHALFOFTHESPACINGTOAVOIDSPLITTIN {
            get {
                return ResourceManager.GetString("INSTALLSCREWSFROMBOTHSIDESSTAGGERINGSCREWSBYHALFOFTHESPACINGTOAVOIDSPLITTIN", resourceCulture);
            }
        }
        
        public static string INSTALLSCREWSWITHSCREWHEADSINTHELOADEDPLY {
            get {
                return ResourceManager.GetString("INSTALLSCREWSWITHSCREWHEADSINTHELOADEDPLY", resourceCulture);
            }
        }
        
        public static string INSTANTANEOUS {
            get {
                return ResourceManager.GetString("INSTANTANEOUS", resourceCulture);
            }
        }
        
        public static string INSUFFICIENTSHEARRESISTANCEATHOLEDTOCARRYLOAD {
            get {
                return ResourceManager.GetString("INSUFFICIENTSHEARRESISTANCEATHOLEDTOCARRYLOAD", resourceCulture);
            }
        }
        
        public static string INTERMEDIATE {
            get {
                return ResourceManager.GetString("INTERMEDIATE", resourceCulture);
            }
        }
        
        public static string INTERMEDIATEBEARINGDEFAULTS {
            get {
                return ResourceManager.GetString("INTERMEDIATEBEARINGDEFAULTS", resourceCulture);
            }
        }
        
        public static string INTERMEDIATEBEARINGSTRENGTH {
            get {
                return ResourceManager.GetString("INTERMEDIATEBEARINGSTRENGTH", resourceCulture);
            }
        }
        
        public static string INTERMEDIATEREACTION {
            get {
                return ResourceManager.GetString("INTERMEDIATEREACTION", resourceCulture);
            }
        }
    }
}
