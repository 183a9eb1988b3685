namespace Resources {
    public partial class Language {
        
        public static string BUILDINGCODE {
            get {
                return ResourceManager.GetString("BUILDINGCODE", resourceCulture);
            }
        }
        
        public static string BUILDINGUSAGE {
            get {
                return ResourceManager.GetString("BUILDINGUSAGE", resourceCulture);
            }
        }
        
        public static string BYEMAIL {
            get {
                return ResourceManager.GetString("BYEMAIL", resourceCulture);
            }
        }
        
        public static string BYMAIL {
            get {
                return ResourceManager.GetString("BYMAIL", resourceCulture);
            }
        }
        
        public static string BYPHONEMONFRI600AM400PMPST {
            get {
                return ResourceManager.GetString("BYPHONEMONFRI600AM400PMPST", resourceCulture);
            }
        }
        
        public static string CA {
            get {
                return ResourceManager.GetString("CA", resourceCulture);
            }
        }
        
        public static string CALCULATEDLENGTH {
            get {
                return ResourceManager.GetString("CALCULATEDLENGTH", resourceCulture);
            }
        }
        
        public static string CALCULATEDSIDELOADS {
            get {
                return ResourceManager.GetString("CALCULATEDSIDELOADS", resourceCulture);
            }
        }
        
        public static string CALCULATIONSASSUMEMEMBERISFULLYBRACED {
            get {
                return ResourceManager.GetString("CALCULATIONSASSUMEMEMBERISFULLYBRACED", resourceCulture);
            }
        }
        
        public static string CALCULATIONSASSUMEMEMBERISFULLYUNBRACED {
            get {
                return ResourceManager.GetString("CALCULATIONSASSUMEMEMBERISFULLYUNBRACED", resourceCulture);
            }
        }
        
        public static string CALCULATIONSASSUMEMEMBERISFULLYUNBRACED2 {
            get {
                return ResourceManager.GetString("CALCULATIONSASSUMEMEMBERISFULLYUNBRACED2", resourceCulture);
            }
        }
        
        public static string CANADA {
            get {
                return ResourceManager.GetString("CANADA", resourceCulture);
            }
        }
        
        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        public static string CANNOTADDOBROUNDHOLESFORRECTANGULARPRODUCT {
            get {
                return ResourceManager.GetString("CANNOTADDOBROUNDHOLESFORRECTANGULARPRODUCT", resourceCulture);
            }
        }
        
        public static string CANNOTCREATE1ADESIGNFOLDERWITHTHESPECIFIEDNAMEALREADYEXISTSSPECIFYADIFFEREN {
            get {
                return ResourceManager.GetString("CANNOTCREATE1ADESIGNFOLDERWITHTHESPECIFIEDNAMEALREADYEXISTSSPECIFYADIFFEREN", resourceCulture);
            }
        }
        
        public static string CANNOTLOADCORRECTLYSENDTOTESTWRAPPER {
            get {
                return ResourceManager.GetString("CANNOTLOADCORRECTLYSENDTOTESTWRAPPER", resourceCulture);
            }
        }
        
        public static string CANNOTRENAME1ADESIGNWITHTHESPECIFIEDNAMEALREADYEXISTSSPECIFYADIFFERENTNAME {
            get {
                return ResourceManager.GetString("CANNOTRENAME1ADESIGNWITHTHESPECIFIEDNAMEALREADYEXISTSSPECIFYADIFFERENTNAME", resourceCulture);
            }
        }
        
        public static string CANNOTSUPPORTALOADOF {
            get {
                return ResourceManager.GetString("CANNOTSUPPORTALOADOF", resourceCulture);
            }
        }
        
        public static string CANTILEVER {
            get {
                return ResourceManager.GetString("CANTILEVER", resourceCulture);
            }
        }
        
        public static string CANTILEVEREXCEEDS13BACKSPANRULEORPRODUCTLIMITS {
            get {
                return ResourceManager.GetString("CANTILEVEREXCEEDS13BACKSPANRULEORPRODUCTLIMITS", resourceCulture);
            }
        }
        
        public static string CANTILEVERLENGTHEXCEEDS13BACKSPANLIMIT {
            get {
                return ResourceManager.GetString("CANTILEVERLENGTHEXCEEDS13BACKSPANLIMIT", resourceCulture);
            }
        }
        
        public static string CANTILEVERLENGTHEXCEEDSPRODUCTLIMIT {
            get {
                return ResourceManager.GetString("CANTILEVERLENGTHEXCEEDSPRODUCTLIMIT", resourceCulture);
            }
        }
        
        public static string CANTILEVERLIVEDEFLECTION1SDOESNOTMEETCODEMINIMUM2S {
            get {
                return ResourceManager.GetString("CANTILEVERLIVEDEFLECTION1SDOESNOTMEETCODEMINIMUM2S", resourceCulture);
            }
        }
        
        public static string CANTILEVERLIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML240 {
            get {
                return ResourceManager.GetString("CANTILEVERLIVEDEFLECTIONL0DOESNOTMEETCODEMINIMUML240", resourceCulture);
            }
        }
        
        public static string CANTILEVERREINF {
            get {
                return ResourceManager.GetString("CANTILEVERREINF", resourceCulture);
            }
        }
        
        public static string CANTILEVERTOTALDEFLECTION1SDOESNOTMEETCODEMINIMUM2S {
            get {
                return ResourceManager.GetString("CANTILEVERTOTALDEFLECTION1SDOESNOTMEETCODEMINIMUM2S", resourceCulture);
            }
        }
        
        public static string CANTILEVERTOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML180 {
            get {
                return ResourceManager.GetString("CANTILEVERTOTALDEFLECTIONL0DOESNOTMEETCODEMINIMUML180", resourceCulture);
            }
        }
        
        public static string CANTMAXDEFL_CONTROLS {
            get {
                return ResourceManager.GetString("CANTMAXDEFL_CONTROLS", resourceCulture);
            }
        }
        
        public static string CANTREINF {
            get {
                return ResourceManager.GetString("CANTREINF", resourceCulture);
            }
        }
        
        public static string CANTREINFORCEMENT {
            get {
                return ResourceManager.GetString("CANTREINFORCEMENT", resourceCulture);
            }
        }
        
        public static string CASCADE {
            get {
                return ResourceManager.GetString("CASCADE", resourceCulture);
            }
        }
        
        public static string CASE {
            get {
                return ResourceManager.GetString("CASE", resourceCulture);
            }
        }
        
        public static string CAUTIONS {
            get {
                return ResourceManager.GetString("CAUTIONS", resourceCulture);
            }
        }
        
        public static string CEILING {
            get {
                return ResourceManager.GetString("CEILING", resourceCulture);
            }
        }
        
        public static string CEILINGJOIST {
            get {
                return ResourceManager.GetString("CEILINGJOIST", resourceCulture);
            }
        }
        
        public static string CENTER {
            get {
                return ResourceManager.GetString("CENTER", resourceCulture);
            }
        }
        
        public static string CENTERLOCATION {
            get {
                return ResourceManager.GetString("CENTERLOCATION", resourceCulture);
            }
        }
        
        public static string CENTEROFHOLE {
            get {
                return ResourceManager.GetString("CENTEROFHOLE", resourceCulture);
            }
        }
        
        public static string CENTEROFHOLE1DIS2SAWAYFROMTHECENTERBEARING3SITMUSTBEATLEAST4SAWAY {
            get {
                return ResourceManager.GetString("CENTEROFHOLE1DIS2SAWAYFROMTHECENTERBEARING3SITMUSTBEATLEAST4SAWAY", resourceCulture);
            }
        }
        
        public static string CENTEROFHOLE1DIS2SFROM3SITMUSTBEATLEAST4SAWAY {
            get {
                return ResourceManager.GetString("CENTEROFHOLE1DIS2SFROM3SITMUSTBEATLEAST4SAWAY", resourceCulture);
            }
        }
        
        public static string CENTEROFHOLEISONLYSFROMTHEENDOFTHEMEMBERMINIMUMREQUIREDDISTANCEISS {
            get {
                return ResourceManager.GetString("CENTEROFHOLEISONLYSFROMTHEENDOFTHEMEMBERMINIMUMREQUIREDDISTANCEISS", resourceCulture);
            }
        }
        
        public static string CENTRE {
            get {
                return ResourceManager.GetString("CENTRE", resourceCulture);
            }
        }
        
        public static string CENTRES {
            get {
                return ResourceManager.GetString("CENTRES", resourceCulture);
            }
        }
        
        public static string CHANGECUSTOMERNAME {
            get {
                return ResourceManager.GetString("CHANGECUSTOMERNAME", resourceCulture);
            }
        }
        
        public static string CHANGEDURATIONS {
            get {
                return ResourceManager.GetString("CHANGEDURATIONS", resourceCulture);
            }
        }
        
        public static string CHANGELANGUAGE {
            get {
                return ResourceManager.GetString("CHANGELANGUAGE", resourceCulture);
            }
        }
        
        public static string CHANGELOCALE {
            get {
                return ResourceManager.GetString("CHANGELOCALE", resourceCulture);
            }
        }
        
        public static string CHANGESAFFECTALLDESIGNSINTHISPROJECT {
            get {
                return ResourceManager.GetString("CHANGESAFFECTALLDESIGNSINTHISPROJECT", resourceCulture);
            }
        }
        
        public static string CHECKFILELOCALE {
            get {
                return ResourceManager.GetString("CHECKFILELOCALE", resourceCulture);
            }
        }
        
        public static string CHECKPASSWORD {
            get {
                return ResourceManager.GetString("CHECKPASSWORD", resourceCulture);
            }
        }
        
        public static string CHOOSEWHICHDESIGNVALUESWILLBEUSED {
            get {
                return ResourceManager.GetString("CHOOSEWHICHDESIGNVALUESWILLBEUSED", resourceCulture);
            }
        }
        
        public static string CIRCULAR {
            get {
                return ResourceManager.GetString("CIRCULAR", resourceCulture);
            }
        }
        
        public static string CIRCULARHOLE {
            get {
                return ResourceManager.GetString("CIRCULARHOLE", resourceCulture);
            }
        }
        
        public static string CITY {
            get {
                return ResourceManager.GetString("CITY", resourceCulture);
            }
        }
        
        public static string CITYISREQUIRED {
            get {
                return ResourceManager.GetString("CITYISREQUIRED", resourceCulture);
            }
        }
        
        public static string CITYPROVINCEPOSTALCODE {
            get {
                return ResourceManager.GetString("CITYPROVINCEPOSTALCODE", resourceCulture);
            }
        }
        
        public static string CITYPROVINCEPOSTALCODE_REPORT_HEADER {
            get {
                return ResourceManager.GetString("CITYPROVINCEPOSTALCODE_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string CITYSTATEZIP {
            get {
                return ResourceManager.GetString("CITYSTATEZIP", resourceCulture);
            }
        }
        
        public static string CITYSTATEZIP_REPORT_HEADER {
            get {
                return ResourceManager.GetString("CITYSTATEZIP_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string CLASSC16 {
            get {
                return ResourceManager.GetString("CLASSC16", resourceCulture);
            }
        }
        
        public static string CLASSC24 {
            get {
                return ResourceManager.GetString("CLASSC24", resourceCulture);
            }
        }
        
        public static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }
        
        public static string CODEMINIMUM {
            get {
                return ResourceManager.GetString("CODEMINIMUM", resourceCulture);
            }
        }
        
        public static string CODEREPORTS {
            get {
                return ResourceManager.GetString("CODEREPORTS", resourceCulture);
            }
        }
        
        public static string CODEREPORTS_REPORT_HEADER {
            get {
                return ResourceManager.GetString("CODEREPORTS_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string COLLATE {
            get {
                return ResourceManager.GetString("COLLATE", resourceCulture);
            }
        }
        
        public static string COLUMN {
            get {
                return ResourceManager.GetString("COLUMN", resourceCulture);
            }
        }
        
        public static string COLUMNCAP {
            get {
                return ResourceManager.GetString("COLUMNCAP", resourceCulture);
            }
        }
        
        public static string ColumnCapManufacturer {
            get {
                return ResourceManager.GetString("ColumnCapManufacturer", resourceCulture);
            }
        }
        
        public static string ColumnCapRequiresConnectors {
            get {
                return ResourceManager.GetString("ColumnCapRequiresConnectors", resourceCulture);
            }
        }
        
        public static string COLUMNFREESTANDING {
            get {
                return ResourceManager.GetString("COLUMNFREESTANDING", resourceCulture);
            }
        }
        
        public static string COLUMNHEIGHTMAYNOTBEREDUCEDBELOWEXISTINGLOADSSHEATHINGETCDELETEORREDUCEELEV {
            get {
                return ResourceManager.GetString("COLUMNHEIGHTMAYNOTBEREDUCEDBELOWEXISTINGLOADSSHEATHINGETCDELETEORREDUCEELEV", resourceCulture);
            }
        }
        
        public static string COLUMNINCORNER {
            get {
                return ResourceManager.GetString("COLUMNINCORNER", resourceCulture);
            }
        }
        
        public static string COLUMNINWALL {
            get {
                return ResourceManager.GetString("COLUMNINWALL", resourceCulture);
            }
        }
        
        public static string COLUMNLOADS {
            get {
                return ResourceManager.GetString("COLUMNLOADS", resourceCulture);
            }
        }
        
        public static string COLUMNLOADSSETTINGS {
            get {
                return ResourceManager.GetString("COLUMNLOADSSETTINGS", resourceCulture);
            }
        }
        
        public static string COLUMNSETTINGS {
            get {
                return ResourceManager.GetString("COLUMNSETTINGS", resourceCulture);
            }
        }
        
        public static string COLUMNSTABILITY {
            get {
                return ResourceManager.GetString("COLUMNSTABILITY", resourceCulture);
            }
        }
        
        public static string COMBINEDLOADDURATIONANDSERVICECLASSFACTORFORLVLGLULAMSOLIDSAWNIJOISTBENDING {
            get {
                return ResourceManager.GetString("COMBINEDLOADDURATIONANDSERVICECLASSFACTORFORLVLGLULAMSOLIDSAWNIJOISTBENDING", resourceCulture);
            }
        }
        
        public static string COMBINEDLOADDURATIONANDSERVICECLASSFACTORFOROSBANDIJOISTSHEARIJOISTBEARING {
            get {
                return ResourceManager.GetString("COMBINEDLOADDURATIONANDSERVICECLASSFACTORFOROSBANDIJOISTSHEARIJOISTBEARING", resourceCulture);
            }
        }
        
        public static string COMMENT {
            get {
                return ResourceManager.GetString("COMMENT", resourceCulture);
            }
        }
        
        public static string COMPANY {
            get {
                return ResourceManager.GetString("COMPANY", resourceCulture);
            }
        }
        
        public static string COMPANY_REPORT_HEADER {
            get {
                return ResourceManager.GetString("COMPANY_REPORT_HEADER", resourceCulture);
            }
        }
        
        public static string COMPLETENESSANDACCURACYOFINPUTMUSTBEVERIFIEDBYANYONEWHOWOULDRELYONOUTPUTASE {
            get {
                return ResourceManager.GetString("COMPLETENESSANDACCURACYOFINPUTMUSTBEVERIFIEDBYANYONEWHOWOULDRELYONOUTPUTASE", resourceCulture);
            }
        }
        
        public static string COMPLIANCE {
            get {
                return ResourceManager.GetString("COMPLIANCE", resourceCulture);
            }
        }
        
        public static string COMPONENT {
            get {
                return ResourceManager.GetString("COMPONENT", resourceCulture);
            }
        }
        
        public static string COMPOSITE {
            get {
                return ResourceManager.GetString("COMPOSITE", resourceCulture);
            }
        }
        
        public static string COMPOSITEEIVALUEBASEDON1STHICK2SSHEATHINGGLUEDANDNAILEDTOMEMBER {
            get {
                return ResourceManager.GetString("COMPOSITEEIVALUEBASEDON1STHICK2SSHEATHINGGLUEDANDNAILEDTOMEMBER", resourceCulture);
            }
        }
        
        public static string COMPOSITEGLUENAIL {
            get {
                return ResourceManager.GetString("COMPOSITEGLUENAIL", resourceCulture);
            }
        }
        
        public static string COMPRESSION {
            get {
                return ResourceManager.GetString("COMPRESSION", resourceCulture);
            }
        }
        
        public static string COMPRESSIONANDBENDING {
            get {
                return ResourceManager.GetString("COMPRESSIONANDBENDING", resourceCulture);
            }
        }
        
        public static string COMPRESSIONPERPENDICULARTOGRAIN {
            get {
                return ResourceManager.GetString("COMPRESSIONPERPENDICULARTOGRAIN", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDLINEARLOAD {
            get {
                return ResourceManager.GetString("CONCENTRATEDLINEARLOAD", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDLINEARLOADKNM {
            get {
                return ResourceManager.GetString("CONCENTRATEDLINEARLOADKNM", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDLINEARLOADLBFT {
            get {
                return ResourceManager.GetString("CONCENTRATEDLINEARLOADLBFT", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDLOAD {
            get {
                return ResourceManager.GetString("CONCENTRATEDLOAD", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDLOADSARENOTCONSIDEREDINSIDELOADANALYSIS {
            get {
                return ResourceManager.GetString("CONCENTRATEDLOADSARENOTCONSIDEREDINSIDELOADANALYSIS", resourceCulture);
            }
        }
        
        public static string CONCENTRATEDSIDELOADEXCEEDSALLOWABLEMAGNITUDEFORCONNECTIONDESIGNPLEASECONSU {
            get {
                return ResourceManager.GetString("CONCENTRATEDSIDELOADEXCEEDSALLOWABLEMAGNITUDEFORCONNECTIONDESIGNPLEASECONSU", resourceCulture);
            }
        }
        
        public static string CONCENTRICLOADING {
            get {
                return ResourceManager.GetString("CONCENTRICLOADING", resourceCulture);
            }
        }
        
        public static string CONCENTRICLOADINGNOECCENTRICITYAPPLIED {
            get {
                return ResourceManager.GetString("CONCENTRICLOADINGNOECCENTRICITYAPPLIED", resourceCulture);
            }
        }
        
        public static string CONCLIN {
            get {
                return ResourceManager.GetString("CONCLIN", resourceCulture);
            }
        }
        
        public static string CONCLINLD {
            get {
                return ResourceManager.GetString("CONCLINLD", resourceCulture);
            }
        }
        
        public static string CONCPT {
            get {
                return ResourceManager.GetString("CONCPT", resourceCulture);
            }
        }
        
        public static string CONCPTLD {
            get {
                return ResourceManager.GetString("CONCPTLD", resourceCulture);
            }
        }
        
        public static string CONCRETEPADSTONE {
            get {
                return ResourceManager.GetString("CONCRETEPADSTONE", resourceCulture);
            }
        }
        
        public static string CONNECTION {
            get {
                return ResourceManager.GetString("CONNECTION", resourceCulture);
            }
        }
        
        public static string CONNECTIONDESIGNASSUMESPOINTLOADISTOPLOADEDFORCONNECTIONDESIGNOFSIDELOADEDP {
            get {
                return ResourceManager.GetString("CONNECTIONDESIGNASSUMESPOINTLOADISTOPLOADEDFORCONNECTIONDESIGNOFSIDELOADEDP", resourceCulture);
            }
        }
        
        public static string CONNECTIONDIAGRAM {
            get {
                return ResourceManager.GetString("CONNECTIONDIAGRAM", resourceCulture);
            }
        }
        
        public static string CONNECTIONS {
            get {
                return ResourceManager.GetString("CONNECTIONS", resourceCulture);
            }
        }
        
        public static string CONNECTORPREFERENCE {
            get {
                return ResourceManager.GetString("CONNECTORPREFERENCE", resourceCulture);
            }
        }
        
        public static string CONNECTORSARE {
            get {
                return ResourceManager.GetString("CONNECTORSARE", resourceCulture);
            }
        }
        
        public static string CONNECTORSBY {
            get {
                return ResourceManager.GetString("CONNECTORSBY", resourceCulture);
            }
        }
        
        public static string CONNECTORTODBLTOPPLATE {
            get {
                return ResourceManager.GetString("CONNECTORTODBLTOPPLATE", resourceCulture);
            }
        }
        
        public static string CONSOLIDATEDLOADS {
            get {
                return ResourceManager.GetString("CONSOLIDATEDLOADS", resourceCulture);
            }
        }
        
        public static string CONSTRUCTION {
            get {
                return ResourceManager.GetString("CONSTRUCTION", resourceCulture);
            }
        }
        
        public static string CONSTRUCTIONDETAILS {
            get {
                return ResourceManager.GetString("CONSTRUCTIONDETAILS", resourceCulture);
            }
        }
        
        public static string CONSTRUCTIONLOAD {
            get {
                return ResourceManager.GetString("CONSTRUCTIONLOAD", resourceCulture);
            }
        }
        
        public static string CONSTRUCTIONS {
            get {
                return ResourceManager.GetString("CONSTRUCTIONS", resourceCulture);
            }
        }
        
        public static string CONSULTPROJECTDESIGNPROFESSIONALOFRECORDORBOISECASCADETECHNICALREPRESENTATI {
            get {
                return ResourceManager.GetString("CONSULTPROJECTDESIGNPROFESSIONALOFRECORDORBOISECASCADETECHNICALREPRESENTATI", resourceCulture);
            }
        }
        
        public static string CONSULTWITHAPROFESSIONALOFRECORDORBOISECASCADETECHNICALREPRESENTATIVEAT8004 {
            get {
                return ResourceManager.GetString("CONSULTWITHAPROFESSIONALOFRECORDORBOISECASCADETECHNICALREPRESENTATIVEAT8004", resourceCulture);
            }
        }
        
        public static string CONTACTBOISECASCADEENGINEEREDWOODPRODUCTSSOFTWARESUPPORT {
            get {
                return ResourceManager.GetString("CONTACTBOISECASCADEENGINEEREDWOODPRODUCTSSOFTWARESUPPORT", resourceCulture);
            }
        }
        
        public static string CONTACTSUPPORT {
            get {
                return ResourceManager.GetString("CONTACTSUPPORT", resourceCulture);
            }
        }
        
        public static string CONTINUE {
            get {
                return ResourceManager.GetString("CONTINUE", resourceCulture);
            }
        }
        
        public static string CONTROL {
            get {
                return ResourceManager.GetString("CONTROL", resourceCulture);
            }
        }
        
        public static string CONTROLLINGBEARINGVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGBEARINGVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGCANTREFEINFORCEMENTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGCANTREFEINFORCEMENTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGENDREACTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGENDREACTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGENDSHEARVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGENDSHEARVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGINTREACTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGINTREACTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGLIVEDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGLIVEDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGMAXDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGMAXDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGNEGATIVEMOMENTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGNEGATIVEMOMENTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGTOTALDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGTOTALDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGTOTALNEGDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGTOTALNEGDEFLECTIONVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLLINGUPLIFTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD {
            get {
                return ResourceManager.GetString("CONTROLLINGUPLIFTVALUEWASGENERATEDBYLOADCASEDUSINGMANLOAD", resourceCulture);
            }
        }
        
        public static string CONTROLSSUMMARY {
            get {
                return ResourceManager.GetString("CONTROLSSUMMARY", resourceCulture);
            }
        }
        
        public static string CONTROLTYPE {
            get {
                return ResourceManager.GetString("CONTROLTYPE", resourceCulture);
            }
        }
        
        public static string CONTSHEAR {
            get {
                return ResourceManager.GetString("CONTSHEAR", resourceCulture);
            }
        }
        
        public static string CONTSHEAR_CONTROL2 {
            get {
                return ResourceManager.GetString("CONTSHEAR_CONTROL2", resourceCulture);
            }
        }
        
        public static string CONTSHEAR_CONTROL3 {
            get {
                return ResourceManager.GetString("CONTSHEAR_CONTROL3", resourceCulture);
            }
        }
        
        public static string CONTSHEAR_CONTROLS {
            get {
                return ResourceManager.GetString("CONTSHEAR_CONTROLS", resourceCulture);
            }
        }
        
        public static string CONTSHEAR_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("CONTSHEAR_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string CONTSHEAR_PROJECTTAB {
            get {
                return ResourceManager.GetString("CONTSHEAR_PROJECTTAB", resourceCulture);
            }
        }
        
        public static string CONTSHEARRMCONTROL {
            get {
                return ResourceManager.GetString("CONTSHEARRMCONTROL", resourceCulture);
            }
        }
        
        public static string COPIES {
            get {
                return ResourceManager.GetString("COPIES", resourceCulture);
            }
        }
        
        public static string COPY {
            get {
                return ResourceManager.GetString("COPY", resourceCulture);
            }
        }
        
        public static string COPYBEARINGPROPERTIESTO {
            get {
                return ResourceManager.GetString("COPYBEARINGPROPERTIESTO", resourceCulture);
            }
        }
        
        public static string COPYBEARINGSPROPERTIESTO {
            get {
                return ResourceManager.GetString("COPYBEARINGSPROPERTIESTO", resourceCulture);
            }
        }
        
        public static string COPYBEARINGTO {
            get {
                return ResourceManager.GetString("COPYBEARINGTO", resourceCulture);
            }
        }
        
        public static string COPYLOAD {
            get {
                return ResourceManager.GetString("COPYLOAD", resourceCulture);
            }
        }
        
        public static string COPYREACTION {
            get {
                return ResourceManager.GetString("COPYREACTION", resourceCulture);
            }
        }
        
        public static string COPYRIGHT {
            get {
                return ResourceManager.GetString("COPYRIGHT", resourceCulture);
            }
        }
        
        public static string COUNTRY {
            get {
                return ResourceManager.GetString("COUNTRY", resourceCulture);
            }
        }
        
        public static string COUNTY {
            get {
                return ResourceManager.GetString("COUNTY", resourceCulture);
            }
        }
        
        public static string CREATEABUILDER {
            get {
                return ResourceManager.GetString("CREATEABUILDER", resourceCulture);
            }
        }
        
        public static string CREATEADESIGNOFTHISTYPEWITHEACHNEWPROJECT {
            get {
                return ResourceManager.GetString("CREATEADESIGNOFTHISTYPEWITHEACHNEWPROJECT", resourceCulture);
            }
        }
        
        public static string CREATEANALYSIS {
            get {
                return ResourceManager.GetString("CREATEANALYSIS", resourceCulture);
            }
        }
        
        public static string CREATEAPROJECT {
            get {
                return ResourceManager.GetString("CREATEAPROJECT", resourceCulture);
            }
        }
        
        public static string CRIT {
            get {
                return ResourceManager.GetString("CRIT", resourceCulture);
            }
        }
        
        public static string CURRENTECCENTRICITYSETTINGSWOULDPLACETHELOADOFFOFTHEMEMBER {
            get {
                return ResourceManager.GetString("CURRENTECCENTRICITYSETTINGSWOULDPLACETHELOADOFFOFTHEMEMBER", resourceCulture);
            }
        }
        
        public static string CURRENTUNITS {
            get {
                return ResourceManager.GetString("CURRENTUNITS", resourceCulture);
            }
        }
        
        public static string CURVATURE {
            get {
                return ResourceManager.GetString("CURVATURE", resourceCulture);
            }
        }
        
        public static string CUSTOM {
            get {
                return ResourceManager.GetString("CUSTOM", resourceCulture);
            }
        }
        
        public static string CUSTOM1 {
            get {
                return ResourceManager.GetString("CUSTOM1", resourceCulture);
            }
        }
        
        public static string CUSTOM2 {
            get {
                return ResourceManager.GetString("CUSTOM2", resourceCulture);
            }
        }
        
        public static string CUSTOM3 {
            get {
                return ResourceManager.GetString("CUSTOM3", resourceCulture);
            }
        }
        
        public static string CUSTOM4 {
            get {
                return ResourceManager.GetString("CUSTOM4", resourceCulture);
            }
        }
        
        public static string CUSTOMER {
            get {
                return ResourceManager.GetString("CUSTOMER", resourceCulture);
            }
        }
        
        public static string CUSTOMERNAMECANNOTBEBLANK {
            get {
                return ResourceManager.GetString("CUSTOMERNAMECANNOTBEBLANK", resourceCulture);
            }
        }
        
        public static string CUSTOMERNUMBER {
            get {
                return ResourceManager.GetString("CUSTOMERNUMBER", resourceCulture);
            }
        }
        
        public static string CUSTOMHANGERCAPACITYISNOTAVAILABLEFORVALIDATION {
            get {
                return ResourceManager.GetString("CUSTOMHANGERCAPACITYISNOTAVAILABLEFORVALIDATION", resourceCulture);
            }
        }
        
        public static string CUT {
            get {
                return ResourceManager.GetString("CUT", resourceCulture);
            }
        }
        
        public static string CUTDOWNSTOCKVERSALAM {
            get {
                return ResourceManager.GetString("CUTDOWNSTOCKVERSALAM", resourceCulture);
            }
        }
    }
}
