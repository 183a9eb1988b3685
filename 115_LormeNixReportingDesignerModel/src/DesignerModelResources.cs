using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// The designer's strings that attributes name by key (nameof), read from the reporting resources.
    /// </summary>
    internal static class DesignerModelResources
    {
        internal static string DesignerModel_CategoryName_Background => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_CategoryName_Background));
        internal static string DesignerModel_CategoryName_BackgroundImage => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_CategoryName_BackgroundImage));
        internal static string DesignerModel_CategoryName_Line => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_CategoryName_Line));
        internal static string DesignerModel_CategoryName_Text => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_CategoryName_Text));
        internal static string DesignerModel_CategoryName_XML => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_CategoryName_XML));
        internal static string DesignerModel_DesignLine_Description_Colour => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_DesignLine_Description_Colour));
        internal static string DesignerModel_DesignLine_Description_Style => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_DesignLine_Description_Style));
        internal static string DesignerModel_DesignLine_Description_Type => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_DesignLine_Description_Type));
        internal static string DesignerModel_DesignLine_Description_Width => ReportingResourceHelper.GetResourceString(nameof(DesignerModel_DesignLine_Description_Width));
    }
}
