namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// The reporting business managers (part 129) import this namespace and use none of its
    /// types. This holder only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
