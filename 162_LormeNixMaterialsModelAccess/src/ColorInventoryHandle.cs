/*
 * Adds an editable color to an inventory row and keeps a brush and its string form in step.
 */
using System.Windows.Media;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class ColorInventoryHandle : InventoryHandle
	{
		private string _colorString;
		private SolidColorBrush _colorBrush;

		public override string ColorString
		{
			get { return _colorString; }
		}

		public override SolidColorBrush Color
		{
			get { return _colorBrush; }
			set
			{
				if (value == _colorBrush)
					return;
				_colorBrush = value;
				// The string is rebuilt from the brush's color in WPF's #AARRGGBB form, or set to
				// empty for a null brush; both properties then notify.
				_colorString = _colorBrush == null ? string.Empty : _colorBrush.Color.ToString();
				OnPropertyChanged(nameof(Color));
				OnPropertyChanged(nameof(ColorString));
			}
		}

		public ColorInventoryHandle(MaterialHandle materialHandle, bool inInventory, string colorString) : base(materialHandle, inInventory)
		{
			_colorString = colorString;
			// A null or empty string means no brush; any other string is parsed by ColorConverter,
			// so a string it cannot read makes construction throw.
			_colorBrush = string.IsNullOrEmpty(_colorString)
				? null
				: new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString(_colorString));
		}
	}
}
