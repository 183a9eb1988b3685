namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    /// <summary>
    /// Defines the options used to write out the dxf and saved as part of the document
	/// May be for DWG only ultimately.
    /// </summary>
    public enum DxfEllipseHandling
    {
        /// <summary>
        /// AsCircle is first and so the default ellipse handling.
        /// </summary>
        AsCircle,
        AsNothing,
        AsEllipse
    }

    /// <summary>
    /// The values here are fixed explicitly, so they hold even if members are reordered.
    /// </summary>
    public enum DxfHorizontalJustification
    {
        Left = 0,
        Centre = 1,
        Right = 2,
        Aligned = 3,
        Middle = 4,
        Fit = 5
    }

    public enum DxfVerticalJustification
    {
        Baseline = 0,
        Bottom = 1,
        Middle = 2,
        Top = 3
    }

    public enum DxfLineType
    {
        Solid,
        Dotted,
        Dashed,
        DotDash
    }

	public enum DxfPolylineType
	{
		Closed,
		Open
	}
}
