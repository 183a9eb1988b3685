namespace LormeNix.Engineering.BuildingCode
{
    public static class DesignCodeUtilsIBC
    {
    }
}
