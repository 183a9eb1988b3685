/*
 * Extension methods map the custom summary stage (Start, Calculate, Finalize) between
 * DevExpress.Data and the LormeNix enum by member name. Unlike a numeric cast, each direction
 * falls back to Calculate for any value it does not list. The result is therefore always one of
 * the three named members.
 */
namespace LormeNix.DevEx.Structure.Enums
{
    /// <summary>
    /// Conversion of the devx and LormeNix enum
    /// </summary>
    internal static class CustomSummaryProcessEnumConverter
    {
        internal static LormeNixDevExCustomSummaryProcess ConvertFromDevExpress(this DevExpress.Data.CustomSummaryProcess toConvert)
        {
            switch (toConvert)
            {
                case (DevExpress.Data.CustomSummaryProcess.Calculate): return LormeNixDevExCustomSummaryProcess.Calculate;
                case (DevExpress.Data.CustomSummaryProcess.Finalize): return LormeNixDevExCustomSummaryProcess.Finalize;
                case (DevExpress.Data.CustomSummaryProcess.Start): return LormeNixDevExCustomSummaryProcess.Start;
            }

            // Calculate is the fallback, so a caller cannot tell an unlisted DevExpress value from
            // a real Calculate stage.
            return LormeNixDevExCustomSummaryProcess.Calculate;
        }


        internal static DevExpress.Data.CustomSummaryProcess ConvertFromLormeNix(this LormeNixDevExCustomSummaryProcess toConvert)
        {
            switch (toConvert)
            {
                case (LormeNixDevExCustomSummaryProcess.Calculate): return DevExpress.Data.CustomSummaryProcess.Calculate;
                case (LormeNixDevExCustomSummaryProcess.Finalize): return DevExpress.Data.CustomSummaryProcess.Finalize;
                case (LormeNixDevExCustomSummaryProcess.Start): return DevExpress.Data.CustomSummaryProcess.Start;
            }
            // An unrecognised LormeNix value reaches DevExpress as Calculate.
            return DevExpress.Data.CustomSummaryProcess.Calculate;
        }


    }
}
