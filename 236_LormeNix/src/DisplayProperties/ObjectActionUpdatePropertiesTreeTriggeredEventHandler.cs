namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Defines the prototype for handling events driven by an action that requests a partial update tree when executing.
	/// </summary>
	public delegate IDisplayPropertiesTree ObjectActionUpdatePropertiesTreeTriggeredEventHandler();
}
