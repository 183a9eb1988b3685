namespace LormeNix.Engineering.DisplayProperties
{
    public static class LabelHelper
    {
    }
}
