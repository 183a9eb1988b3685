/*
 * Callback that receives a status message string and returns nothing.
 */
namespace Daldaren.Materials
{
	public delegate void StatusUpdater(string message);
}
