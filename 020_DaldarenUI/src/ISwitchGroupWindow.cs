/*
 * Delegate signature for starting a visual shortcut, with an optional bar location.
 */
using Daldaren.Shared;
using System;
using System.Windows.Forms;

namespace Daldaren.UI
{
	public delegate void VisualShortcutBegin(VisualShortcutDetail shortcut, UserInput info, Nullable<Int32> barLocation);
}
