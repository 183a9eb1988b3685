namespace Resources {
    
    
    public partial class Language {
        
        public static string TRIBUTARYLENGTH {
            get {
                return ResourceManager.GetString("TRIBUTARYLENGTH", resourceCulture);
            }
        }
        
        public static string TRIBUTARYWIDTH {
            get {
                return ResourceManager.GetString("TRIBUTARYWIDTH", resourceCulture);
            }
        }
        
        public static string TRIPLE {
            get {
                return ResourceManager.GetString("TRIPLE", resourceCulture);
            }
        }
        
        public static string TRUSSLOCKTK {
            get {
                return ResourceManager.GetString("TRUSSLOCKTK", resourceCulture);
            }
        }
        
        public static string TSINGLELAYEROF1THICKEXPOSURE14824RATEDCDXORSTRUCTURALCDXSHEATHING {
            get {
                return ResourceManager.GetString("TSINGLELAYEROF1THICKEXPOSURE14824RATEDCDXORSTRUCTURALCDXSHEATHING", resourceCulture);
            }
        }
        
        public static string TTOR {
            get {
                return ResourceManager.GetString("TTOR", resourceCulture);
            }
        }
        
        public static string TWITHFACEGRAINPERPENDICULARTOJOISTSPLUSATOPPING {
            get {
                return ResourceManager.GetString("TWITHFACEGRAINPERPENDICULARTOJOISTSPLUSATOPPING", resourceCulture);
            }
        }
        
        public static string TWOSIDES {
            get {
                return ResourceManager.GetString("TWOSIDES", resourceCulture);
            }
        }
        
        public static string TWOTEMPLATESCANNOTHAVESAMEDESCRIPTION {
            get {
                return ResourceManager.GetString("TWOTEMPLATESCANNOTHAVESAMEDESCRIPTION", resourceCulture);
            }
        }
        
        public static string TYPE {
            get {
                return ResourceManager.GetString("TYPE", resourceCulture);
            }
        }
        
        public static string TYPE_COLUMNLOADTITLES {
            get {
                return ResourceManager.GetString("TYPE_COLUMNLOADTITLES", resourceCulture);
            }
        }
        
        public static string TYPES {
            get {
                return ResourceManager.GetString("TYPES", resourceCulture);
            }
        }
        
        public static string TYPESOFJOISTSANDRAFTERSTHESELECTIONSINTHEGROUP {
            get {
                return ResourceManager.GetString("TYPESOFJOISTSANDRAFTERSTHESELECTIONSINTHEGROUP", resourceCulture);
            }
        }
        
        public static string TYPESOFSUPPORTSFORENDBEARINGANDINTERMEDIATEBEARINGS {
            get {
                return ResourceManager.GetString("TYPESOFSUPPORTSFORENDBEARINGANDINTERMEDIATEBEARINGS", resourceCulture);
            }
        }
        
        public static string UK {
            get {
                return ResourceManager.GetString("UK", resourceCulture);
            }
        }
        
        public static string UNABLETOINTERPRETDEFLECTIONVALUE {
            get {
                return ResourceManager.GetString("UNABLETOINTERPRETDEFLECTIONVALUE", resourceCulture);
            }
        }
        
        public static string UNABLETOINTERPRETFORCEPERLINEARVALUE {
            get {
                return ResourceManager.GetString("UNABLETOINTERPRETFORCEPERLINEARVALUE", resourceCulture);
            }
        }
        
        public static string UNABLETOINTERPRETLENGTHVALUE {
            get {
                return ResourceManager.GetString("UNABLETOINTERPRETLENGTHVALUE", resourceCulture);
            }
        }
        
        public static string UNABLETOINTERPRETTHEVALUE {
            get {
                return ResourceManager.GetString("UNABLETOINTERPRETTHEVALUE", resourceCulture);
            }
        }
        
        public static string UNBALANCEDSNOWLOADSDETERMINEDFROMBUILDINGGEOMETRYWEREUSEDINSELECTEDPRODUCTS {
            get {
                return ResourceManager.GetString("UNBALANCEDSNOWLOADSDETERMINEDFROMBUILDINGGEOMETRYWEREUSEDINSELECTEDPRODUCTS", resourceCulture);
            }
        }
        
        public static string UNBRACEDLENNEG {
            get {
                return ResourceManager.GetString("UNBRACEDLENNEG", resourceCulture);
            }
        }
        
        public static string UNBRACEDLENPOS {
            get {
                return ResourceManager.GetString("UNBRACEDLENPOS", resourceCulture);
            }
        }
        
        public static string UNDO {
            get {
                return ResourceManager.GetString("UNDO", resourceCulture);
            }
        }
        
        public static string UNFAREA {
            get {
                return ResourceManager.GetString("UNFAREA", resourceCulture);
            }
        }
        
        public static string UNFAREALD {
            get {
                return ResourceManager.GetString("UNFAREALD", resourceCulture);
            }
        }
        
        public static string UNFLIN {
            get {
                return ResourceManager.GetString("UNFLIN", resourceCulture);
            }
        }
        
        public static string UNFLINLD {
            get {
                return ResourceManager.GetString("UNFLINLD", resourceCulture);
            }
        }
        
        public static string UNGROUP {
            get {
                return ResourceManager.GetString("UNGROUP", resourceCulture);
            }
        }
        
        public static string UNIFORMAREALOAD {
            get {
                return ResourceManager.GetString("UNIFORMAREALOAD", resourceCulture);
            }
        }
        
        public static string UNIFORMAREALOADKNM2 {
            get {
                return ResourceManager.GetString("UNIFORMAREALOADKNM2", resourceCulture);
            }
        }
        
        public static string UNIFORMAREALOADLBFT2 {
            get {
                return ResourceManager.GetString("UNIFORMAREALOADLBFT2", resourceCulture);
            }
        }
        
        public static string UNIFORMLINEARLOAD {
            get {
                return ResourceManager.GetString("UNIFORMLINEARLOAD", resourceCulture);
            }
        }
        
        public static string UNIFORMLINEARLOADKNM {
            get {
                return ResourceManager.GetString("UNIFORMLINEARLOADKNM", resourceCulture);
            }
        }
        
        public static string UNIFORMLINEARLOADLBFT {
            get {
                return ResourceManager.GetString("UNIFORMLINEARLOADLBFT", resourceCulture);
            }
        }
        
        public static string UNITEDSTATESANDCANADA {
            get {
                return ResourceManager.GetString("UNITEDSTATESANDCANADA", resourceCulture);
            }
        }
        
        public static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
        
        public static string UNKNOWNLEFTRIGHTINTERNALRIGHTSUPPORTCANTILEVER {
            get {
                return ResourceManager.GetString("UNKNOWNLEFTRIGHTINTERNALRIGHTSUPPORTCANTILEVER", resourceCulture);
            }
        }
        
        public static string UNSPECIFIED {
            get {
                return ResourceManager.GetString("UNSPECIFIED", resourceCulture);
            }
        }
        
        public static string UNSPECIFIEDUSAGE {
            get {
                return ResourceManager.GetString("UNSPECIFIEDUSAGE", resourceCulture);
            }
        }
        
        public static string UP {
            get {
                return ResourceManager.GetString("UP", resourceCulture);
            }
        }
        
        public static string UPDATED {
            get {
                return ResourceManager.GetString("UPDATED", resourceCulture);
            }
        }
        
        public static string UPLIFT {
            get {
                return ResourceManager.GetString("UPLIFT", resourceCulture);
            }
        }
        
        public static string UPLIFTOF1SFOUNDATSPAN2D3S {
            get {
                return ResourceManager.GetString("UPLIFTOF1SFOUNDATSPAN2D3S", resourceCulture);
            }
        }
        
        public static string UPLOAD {
            get {
                return ResourceManager.GetString("UPLOAD", resourceCulture);
            }
        }
        
        public static string US {
            get {
                return ResourceManager.GetString("US", resourceCulture);
            }
        }
        
        public static string USAGE {
            get {
                return ResourceManager.GetString("USAGE", resourceCulture);
            }
        }
        
        public static string USAGECATA {
            get {
                return ResourceManager.GetString("USAGECATA", resourceCulture);
            }
        }
        
        public static string USAGECATB {
            get {
                return ResourceManager.GetString("USAGECATB", resourceCulture);
            }
        }
        
        public static string USAGECATC {
            get {
                return ResourceManager.GetString("USAGECATC", resourceCulture);
            }
        }
        
        public static string USAGECATD {
            get {
                return ResourceManager.GetString("USAGECATD", resourceCulture);
            }
        }
        
        public static string USAGECATE {
            get {
                return ResourceManager.GetString("USAGECATE", resourceCulture);
            }
        }
        
        public static string USAGECATF {
            get {
                return ResourceManager.GetString("USAGECATF", resourceCulture);
            }
        }
        
        public static string USAGECATG {
            get {
                return ResourceManager.GetString("USAGECATG", resourceCulture);
            }
        }
        
        public static string USAGECATH {
            get {
                return ResourceManager.GetString("USAGECATH", resourceCulture);
            }
        }
        
        public static string USEBESTANALYSIS {
            get {
                return ResourceManager.GetString("USEBESTANALYSIS", resourceCulture);
            }
        }
        
        public static string USEPROJECTSPECIFICDEFAULTSINNEWPROJECTS {
            get {
                return ResourceManager.GetString("USEPROJECTSPECIFICDEFAULTSINNEWPROJECTS", resourceCulture);
            }
        }
        
        public static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        public static string USERNOTEFILE {
            get {
                return ResourceManager.GetString("USERNOTEFILE", resourceCulture);
            }
        }
        
        public static string USERNOTES {
            get {
                return ResourceManager.GetString("USERNOTES", resourceCulture);
            }
        }
        
        public static string USERSGUIDE {
            get {
                return ResourceManager.GetString("USERSGUIDE", resourceCulture);
            }
        }
        
        public static string USERSPECIFIED {
            get {
                return ResourceManager.GetString("USERSPECIFIED", resourceCulture);
            }
        }
        
        public static string USESAVEDFIELDSONLY {
            get {
                return ResourceManager.GetString("USESAVEDFIELDSONLY", resourceCulture);
            }
        }
        
        public static string USESETTINGSHAVERESTRICTEDRECTANGULARMEMBERSFROMJOISTRAFTERDESIGN {
            get {
                return ResourceManager.GetString("USESETTINGSHAVERESTRICTEDRECTANGULARMEMBERSFROMJOISTRAFTERDESIGN", resourceCulture);
            }
        }
        
        public static string USETHEABOVEDROPDOWNLISTSTOSELECTTHETYPE {
            get {
                return ResourceManager.GetString("USETHEABOVEDROPDOWNLISTSTOSELECTTHETYPE", resourceCulture);
            }
        }
        
        public static string USINGPROJECTSPECIFICDEFAULTS {
            get {
                return ResourceManager.GetString("USINGPROJECTSPECIFICDEFAULTS", resourceCulture);
            }
        }
        
        public static string USPSTRUCTURALCONNECTORS {
            get {
                return ResourceManager.GetString("USPSTRUCTURALCONNECTORS", resourceCulture);
            }
        }
        
        public static string VALIDATION {
            get {
                return ResourceManager.GetString("VALIDATION", resourceCulture);
            }
        }
        
        public static string VALLEYINPUTSUMMARY {
            get {
                return ResourceManager.GetString("VALLEYINPUTSUMMARY", resourceCulture);
            }
        }
        
        public static string VALUE {
            get {
                return ResourceManager.GetString("VALUE", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE012 {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE012", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE0CANTILEVERDOESNTMEETBACKSPANREQUIREMENTSCANTILEVERMUSTBE13O {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE0CANTILEVERDOESNTMEETBACKSPANREQUIREMENTSCANTILEVERMUSTBE13O", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE0NEGATIVEOVERHANGSARENOTALLOWED {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE0NEGATIVEOVERHANGSARENOTALLOWED", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE0VALIDRANGEIS1TO2 {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE0VALIDRANGEIS1TO2", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE1SCANTILEVERDOESNTMEETBACKSPANREQUIREMENTSCANTILEVERMUSTBE13 {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE1SCANTILEVERDOESNTMEETBACKSPANREQUIREMENTSCANTILEVERMUSTBE13", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGE1SVALIDRANGEIS2S3S4SWILLBERESETTOTHEPREVIOUSVALUE5S {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGE1SVALIDRANGEIS2S3S4SWILLBERESETTOTHEPREVIOUSVALUE5S", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGESNEGATIVEOVERHANGSARENOTALLOWEDSWILLBERESETTOPREVIOUSVALUES {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGESNEGATIVEOVERHANGSARENOTALLOWEDSWILLBERESETTOPREVIOUSVALUES", resourceCulture);
            }
        }
        
        public static string VALUEOUTOFRANGESSS {
            get {
                return ResourceManager.GetString("VALUEOUTOFRANGESSS", resourceCulture);
            }
        }
        
        public static string VERSASTRANDISNOTALLOWEDFORHEADERTOBEUSEDWITHHANGERS {
            get {
                return ResourceManager.GetString("VERSASTRANDISNOTALLOWEDFORHEADERTOBEUSEDWITHHANGERS", resourceCulture);
            }
        }
        
        public static string VERTICAL {
            get {
                return ResourceManager.GetString("VERTICAL", resourceCulture);
            }
        }
        
        public static string VERTICALHOLEDESIGNISONLYVALIDFORHOLESTHATARECENTEREDINTHEMEMBER {
            get {
                return ResourceManager.GetString("VERTICALHOLEDESIGNISONLYVALIDFORHOLESTHATARECENTEREDINTHEMEMBER", resourceCulture);
            }
        }
        
        public static string VERTICALHOLESARENOTALLOWEDINTHISPRODUCT {
            get {
                return ResourceManager.GetString("VERTICALHOLESARENOTALLOWEDINTHISPRODUCT", resourceCulture);
            }
        }
        
        public static string VIBRATION {
            get {
                return ResourceManager.GetString("VIBRATION", resourceCulture);
            }
        }
        
        public static string VIBRATIONALANALYSISASSUMESTHEDIRECTATTACHMENTOFPLASTERBOARDCEILINGTOJOIST {
            get {
                return ResourceManager.GetString("VIBRATIONALANALYSISASSUMESTHEDIRECTATTACHMENTOFPLASTERBOARDCEILINGTOJOIST", resourceCulture);
            }
        }
        
        public static string VIBRATIONALANALYSISASSUMESTHEPLASTERBOARDCEILINGISFIXEDTOTHEJOISTSVIARESILI {
            get {
                return ResourceManager.GetString("VIBRATIONALANALYSISASSUMESTHEPLASTERBOARDCEILINGISFIXEDTOTHEJOISTSVIARESILI", resourceCulture);
            }
        }
        
        public static string VIBRATIONLIMITEDSPAN {
            get {
                return ResourceManager.GetString("VIBRATIONLIMITEDSPAN", resourceCulture);
            }
        }
        
        public static string VIBRATIONSERVICEABILITYLIMITSTATENOTCONSIDEREDINTHEDESIGN {
            get {
                return ResourceManager.GetString("VIBRATIONSERVICEABILITYLIMITSTATENOTCONSIDEREDINTHEDESIGN", resourceCulture);
            }
        }
        
        public static string VIBRATIONSUMMARY {
            get {
                return ResourceManager.GetString("VIBRATIONSUMMARY", resourceCulture);
            }
        }
        
        public static string VIEW {
            get {
                return ResourceManager.GetString("VIEW", resourceCulture);
            }
        }
        
        public static string VOLUME {
            get {
                return ResourceManager.GetString("VOLUME", resourceCulture);
            }
        }
        
        public static string WALLHEADER_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("WALLHEADER_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        public static string WALLHEADER_SETTINGS {
            get {
                return ResourceManager.GetString("WALLHEADER_SETTINGS", resourceCulture);
            }
        }
        
        public static string WALLPLATE {
            get {
                return ResourceManager.GetString("WALLPLATE", resourceCulture);
            }
        }
        
        public static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }
        
        public static string WEAKAXIS {
            get {
                return ResourceManager.GetString("WEAKAXIS", resourceCulture);
            }
        }
        
        public static string WEBSTIFFENER {
            get {
                return ResourceManager.GetString("WEBSTIFFENER", resourceCulture);
            }
        }
        
        public static string WEBSTIFFENERS {
            get {
                return ResourceManager.GetString("WEBSTIFFENERS", resourceCulture);
            }
        }
        
        public static string WEBSTIFFENERSAREALWAYSREQUIREDUNDERCONCENTRATEDLOADSTHATEXCEEDSINSTALLTHEWE {
            get {
                return ResourceManager.GetString("WEBSTIFFENERSAREALWAYSREQUIREDUNDERCONCENTRATEDLOADSTHATEXCEEDSINSTALLTHEWE", resourceCulture);
            }
        }
        
        public static string WEBSTIFFENERSAREREQUIREDATEACHBEARINGLOCATION {
            get {
                return ResourceManager.GetString("WEBSTIFFENERSAREREQUIREDATEACHBEARINGLOCATION", resourceCulture);
            }
        }
        
        public static string WEBSTIFFENERSREQUIREDATBEARINGS {
            get {
                return ResourceManager.GetString("WEBSTIFFENERSREQUIREDATBEARINGS", resourceCulture);
            }
        }
        
        public static string WELCOME {
            get {
                return ResourceManager.GetString("WELCOME", resourceCulture);
            }
        }
        
        public static string WEST {
            get {
                return ResourceManager.GetString("WEST", resourceCulture);
            }
        }
        
        public static string WET {
            get {
                return ResourceManager.GetString("WET", resourceCulture);
            }
        }
        
        public static string WHENYOUTURNBEARINGANALYSISOFF {
            get {
                return ResourceManager.GetString("WHENYOUTURNBEARINGANALYSISOFF", resourceCulture);
            }
        }
        
        public static string WHERE {
            get {
                return ResourceManager.GetString("WHERE", resourceCulture);
            }
        }
        
        public static string WIDTH {
            get {
                return ResourceManager.GetString("WIDTH", resourceCulture);
            }
        }
        
        public static string WIDTHTOHEIGHTRATIOMUSTBEBETWEEN2FAND2F {
            get {
                return ResourceManager.GetString("WIDTHTOHEIGHTRATIOMUSTBEBETWEEN2FAND2F", resourceCulture);
            }
        }
        
        public static string WIND_CALCLOADTYPES {
            get {
                return ResourceManager.GetString("WIND_CALCLOADTYPES", resourceCulture);
            }
        }
        
        public static string WIND_COLUMNLOADTITLES {
            get {
                return ResourceManager.GetString("WIND_COLUMNLOADTITLES", resourceCulture);
            }
        }
        
        public static string WINDLOAD {
            get {
                return ResourceManager.GetString("WINDLOAD", resourceCulture);
            }
        }
        
        public static string WINDLOADDURATIONFORTHISPROJECTISSETTO133 {
            get {
                return ResourceManager.GetString("WINDLOADDURATIONFORTHISPROJECTISSETTO133", resourceCulture);
            }
        }
        
        public static string WINDLOADDURATIONFORTHISPROJECTISSETTO160 {
            get {
                return ResourceManager.GetString("WINDLOADDURATIONFORTHISPROJECTISSETTO160", resourceCulture);
            }
        }
        
        public static string WINDLOADSDETERMINEDFROMBUILDINGGEOMETRYWEREUSEDINSELECTEDPRODUCTSVERIFICATI {
            get {
                return ResourceManager.GetString("WINDLOADSDETERMINEDFROMBUILDINGGEOMETRYWEREUSEDINSELECTEDPRODUCTSVERIFICATI", resourceCulture);
            }
        }
        
        public static string WINDOW {
            get {
                return ResourceManager.GetString("WINDOW", resourceCulture);
            }
        }
        
        public static string WITH {
            get {
                return ResourceManager.GetString("WITH", resourceCulture);
            }
        }
        
        public static string WITHWEBSTIFFENER {
            get {
                return ResourceManager.GetString("WITHWEBSTIFFENER", resourceCulture);
            }
        }
        
        public static string WL {
            get {
                return ResourceManager.GetString("WL", resourceCulture);
            }
        }
        
        public static string WORKINGPLANES {
            get {
                return ResourceManager.GetString("WORKINGPLANES", resourceCulture);
            }
        }
        
        public static string WOULDYOULIKETOCOPYTHEDEFAULTSETTINGSTOTHISPROJECTREPLACINGTHECURRENTDEFAULT {
            get {
                return ResourceManager.GetString("WOULDYOULIKETOCOPYTHEDEFAULTSETTINGSTOTHISPROJECTREPLACINGTHECURRENTDEFAULT", resourceCulture);
            }
        }
        
        public static string WOULDYOULIKETOCOPYTHEPROJECTINFORMATIONTOTHISPROJECTREPLACINGTHECURRENTPROJ {
            get {
                return ResourceManager.GetString("WOULDYOULIKETOCOPYTHEPROJECTINFORMATIONTOTHISPROJECTREPLACINGTHECURRENTPROJ", resourceCulture);
            }
        }
        
        public static string XMLREPORT {
            get {
                return ResourceManager.GetString("XMLREPORT", resourceCulture);
            }
        }
        
        public static string XZPLANE {
            get {
                return ResourceManager.GetString("XZPLANE", resourceCulture);
            }
        }
        
        public static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }
        
        public static string YOUARERUNNINGBCCALCSBUTTHEFILEYOUAREOPENINGWASCREATEDINBCCALCSTOOPENTHISFIL {
            get {
                return ResourceManager.GetString("YOUARERUNNINGBCCALCSBUTTHEFILEYOUAREOPENINGWASCREATEDINBCCALCSTOOPENTHISFIL", resourceCulture);
            }
        }
        
        public static string YOUCAN {
            get {
                return ResourceManager.GetString("YOUCAN", resourceCulture);
            }
        }
        
        public static string YOUMAYCHANGETHEDURATIONFORLIVEVERYSHORTONLYCHANGESAFFECTALLDESIGNSINTHISPRO {
            get {
                return ResourceManager.GetString("YOUMAYCHANGETHEDURATIONFORLIVEVERYSHORTONLYCHANGESAFFECTALLDESIGNSINTHISPRO", resourceCulture);
            }
        }
        
        public static string YOUMAYCHANGETHEDURATIONSFORSNOWLOADONLY {
            get {
                return ResourceManager.GetString("YOUMAYCHANGETHEDURATIONSFORSNOWLOADONLY", resourceCulture);
            }
        }
        
        public static string YOUMAYCHANGETHEDURATIONSFORSNOWLOADONLYCHANGESAFFECTALLDESIGNSINTHISPROJECT {
            get {
                return ResourceManager.GetString("YOUMAYCHANGETHEDURATIONSFORSNOWLOADONLYCHANGESAFFECTALLDESIGNSINTHISPROJECT", resourceCulture);
            }
        }
        
        public static string YOUMUSTANALYZETHEMEMBERBEFOREGENERATINGAGAPITEST {
            get {
                return ResourceManager.GetString("YOUMUSTANALYZETHEMEMBERBEFOREGENERATINGAGAPITEST", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERABUILDERNAME {
            get {
                return ResourceManager.GetString("YOUMUSTENTERABUILDERNAME", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERABUILDERPHONENUMBER {
            get {
                return ResourceManager.GetString("YOUMUSTENTERABUILDERPHONENUMBER", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERABUILDERSTATUS {
            get {
                return ResourceManager.GetString("YOUMUSTENTERABUILDERSTATUS", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERACITY {
            get {
                return ResourceManager.GetString("YOUMUSTENTERACITY", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERACOUNTRY {
            get {
                return ResourceManager.GetString("YOUMUSTENTERACOUNTRY", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERACUSTOMERNUMBER {
            get {
                return ResourceManager.GetString("YOUMUSTENTERACUSTOMERNUMBER", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERANADDRESS {
            get {
                return ResourceManager.GetString("YOUMUSTENTERANADDRESS", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERANUMBEROFPROJECTSPERYEAR {
            get {
                return ResourceManager.GetString("YOUMUSTENTERANUMBEROFPROJECTSPERYEAR", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAPOSTALCODE {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAPOSTALCODE", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAREGION {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAREGION", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAVALIDBUILDERPHONENUMBER {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAVALIDBUILDERPHONENUMBER", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAVALIDPOSTALCODE {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAVALIDPOSTALCODE", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAVALIDZIPCODE {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAVALIDZIPCODE", resourceCulture);
            }
        }
        
        public static string YOUMUSTENTERAZIPCODE {
            get {
                return ResourceManager.GetString("YOUMUSTENTERAZIPCODE", resourceCulture);
            }
        }
        
        public static string YOUMUSTRESTARTALLIAAPPLICATIONSFORTHECHANGEMEASUREMENTSYSTEMTOTAKEEFFECT {
            get {
                return ResourceManager.GetString("YOUMUSTRESTARTALLIAAPPLICATIONSFORTHECHANGEMEASUREMENTSYSTEMTOTAKEEFFECT", resourceCulture);
            }
        }
        
        public static string YOUMUSTRESTARTALLIAAPPLICATIONSFORTHELANGUAGECHANGETOTAKEEFFECT {
            get {
                return ResourceManager.GetString("YOUMUSTRESTARTALLIAAPPLICATIONSFORTHELANGUAGECHANGETOTAKEEFFECT", resourceCulture);
            }
        }
        
        public static string YOUMUSTRESTARTALLIAAPPLICATIONSFORTHELOCALECHANGETOTAKEEFFECT {
            get {
                return ResourceManager.GetString("YOUMUSTRESTARTALLIAAPPLICATIONSFORTHELOCALECHANGETOTAKEEFFECT", resourceCulture);
            }
        }
        
        public static string YOUMUSTSELECTAHEADER {
            get {
                return ResourceManager.GetString("YOUMUSTSELECTAHEADER", resourceCulture);
            }
        }
        
        public static string YOUMUSTSELECTAMEMBERBEFOREGENERATINGAGAPITEST {
            get {
                return ResourceManager.GetString("YOUMUSTSELECTAMEMBERBEFOREGENERATINGAGAPITEST", resourceCulture);
            }
        }
        
        public static string YOUMUSTSELECTAMEMBERBEFORESENDTOTEST {
            get {
                return ResourceManager.GetString("YOUMUSTSELECTAMEMBERBEFORESENDTOTEST", resourceCulture);
            }
        }
        
        public static string YOUMUSTSHUTDOWNANDRESTARTBCCALCAFTERCHANGINGLOCALES {
            get {
                return ResourceManager.GetString("YOUMUSTSHUTDOWNANDRESTARTBCCALCAFTERCHANGINGLOCALES", resourceCulture);
            }
        }
        
        public static string YOUMUSTSHUTDOWNANDRESTARTBCCALCAFTERCHANGINGPRODUCTSINPRODUCTBROWSERORSTOCK {
            get {
                return ResourceManager.GetString("YOUMUSTSHUTDOWNANDRESTARTBCCALCAFTERCHANGINGPRODUCTSINPRODUCTBROWSERORSTOCK", resourceCulture);
            }
        }
        
        public static string YOURBROWSERTRIEDTOOPENAPDFALTHOUGHTHISISASAFEFILEYOURSECURITYSETTINGSPREVEN {
            get {
                return ResourceManager.GetString("YOURBROWSERTRIEDTOOPENAPDFALTHOUGHTHISISASAFEFILEYOURSECURITYSETTINGSPREVEN", resourceCulture);
            }
        }
        
        public static string YOURHEIGHTCANTBESUPERIORTOTHEHALFOFTHECOLUMNHEIGHT {
            get {
                return ResourceManager.GetString("YOURHEIGHTCANTBESUPERIORTOTHEHALFOFTHECOLUMNHEIGHT", resourceCulture);
            }
        }
        
        public static string YOURHEIGHTCANTBESUPERIORTOTHENEGATIVEVALUEOFTHEHALFOFYOURCOLUMN {
            get {
                return ResourceManager.GetString("YOURHEIGHTCANTBESUPERIORTOTHENEGATIVEVALUEOFTHEHALFOFYOURCOLUMN", resourceCulture);
            }
        }
        
        public static string YOURWIDTHCANTBESUPERIORTOTHEHALFOFTHECOLUMNWIDTH {
            get {
                return ResourceManager.GetString("YOURWIDTHCANTBESUPERIORTOTHEHALFOFTHECOLUMNWIDTH", resourceCulture);
            }
        }
        
        public static string YOURWIDTHCANTBESUPERIORTOTHENEGATIVEVALUEOFTHEHALFOFYOURCOLUMN {
            get {
                return ResourceManager.GetString("YOURWIDTHCANTBESUPERIORTOTHENEGATIVEVALUEOFTHEHALFOFYOURCOLUMN", resourceCulture);
            }
        }
        
        public static string YZPLANE {
            get {
                return ResourceManager.GetString("YZPLANE", resourceCulture);
            }
        }
        
        public static string ZIP {
            get {
                return ResourceManager.GetString("ZIP", resourceCulture);
            }
        }
    }
}
