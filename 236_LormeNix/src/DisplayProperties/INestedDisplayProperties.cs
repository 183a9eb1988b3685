namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Exposes display properties held inside this object.
	/// </summary>
	public interface INestedDisplayProperties
	{
		/// <summary>
		/// Nested display properties 
		/// </summary>
		DisplayPropertiesBase NestedProps { get; }
	}
}
