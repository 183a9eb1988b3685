namespace Resources {
    public partial class Language {

        public static string MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERSPECIFIEDLOADDEFLECTIONATLIMITOF1S {
            get {
                return ResourceManager.GetString("MEMBERISINSUFFICIENTTOCARRYLOADSFORUSERSPECIFIEDLOADDEFLECTIONATLIMITOF1S", resourceCulture);
            }
        }

        public static string MEMBERISNOTFULLYSUPPORTEDATPOST1SACONNECTORISREQUIREDATTHISBEARING {
            get {
                return ResourceManager.GetString("MEMBERISNOTFULLYSUPPORTEDATPOST1SACONNECTORISREQUIREDATTHISBEARING", resourceCulture);
            }
        }

        public static string MEMBERQTY {
            get {
                return ResourceManager.GetString("MEMBERQTY", resourceCulture);
            }
        }

        public static string MEMBERSETTINGS {
            get {
                return ResourceManager.GetString("MEMBERSETTINGS", resourceCulture);
            }
        }

        public static string MEMBERSLOPE {
            get {
                return ResourceManager.GetString("MEMBERSLOPE", resourceCulture);
            }
        }

        public static string MEMBERSLOPE0CONSIDERDRAINAGE {
            get {
                return ResourceManager.GetString("MEMBERSLOPE0CONSIDERDRAINAGE", resourceCulture);
            }
        }

        public static string MEMBERSPANLENGTHOF1SINSUFFICIENTTOMEETVIBRATIONALLIMITOF2S {
            get {
                return ResourceManager.GetString("MEMBERSPANLENGTHOF1SINSUFFICIENTTOMEETVIBRATIONALLIMITOF2S", resourceCulture);
            }
        }

        public static string MEMBERTYPE {
            get {
                return ResourceManager.GetString("MEMBERTYPE", resourceCulture);
            }
        }

        public static string MEMBERWIDTHMUSTBEATLEASTS {
            get {
                return ResourceManager.GetString("MEMBERWIDTHMUSTBEATLEASTS", resourceCulture);
            }
        }

        public static string MINIMIZEALLMEMBERWINDOWS {
            get {
                return ResourceManager.GetString("MINIMIZEALLMEMBERWINDOWS", resourceCulture);
            }
        }

        public static string MINIMUM {
            get {
                return ResourceManager.GetString("MINIMUM", resourceCulture);
            }
        }

        public static string MINIMUMBEARINGLENGTH {
            get {
                return ResourceManager.GetString("MINIMUMBEARINGLENGTH", resourceCulture);
            }
        }

        public static string MINIMUMBEARINGLENGTHFOR1SIS2S {
            get {
                return ResourceManager.GetString("MINIMUMBEARINGLENGTHFOR1SIS2S", resourceCulture);
            }
        }

        public static string MINIMUMBEARINGLENGTHWITHSTIFFENERS {
            get {
                return ResourceManager.GetString("MINIMUMBEARINGLENGTHWITHSTIFFENERS", resourceCulture);
            }
        }

        public static string MINIMUMCOLUMNHEIGHTIS1FOOTMAXIMUMHEIGHTFORACOLUMNTHATCANBEMANUFACTUREDBYBOI {
            get {
                return ResourceManager.GetString("MINIMUMCOLUMNHEIGHTIS1FOOTMAXIMUMHEIGHTFORACOLUMNTHATCANBEMANUFACTUREDBYBOI", resourceCulture);
            }
        }

        public static string MINIMUMTOTALDEFLECTIONALLOWEDIS {
            get {
                return ResourceManager.GetString("MINIMUMTOTALDEFLECTIONALLOWEDIS", resourceCulture);
            }
        }

        public static string MINIMUMTOTALDEFLECTIONALLOWEDISL120 {
            get {
                return ResourceManager.GetString("MINIMUMTOTALDEFLECTIONALLOWEDISL120", resourceCulture);
            }
        }

        public static string MISC {
            get {
                return ResourceManager.GetString("MISC", resourceCulture);
            }
        }

        public static string MODEL {
            get {
                return ResourceManager.GetString("MODEL", resourceCulture);
            }
        }

        public static string MODELMAXLOADMAXUPLIFT {
            get {
                return ResourceManager.GetString("MODELMAXLOADMAXUPLIFT", resourceCulture);
            }
        }

        public static string MODIFICATIONFACTORS {
            get {
                return ResourceManager.GetString("MODIFICATIONFACTORS", resourceCulture);
            }
        }

        public static string MODIFY {
            get {
                return ResourceManager.GetString("MODIFY", resourceCulture);
            }
        }

        public static string MOIST {
            get {
                return ResourceManager.GetString("MOIST", resourceCulture);
            }
        }

        public static string MOISTURECONTENT {
            get {
                return ResourceManager.GetString("MOISTURECONTENT", resourceCulture);
            }
        }

        public static string MOMENT {
            get {
                return ResourceManager.GetString("MOMENT", resourceCulture);
            }
        }

        public static string MOMENTLEFT {
            get {
                return ResourceManager.GetString("MOMENTLEFT", resourceCulture);
            }
        }

        public static string MOMENTRIGHT {
            get {
                return ResourceManager.GetString("MOMENTRIGHT", resourceCulture);
            }
        }

        public static string MOMENTSTABILITY {
            get {
                return ResourceManager.GetString("MOMENTSTABILITY", resourceCulture);
            }
        }

        public static string MOREABOUTSPANS {
            get {
                return ResourceManager.GetString("MOREABOUTSPANS", resourceCulture);
            }
        }

        public static string MOVEIT {
            get {
                return ResourceManager.GetString("MOVEIT", resourceCulture);
            }
        }

        public static string MOVETOHOLEREPAIRS {
            get {
                return ResourceManager.GetString("MOVETOHOLEREPAIRS", resourceCulture);
            }
        }

        public static string MT {
            get {
                return ResourceManager.GetString("MT", resourceCulture);
            }
        }

        public static string MULTIPLEDOCUMENTS {
            get {
                return ResourceManager.GetString("MULTIPLEDOCUMENTS", resourceCulture);
            }
        }

        public static string MULTIPLEPLYMEMBERSWITHAWIDTHOF7INCHESORMORESHOULDBETOPLOADEDONLYOREQUALLYLO {
            get {
                return ResourceManager.GetString("MULTIPLEPLYMEMBERSWITHAWIDTHOF7INCHESORMORESHOULDBETOPLOADEDONLYOREQUALLYLO", resourceCulture);
            }
        }

        public static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }

        public static string NAILED {
            get {
                return ResourceManager.GetString("NAILED", resourceCulture);
            }
        }

        public static string NAILING {
            get {
                return ResourceManager.GetString("NAILING", resourceCulture);
            }
        }

        public static string NAILINGSCHEDULEAPPLIESTOBOTHSIDESOFTHEMEMBER {
            get {
                return ResourceManager.GetString("NAILINGSCHEDULEAPPLIESTOBOTHSIDESOFTHEMEMBER", resourceCulture);
            }
        }

        public static string NAILS {
            get {
                return ResourceManager.GetString("NAILS", resourceCulture);
            }
        }

        public static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }

        public static string NAMEOFTHENEWFOLDER {
            get {
                return ResourceManager.GetString("NAMEOFTHENEWFOLDER", resourceCulture);
            }
        }

        public static string NAMES {
            get {
                return ResourceManager.GetString("NAMES", resourceCulture);
            }
        }

        public static string NEGATIVE {
            get {
                return ResourceManager.GetString("NEGATIVE", resourceCulture);
            }
        }

        public static string NEGATIVETOTALDEFLECTION1SEXCEEDSARBITRARYMAXIMUMLIMITOF2S {
            get {
                return ResourceManager.GetString("NEGATIVETOTALDEFLECTION1SEXCEEDSARBITRARYMAXIMUMLIMITOF2S", resourceCulture);
            }
        }

        public static string NEGDEFL {
            get {
                return ResourceManager.GetString("NEGDEFL", resourceCulture);
            }
        }

        public static string NEGMOMENT {
            get {
                return ResourceManager.GetString("NEGMOMENT", resourceCulture);
            }
        }

        public static string NEGMOMENT_CONTROLS {
            get {
                return ResourceManager.GetString("NEGMOMENT_CONTROLS", resourceCulture);
            }
        }

        public static string NEGMOMENT_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("NEGMOMENT_ENGINEERINGVIEW", resourceCulture);
            }
        }

        public static string NEGMOMENT_PROJECTTAB {
            get {
                return ResourceManager.GetString("NEGMOMENT_PROJECTTAB", resourceCulture);
            }
        }

        public static string NEW {
            get {
                return ResourceManager.GetString("NEW", resourceCulture);
            }
        }

        public static string NEWCOLUMN {
            get {
                return ResourceManager.GetString("NEWCOLUMN", resourceCulture);
            }
        }

        public static string NEWCUSTOMER {
            get {
                return ResourceManager.GetString("NEWCUSTOMER", resourceCulture);
            }
        }

        public static string NEWFLOORBEAM {
            get {
                return ResourceManager.GetString("NEWFLOORBEAM", resourceCulture);
            }
        }

        public static string NEWFOLDER {
            get {
                return ResourceManager.GetString("NEWFOLDER", resourceCulture);
            }
        }

        public static string NEWJOIST {
            get {
                return ResourceManager.GetString("NEWJOIST", resourceCulture);
            }
        }

        public static string NEWMEMBERDEFINESPANS {
            get {
                return ResourceManager.GetString("NEWMEMBERDEFINESPANS", resourceCulture);
            }
        }

        public static string NEWRAFTER {
            get {
                return ResourceManager.GetString("NEWRAFTER", resourceCulture);
            }
        }

        public static string NEWROOFBEAM {
            get {
                return ResourceManager.GetString("NEWROOFBEAM", resourceCulture);
            }
        }

        public static string NEWSIMPLEHIP {
            get {
                return ResourceManager.GetString("NEWSIMPLEHIP", resourceCulture);
            }
        }

        public static string NEXT {
            get {
                return ResourceManager.GetString("NEXT", resourceCulture);
            }
        }

        public static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }

        public static string NOCANTILEVERS {
            get {
                return ResourceManager.GetString("NOCANTILEVERS", resourceCulture);
            }
        }

        public static string NOCUSTOMERSELECTED {
            get {
                return ResourceManager.GetString("NOCUSTOMERSELECTED", resourceCulture);
            }
        }

        public static string NOECCENTRICITYAPPLIED {
            get {
                return ResourceManager.GetString("NOECCENTRICITYAPPLIED", resourceCulture);
            }
        }

        public static string NOHANGERSSATISFYTHESECONDITIONS {
            get {
                return ResourceManager.GetString("NOHANGERSSATISFYTHESECONDITIONS", resourceCulture);
            }
        }

        public static string NOHOLEVALIDATIONAVAILABLEFORNONBOISECASCADEPRODUCTS {
            get {
                return ResourceManager.GetString("NOHOLEVALIDATIONAVAILABLEFORNONBOISECASCADEPRODUCTS", resourceCulture);
            }
        }

        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }

        public static string NONE_BEVEL {
            get {
                return ResourceManager.GetString("NONE_BEVEL", resourceCulture);
            }
        }

        public static string NONREPETITIVE {
            get {
                return ResourceManager.GetString("NONREPETITIVE", resourceCulture);
            }
        }

        public static string NOPERSPAN {
            get {
                return ResourceManager.GetString("NOPERSPAN", resourceCulture);
            }
        }

        public static string NOPLASTERBOARDCEILINGGROUNDFLOOR {
            get {
                return ResourceManager.GetString("NOPLASTERBOARDCEILINGGROUNDFLOOR", resourceCulture);
            }
        }

        public static string NOPRODUCTSELECTED {
            get {
                return ResourceManager.GetString("NOPRODUCTSELECTED", resourceCulture);
            }
        }

        public static string NOPRODUCTSELECTED2 {
            get {
                return ResourceManager.GetString("NOPRODUCTSELECTED2", resourceCulture);
            }
        }

        public static string NORMAL {
            get {
                return ResourceManager.GetString("NORMAL", resourceCulture);
            }
        }

        public static string NORTHEAST {
            get {
                return ResourceManager.GetString("NORTHEAST", resourceCulture);
            }
        }

        public static string NORTHERN {
            get {
                return ResourceManager.GetString("NORTHERN", resourceCulture);
            }
        }

        public static string NOSOLUTIONSFOUNDTHEFOLLOWINGMAYAIDINOBTAININGBESTRESULTS1RESETFILTERSANDTRY {
            get {
                return ResourceManager.GetString("NOSOLUTIONSFOUNDTHEFOLLOWINGMAYAIDINOBTAININGBESTRESULTS1RESETFILTERSANDTRY", resourceCulture);
            }
        }

        public static string NOTALLOWED_SHORTVERS {
            get {
                return ResourceManager.GetString("NOTALLOWED_SHORTVERS", resourceCulture);
            }
        }

        public static string NOTANALYZED {
            get {
                return ResourceManager.GetString("NOTANALYZED", resourceCulture);
            }
        }

        public static string NOTCH {
            get {
                return ResourceManager.GetString("NOTCH", resourceCulture);
            }
        }

        public static string NOTCHBEVEL {
            get {
                return ResourceManager.GetString("NOTCHBEVEL", resourceCulture);
            }
        }

        public static string NOTCHBEVELCUTDETAILS {
            get {
                return ResourceManager.GetString("NOTCHBEVELCUTDETAILS", resourceCulture);
            }
        }

        public static string NOTCHBEVELSTRESS {
            get {
                return ResourceManager.GetString("NOTCHBEVELSTRESS", resourceCulture);
            }
        }

        public static string NOTCHDEPTHMUSTBEGREATERTHAN00 {
            get {
                return ResourceManager.GetString("NOTCHDEPTHMUSTBEGREATERTHAN00", resourceCulture);
            }
        }

        public static string NOTCHDEPTHOF1SEXCEEDSMAXIMUMALLOWABLEDEPTHOF2S25MEMBERDEPTHDECREASENOTCHDEP {
            get {
                return ResourceManager.GetString("NOTCHDEPTHOF1SEXCEEDSMAXIMUMALLOWABLEDEPTHOF2S25MEMBERDEPTHDECREASENOTCHDEP", resourceCulture);
            }
        }

        public static string NOTCHDEPTHOFSEXCEEDSMAXIMUMALLOWABLEDEPTHOFSFORCURRENTMEMBERDEPTHOFS {
            get {
                return ResourceManager.GetString("NOTCHDEPTHOFSEXCEEDSMAXIMUMALLOWABLEDEPTHOFSFORCURRENTMEMBERDEPTHOFS", resourceCulture);
            }
        }

        public static string NOTCHESBEVELCUTS {
            get {
                return ResourceManager.GetString("NOTCHESBEVELCUTS", resourceCulture);
            }
        }

        public static string NOTCHESCANNOTEXISTATCANTILEVERSIFYOUCONTINUENOTCHESANDORBEVELCUTSWILLAUTOMA {
            get {
                return ResourceManager.GetString("NOTCHESCANNOTEXISTATCANTILEVERSIFYOUCONTINUENOTCHESANDORBEVELCUTSWILLAUTOMA", resourceCulture);
            }
        }

        public static string NOTCHLENGTHMUSTBEGREATERTHAN00 {
            get {
                return ResourceManager.GetString("NOTCHLENGTHMUSTBEGREATERTHAN00", resourceCulture);
            }
        }

        public static string NOTCHLENGTHOF1SEXCEEDSMAXIMUMALLOWABLELENGTHOF2S3TIMESTHEMEMBERDEPTHDECREAS {
            get {
                return ResourceManager.GetString("NOTCHLENGTHOF1SEXCEEDSMAXIMUMALLOWABLELENGTHOF2S3TIMESTHEMEMBERDEPTHDECREAS", resourceCulture);
            }
        }

        public static string NOTCHONLYALLOWEDDIRECTLYADJACENTTOINSIDEFACEOFSUPPORT {
            get {
                return ResourceManager.GetString("NOTCHONLYALLOWEDDIRECTLYADJACENTTOINSIDEFACEOFSUPPORT", resourceCulture);
            }
        }

        public static string NOTCHSHEAR {
            get {
                return ResourceManager.GetString("NOTCHSHEAR", resourceCulture);
            }
        }

        public static string NOTCHSTRESS {
            get {
                return ResourceManager.GetString("NOTCHSTRESS", resourceCulture);
            }
        }

        public static string NOTE {
            get {
                return ResourceManager.GetString("NOTE", resourceCulture);
            }
        }

        public static string NOTENOSSOLUTIONSEXISTOTHERCONNECTORTYPESMUSTBEUSED {
            get {
                return ResourceManager.GetString("NOTENOSSOLUTIONSEXISTOTHERCONNECTORTYPESMUSTBEUSED", resourceCulture);
            }
        }

        public static string NOTENOTCHREPAIRBCPRODUCT {
            get {
                return ResourceManager.GetString("NOTENOTCHREPAIRBCPRODUCT", resourceCulture);
            }
        }

        public static string NOTEONLYPREFERREDCONNECTORTYPESARESHOWN {
            get {
                return ResourceManager.GetString("NOTEONLYPREFERREDCONNECTORTYPESARESHOWN", resourceCulture);
            }
        }

        public static string NOTES {
            get {
                return ResourceManager.GetString("NOTES", resourceCulture);
            }
        }

        public static string NOTESLIBRARY {
            get {
                return ResourceManager.GetString("NOTESLIBRARY", resourceCulture);
            }
        }

        public static string NOTESRLIBRARY {
            get {
                return ResourceManager.GetString("NOTESRLIBRARY", resourceCulture);
            }
        }

        public static string NOTTOSCALE {
            get {
                return ResourceManager.GetString("NOTTOSCALE", resourceCulture);
            }
        }

        public static string NOWEBSTIFFENER {
            get {
                return ResourceManager.GetString("NOWEBSTIFFENER", resourceCulture);
            }
        }

        public static string NUMBEROFCOPIES {
            get {
                return ResourceManager.GetString("NUMBEROFCOPIES", resourceCulture);
            }
        }

        public static string NUMBEROFROWS {
            get {
                return ResourceManager.GetString("NUMBEROFROWS", resourceCulture);
            }
        }

        public static string NUMBEROFSPANS {
            get {
                return ResourceManager.GetString("NUMBEROFSPANS", resourceCulture);
            }
        }

        public static string NUMBERORSPANSD {
            get {
                return ResourceManager.GetString("NUMBERORSPANSD", resourceCulture);
            }
        }

        public static string OCS {
            get {
                return ResourceManager.GetString("OCS", resourceCulture);
            }
        }

        public static string OCS_SHORTVERSION {
            get {
                return ResourceManager.GetString("OCS_SHORTVERSION", resourceCulture);
            }
        }

        public static string OCS2 {
            get {
                return ResourceManager.GetString("OCS2", resourceCulture);
            }
        }

        public static string OCSPACING {
            get {
                return ResourceManager.GetString("OCSPACING", resourceCulture);
            }
        }

        public static string OFBEARINGSUPPORTTOBECREATEDYOUCANSELECTDIFFERENT {
            get {
                return ResourceManager.GetString("OFBEARINGSUPPORTTOBECREATEDYOUCANSELECTDIFFERENT", resourceCulture);
            }
        }

        public static string OFMULTIPLEMEMBERSWITHVERSALAMPLYWIDTHSOTHERTHAN134OR312INCHES {
            get {
                return ResourceManager.GetString("OFMULTIPLEMEMBERSWITHVERSALAMPLYWIDTHSOTHERTHAN134OR312INCHES", resourceCulture);
            }
        }

        public static string OFSPAN {
            get {
                return ResourceManager.GetString("OFSPAN", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string ONEOFSELECTEDHOLESISALREADYCOMBINED {
            get {
                return ResourceManager.GetString("ONEOFSELECTEDHOLESISALREADYCOMBINED", resourceCulture);
            }
        }

        public static string ONESIDE {
            get {
                return ResourceManager.GetString("ONESIDE", resourceCulture);
            }
        }

        public static string ONLEFTSIDE {
            get {
                return ResourceManager.GetString("ONLEFTSIDE", resourceCulture);
            }
        }

        public static string ONLYCIRCULARHOLESAREALLOWEDFORLVLANDGLULAMPRODUCT {
            get {
                return ResourceManager.GetString("ONLYCIRCULARHOLESAREALLOWEDFORLVLANDGLULAMPRODUCT", resourceCulture);
            }
        }

        public static string ONLYCIRCULARHOLESAREALLOWEDTOBEVERTICAL {
            get {
                return ResourceManager.GetString("ONLYCIRCULARHOLESAREALLOWEDTOBEVERTICAL", resourceCulture);
            }
        }

        public static string ONRIGHTSIDE {
            get {
                return ResourceManager.GetString("ONRIGHTSIDE", resourceCulture);
            }
        }

        public static string ONSPAN {
            get {
                return ResourceManager.GetString("ONSPAN", resourceCulture);
            }
        }

        public static string OPEN {
            get {
                return ResourceManager.GetString("OPEN", resourceCulture);
            }
        }

        public static string OPEN_TERRAIN {
            get {
                return ResourceManager.GetString("OPEN_TERRAIN", resourceCulture);
            }
        }

        public static string OPENANALYSIS {
            get {
                return ResourceManager.GetString("OPENANALYSIS", resourceCulture);
            }
        }

        public static string OR {
            get {
                return ResourceManager.GetString("OR", resourceCulture);
            }
        }

        public static string ORIENTATION {
            get {
                return ResourceManager.GetString("ORIENTATION", resourceCulture);
            }
        }

        public static string ORIENTATIONDESIGNREPORT {
            get {
                return ResourceManager.GetString("ORIENTATIONDESIGNREPORT", resourceCulture);
            }
        }

        public static string OSB {
            get {
                return ResourceManager.GetString("OSB", resourceCulture);
            }
        }

        public static string OSBSPECIFICFACTORS {
            get {
                return ResourceManager.GetString("OSBSPECIFICFACTORS", resourceCulture);
            }
        }

        public static string OTHER {
            get {
                return ResourceManager.GetString("OTHER", resourceCulture);
            }
        }

        public static string OVERALLBEAMSLOPE {
            get {
                return ResourceManager.GetString("OVERALLBEAMSLOPE", resourceCulture);
            }
        }

        public static string OVERHANG {
            get {
                return ResourceManager.GetString("OVERHANG", resourceCulture);
            }
        }

        public static string OVERHANGO {
            get {
                return ResourceManager.GetString("OVERHANGO", resourceCulture);
            }
        }

        public static string PAGEDOFD {
            get {
                return ResourceManager.GetString("PAGEDOFD", resourceCulture);
            }
        }

        public static string PAGESETUP {
            get {
                return ResourceManager.GetString("PAGESETUP", resourceCulture);
            }
        }

        public static string PAPER {
            get {
                return ResourceManager.GetString("PAPER", resourceCulture);
            }
        }

        public static string PART {
            get {
                return ResourceManager.GetString("PART", resourceCulture);
            }
        }

        public static string PART4 {
            get {
                return ResourceManager.GetString("PART4", resourceCulture);
            }
        }

        public static string PART42 {
            get {
                return ResourceManager.GetString("PART42", resourceCulture);
            }
        }

        public static string PART9 {
            get {
                return ResourceManager.GetString("PART9", resourceCulture);
            }
        }

        public static string PART92 {
            get {
                return ResourceManager.GetString("PART92", resourceCulture);
            }
        }

        public static string PARTCODE {
            get {
                return ResourceManager.GetString("PARTCODE", resourceCulture);
            }
        }

        public static string PARTIALFACTORFORIJOISTSBYSTRENGTHLIMITSTATES {
            get {
                return ResourceManager.GetString("PARTIALFACTORFORIJOISTSBYSTRENGTHLIMITSTATES", resourceCulture);
            }
        }

        public static string PARTIALFACTORFORNONIJOISTPRODUCTSALLSTRENGTHLIMITSTATES {
            get {
                return ResourceManager.GetString("PARTIALFACTORFORNONIJOISTPRODUCTSALLSTRENGTHLIMITSTATES", resourceCulture);
            }
        }

        public static string PARTITION {
            get {
                return ResourceManager.GetString("PARTITION", resourceCulture);
            }
        }

        public static string PARTITIONAREALOADLBFT2 {
            get {
                return ResourceManager.GetString("PARTITIONAREALOADLBFT2", resourceCulture);
            }
        }

        public static string PARTITIONLOAD {
            get {
                return ResourceManager.GetString("PARTITIONLOAD", resourceCulture);
            }
        }

        public static string PASSED {
            get {
                return ResourceManager.GetString("PASSED", resourceCulture);
            }
        }

        public static string PASSEDWITHCAUTIONS {
            get {
                return ResourceManager.GetString("PASSEDWITHCAUTIONS", resourceCulture);
            }
        }

        public static string PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD", resourceCulture);
            }
        }

        public static string PASSWORDTYPE {
            get {
                return ResourceManager.GetString("PASSWORDTYPE", resourceCulture);
            }
        }

        public static string PASTE {
            get {
                return ResourceManager.GetString("PASTE", resourceCulture);
            }
        }

        public static string PASTELINEARLOAD {
            get {
                return ResourceManager.GetString("PASTELINEARLOAD", resourceCulture);
            }
        }

        public static string PASTELINEARLOAD2 {
            get {
                return ResourceManager.GetString("PASTELINEARLOAD2", resourceCulture);
            }
        }

        public static string PASTEPOINTLOAD {
            get {
                return ResourceManager.GetString("PASTEPOINTLOAD", resourceCulture);
            }
        }

        public static string PASTEPOINTLOADLBS {
            get {
                return ResourceManager.GetString("PASTEPOINTLOADLBS", resourceCulture);
            }
        }

        public static string PDFOPTIONS {
            get {
                return ResourceManager.GetString("PDFOPTIONS", resourceCulture);
            }
        }

        public static string PERFORMANCEMODIFIERS {
            get {
                return ResourceManager.GetString("PERFORMANCEMODIFIERS", resourceCulture);
            }
        }

        public static string PERM {
            get {
                return ResourceManager.GetString("PERM", resourceCulture);
            }
        }

        public static string PERMANENT {
            get {
                return ResourceManager.GetString("PERMANENT", resourceCulture);
            }
        }

        public static string PERMANENTLOAD {
            get {
                return ResourceManager.GetString("PERMANENTLOAD", resourceCulture);
            }
        }

        public static string PHONE8004055969FAX2083315883 {
            get {
                return ResourceManager.GetString("PHONE8004055969FAX2083315883", resourceCulture);
            }
        }

        public static string PHONENUMBER {
            get {
                return ResourceManager.GetString("PHONENUMBER", resourceCulture);
            }
        }

        public static string PLASTER {
            get {
                return ResourceManager.GetString("PLASTER", resourceCulture);
            }
        }

        public static string PLASTERBOARDCEILINGFIXEDDIRECTLYTOJOIST {
            get {
                return ResourceManager.GetString("PLASTERBOARDCEILINGFIXEDDIRECTLYTOJOIST", resourceCulture);
            }
        }

        public static string PLASTERBOARDCEILINGFIXEDVIARESILIANTBARS {
            get {
                return ResourceManager.GetString("PLASTERBOARDCEILINGFIXEDVIARESILIANTBARS", resourceCulture);
            }
        }

        public static string PLASTERCEILING {
            get {
                return ResourceManager.GetString("PLASTERCEILING", resourceCulture);
            }
        }

        public static string PLEASECHECKTHEBOISECASCADEPRODUCTGUIDESFORADDITIONALINFORMATIONWHICHMAYAFFE {
            get {
                return ResourceManager.GetString("PLEASECHECKTHEBOISECASCADEPRODUCTGUIDESFORADDITIONALINFORMATIONWHICHMAYAFFE", resourceCulture);
            }
        }

        public static string PLEASEENTERABEARINGLENGTHOFATLEAST0 {
            get {
                return ResourceManager.GetString("PLEASEENTERABEARINGLENGTHOFATLEAST0", resourceCulture);
            }
        }

        public static string PLEASEENTERATRIBUTARYVALUEOFATLEASTS {
            get {
                return ResourceManager.GetString("PLEASEENTERATRIBUTARYVALUEOFATLEASTS", resourceCulture);
            }
        }

        public static string PLEASENOTETHATNOTALLPRODUCTSAREREADILYAVAILABLEINALLAREASCHECKWITHYOURSUPPL {
            get {
                return ResourceManager.GetString("PLEASENOTETHATNOTALLPRODUCTSAREREADILYAVAILABLEINALLAREASCHECKWITHYOURSUPPL", resourceCulture);
            }
        }

        public static string PLEASEREDUCEEITHERTHEWIDTHORTHEDEPTH {
            get {
                return ResourceManager.GetString("PLEASEREDUCEEITHERTHEWIDTHORTHEDEPTH", resourceCulture);
            }
        }

        public static string PLEASESELECTADEFAULTPRODUCTORUNCHECKTHEDEFAULTPRODUCTCHECKBOX {
            get {
                return ResourceManager.GetString("PLEASESELECTADEFAULTPRODUCTORUNCHECKTHEDEFAULTPRODUCTCHECKBOX", resourceCulture);
            }
        }

        public static string PLIES {
            get {
                return ResourceManager.GetString("PLIES", resourceCulture);
            }
        }

        public static string PLUMBCUT {
            get {
                return ResourceManager.GetString("PLUMBCUT", resourceCulture);
            }
        }

        public static string POINTFRONTBACK {
            get {
                return ResourceManager.GetString("POINTFRONTBACK", resourceCulture);
            }
        }

        public static string POINTLEFTRIGHT {
            get {
                return ResourceManager.GetString("POINTLEFTRIGHT", resourceCulture);
            }
        }

        public static string POINTLOAD {
            get {
                return ResourceManager.GetString("POINTLOAD", resourceCulture);
            }
        }

        public static string POINTLOADFRONTBACK {
            get {
                return ResourceManager.GetString("POINTLOADFRONTBACK", resourceCulture);
            }
        }

        public static string POINTLOADKN {
            get {
                return ResourceManager.GetString("POINTLOADKN", resourceCulture);
            }
        }

        public static string POINTLOADLBS {
            get {
                return ResourceManager.GetString("POINTLOADLBS", resourceCulture);
            }
        }

        public static string POINTLOADLEFTRIGHT {
            get {
                return ResourceManager.GetString("POINTLOADLEFTRIGHT", resourceCulture);
            }
        }

        public static string POINTOFINTEREST {
            get {
                return ResourceManager.GetString("POINTOFINTEREST", resourceCulture);
            }
        }

        public static string PORTRAIT {
            get {
                return ResourceManager.GetString("PORTRAIT", resourceCulture);
            }
        }

        public static string POSMOMENT_CONTROLS {
            get {
                return ResourceManager.GetString("POSMOMENT_CONTROLS", resourceCulture);
            }
        }

        public static string POSMOMENT_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("POSMOMENT_ENGINEERINGVIEW", resourceCulture);
            }
        }

        public static string POSMOMENT_PROJECTTAB {
            get {
                return ResourceManager.GetString("POSMOMENT_PROJECTTAB", resourceCulture);
            }
        }

        public static string POST {
            get {
                return ResourceManager.GetString("POST", resourceCulture);
            }
        }

        public static string POSTALCODE {
            get {
                return ResourceManager.GetString("POSTALCODE", resourceCulture);
            }
        }
    }
}
