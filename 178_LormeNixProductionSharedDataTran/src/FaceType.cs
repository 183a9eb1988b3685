/*
 * Names fifteen faces or sides, numbered 0 to 14 in order; inserting a member shifts every later
 * value.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum FaceType
    {
        Left,
        Right,
        Front,
        Back,
        Top,
        Bottom,
        Start,
        End,
        Near,
        Far,
        Center,
        Both,
        Rip,
        LeftRip,
        RightRip,
    }
}
