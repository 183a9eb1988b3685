/*
 * Names profile outline shapes; Circle, value 0, is the default.
 */
namespace LormeNix.Integration.FramingModel
{
    public enum ProfileShapeType
    {
        Circle,
        Rectangle,
        Ellipse,
        Obround,
        RoundedRectangular,
    }
}
