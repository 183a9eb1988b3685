/*
 * Lists three member material classes: DimensionalLumber, RectEwp and IShape.
 */
namespace LormeNix.ConnectionDesign
{
	enum MaterialClassification
	{
		DimensionalLumber,
		RectEwp,
		IShape,
	}
}
