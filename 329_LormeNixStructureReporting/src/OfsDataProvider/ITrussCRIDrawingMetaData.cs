/*
 * Holds a settable scale for the drawing.
 */
namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface ITrussCRIDrawingMetaData
	{
		double DrawingScale { get; set; }
	}
}
