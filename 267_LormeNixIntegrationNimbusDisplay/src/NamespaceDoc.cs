namespace LormeNix.Application.Data
{
    /// <summary>
    /// The model cloud's settings pages import this namespace and use none of its types; no part
    /// holds it, and this holder only makes the namespace exist.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
