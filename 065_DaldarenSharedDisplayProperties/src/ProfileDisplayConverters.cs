namespace Daldaren.Shared.DisplayProperties
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Shows a profile display (end cut or overhang) in the property grid as the text of its
	/// selected option; the profile editor picks the option.
	/// </summary>
	public class ProfileDisplayConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			IProfileDisplay display = value as IProfileDisplay;
			if (destinationType == typeof(string) && display != null)
			{
				int selected = display.Selected;
				return selected >= 0 && selected < display.DisplayStrings.Count ? display.DisplayStrings[selected] : string.Empty;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	public class LeftEndCutConverter : ProfileDisplayConverter
	{
	}

	public class RightEndCutConverter : ProfileDisplayConverter
	{
	}

	public class UpperOverhangConverter : ProfileDisplayConverter
	{
	}

	public class LowerOverhangConverter : ProfileDisplayConverter
	{
	}
}
