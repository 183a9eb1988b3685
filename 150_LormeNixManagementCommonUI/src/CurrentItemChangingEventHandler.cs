/*
 * Declares the handler signature that takes a sender and CurrentItemChangingEventArgs.
 */
namespace LormeNix.Management.Common.UI
{
	public delegate void CurrentItemChangingEventHandler(object sender, CurrentItemChangingEventArgs e);
}
