namespace LormeNix.Reporting.ReportEngine.Core
{
    // There is an order-of-precedence dependency between Percent at the end, and the client
    // code calling ComputeSize on the RSize.
    //
    // If we need to change it here, then ensure that Size.cs and RSizeSupport.cs still map
    // correctly by the time we finish the change.
    public enum RSizeUnit
    {
        /// <summary>
        /// Numbering starts at 1, so a default zero matches no named unit.
        /// </summary>
        Centimetres = 1,
        Millimetres = 2,
        Inches = 3,
        Points = 4,
        Picas = 5,
        Twips = 6,
        Pixels = 7,
        WpfUnits = 8,	    // DWG Tuning
        Star = 9,           // Keep Star and Percent at the end for ComputeSize client

        /// <summary>
        /// Percent continues from Star at 9, so it is 10 and the percent units run from 10 to 15.
        /// </summary>
        Percent,            // Only used for Parser output stage
        PercentWidth,
        PercentHeight,
        PercentPage,        // %PP as an alias for %PSW ;-)
        PercentPageWidth,
        PercentPageHeight,

        FontHeightInch16,
        FontHeightInch32,
        FontHeightInch64,
        FontHeightInch128,
        FontHeightInch256,
    }
}
