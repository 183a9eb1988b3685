namespace LormeNix.Common.UI.Constants
{
    // Part 182's add material dialog names these message tokens by alias and uses none of them yet.
    public static class MessageToken
    {
    }
}
