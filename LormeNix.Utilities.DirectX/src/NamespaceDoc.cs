namespace LormeNix.Utilities.DirectX
{
    /// <summary>
    /// The renderer (part 304) imports this namespace but calls none of its types: its Direct3D
    /// drawing goes through the native LormeNix.Utilities.RendererInterop_32/64.dll. This holder
    /// only makes the namespace exist so those using directives compile.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
