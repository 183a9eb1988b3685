namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a material layer template's background (the wall outline it is drawn on): its
    /// bottom and top edges and its two vertical sides.
    /// </summary>
    public enum MaterialLayerCoreLinks
    {
        AbsoluteBottom,
        AbsoluteTop,
        VerticalSide
    }
}
