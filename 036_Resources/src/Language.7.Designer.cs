namespace Resources {
    using System;
    
    
    public partial class Language {
        
        /// <summary>
        ///   Looks up a localized string similar to A postal code is required..
        /// </summary>
        public static string POSTALCODEISREQUIRED {
            get {
                return ResourceManager.GetString("POSTALCODEISREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal Code.
        /// </summary>
        public static string POSTCODE {
            get {
                return ResourceManager.GetString("POSTCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for the postal line of an address.
        /// </summary>
        public static string POSTDISASTER {
            get {
                return ResourceManager.GetString("POSTDISASTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prefixes.
        /// </summary>
        public static string PREFIXES {
            get {
                return ResourceManager.GetString("PREFIXES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The prefix length must be less than 30 characters..
        /// </summary>
        public static string PREFIXLENGTHMUSTBELESSTHAN30CHARACTERS {
            get {
                return ResourceManager.GetString("PREFIXLENGTHMUSTBELESSTHAN30CHARACTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The prefix must be at least one character long..
        /// </summary>
        public static string PREFIXMUSTBEATLEAST1CHARACTER {
            get {
                return ResourceManager.GetString("PREFIXMUSTBEATLEAST1CHARACTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The prefix must not contain the following invalid characters: .
        /// </summary>
        public static string PREFIXMUSTNOTCONTAININVALIDCHARS {
            get {
                return ResourceManager.GetString("PREFIXMUSTNOTCONTAININVALIDCHARS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preserve treatment.
        /// </summary>
        public static string PRESERVETREATMENT {
            get {
                return ResourceManager.GetString("PRESERVETREATMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press OK to delete {0} from the project..
        /// </summary>
        public static string PRESSOKTODELETE1FROMTHEPROJECT {
            get {
                return ResourceManager.GetString("PRESSOKTODELETE1FROMTHEPROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press OK to delete the folder &apos;{0}&apos; and all of the design it contains..
        /// </summary>
        public static string PRESSOKTODELETETHEFOLDER1ANDALLOFTHEDESIGNITCONTAINS {
            get {
                return ResourceManager.GetString("PRESSOKTODELETETHEFOLDER1ANDALLOFTHEDESIGNITCONTAINS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Yes to create a new {0} based on {1} or No to create a new design with default settings..
        /// </summary>
        public static string PRESSYESTOCREATEANEW1BASEDON2ORNOTOCREATEANEWDESIGNWITHDEFAULTSETTINGS {
            get {
                return ResourceManager.GetString("PRESSYESTOCREATEANEW1BASEDON2ORNOTOCREATEANEWDESIGNWITHDEFAULTSETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string PRINT {
            get {
                return ResourceManager.GetString("PRINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer :.
        /// </summary>
        public static string PRINTER {
            get {
                return ResourceManager.GetString("PRINTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer driver: .
        /// </summary>
        public static string PRINTERDRIVER {
            get {
                return ResourceManager.GetString("PRINTERDRIVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer port: .
        /// </summary>
        public static string PRINTERPORT {
            get {
                return ResourceManager.GetString("PRINTERPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PrintPreview.
        /// </summary>
        public static string PRINTPREVIEW {
            get {
                return ResourceManager.GetString("PRINTPREVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Project.
        /// </summary>
        public static string PRINTPROJECT {
            get {
                return ResourceManager.GetString("PRINTPROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer :.
        /// </summary>
        public static string PRINTTOFILE {
            get {
                return ResourceManager.GetString("PRINTTOFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRM.
        /// </summary>
        public static string PRM {
            get {
                return ResourceManager.GetString("PRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string PRODUCT {
            get {
                return ResourceManager.GetString("PRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Data.
        /// </summary>
        public static string PRODUCTDATA {
            get {
                return ResourceManager.GetString("PRODUCTDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Data Factored Resistance.
        /// </summary>
        public static string PRODUCTDATAFACTOREDRESISTANCE {
            get {
                return ResourceManager.GetString("PRODUCTDATAFACTOREDRESISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product ID.
        /// </summary>
        public static string PRODUCTID {
            get {
                return ResourceManager.GetString("PRODUCTID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Length.
        /// </summary>
        public static string PRODUCTLENGTH {
            get {
                return ResourceManager.GetString("PRODUCTLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Name.
        /// </summary>
        public static string PRODUCTNAME {
            get {
                return ResourceManager.GetString("PRODUCTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product name for ceiling - 5/8&quot; gypsum board screwed to floor framing..
        /// </summary>
        public static string PRODUCTNAMECEILING {
            get {
                return ResourceManager.GetString("PRODUCTNAMECEILING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Names.
        /// </summary>
        public static string PRODUCTNAMES {
            get {
                return ResourceManager.GetString("PRODUCTNAMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product names for subflooring - OSB screwed to floor framing or plasterboard nailed to floor framing..
        /// </summary>
        public static string PRODUCTNAMESUBFLOORINGOSBORPLASTERBOARD {
            get {
                return ResourceManager.GetString("PRODUCTNAMESUBFLOORINGOSBORPLASTERBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products ... .
        /// </summary>
        public static string PRODUCTS {
            get {
                return ResourceManager.GetString("PRODUCTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot analyze since no product types are selected.
        ///Check selections in the Resources window..
        /// </summary>
        public static string PRODUCTSCANNOTANALYZENOPRODUCTSELECTED {
            get {
                return ResourceManager.GetString("PRODUCTSCANNOTANALYZENOPRODUCTSELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product version.
        /// </summary>
        public static string PRODUCTVERSION {
            get {
                return ResourceManager.GetString("PRODUCTVERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string PROJECT {
            get {
                return ResourceManager.GetString("PROJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project information.
        /// </summary>
        public static string PROJECTINFO {
            get {
                return ResourceManager.GetString("PROJECTINFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Information.
        /// </summary>
        public static string PROJECTINFORMATION {
            get {
                return ResourceManager.GetString("PROJECTINFORMATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Manager .
        /// </summary>
        public static string PROJECTMANAGER {
            get {
                return ResourceManager.GetString("PROJECTMANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Name.
        /// </summary>
        public static string PROJECTNAME {
            get {
                return ResourceManager.GetString("PROJECTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Notes .
        /// </summary>
        public static string PROJECTNOTES {
            get {
                return ResourceManager.GetString("PROJECTNOTES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string PROJECTS {
            get {
                return ResourceManager.GetString("PROJECTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects per year.
        /// </summary>
        public static string PROJECTSPERYEAR {
            get {
                return ResourceManager.GetString("PROJECTSPERYEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Type.
        /// </summary>
        public static string PROJECTTYPE {
            get {
                return ResourceManager.GetString("PROJECTTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project Window.
        /// </summary>
        public static string PROJECTWINDOW {
            get {
                return ResourceManager.GetString("PROJECTWINDOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project window always on top.
        /// </summary>
        public static string PROJECTWINDOWALWAYSONTOP {
            get {
                return ResourceManager.GetString("PROJECTWINDOWALWAYSONTOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties... .
        /// </summary>
        public static string PROPERTIES {
            get {
                return ResourceManager.GetString("PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property.
        /// </summary>
        public static string PROPERTY {
            get {
                return ResourceManager.GetString("PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Province / Territory.
        /// </summary>
        public static string PROVINCE {
            get {
                return ResourceManager.GetString("PROVINCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRT.
        /// </summary>
        public static string PRT {
            get {
                return ResourceManager.GetString("PRT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Qty.
        /// </summary>
        public static string QTY {
            get {
                return ResourceManager.GetString("QTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to quadruple.
        /// </summary>
        public static string QUADRUPLE {
            get {
                return ResourceManager.GetString("QUADRUPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quintuple.
        /// </summary>
        public static string QUINTUPLE {
            get {
                return ResourceManager.GetString("QUINTUPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to R.
        /// </summary>
        public static string R {
            get {
                return ResourceManager.GetString("R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius.
        /// </summary>
        public static string RADIUS {
            get {
                return ResourceManager.GetString("RADIUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rafter.
        /// </summary>
        public static string RAFTER {
            get {
                return ResourceManager.GetString("RAFTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rafter Slope.
        /// </summary>
        public static string RAFTERSLOPE {
            get {
                return ResourceManager.GetString("RAFTERSLOPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction.
        /// </summary>
        public static string REACTION {
            get {
                return ResourceManager.GetString("REACTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction b/d.
        /// </summary>
        public static string REACTIONBD {
            get {
                return ResourceManager.GetString("REACTIONBD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction from.
        /// </summary>
        public static string REACTIONFROM {
            get {
                return ResourceManager.GetString("REACTIONFROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction from 0 at bearing 1.
        /// </summary>
        public static string REACTIONFROM0ATBEARING1 {
            get {
                return ResourceManager.GetString("REACTIONFROM0ATBEARING1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reactions as a total.
        /// </summary>
        public static string REACTIONSASTOTAL {
            get {
                return ResourceManager.GetString("REACTIONSASTOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reactions in lineal units:.
        /// </summary>
        public static string REACTIONSINLINEALUNITS {
            get {
                return ResourceManager.GetString("REACTIONSINLINEALUNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reaction Summary - Down / Uplift.
        /// </summary>
        public static string REACTIONSUMMARYDOWNUPLIFT {
            get {
                return ResourceManager.GetString("REACTIONSUMMARYDOWNUPLIFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rect..
        /// </summary>
        public static string RECT {
            get {
                return ResourceManager.GetString("RECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangular.
        /// </summary>
        public static string RECTANGULAR {
            get {
                return ResourceManager.GetString("RECTANGULAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangular Hole.
        /// </summary>
        public static string RECTANGULARHOLE {
            get {
                return ResourceManager.GetString("RECTANGULARHOLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Redwood.
        /// </summary>
        public static string REDWOOD {
            get {
                return ResourceManager.GetString("REDWOOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to REF.
        /// </summary>
        public static string REF {
            get {
                return ResourceManager.GetString("REF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference to right.
        /// </summary>
        public static string REFERENCERIGHT {
            get {
                return ResourceManager.GetString("REFERENCERIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference to top.
        /// </summary>
        public static string REFERENCETOP {
            get {
                return ResourceManager.GetString("REFERENCETOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Region.
        /// </summary>
        public static string REGION {
            get {
                return ResourceManager.GetString("REGION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A region is required..
        /// </summary>
        public static string REGIONISREQUIRED {
            get {
                return ResourceManager.GetString("REGIONISREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reliability normalization.
        /// </summary>
        public static string RELIABILITYNORMALIZATION {
            get {
                return ResourceManager.GetString("RELIABILITYNORMALIZATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload defaults.
        /// </summary>
        public static string RELOADDEFAULTS {
            get {
                return ResourceManager.GetString("RELOADDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload installed defaults.
        /// </summary>
        public static string RELOADINSTALLEDDEFAULTS {
            get {
                return ResourceManager.GetString("RELOADINSTALLEDDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reload system defaults.
        /// </summary>
        public static string RELOADSYSTEMDEFAULTS {
            get {
                return ResourceManager.GetString("RELOADSYSTEMDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove customer.
        /// </summary>
        public static string REMOVECUSTOMER {
            get {
                return ResourceManager.GetString("REMOVECUSTOMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string RENAME {
            get {
                return ResourceManager.GetString("RENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repetitive.
        /// </summary>
        public static string REPETITIVE {
            get {
                return ResourceManager.GetString("REPETITIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repetitive Member.
        /// </summary>
        public static string REPETITIVEMEMBER {
            get {
                return ResourceManager.GetString("REPETITIVEMEMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repetitives.
        /// </summary>
        public static string REPETITIVES {
            get {
                return ResourceManager.GetString("REPETITIVES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        public static string REPORT {
            get {
                return ResourceManager.GetString("REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report generation error.
        /// </summary>
        public static string REPORTGENERATIONERROR {
            get {
                return ResourceManager.GetString("REPORTGENERATIONERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report View.
        /// </summary>
        public static string REPORTVIEW {
            get {
                return ResourceManager.GetString("REPORTVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Required.
        /// </summary>
        public static string REQUIRED {
            get {
                return ResourceManager.GetString("REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string RESET {
            get {
                return ResourceManager.GetString("RESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset defaults.
        /// </summary>
        public static string RESETDEFAULTS {
            get {
                return ResourceManager.GetString("RESETDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset testing defaults.
        /// </summary>
        public static string RESETTESTINGDEFAULTS {
            get {
                return ResourceManager.GetString("RESETTESTINGDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset to system defaults.
        /// </summary>
        public static string RESETTOSYSTEMDEFAULTS {
            get {
                return ResourceManager.GetString("RESETTOSYSTEMDEFAULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resistance.
        /// </summary>
        public static string RESISTANCE {
            get {
                return ResourceManager.GetString("RESISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resistance factor, phi, has been applied to all presented results per CSA 086-01..
        /// </summary>
        public static string RESISTANCEFACTORPHIHASBEENAPPLIEDTOALLPRESENTEDRESULTSPERCSA086 {
            get {
                return ResourceManager.GetString("RESISTANCEFACTORPHIHASBEENAPPLIEDTOALLPRESENTEDRESULTSPERCSA086", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string RESULTS {
            get {
                return ResourceManager.GetString("RESULTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse direction.
        /// </summary>
        public static string REVERSEDIRECTION {
            get {
                return ResourceManager.GetString("REVERSEDIRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right.
        /// </summary>
        public static string RIGHT {
            get {
                return ResourceManager.GetString("RIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Cantilever.
        /// </summary>
        public static string RIGHTCANTILEVER {
            get {
                return ResourceManager.GetString("RIGHTCANTILEVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right cantilever.
        /// </summary>
        public static string RIGHTCANTS {
            get {
                return ResourceManager.GetString("RIGHTCANTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rim.
        /// </summary>
        public static string RIM {
            get {
                return ResourceManager.GetString("RIM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LL.
        /// </summary>
        public static string RLL {
            get {
                return ResourceManager.GetString("RLL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Beam.
        /// </summary>
        public static string ROOFBEAM {
            get {
                return ResourceManager.GetString("ROOFBEAM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Header.
        /// </summary>
        public static string ROOFHEADER {
            get {
                return ResourceManager.GetString("ROOFHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Live.
        /// </summary>
        public static string ROOFLIVE {
            get {
                return ResourceManager.GetString("ROOFLIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof live load.
        /// </summary>
        public static string ROOFLIVELOAD {
            get {
                return ResourceManager.GetString("ROOFLIVELOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof pitch P.
        /// </summary>
        public static string ROOFPITCHP {
            get {
                return ResourceManager.GetString("ROOFPITCHP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Slope.
        /// </summary>
        public static string ROOFSLOPE {
            get {
                return ResourceManager.GetString("ROOFSLOPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roof Trimmer.
        /// </summary>
        public static string ROOFTRIMMER {
            get {
                return ResourceManager.GetString("ROOFTRIMMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Product.
        /// </summary>
        public static string ROTATEPRODUCT {
            get {
                return ResourceManager.GetString("ROTATEPRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate R Product.
        /// </summary>
        public static string ROTATERPRODUCT {
            get {
                return ResourceManager.GetString("ROTATERPRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rough.
        /// </summary>
        public static string ROUGH {
            get {
                return ResourceManager.GetString("ROUGH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rows.
        /// </summary>
        public static string ROWS {
            get {
                return ResourceManager.GetString("ROWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run.
        /// </summary>
        public static string RUN {
            get {
                return ResourceManager.GetString("RUN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run Best.
        /// </summary>
        public static string RUNBEST {
            get {
                return ResourceManager.GetString("RUNBEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run best analysis.
        /// </summary>
        public static string RUNBESTANALYSIS {
            get {
                return ResourceManager.GetString("RUNBESTANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run garage floor analysis.
        /// </summary>
        public static string RUNGARAGEFLOORANALYSIS {
            get {
                return ResourceManager.GetString("RUNGARAGEFLOORANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run Safe Load analysis..
        /// </summary>
        public static string RUNSAFELOADANALYSIS {
            get {
                return ResourceManager.GetString("RUNSAFELOADANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safe Load.
        /// </summary>
        public static string SAFELOAD {
            get {
                return ResourceManager.GetString("SAFELOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string SAVE {
            get {
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save analysis.
        /// </summary>
        public static string SAVEANALYSIS {
            get {
                return ResourceManager.GetString("SAVEANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        public static string SAVEAS {
            get {
                return ResourceManager.GetString("SAVEAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as default.
        /// </summary>
        public static string SAVEASDEFAULT {
            get {
                return ResourceManager.GetString("SAVEASDEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as project attachment.
        /// </summary>
        public static string SAVEASPROJECTATTACHMENT {
            get {
                return ResourceManager.GetString("SAVEASPROJECTATTACHMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as system default.
        /// </summary>
        public static string SAVEASSYSTEMDEFAULT {
            get {
                return ResourceManager.GetString("SAVEASSYSTEMDEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save to file.
        /// </summary>
        public static string SAVETOFILE {
            get {
                return ResourceManager.GetString("SAVETOFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sc CANNOT SUPPORT A LOAD OF 0.00 LINEAL FEET OR MORE SINCE THE REQUIRED END AND intermediate bearing length, Bs, would be 3 INCHES OR MORE. CHOOSE OTHER OPTIONS OR ADD COLUMNS AS BEARING CAUTIONS SUGGEST..
        /// </summary>
        public static string SCANNOTSUPPORTALOADOFS_BEARINGCAUTIONS {
            get {
                return ResourceManager.GetString("SCANNOTSUPPORTALOADOFS_BEARINGCAUTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sc centres.
        /// </summary>
        public static string SCENTRES {
            get {
                return ResourceManager.GetString("SCENTRES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sc column FREESTANDING.
        /// </summary>
        public static string SCOLUMNFREESTANDING {
            get {
                return ResourceManager.GetString("SCOLUMNFREESTANDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sc column IN CORNER.
        /// </summary>
        public static string SCOLUMNINCORNER {
            get {
                return ResourceManager.GetString("SCOLUMNINCORNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sc column IN WALL.
        /// </summary>
        public static string SCOLUMNINWALL {
            get {
                return ResourceManager.GetString("SCOLUMNINWALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *** This c contains a long cantilever that requires a password. If you have a valid cantilever password, please visit the support site and let us know. ***
        ///
        ///(Delete this message and this line once Techspan has contacted you with the direction / guidance of the issue).
        /// </summary>
        public static string SCONTAINSALONGCANTILEVERTHATREQUIRESAPASSWORDIFYOUHAVEAVALIDCANTILEVERPASSW {
            get {
                return ResourceManager.GetString("SCONTAINSALONGCANTILEVERTHATREQUIRESAPASSWORDIFYOUHAVEAVALIDCANTILEVERPASSW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screw fastener manufacturer.
        /// </summary>
        public static string SCREWFASTENERMANUFACTURER {
            get {
                return ResourceManager.GetString("SCREWFASTENERMANUFACTURER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screw manufacturer.
        /// </summary>
        public static string SCREWMANUFACTURER {
            get {
                return ResourceManager.GetString("SCREWMANUFACTURER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screws.
        /// </summary>
        public static string SCREWS {
            get {
                return ResourceManager.GetString("SCREWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screw schedule applies to both sides of the member..
        /// </summary>
        public static string SCREWSCHEDULEAPPLIESTOBOTHSIDESOFTHEMEMBER {
            get {
                return ResourceManager.GetString("SCREWSCHEDULEAPPLIESTOBOTHSIDESOFTHEMEMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This string is the printer driver/device to print to. You can leave this blank to use the system default printer. You can also enter the printer driver name only to print to a system defined printer based on the driver..
        /// </summary>
        public static string SDRIVER {
            get {
                return ResourceManager.GetString("SDRIVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is the folder to save all printed outputs. If blank, we will use the users /My Documents/Techspan folder or everything prints to the default printer..
        /// </summary>
        public static string SDRIVERPATH {
            get {
                return ResourceManager.GetString("SDRIVERPATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least two holes to group..
        /// </summary>
        public static string SELECTATLEASTTWOHOLESTOGROUP {
            get {
                return ResourceManager.GetString("SELECTATLEASTTWOHOLESTOGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to selected product.
        /// </summary>
        public static string SELECTEDPRODUCT {
            get {
                return ResourceManager.GetString("SELECTEDPRODUCT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected product header width has to be greater than 2.58 &quot; to be used with selected hanger..
        /// </summary>
        public static string SELECTEDPRODUCTHEADERWIDTHHASTOBEGREATERTHAN258TOBEUSEDWITHSELECTEDHANGER {
            get {
                return ResourceManager.GetString("SELECTEDPRODUCTHEADERWIDTHHASTOBEGREATERTHAN258TOBEUSEDWITHSELECTEDHANGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select end bearings.
        /// </summary>
        public static string SELECTENDBEARINGS {
            get {
                return ResourceManager.GetString("SELECTENDBEARINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Hanger.
        /// </summary>
        public static string SELECTHANGER {
            get {
                return ResourceManager.GetString("SELECTHANGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select interior bearings.
        /// </summary>
        public static string SELECTINTERIORBEARINGS {
            get {
                return ResourceManager.GetString("SELECTINTERIORBEARINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select inventory scheme.
        /// </summary>
        public static string SELECTINVENTORYSCHEME {
            get {
                return ResourceManager.GetString("SELECTINVENTORYSCHEME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to.
        /// </summary>
        public static string SENDTO {
            get {
                return ResourceManager.GetString("SENDTO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to (test).
        /// </summary>
        public static string SENDTOTEST {
            get {
                return ResourceManager.GetString("SENDTOTEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series.
        /// </summary>
        public static string SERIES {
            get {
                return ResourceManager.GetString("SERIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series 10.
        /// </summary>
        public static string SERIES10 {
            get {
                return ResourceManager.GetString("SERIES10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series 1000.
        /// </summary>
        public static string SERIES1000 {
            get {
                return ResourceManager.GetString("SERIES1000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serviceability limit states.
        /// </summary>
        public static string SERVICEABILITYLIMITSTATES {
            get {
                return ResourceManager.GetString("SERVICEABILITYLIMITSTATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Class.
        /// </summary>
        public static string SERVICECLASS {
            get {
                return ResourceManager.GetString("SERVICECLASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class 1.
        /// </summary>
        public static string SERVICECLASS1 {
            get {
                return ResourceManager.GetString("SERVICECLASS1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dry.
        /// </summary>
        public static string SERVICECLASS1_COMBOBOX {
            get {
                return ResourceManager.GetString("SERVICECLASS1_COMBOBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class 1 (floors L/360, roofs L/180).
        /// </summary>
        public static string SERVICECLASS1_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("SERVICECLASS1_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class 2.
        /// </summary>
        public static string SERVICECLASS2 {
            get {
                return ResourceManager.GetString("SERVICECLASS2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wet.
        /// </summary>
        public static string SERVICECLASS2_COMBOBOX {
            get {
                return ResourceManager.GetString("SERVICECLASS2_COMBOBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service lass 2 (floors L/240, roofs L/120).
        /// </summary>
        public static string SERVICECLASS2_ENGINEERINGVIEW {
            get {
                return ResourceManager.GetString("SERVICECLASS2_ENGINEERINGVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class factor for I _Joist deflections.
        /// </summary>
        public static string SERVICECLASSFACTORFORIJOISTDEFLECTIONS {
            get {
                return ResourceManager.GetString("SERVICECLASSFACTORFORIJOISTDEFLECTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class factor for LVL and glulam and solid sawn deflections.
        /// </summary>
        public static string SERVICECLASSFACTORFORLVLGLULAMSOLIDSAWNDEFLECTIONS {
            get {
                return ResourceManager.GetString("SERVICECLASSFACTORFORLVLGLULAMSOLIDSAWNDEFLECTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service class factor for OSB deflections .
        /// </summary>
        public static string SERVICECLASSFACTORFOROSBDEFLECTIONS {
            get {
                return ResourceManager.GetString("SERVICECLASSFACTORFOROSBDEFLECTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Condition.
        /// </summary>
        public static string SERVICECONDITION {
            get {
                return ResourceManager.GetString("SERVICECONDITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dry, Normal, Wet.
        /// </summary>
        public static string SERVICECONDITION_COMBO {
            get {
                return ResourceManager.GetString("SERVICECONDITION_COMBO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to set coss.
        /// </summary>
        public static string SETOCS {
            get {
                return ResourceManager.GetString("SETOCS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Tributary.
        /// </summary>
        public static string SETTRIBUTARY {
            get {
                return ResourceManager.GetString("SETTRIBUTARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shape.
        /// </summary>
        public static string SHAPE {
            get {
                return ResourceManager.GetString("SHAPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear.
        /// </summary>
        public static string SHEAR {
            get {
                return ResourceManager.GetString("SHEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear left.
        /// </summary>
        public static string SHEARLEFT {
            get {
                return ResourceManager.GetString("SHEARLEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Receiving End.
        /// </summary>
        public static string SHEARRED {
            get {
                return ResourceManager.GetString("SHEARRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Rec End Left.
        /// </summary>
        public static string SHEARREDLEFT {
            get {
                return ResourceManager.GetString("SHEARREDLEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear Rec End Right.
        /// </summary>
        public static string SHEARREDRIGHT {
            get {
                return ResourceManager.GetString("SHEARREDRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear right.
        /// </summary>
        public static string SHEARRIGHT {
            get {
                return ResourceManager.GetString("SHEARRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shear strengths.
        /// </summary>
        public static string SHEARSTRENGTHS {
            get {
                return ResourceManager.GetString("SHEARSTRENGTHS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing.
        /// </summary>
        public static string SHEATHING {
            get {
                return ResourceManager.GetString("SHEATHING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing Below Front Back.
        /// </summary>
        public static string SHEATHINGBELOWFRONTBACK {
            get {
                return ResourceManager.GetString("SHEATHINGBELOWFRONTBACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheathing below right left.
        /// </summary>
        public static string SHEATHINGBELOWLEFTRIGHT {
            get {
                return ResourceManager.GetString("SHEATHINGBELOWLEFTRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short Snow.
        /// </summary>
        public static string SHORTSNOW {
            get {
                return ResourceManager.GetString("SHORTSNOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short Term.
        /// </summary>
        public static string SHORTTERM {
            get {
                return ResourceManager.GetString("SHORTTERM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short term load (incl. snow).
        /// </summary>
        public static string SHORTTERMLOAD {
            get {
                return ResourceManager.GetString("SHORTTERMLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short term snow load.
        /// </summary>
        public static string SHORTTERMSNOW {
            get {
                return ResourceManager.GetString("SHORTTERMSNOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all.
        /// </summary>
        public static string SHOWALL {
            get {
                return ResourceManager.GetString("SHOWALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all member windows.
        /// </summary>
        public static string SHOWALLMEMBERWINDOWS {
            get {
                return ResourceManager.GetString("SHOWALLMEMBERWINDOWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Bearing Size.
        /// </summary>
        public static string SHOWBEARINGSIZE {
            get {
                return ResourceManager.GetString("SHOWBEARINGSIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show help ID.
        /// </summary>
        public static string SHOWHELPID {
            get {
                return ResourceManager.GetString("SHOWHELPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show help IDs.
        /// </summary>
        public static string SHOWHELPIDS {
            get {
                return ResourceManager.GetString("SHOWHELPIDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show intro dialog.
        /// </summary>
        public static string SHOWINTRODIALOG {
            get {
                return ResourceManager.GetString("SHOWINTRODIALOG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show only preferred fasteners*.
        /// </summary>
        public static string SHOWONLYPREFERREDFASTENERS {
            get {
                return ResourceManager.GetString("SHOWONLYPREFERREDFASTENERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Product Browser.
        /// </summary>
        public static string SHOWPRODUCTBROWSER {
            get {
                return ResourceManager.GetString("SHOWPRODUCTBROWSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show reactions as a total.
        /// </summary>
        public static string SHOWREACTIONSASTOTAL {
            get {
                return ResourceManager.GetString("SHOWREACTIONSASTOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show stock chooser.
        /// </summary>
        public static string SHOWSTOCKCHOOSER {
            get {
                return ResourceManager.GetString("SHOWSTOCKCHOOSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SI.
        /// </summary>
        public static string SI {
            get {
                return ResourceManager.GetString("SI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Side load.
        /// </summary>
        public static string SIDELOAD {
            get {
                return ResourceManager.GetString("SIDELOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simetric.
        /// </summary>
        public static string SIMETRIC {
            get {
                return ResourceManager.GetString("SIMETRIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simple hip.
        /// </summary>
        public static string SIMPLEHIP {
            get {
                return ResourceManager.GetString("SIMPLEHIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simple hip beam lengths, depths and durations.
        /// </summary>
        public static string SIMPLEHIPBEAMLENGTHSDEPTHSDURATIONS {
            get {
                return ResourceManager.GetString("SIMPLEHIPBEAMLENGTHSDEPTHSDURATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simple hip loads, SDs and Ss.
        /// </summary>
        public static string SIMPLEHIPLOADSSDSOS {
            get {
                return ResourceManager.GetString("SIMPLEHIPLOADSSDSOS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simpson Strong Tie.
        /// </summary>
        public static string SIMPSONSTRONGTIEINC {
            get {
                return ResourceManager.GetString("SIMPSONSTRONGTIEINC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single.
        /// </summary>
        public static string SINGLE {
            get {
                return ResourceManager.GetString("SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single 1.25&quot;VERSALAM with depth of 2 or 3&quot; shall be loaded equally from both sides and should not be..
        /// </summary>
        public static string SINGLE1VERSALAMWITHDEPTHOF2OR3SHALLBELOADEDEQUALLYFROMBOTHSIDESANDSHOULDNOT {
            get {
                return ResourceManager.GetString("SINGLE1VERSALAMWITHDEPTHOF2OR3SHALLBELOADEDEQUALLYFROMBOTHSIDESANDSHOULDNOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string SIZE {
            get {
                return ResourceManager.GetString("SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skew.
        /// </summary>
        public static string SKEW {
            get {
                return ResourceManager.GetString("SKEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skew Type.
        /// </summary>
        public static string SKEWTYPE {
            get {
                return ResourceManager.GetString("SKEWTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SL.
        /// </summary>
        public static string SL {
            get {
                return ResourceManager.GetString("SL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLENDERNESS RATIO.
        /// </summary>
        public static string SLENDERNESSRATIO {
            get {
                return ResourceManager.GetString("SLENDERNESSRATIO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slenderness ratio controls.
        /// </summary>
        public static string SLENDERNESSRATIO_CONTROLS {
            get {
                return ResourceManager.GetString("SLENDERNESSRATIO_CONTROLS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sl lengths, depths and Ss.
        /// </summary>
        public static string SLENGTHSDEPTHSS {
            get {
                return ResourceManager.GetString("SLENGTHSDEPTHSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sl load case was generated by Office Safe Loading Analysis. It is designed to tabulate span tables by applying a series of uniform floor and wall loads to a standard floor joist with end caps. No hanger was used in this analysis. Do not use this load case to set joists into actual projects.
        /// </summary>
        public static string SLLOADCASEWASGENERATEDBYOFFICESAFELOADINGANALYSIS {
            get {
                return ResourceManager.GetString("SLLOADCASEWASGENERATEDBYOFFICESAFELOADINGANALYSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope.
        /// </summary>
        public static string SLOPE {
            get {
                return ResourceManager.GetString("SLOPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope and cut length.
        /// </summary>
        public static string SLOPEANDCUTLENGTH {
            get {
                return ResourceManager.GetString("SLOPEANDCUTLENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope deg.
        /// </summary>
        public static string SLOPEDEG {
            get {
                return ResourceManager.GetString("SLOPEDEG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope of hip member.
        /// </summary>
        public static string SLOPEOFHIPMEMBER {
            get {
                return ResourceManager.GetString("SLOPEOFHIPMEMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slope Type.
        /// </summary>
        public static string SLOPETYPE {
            get {
                return ResourceManager.GetString("SLOPETYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SNOW.
        /// </summary>
        public static string SNOW {
            get {
                return ResourceManager.GetString("SNOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Titles.
        /// </summary>
        public static string SNOW_COLUMNLOADTITLES {
            get {
                return ResourceManager.GetString("SNOW_COLUMNLOADTITLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snow Load.
        /// </summary>
        public static string SNOWLOAD {
            get {
                return ResourceManager.GetString("SNOWLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snow load duration for this project is set to 100%.
        /// </summary>
        public static string SNOWLOADDURATIONFORTHISPROJECTISSETTO100 {
            get {
                return ResourceManager.GetString("SNOWLOADDURATIONFORTHISPROJECTISSETTO100", resourceCulture);
            }
        }
    }
}
