namespace LormeNix.Infrastructure.UI.Constants
{
    // Part 182's add material dialog names these constants by alias and uses none of them yet.
    public static class Infrastructure
    {
    }
}
