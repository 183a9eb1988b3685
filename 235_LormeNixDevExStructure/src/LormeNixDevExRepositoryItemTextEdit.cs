/*
 * Wraps a DevExpress text-edit repository item and converts between text and typed values for one
 * column type given at construction. The ParseEditValue event runs TextEdit_ParseEditValue. That
 * method turns typed text into the column type with ConvertTextToType, and turns bool and enum
 * values into localized or display text. Edit-value changes are relayed to a single stored
 * handler.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItemTextEdit : LormeNixDevExRepositoryItem
	{
		private readonly Type _columnType;
		private EventHandler _valueChanged;

		internal RepositoryItemTextEdit WrappedRepositoryItemTextEdit => (RepositoryItemTextEdit)WrappedRepositoryItem;

		public LormeNixDevExRepositoryItemTextEdit(Type columnType)
		{
			_columnType = columnType;
			WrappedRepositoryItemTextEdit.ParseEditValue += TextEdit_ParseEditValue;
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemTextEdit(this);
		}

		public void TextEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
		{
			if (e.Value is string text)
			{
				// When conversion yields null (empty text or no match), the event is left
				// unhandled, so the editor keeps its own parse result.
				var convertedValue = ConvertTextToType(text, _columnType);
				if (convertedValue != null)
				{
					e.Value = convertedValue;
					e.Handled = true;
				}
			}
			else
			{
				// Possible enum or bool returned
				if (e.Value is bool)
				{
					// Bools become the same localized True/False strings that ConvertTextToType
					// accepts back.
					e.Value = (bool)e.Value ? Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.True) : Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.False);
					e.Handled = true;
				}
				else if (e.Value is Enum)
				{
					e.Value = EnumDataExtractor.ExtractDisplayName((Enum)e.Value);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Returns null for empty or unparseable text instead of throwing. Bools try bool.TryParse,
		/// then the localized words. Enums try display names, then member names. Any other type
		/// uses its TypeDescriptor converter if that converter reads strings.
		/// </summary>
		public static object ConvertTextToType(string text, Type type)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			if (type == typeof(bool))
			{
				// bool.TryParse accepts "true" or "FALSE" in any case, so the localized words are
				// checked only when that fails.
				if (bool.TryParse(text, out bool val))
				{
					return val;
				}
				// The localized words are compared with ==, so here the case must match exactly.
				if (text == Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.True))
				{
					return true;
				}
				else if (text == Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.False))
				{
					return false;
				}
				return null;
			}

			if (type.IsEnum)
			{
				foreach (var enumValue in type.GetEnumValues())
				{
					var displayName = EnumDataExtractor.ExtractDisplayName((Enum)enumValue);
					// Example: if a member displays as "Very High", the text "very high" matches
					// here, because the comparison ignores case under the current culture.
					if (text.Equals(displayName, StringComparison.CurrentCultureIgnoreCase))
					{
						return enumValue;
					}
				}

				// if we didn't find it by display name, try looking by value name
				try
				{
					// Enum.Parse here is case-sensitive and also accepts numeric text, so "2"
					// yields the value 2 even when no member has it.
					var val = (Enum)Enum.Parse(type, text);
					return val;
				}
				catch
				{
					return null;
				}
			}

			// use a type converter if there is one for this object
			var typeConverter = TypeDescriptor.GetConverter(type);
			// Types whose converter can't read strings fall through to null.
			if (typeConverter != null && typeConverter.CanConvertFrom(typeof(string)))
			{
				// ConvertFromString can throw on malformed text; as in the enum path this is
				// caught here.
				try
				{
					return typeConverter.ConvertFromString(text);
				}
				catch
				{
					return null;
				}
			}

			return null;
		}

		public EventHandler EditValueChanged
		{
			get { return _valueChanged; }
			set
			{
				// Only the first assignment is stored; later sets are ignored while a handler is
				// held. Removing before adding keeps the relay attached no more than once.
				if (_valueChanged == null)
				{
					WrappedRepositoryItemTextEdit.EditValueChanged -= InternalLormeNixEditValueChanged;
					WrappedRepositoryItemTextEdit.EditValueChanged += InternalLormeNixEditValueChanged;
					_valueChanged = value;
				}
			}
		}
		private void InternalLormeNixEditValueChanged(object sender, System.EventArgs e)
		{
			EditValueChanged?.Invoke(sender, e);
		}

		private class InternalRepositoryItemTextEdit : RepositoryItemTextEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }

			public InternalRepositoryItemTextEdit(LormeNixDevExRepositoryItemTextEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}
	}
}
