namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the base interface for an object that exposes
	/// functionality so other components/objects can display a progress bar.
	/// </summary>
	public interface IProgressBar
	{
		/// <summary>
		/// Initializes the progress bar.
		/// </summary>
		/// <param name="maxCount"></param>
		/// <param name="startingIncrement"></param>
		void Initialize(int maxCount, int startingIncrement);

		/// <summary>
		/// Increments the progress bar by the specified amount.
		/// </summary>
		/// <param name="currentCount"></param>
		/// <param name="message"></param>
		void Increment(int currentCount, string message);
	}
}
