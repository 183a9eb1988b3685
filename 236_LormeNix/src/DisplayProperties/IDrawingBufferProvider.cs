namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// The drawing buffer provider returns drawing buffers for the corresponding display properties type,
	/// which is fixed by the type parameter to provide type safety.
	/// </summary>
	/// <typeparam name="T">The disply context type that is serviced by this drawing buffer provider.</typeparam>
	public interface IDrawingBufferProvider<T> where T : IDisplayPropertiesVisual
	{
		/// <summary>
		/// Returns the drawing buffer to the caller to use for rendering purposes.
		/// </summary>
		/// <param name="displayContext"></param>
		/// <returns></returns>
		IDrawingPrimitive GetDrawingBuffer(T displayContext);
	}
}
