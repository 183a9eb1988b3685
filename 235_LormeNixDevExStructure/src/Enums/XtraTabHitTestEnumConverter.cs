/*
 * Converts tab control hit-test results (None, PageClient, PageHeader and PageHeaderButtons)
 * between DevExpress.XtraTab.ViewInfo.XtraTabHitTest and the LormeNixDevExXtraTabHitTest wrapper,
 * matching by name in both directions.
 */
using DevExpress.XtraTab.ViewInfo;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure.Enums
{
    internal static class XtraTabHitTestEnumConverter
    {
        /// <summary>
        /// For example, XtraTabHitTest.PageHeader returns LormeNixDevExXtraTabHitTest.PageHeader. A
        /// member added to either enum needs a case here and in ConvertFromLormeNix.
        /// </summary>
        internal static LormeNixDevExXtraTabHitTest ConvertFromDevExpress(this XtraTabHitTest toConvert)
        {
            switch (toConvert)
            {
                case XtraTabHitTest.None:
                    return LormeNixDevExXtraTabHitTest.None;
                case XtraTabHitTest.PageClient:
                    return LormeNixDevExXtraTabHitTest.PageClient;
                case XtraTabHitTest.PageHeader:
                    return LormeNixDevExXtraTabHitTest.PageHeader;
                case XtraTabHitTest.PageHeaderButtons:
                    return LormeNixDevExXtraTabHitTest.PageHeaderButtons;
            }
            // Any value outside the four cases is reported as None, the same result as a real
            // None.
            return LormeNixDevExXtraTabHitTest.None;
        }

        internal static XtraTabHitTest ConvertFromLormeNix(this LormeNixDevExXtraTabHitTest toConvert)
        {
            switch (toConvert)
            {
                case LormeNixDevExXtraTabHitTest.None:
                    return XtraTabHitTest.None;
                case LormeNixDevExXtraTabHitTest.PageClient:
                    return XtraTabHitTest.PageClient;
                case LormeNixDevExXtraTabHitTest.PageHeader:
                    return XtraTabHitTest.PageHeader;
                case LormeNixDevExXtraTabHitTest.PageHeaderButtons:
                    return XtraTabHitTest.PageHeaderButtons;
            }
            // The reverse direction also falls back to None.
            return XtraTabHitTest.None;
        }
    }
}
