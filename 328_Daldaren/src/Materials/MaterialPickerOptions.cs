using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// ShowBothFlatAndApply is the OR of ShowFlatBox and ShowApplyToAllBox (1 | 2 = 3), not a bit
	/// of its own.
	/// </summary>
	[Flags]
	public enum MaterialPickerOptions
	{
		None = 0,
		// Don't check for LP or HFX
		ShowFlatBox = 1,
		// Show when setup for individual joints
		ShowApplyToAllBox = 2,
		// Show when setup for all joints
		ShowBothFlatAndApply = 3,
		// Use None or Auto
		DisplayNoneAsConsiderListOption = 4,
		SelectedMaterialIsNone = 8,
		DisplayAutoAsConsiderListOption = 16,
		SelectedMaterialIsAuto = 32,
		// For material pickers that need the check box to
		// direct the selected material to all compatible ply joints.
		// Shows the same check box disabled, reserving its space in the UI
		// so that it does not disappear and rescale the layout.
		ShowFlatBoxDisabled = 64,
		// Part 330's pickers: show the validation of the material picked, offer "none".
		DisplayValidationResult = 128,
		ShowNone = 256,
		// Part 330's header backers: lumber listed by species.
		IncludeLumberSpeciesSorted = 512,
		// Part 318's gable bracing ledgers: offer the material's orientation, or show it read-only.
		Orientation = 1024,
		ReadOnlyOrientation = 2048,
		// Part 215's repair pickers: the connection's fastener with its origin, the scab's lumber
		// with its options read-only.
		Origin = 4096,
		ReadOnly_Options = 8192,
	}
}
