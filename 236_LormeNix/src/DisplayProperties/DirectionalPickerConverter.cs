/*
 * Lets a property grid show and edit a DirectionalPicker as one drop-down of source item texts,
 * while still expanding it into its per-direction properties. GetStandardValues offers each source
 * item's text, plus the Varies text when the directions differ. ConvertFrom maps a chosen text
 * back to a source item and applies it to all directions on the same picker instance.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Xml.Serialization;

using LormeNix.Infrastructure.Resources.Strings;
using StringsInterface = LormeNix.Infrastructure.Resources.Strings.Strings;

namespace LormeNix.DisplayProperties
{
	[Serializable]
	public class DirectionalPickerConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Null when the context's value is not a DirectionalPicker.
		/// </summary>
		private DirectionalPicker GetDirectionalPicker(ITypeDescriptorContext context)
		{
			return DisplayTypeConverter.GetValueFromContext(context) as DirectionalPicker;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StandardValuesCollection ret = null;

			if (context != null && context.PropertyDescriptor != null)
			{
				DirectionalPicker directionalPicker = this.GetDirectionalPicker(context);

				if (directionalPicker != null)
				{
					if (directionalPicker.Source != null)
					{
						StringCollection list = new StringCollection();
						foreach (object onePick in directionalPicker.Source)
						{
							list.Add(onePick.ToString());
						}

						// Adds the Varies entry only while the directions differ, so the text that
						// DirectionalPicker.ToString shows is present in the list.
						if (directionalPicker.SelectedItem == null)
						{
							list.Add(StringsInterface.Text(PropertyStrings.Varies));
						}

						ret = new StandardValuesCollection(list);
					}
				}
			}

			return ret;
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, t);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo info, object value)
		{
			object ret = null;
			if (value is string)
			{
				string displayText = (string)value;
				DirectionalPicker directionalPicker = this.GetDirectionalPicker(context);
				
				if (directionalPicker != null)
				{
					if (directionalPicker.Source != null)
					{
						// start by assuming that none of the items is selected
						directionalPicker.SelectedItem = null;
						// The picker itself is returned, changed in place. The first source item
						// whose text equals the input is selected, which sets all directions to
						// it. With no match, such as the Varies text, SelectedItem stays null and
						// each direction keeps its item.
						ret = directionalPicker;
						foreach (object onePick in directionalPicker.Source)
						{
							if (onePick.ToString() == displayText)
							{
								directionalPicker.SelectedItem = onePick;
								break;
							}
						}
					}
				}
			}

			// Reached for a non-string value, a missing picker or a missing source.
			if (ret == null)
			{
				// Failed to convert the value, give base the chance to convert it.
				ret = base.ConvertFrom(context, info, value);
			}

			return ret;
		}
	}
}
