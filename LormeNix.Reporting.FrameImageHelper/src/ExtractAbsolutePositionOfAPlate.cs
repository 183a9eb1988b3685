namespace LormeNix.Reporting.FrameImageHelper
{
    public static class ExtractAbsolutePositionOfAPlate
    {
    }
}
