namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Provides arguments that can an instance of <see cref="IDisplayPropertiesDrawing"/> can
	/// use to intercept the drawing procedure.
	/// </summary>
	public class DisplayPropertiesDrawingArgs
    {
	}
}
