namespace LormeNix.Reporting.FrameImageHelper
{
    public class CascadingPropertySet
    {
    }
}
