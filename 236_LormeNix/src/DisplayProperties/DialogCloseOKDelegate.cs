namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Indicates the prototype of a function that should receive a notification that the dialog associated with the callback is
	/// closing with an OK return type.
	/// </summary>
	public delegate void DialogCloseOKDelegate();
}
