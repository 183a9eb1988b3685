using System;
using System.Windows.Forms;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.Shared
{
	/// <summary>
	/// A text box that edits a distance in the display units (the attic panel's dimensions): it
	/// shows the distance it is given, reads what is typed when it is left, keeps it within the
	/// distance's limits, and puts back the last good value when the text is no distance. Enter
	/// hands to OverrideEnterKey when one is set.
	/// </summary>
	public class DistanceBox : TextBox
	{
		private Distance distance = new Distance(0f);
		private Units units;

		/// <summary>
		/// Called instead of the form's own handling when Enter is pressed in the box.
		/// </summary>
		public EventHandler OverrideEnterKey { get; set; }

		/// <summary>
		/// The distance as last given or typed, in internal units.
		/// </summary>
		public Distance Distance
		{
			get { return distance; }
		}

		public void SetDistance(Distance value, Units units)
		{
			this.units = units;
			distance = value;
			Text = units.InternalToDisplayString(value.Value, Units.Type.Distance, true);
		}

		public void SetReadOnly(bool readOnly)
		{
			ReadOnly = readOnly;
		}

		public void SetFocus()
		{
			Focus();
			SelectAll();
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if (units != null)
			{
				float value = units.DisplayStringToInternal(Text, Units.Type.Distance, out bool success);
				if (success)
				{
					value = Math.Max(distance.MinValue, Math.Min(distance.MaxValue, value));
					distance = new Distance(value, distance.MinValue, distance.MaxValue);
				}
				Text = units.InternalToDisplayString(distance.Value, Units.Type.Distance, true);
			}
			base.OnValidating(e);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Enter && OverrideEnterKey != null)
			{
				OverrideEnterKey(this, EventArgs.Empty);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
