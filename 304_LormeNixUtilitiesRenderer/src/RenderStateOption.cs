namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A render state that takes a value (fill mode, culling) and whether the renderer supports it.
    /// </summary>
    public class RenderStateOption<T>
    {
        public RenderStateOption(bool supported, T value)
        {
            Supported = supported;
            Value = value;
        }

        public bool Supported { get; set; }

        public T Value { get; set; }
    }
}
