namespace Resources {
    public partial class Language {
        
        public static string INTERMEDIATEUPLIFT18RELEASE {
            get {
                return ResourceManager.GetString("INTERMEDIATEUPLIFT18RELEASE", resourceCulture);
            }
        }
        
        public static string INTERPOLATEDREACTIONSMINMAX {
            get {
                return ResourceManager.GetString("INTERPOLATEDREACTIONSMINMAX", resourceCulture);
            }
        }
        
        public static string INTREACT {
            get {
                return ResourceManager.GetString("INTREACT", resourceCulture);
            }
        }
        
        public static string INTREACTION_CONTROLS {
            get {
                return ResourceManager.GetString("INTREACTION_CONTROLS", resourceCulture);
            }
        }
        
        public static string INTREACTION_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("INTREACTION_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string INTREACTION_PROJECTTAB {
            get {
                return ResourceManager.GetString("INTREACTION_PROJECTTAB", resourceCulture);
            }
        }
        
        public static string INTREACTIONRMCONTROL {
            get {
                return ResourceManager.GetString("INTREACTIONRMCONTROL", resourceCulture);
            }
        }
        
        public static string INVALIDANALYSIS {
            get {
                return ResourceManager.GetString("INVALIDANALYSIS", resourceCulture);
            }
        }
        
        public static string INVALIDATTACHMENT {
            get {
                return ResourceManager.GetString("INVALIDATTACHMENT", resourceCulture);
            }
        }
        
        public static string INVALIDLOADLOCATION {
            get {
                return ResourceManager.GetString("INVALIDLOADLOCATION", resourceCulture);
            }
        }
        
        public static string INVALIDLOADLOCATION2 {
            get {
                return ResourceManager.GetString("INVALIDLOADLOCATION2", resourceCulture);
            }
        }
        
        public static string INVALIDPASSWORD {
            get {
                return ResourceManager.GetString("INVALIDPASSWORD", resourceCulture);
            }
        }
        
        public static string INVALIDVALUE01PLEASEENTERAVALUEGREATERTHAN2ANDLESSTHAN3 {
            get {
                return ResourceManager.GetString("INVALIDVALUE01PLEASEENTERAVALUEGREATERTHAN2ANDLESSTHAN3", resourceCulture);
            }
        }
        
        public static string INVALIDVALUESPLEASEENTERAVALUEGREATERTHANSANDLESSTHANS {
            get {
                return ResourceManager.GetString("INVALIDVALUESPLEASEENTERAVALUEGREATERTHANSANDLESSTHANS", resourceCulture);
            }
        }
        
        public static string ISTOBEUSEDONLYBYTHOSEPERSONSTRAINEDBOTHINTHEPROPERUSESOFBOISECASCADEENGINEE {
            get {
                return ResourceManager.GetString("ISTOBEUSEDONLYBYTHOSEPERSONSTRAINEDBOTHINTHEPROPERUSESOFBOISECASCADEENGINEE", resourceCulture);
            }
        }
        
        public static string JOBNAME {
            get {
                return ResourceManager.GetString("JOBNAME", resourceCulture);
            }
        }
        
