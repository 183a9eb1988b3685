/*
 * Nine webbing directions step by ten from 10 to 90, leaving gaps between members and no member at
 * zero.
 */
namespace LormeNix.Serialization.Truss
{
    public enum WebbingDirectionEnum
    {
        Chase_Floating = 10,
        Chase_Centered = 20,
        WebFromLeft = 30,
        WebFromRight = 40,
        WebOutsideIn = 50,
        WebEqualPanels = 60,
        WebEqualPanelsSym = 70,
        WebToSpanCenter = 80,
        WebCenterOut = 90
    }
}
