namespace Daldaren.Entity
{
    /// <summary>
    /// Summary description for TrussWebBracingLegendListDataExtractor.
    /// </summary>
    public class TrussWebBracingLegendListDataExtractor
    {//************************************************************
        /// <summary>
        /// Returns the text of the given column for a legend entry.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataType"></param>
        public static string GetStringData(ITrussWebBracingLegendData data, LayoutTrussWebBracingLegendListHeaderType dataType)
        {
            // Any header value without a case returns an empty string.
            switch (dataType)
            {
                case LayoutTrussWebBracingLegendListHeaderType.Description:
                    return data.Description;
                case LayoutTrussWebBracingLegendListHeaderType.PlanLabel:
                    return data.PlanLabel;
            }

            return string.Empty;
        }
    }
}
