namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This type defines the function prototype needed for the handler attached to the
	/// Default Collections Actions event.
	/// </summary>
	/// <param name="sender">The property grid instance associated with the event.</param>
	/// <param name="sourceItem">The originating property instance related to the event.  May be null.</param>
	/// <param name="actionType">The type of action being reported.</param>
	public delegate void DefaultCollectionActionExecutedHandler(PropertyGridListContainer sender, IDisplayPropertiesBaseEx sourceItem, CollectionActionTypes actionType);
}
