namespace LormeNix.Defaults
{
    public static class DefaultConstants
    {
    }
}
