namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype of an actor bound to specific controllable behavior of the
	/// property grid.
	/// </summary>
	public interface IPropertyGridController
	{
		/// <summary>
		/// Event raised when the active property hosted by the grid changes.
		/// </summary>
		event PropertiesSelectedHandler PropertiesSelected;

		/// <summary>
		/// Invoked by the property grid when the active property hosted by the grid changes.
		/// </summary>
		/// <param name="selectedProperties"></param>
		void SetSelectedProperties(DisplayPropertiesBase selectedProperties);
	}
}
