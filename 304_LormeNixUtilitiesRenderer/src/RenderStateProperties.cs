namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// An on/off render state and whether the renderer supports it.
    /// </summary>
    public class RenderStateProperties
    {
        public RenderStateProperties(bool supported, bool enabled)
        {
            Supported = supported;
            Enabled = enabled;
        }

        public bool Supported { get; set; }

        public bool Enabled { get; set; }
    }
}
