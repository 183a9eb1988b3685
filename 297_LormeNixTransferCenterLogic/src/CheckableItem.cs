/*
 * Wraps one item with a checked flag; setting IsChecked goes through Set, so listeners are
 * notified when the flag is toggled.
 */
using LormeNix.TransferCenter.SharedTypes;


namespace LormeNix.TransferCenter.Logic;



internal class CheckableItem<T> : Observable
{
	private bool _isChecked;
	private readonly T _item;


	public bool IsChecked
	{
		get => _isChecked;
		set => Set(ref _isChecked, value);
	}


	public T Item => _item;


	internal Configuration? Configuration
	{
		get => null;
		set { }
	}


	public CheckableItem(T item)
	{
		_item = item;
	}
}
