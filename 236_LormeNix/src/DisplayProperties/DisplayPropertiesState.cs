namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// No explicit values; New is 0, so an unset state reads as New.
	/// </summary>
	public enum DisplayPropertiesState
	{
		New,
		Modified,
		Deleted,
		UpToDate,
		CopyAndPasted,
		// The states the roof solid properties (part 065) set: the system default, inside a
		// command, a copy, the job's settings, and none yet.
		InSysDefault,
		InCommand,
		Copy,
		Job,
		Undefined,
		// The states the concrete properties (part 309) give their input method: shown but not
		// editable, and editable.
		Disabled,
		EnabledSelected,
		// New properties edited before they were first saved (part 314 gives them a new scheme id).
		New_Edited,
		// The states a beam's grid refreshes its schemes on (part 307): all, and the scheme's
		// contents.
		All,
		SchemeContents,

		// The plane's grid (part 313): edits being applied to a plane that is there.
		ApplyingEdits,

		// The states part 332's property checks read: properties as their scheme gives them,
		// changed by the user, overriding their scheme, and in error.
		Normal,
		Custom,
		Overridden,
		Error,
		// The main window's properties pane (part 020): a merged selection whose edit has been
		// taken up but is not itself a change still to apply (unlike Modified).
		ModifiedUndirty
	}
}
