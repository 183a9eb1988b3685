/*
 * Five profile shapes for an obstruction, numbered 0 to 4.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum ProfileShapeType
    {
        Circle, Rectangle, Ellipse, Obround, RoundedRectangular
    }
}
