namespace Daldaren.Shared.DrawingPrimitives
{
	/// <summary>
	/// Params for how to scale an object when drawing
	/// </summary>
	public enum ScaleDisplayType
	{
		/// <summary>
		/// Default is the zero value, so an unset field reads as Default.
		/// </summary>
		Default,
		WorldUnit,
		ScreenUnit,
		Dynamic
	}	
}
