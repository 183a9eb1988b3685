namespace LormeNix.Reporting.FrameImageHelper
{
    public class MemberTextStyle
    {
    }
}
