/*
 * Maps Direction element text to StackPanelDirectionEnum by exact, case-sensitive match. Other
 * text, null included, silently yields Unknown, and StackPanel then runs items unsorted.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public static class StackPanelDirection
    {

        public static StackPanelDirectionEnum GetStyle(string value)
        {
            switch (value)
            {
                case "Horizontal":
                    return StackPanelDirectionEnum.Horizontal;
                case "Vertical":
                    return StackPanelDirectionEnum.Vertical;
                default:
                    return StackPanelDirectionEnum.Unknown;
            }
        }
    }
}
