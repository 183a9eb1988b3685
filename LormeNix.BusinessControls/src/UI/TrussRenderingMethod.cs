namespace LormeNix.BusinessControls.UI
{
    /// <summary>How much of a truss the drawing control draws.</summary>
    public enum TrussRenderingMethod
    {
        MinimalRender
    }
}