        public static string JOBNAME_REPORT_HEADER {
            get {
                return ResourceManager.GetString("JOBNAME_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string JOIST {
            get {
                return ResourceManager.GetString("JOIST", resourceCulture);
            }
        }
        
        public static string JOISTDEPTHMM {
            get {
                return ResourceManager.GetString("JOISTDEPTHMM", resourceCulture);
            }
        }
        
        public static string JOISTNAIL {
            get {
                return ResourceManager.GetString("JOISTNAIL", resourceCulture);
            }
        }
        
        public static string JOISTNAILS {
            get {
                return ResourceManager.GetString("JOISTNAILS", resourceCulture);
            }
        }
        
        public static string JOISTS {
            get {
                return ResourceManager.GetString("JOISTS", resourceCulture);
            }
        }
        
        public static string JOISTSETTINGS {
            get {
                return ResourceManager.GetString("JOISTSETTINGS", resourceCulture);
            }
        }
        
        public static string JUSTWAITUNTILTHEXMLISDONE {
            get {
                return ResourceManager.GetString("JUSTWAITUNTILTHEXMLISDONE", resourceCulture);
            }
        }
        
        public static string L {
            get {
                return ResourceManager.GetString("L", resourceCulture);
            }
        }
        
        public static string LANDSCAPE {
            get {
                return ResourceManager.GetString("LANDSCAPE", resourceCulture);
            }
        }
        
        public static string LATERAL {
            get {
                return ResourceManager.GetString("LATERAL", resourceCulture);
            }
        }
        
        public static string LATERALBRACING {
            get {
                return ResourceManager.GetString("LATERALBRACING", resourceCulture);
            }
        }
        
        public static string LATERALLINEARLOAD {
            get {
                return ResourceManager.GetString("LATERALLINEARLOAD", resourceCulture);
            }
        }
        
        public static string LATERALPOINTLOAD {
            get {
                return ResourceManager.GetString("LATERALPOINTLOAD", resourceCulture);
            }
        }
        
        public static string LATERALSTABILITY {
            get {
                return ResourceManager.GetString("LATERALSTABILITY", resourceCulture);
            }
        }
        
        public static string LATERALTORSIONALBUCKLING {
            get {
                return ResourceManager.GetString("LATERALTORSIONALBUCKLING", resourceCulture);
            }
        }
        
        public static string LCONTACTBEARINGLENGTHMWCONTACTBEARINGWIDTHM {
            get {
                return ResourceManager.GetString("LCONTACTBEARINGLENGTHMWCONTACTBEARINGWIDTHM", resourceCulture);
            }
        }
        
        public static string LEFT {
            get {
                return ResourceManager.GetString("LEFT", resourceCulture);
            }
        }
        
        public static string LEFTCANTILEVER {
            get {
                return ResourceManager.GetString("LEFTCANTILEVER", resourceCulture);
            }
        }
        
        public static string LEFTCANTS {
            get {
                return ResourceManager.GetString("LEFTCANTS", resourceCulture);
            }
        }
        
        public static string LEFTRIGHT {
            get {
                return ResourceManager.GetString("LEFTRIGHT", resourceCulture);
            }
        }
        
        public static string LEFTRIGHT_COLUMNBRACING {
            get {
                return ResourceManager.GetString("LEFTRIGHT_COLUMNBRACING", resourceCulture);
            }
        }
        
        public static string LEFTRIGHT_COLUMNREPORT {
            get {
                return ResourceManager.GetString("LEFTRIGHT_COLUMNREPORT", resourceCulture);
            }
        }
        
        public static string LEFTRIGHTBENDING {
            get {
                return ResourceManager.GetString("LEFTRIGHTBENDING", resourceCulture);
            }
        }
        
        public static string LEFTRIGHTCANTILEVERS {
            get {
                return ResourceManager.GetString("LEFTRIGHTCANTILEVERS", resourceCulture);
            }
        }
        
        public static string LEFTRIGHTDEFL {
            get {
                return ResourceManager.GetString("LEFTRIGHTDEFL", resourceCulture);
            }
        }
        
        public static string LEFTRIGHTSHEAR {
            get {
                return ResourceManager.GetString("LEFTRIGHTSHEAR", resourceCulture);
            }
        }
        
        public static string LEGEND {
            get {
                return ResourceManager.GetString("LEGEND", resourceCulture);
            }
        }
        
        public static string LENGTHE {
            get {
                return ResourceManager.GetString("LENGTHE", resourceCulture);
            }
        }
        
        public static string LIMIT {
            get {
                return ResourceManager.GetString("LIMIT", resourceCulture);
            }
        }
        
        public static string LINEARFRONTBACK {
            get {
                return ResourceManager.GetString("LINEARFRONTBACK", resourceCulture);
            }
        }
        
        public static string LINEARLEFTRIGHT {
            get {
                return ResourceManager.GetString("LINEARLEFTRIGHT", resourceCulture);
            }
        }
        
        public static string LINEARLOADFRONTBACK {
            get {
                return ResourceManager.GetString("LINEARLOADFRONTBACK", resourceCulture);
            }
        }
        
        public static string LINEARLOADLEFTRIGHT {
            get {
                return ResourceManager.GetString("LINEARLOADLEFTRIGHT", resourceCulture);
            }
        }
        
        public static string LIVE {
            get {
                return ResourceManager.GetString("LIVE", resourceCulture);
            }
        }
        
        public static string LIVE_COLUMNLOADTITLES {
            get {
                return ResourceManager.GetString("LIVE_COLUMNLOADTITLES", resourceCulture);
            }
        }
        
        public static string LIVEDEFL {
            get {
                return ResourceManager.GetString("LIVEDEFL", resourceCulture);
            }
        }
        
        public static string LIVEDEFL_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("LIVEDEFL_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string LIVEDEFLECTION {
            get {
                return ResourceManager.GetString("LIVEDEFLECTION", resourceCulture);
            }
        }
        
        public static string LIVEDEFLECTION1SDOESNOTMEETCODEMINIMUM2S {
            get {
                return ResourceManager.GetString("LIVEDEFLECTION1SDOESNOTMEETCODEMINIMUM2S", resourceCulture);
            }
        }
        
        public static string LIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML240 {
            get {
                return ResourceManager.GetString("LIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML240", resourceCulture);
            }
        }
        
        public static string LIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML360 {
            get {
                return ResourceManager.GetString("LIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML360", resourceCulture);
            }
        }
        
        public static string LIVELOAD {
            get {
                return ResourceManager.GetString("LIVELOAD", resourceCulture);
            }
        }
        
        public static string LIVELOADDEFL {
            get {
                return ResourceManager.GetString("LIVELOADDEFL", resourceCulture);
            }
        }
        
        public static string LIVENEGDEFL {
            get {
                return ResourceManager.GetString("LIVENEGDEFL", resourceCulture);
            }
        }
        
        public static string LIVEPOINTLOAD {
            get {
                return ResourceManager.GetString("LIVEPOINTLOAD", resourceCulture);
            }
        }
        
        public static string LLENGTH {
            get {
                return ResourceManager.GetString("LLENGTH", resourceCulture);
            }
        }
        
        public static string LLENGTHMMD {
            get {
                return ResourceManager.GetString("LLENGTHMMD", resourceCulture);
            }
        }
        
        public static string LOAD {
            get {
                return ResourceManager.GetString("LOAD", resourceCulture);
            }
        }
        
        public static string LOADCASE {
            get {
                return ResourceManager.GetString("LOADCASE", resourceCulture);
            }
        }
        
        public static string LOADCASE1D2S {
            get {
                return ResourceManager.GetString("LOADCASE1D2S", resourceCulture);
            }
        }
        
        public static string LOADCASES {
            get {
                return ResourceManager.GetString("LOADCASES", resourceCulture);
            }
        }
        
        public static string LOADCOMPONENTMUSTBEPOSITIVE {
            get {
                return ResourceManager.GetString("LOADCOMPONENTMUSTBEPOSITIVE", resourceCulture);
            }
        }
        
        public static string LOADCOMPONENTMUSTHAVETHESAMEDIRECTIONALITY {
            get {
                return ResourceManager.GetString("LOADCOMPONENTMUSTHAVETHESAMEDIRECTIONALITY", resourceCulture);
            }
        }
        
        public static string LOADD {
            get {
                return ResourceManager.GetString("LOADD", resourceCulture);
            }
        }
        
        public static string LOADDURATION {
            get {
                return ResourceManager.GetString("LOADDURATION", resourceCulture);
            }
        }
        
        public static string LOADDURATIONMUSTBEGREATERTHAN0ANDLESSTHAN201 {
            get {
                return ResourceManager.GetString("LOADDURATIONMUSTBEGREATERTHAN0ANDLESSTHAN201", resourceCulture);
            }
        }
        
        public static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        public static string LOADINGEXCEEDSBOISECASCADEPRESCRIBEDCONNECTIONSCHEDULEVALUESNOCONNECTIONSPE {
            get {
                return ResourceManager.GetString("LOADINGEXCEEDSBOISECASCADEPRESCRIBEDCONNECTIONSCHEDULEVALUESNOCONNECTIONSPE", resourceCulture);
            }
        }
        
        public static string LOADS {
            get {
                return ResourceManager.GetString("LOADS", resourceCulture);
            }
        }
        
        public static string LOADSDEFINEDBYUSERASDISPLAYEDINTHEBEAMDIAGRAMONTHEDESIGNTABSMDDIAGRAMSARENO {
            get {
                return ResourceManager.GetString("LOADSDEFINEDBYUSERASDISPLAYEDINTHEBEAMDIAGRAMONTHEDESIGNTABSMDDIAGRAMSARENO", resourceCulture);
            }
        }
        
        public static string LOADSETTINGS {
            get {
                return ResourceManager.GetString("LOADSETTINGS", resourceCulture);
            }
        }
        
        public static string LOADSHARING {
            get {
                return ResourceManager.GetString("LOADSHARING", resourceCulture);
            }
        }
        
        public static string LOADSUMMARY {
            get {
                return ResourceManager.GetString("LOADSUMMARY", resourceCulture);
            }
        }
        
        public static string LOADTYPE {
            get {
                return ResourceManager.GetString("LOADTYPE", resourceCulture);
            }
        }
        
        public static string LOCATION {
            get {
                return ResourceManager.GetString("LOCATION", resourceCulture);
            }
        }
        
        public static string LOCATIONANALYSES {
            get {
                return ResourceManager.GetString("LOCATIONANALYSES", resourceCulture);
            }
        }
        
        public static string LOGOFILE {
            get {
                return ResourceManager.GetString("LOGOFILE", resourceCulture);
            }
        }
        
        public static string LONG {
            get {
                return ResourceManager.GetString("LONG", resourceCulture);
            }
        }
        
        public static string LONGTERM {
            get {
                return ResourceManager.GetString("LONGTERM", resourceCulture);
            }
        }
        
        public static string LOTANDBLOCK {
            get {
                return ResourceManager.GetString("LOTANDBLOCK", resourceCulture);
            }
        }
        
        public static string LOVERD {
            get {
                return ResourceManager.GetString("LOVERD", resourceCulture);
            }
        }
        
        public static string LOW {
            get {
                return ResourceManager.GetString("LOW", resourceCulture);
            }
        }
        
        public static string LT {
            get {
                return ResourceManager.GetString("LT", resourceCulture);
            }
        }
        
        public static string LVL {
            get {
                return ResourceManager.GetString("LVL", resourceCulture);
            }
        }
        
        public static string LVLBENDINGSIZEFACTOR {
            get {
                return ResourceManager.GetString("LVLBENDINGSIZEFACTOR", resourceCulture);
            }
        }
        
        public static string LVLENDBEARING {
            get {
                return ResourceManager.GetString("LVLENDBEARING", resourceCulture);
            }
        }
        
        public static string LVLGLULAMSOLIDSAWNSPECIFICFACTORS {
            get {
                return ResourceManager.GetString("LVLGLULAMSOLIDSAWNSPECIFICFACTORS", resourceCulture);
            }
        }
        
        public static string LVLINTERMEDIATEBEARING {
            get {
                return ResourceManager.GetString("LVLINTERMEDIATEBEARING", resourceCulture);
            }
        }
        
        public static string LVLOSBBEARINGPERSECTION615OFPREN199511A1USINGSOLIDSOFTWOODTIMBERVALUESFORKC {
            get {
                return ResourceManager.GetString("LVLOSBBEARINGPERSECTION615OFPREN199511A1USINGSOLIDSOFTWOODTIMBERVALUESFORKC", resourceCulture);
            }
        }
        
        public static string LVLSPECIFICFACTORS {
            get {
                return ResourceManager.GetString("LVLSPECIFICFACTORS", resourceCulture);
            }
        }
        
        public static string LVLTENSIONSIZEFACTOR {
            get {
                return ResourceManager.GetString("LVLTENSIONSIZEFACTOR", resourceCulture);
            }
        }
        
        public static string MANUFACTURER {
            get {
                return ResourceManager.GetString("MANUFACTURER", resourceCulture);
            }
        }
        
        public static string MARGINS {
            get {
                return ResourceManager.GetString("MARGINS", resourceCulture);
            }
        }
        
        public static string MASONRY {
            get {
                return ResourceManager.GetString("MASONRY", resourceCulture);
            }
        }
        
        public static string MASONRYIBLOCK {
            get {
                return ResourceManager.GetString("MASONRYIBLOCK", resourceCulture);
            }
        }
        
        public static string MATERIAL {
            get {
                return ResourceManager.GetString("MATERIAL", resourceCulture);
            }
        }
        
        public static string MAXCALCLOAD {
            get {
                return ResourceManager.GetString("MAXCALCLOAD", resourceCulture);
            }
        }
        
        public static string MAXCANTDEFL {
            get {
                return ResourceManager.GetString("MAXCANTDEFL", resourceCulture);
            }
        }
        
        public static string MAXDEFL {
            get {
                return ResourceManager.GetString("MAXDEFL", resourceCulture);
            }
        }
        
        public static string MAXDEFL_CONTROLS {
            get {
                return ResourceManager.GetString("MAXDEFL_CONTROLS", resourceCulture);
            }
        }
        
        public static string MAXDEFL_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("MAXDEFL_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string MAXDEFL_PROJECTTAB {
            get {
                return ResourceManager.GetString("MAXDEFL_PROJECTTAB", resourceCulture);
            }
        }
        
        public static string MAXDEPTH {
            get {
                return ResourceManager.GetString("MAXDEPTH", resourceCulture);
            }
        }
        
        public static string MAXENDBEARING {
            get {
                return ResourceManager.GetString("MAXENDBEARING", resourceCulture);
            }
        }
        
        public static string MAXIMUM {
            get {
                return ResourceManager.GetString("MAXIMUM", resourceCulture);
            }
        }
        
        public static string MAXIMUMHEADINGXY {
            get {
                return ResourceManager.GetString("MAXIMUMHEADINGXY", resourceCulture);
            }
        }
        
        public static string MAXIMUMHEADINGXZ {
            get {
                return ResourceManager.GetString("MAXIMUMHEADINGXZ", resourceCulture);
            }
        }
        
        public static string MAXIMUMJOISTSPANBASEDONVIBRATIONS {
            get {
                return ResourceManager.GetString("MAXIMUMJOISTSPANBASEDONVIBRATIONS", resourceCulture);
            }
        }
        
        public static string MAXIMUMVALUES {
            get {
                return ResourceManager.GetString("MAXIMUMVALUES", resourceCulture);
            }
        }
        
        public static string MAXINTERIORBEARING {
            get {
                return ResourceManager.GetString("MAXINTERIORBEARING", resourceCulture);
            }
        }
        
        public static string MAXLOAD {
            get {
                return ResourceManager.GetString("MAXLOAD", resourceCulture);
            }
        }
        
        public static string MAXMOMENT {
            get {
                return ResourceManager.GetString("MAXMOMENT", resourceCulture);
            }
        }
        
        public static string MAXSHEAR {
            get {
                return ResourceManager.GetString("MAXSHEAR", resourceCulture);
            }
        }
        
        public static string MAXTOTALDEFL {
            get {
                return ResourceManager.GetString("MAXTOTALDEFL", resourceCulture);
            }
        }
        
        public static string MEDIUMTERM {
            get {
                return ResourceManager.GetString("MEDIUMTERM", resourceCulture);
            }
        }
        
        public static string MEDIUMTERMLOAD {
            get {
                return ResourceManager.GetString("MEDIUMTERMLOAD", resourceCulture);
            }
        }
        
        public static string MEDTERM {
            get {
                return ResourceManager.GetString("MEDTERM", resourceCulture);
            }
        }
        
        public static string MEMB {
            get {
                return ResourceManager.GetString("MEMB", resourceCulture);
            }
        }
        
        public static string MEMBER {
            get {
                return ResourceManager.GetString("MEMBER", resourceCulture);
            }
        }
        
        public static string MEMBERBEARING {
            get {
                return ResourceManager.GetString("MEMBERBEARING", resourceCulture);
            }
        }
        
        public static string MEMBERBRACINGTYPE {
            get {
                return ResourceManager.GetString("MEMBERBRACINGTYPE", resourceCulture);
            }
        }
        
        public static string MEMBERDESIGNPASSESGARAGEFLOORLOADINGPERNATOBSEN1991112002TABLENA6CATEGORYFA {
            get {
                return ResourceManager.GetString("MEMBERDESIGNPASSESGARAGEFLOORLOADINGPERNATOBSEN1991112002TABLENA6CATEGORYFA", resourceCulture);
            }
        }
        
        public static string MEMBERDESIGNPASSESOFFICESAFELOADINGPERNATOBSEN1991112002TABLENA3CATEGORYBAN {
            get {
                return ResourceManager.GetString("MEMBERDESIGNPASSESOFFICESAFELOADINGPERNATOBSEN1991112002TABLENA3CATEGORYBAN", resourceCulture);
            }
        }
        
        public static string MEMBERENDBEARINGISLESSTHANTHEREQUIREDMIMIMUMOF2FINCHES {
            get {
                return ResourceManager.GetString("MEMBERENDBEARINGISLESSTHANTHEREQUIREDMIMIMUMOF2FINCHES", resourceCulture);
            }
        }
        
        public static string MEMBERENDCONDITION {
            get {
                return ResourceManager.GetString("MEMBERENDCONDITION", resourceCulture);
            }
        }
        
        public static string MEMBEREXCEEDSMAXIMUMALLOWEDCOLUMNSLENDERNESSRATIOVALUEOFS {
            get {
                return ResourceManager.GetString("MEMBEREXCEEDSMAXIMUMALLOWEDCOLUMNSLENDERNESSRATIOVALUEOFS", resourceCulture);
            }
        }
        
        public static string MEMBERFAILSGARAGEFLOORLOADING {
            get {
                return ResourceManager.GetString("MEMBERFAILSGARAGEFLOORLOADING", resourceCulture);
            }
        }
        
        public static string MEMBERFAILSOFFICESAFELOADING {
            get {
                return ResourceManager.GetString("MEMBERFAILSOFFICESAFELOADING", resourceCulture);
            }
        }
        
        public static string MEMBERFINALLOADCASESMAXIMUMS {
            get {
                return ResourceManager.GetString("MEMBERFINALLOADCASESMAXIMUMS", resourceCulture);
            }
        }
        
        public static string MEMBERFINALLOADCASESSPANDATA {
            get {
                return ResourceManager.GetString("MEMBERFINALLOADCASESSPANDATA", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENT1SRESISTANCETOCARRYLOADSAT2SCANTILEVER {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENT1SRESISTANCETOCARRYLOADSAT2SCANTILEVER", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENT1SRESISTANCETOCARRYLOADSWITH2SCANTILEVERREINFORCED3S {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENT1SRESISTANCETOCARRYLOADSWITH2SCANTILEVERREINFORCED3S", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTBEARINGRESISTANCETOCARRYLOADSATBD {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTBEARINGRESISTANCETOCARRYLOADSATBD", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTBIAXIALMOMENTRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTBIAXIALMOMENTRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTCOLUMNCOMPRESSIONANDBENDINGRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTCOLUMNCOMPRESSIONANDBENDINGRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTCOLUMNCOMPRESSIONRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTCOLUMNCOMPRESSIONRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTCONTSHEARRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTCONTSHEARRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTENDREACTIONRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTENDREACTIONRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTENDSHEARRESISTANCETOCARRYTHELOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTENDSHEARRESISTANCETOCARRYTHELOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTFRONTBACKMOMENTRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTFRONTBACKMOMENTRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTFRONTBACKSHEARRESISTANCETOCARRYTHELOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTFRONTBACKSHEARRESISTANCETOCARRYTHELOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTINTREACTIONRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTINTREACTIONRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTNEGMOMENTRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTNEGMOMENTRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTPOSMOMENTRESISTANCETOCARRYLOADS {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTPOSMOMENTRESISTANCETOCARRYLOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASINSUFFICIENTSHEARRESISTANCETOCARRYTHELOADSATSNOTCH {
            get {
                return ResourceManager.GetString("MEMBERHASINSUFFICIENTSHEARRESISTANCETOCARRYTHELOADSATSNOTCH", resourceCulture);
            }
        }
        
        public static string MEMBERHASNOSIDELOADS {
            get {
                return ResourceManager.GetString("MEMBERHASNOSIDELOADS", resourceCulture);
            }
        }
        
        public static string MEMBERHASSUFFICIENTSRESISTANCETOCARRYLOADSNOREINFORCEMENTREQUIREDFORSCANTIL {
            get {
                return ResourceManager.GetString("MEMBERHASSUFFICIENTSRESISTANCETOCARRYLOADSNOREINFORCEMENTREQUIREDFORSCANTIL", resourceCulture);
            }
        }
        
        public static string MEMBERINTERIORBEARINGISLESSTHANTHEREQUIREDMIMIMUMOF2FINCHES {
            get {
                return ResourceManager.GetString("MEMBERINTERIORBEARINGISLESSTHANTHEREQUIREDMIMIMUMOF2FINCHES", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICENTFORNOTCHBEVELATSENDOFBEAM {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICENTFORNOTCHBEVELATSENDOFBEAM", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFOR1SLIVELOADDEFLECTIONATLIMITOF2S {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFOR1SLIVELOADDEFLECTIONATLIMITOF2S", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORCANTILEVERMAXIMUMTOTALLOADDEFLECTIONATLI {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORCANTILEVERMAXIMUMTOTALLOADDEFLECTIONATLI", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLATERALDEFLECTIONATLIMITOF {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLATERALDEFLECTIONATLIMITOF", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLIVELOADDEFLECTIONATLIMITOF1S {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLIVELOADDEFLECTIONATLIMITOF1S", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLOADDEFLECTIONATLIMITOF1S {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMLOADDEFLECTIONATLIMITOF1S", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMMEDIUMLOADDEFLECTIONATLIMITOF {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORCODEMINIMUMMEDIUMLOADDEFLECTIONATLIMITOF", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORMAXIMUMLATERALDEFLECTIONATLIMITOF {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORMAXIMUMLATERALDEFLECTIONATLIMITOF", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORMAXIMUMTOTALLOADDEFLECTIONATLIMITOF1S {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORMAXIMUMTOTALLOADDEFLECTIONATLIMITOF1S", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERDEFINEDINSTANTANEOUSLOADDEFLECTIONLI {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERDEFINEDINSTANTANEOUSLOADDEFLECTIONLI", resourceCulture);
            }
        }
        
        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERSPECIFIEDLATERALDEFLECTIONATLIMITOF {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERSPECIFIEDLATERALDEFLECTIONATLIMITOF", resourceCulture);
            }
        }
    }
}
