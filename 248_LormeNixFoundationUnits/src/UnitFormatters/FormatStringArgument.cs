/*
 * Models one "{n:config}" placeholder of a composite format string: its number, its regex group
 * name, its optional and skip flags, and a table of single-letter components with optional numeric
 * values. Initialize parses the placeholder text into that table. SetComponent and RemoveComponent
 * edit it, and WriteTo renders it back. The rendered text is cached, and edits clear the cache.
 * Subclasses supply the value regex and may take over configuration parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	/// <summary>
	/// A replacement value on a <see cref="FormatStringInfo{T}"/>.
	/// </summary>
	public abstract class FormatStringArgument : IFormatStringComponent, IEnumerable<FormatComponent>
	{
		/// <summary>
		/// Immutable field container for performance gains.
		/// </summary>
		protected class ImmutableData
		{
			private bool _isOptional;
			private readonly string _value;
			private readonly int _number;
			private readonly string _groupName;
			private readonly string _configuration;

			/// <summary>
			/// The group name is "g" plus the number, for example "g2", and the regex groups built
			/// by ToRegexString use it.
			/// </summary>
			public ImmutableData(string value, int number, string configuration)
			{
				_value = value;
				_number = number;
				_groupName = "g" + _number.ToString();
				_configuration = configuration;
			}

			public bool IsOptional
			{
				get { return _isOptional; }
				set { _isOptional = value; }
			}

			public string Value
			{
				get { return _value; }
			}

			public int Number
			{
				get { return _number; }
			}

			public string Configuration
			{
				get { return _configuration; }
			}

			public string GroupName
			{
				get { return _groupName; }
			}
		}

		#region Fields
		private bool _skip;
		/// <summary>
		/// Clones made by MemberwiseClone share this object, so it must not be changed after other
		/// objects hold it.
		/// </summary>
		private ImmutableData _immutableData;
		/// <summary>
		/// Keys are upper-cased letters, because FormatComponent converts its char to upper case; a
		/// null value means the letter was given without digits.
		/// </summary>
		private Dictionary<FormatComponent, int?> _configurationComponents = new Dictionary<FormatComponent, int?>();
		private string _cachedStringRepresentation = null;
		#endregion

		#region Constructors
		protected FormatStringArgument() { }

		protected FormatStringArgument(ImmutableData data)
		{
			_immutableData = data;
		}
		#endregion

		/// <summary>
		/// A regular expression string that represents this argument.
		/// </summary>
		/// <returns>The new regular expression.</returns>
		protected abstract string GetRegexString();

		#region Properties
		public bool IsOptional
		{
			get { return _immutableData.IsOptional; }
			set
			{
				if (_immutableData.IsOptional != value)
				{
					// A new ImmutableData is built instead of changing the shared one, so the
					// change does not show up in clones that still point at the old data.
					_immutableData = new ImmutableData(_immutableData.Value, _immutableData.Number, _immutableData.Configuration) { IsOptional = value };
				}
			}
		}

		public bool Skip
		{
			get { return _skip; }
			set { _skip = value; }
		}

		public int Number
		{
			get { return _immutableData.Number; }
		}

		public string Configuration
		{
			get { return _immutableData.Configuration; }
		}

		public string GroupName
		{
			get { return _immutableData.GroupName; }
		}

		protected static string DecimalRegex
		{
			// Matches digits with the current culture's group and decimal separators, an optional
			// exponent, and also forms such as ".5" that start with the separator.
			get { return string.Format("(?:[{1}\\d]+[{0}]?[{1}\\d]*|[{0}][{1}\\d]+)(?:[eE][+-]?\\d+)?",
				CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, GetGroupSeparatorRegEx()); }
		}

		protected static string CatchAll
		{
			// Matches any text that begins with something other than a digit or a separator, for
			// example a unit symbol after the value.
			get { return string.Format("[^{0}{1}\\d].*", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
				GetGroupSeparatorRegEx()); }
		}
		#endregion

		#region Methods
		public bool ContainsComponent(FormatComponent identifier)
		{
			return _configurationComponents.ContainsKey(identifier);
		}

		public bool TryGetComponent(FormatComponent identifier, out int? value)
		{
			return _configurationComponents.TryGetValue(identifier, out value);
		}

		public void SetComponent(FormatComponent identifier, int? value)
		{
			// Changes apply only when the configuration was fully parsed into components; a
			// placeholder kept as raw text, such as "{0:0.00}", ignores them.
			if (string.IsNullOrEmpty(_immutableData.Configuration))
			{
				// We are set up with explicit replacements.
				_configurationComponents[identifier] = value;
				_cachedStringRepresentation = null;
			}
		}

		public void RemoveComponent(FormatComponent identifier)
		{
			// Unlike SetComponent, removal is not limited by the configuration text, but it only
			// affects output when the placeholder is rebuilt from components.
			_configurationComponents.Remove(identifier);
			_cachedStringRepresentation = null;
		}

		public IFormatStringComponent Clone()
		{
			FormatStringArgument clone = (FormatStringArgument)this.MemberwiseClone();
			// The component table is copied so edits on the clone leave this instance alone, while
			// skip, cache and immutable data are copied by reference or value.
			clone._configurationComponents = new Dictionary<FormatComponent, int?>(_configurationComponents);
			return clone;
		}

		public virtual void Initialize(string argumentString)
		{
			if (argumentString == null)
			{
				throw new ArgumentNullException("argumentString");
			}

			if (!argumentString.StartsWith("{") || !argumentString.EndsWith("}"))
			{
				throw new ArgumentException("A valid format string argument must begin and end with braces.", "argumentString");
			}

			// Examples: "{1:D2}" gives number 1 and config "D2". "{0}" gives number 0 and an empty
			// config. "{:F}" is rejected because the colon is first.
			string innerString = argumentString.Substring(1, argumentString.Length - 2);

			int number;
			string config = string.Empty;
			int indexof = innerString.IndexOf(':');

			if (indexof > 0)
			{
				string numberStr = innerString.Substring(0, indexof);
				if (!int.TryParse(numberStr, out number))
				{
					throw new ArgumentException(String.Format("The argument index '{0}' is invalid.", numberStr), "argumentString");
				}
				config = innerString.Substring(indexof + 1);
			}
			else if (indexof < 0)
			{
				if (!int.TryParse(innerString, out number))
				{
					throw new ArgumentException(String.Format("The argument index '{0}' is invalid.", innerString), "argumentString");
				}
			}
			else
			{
				throw new ArgumentException("A valid format string argument must contain an argument index.", "argumentString");
			}

			_configurationComponents = new Dictionary<FormatComponent, int?>();
			if (this.LoadConfigurationComponents(config))
			{
				// An empty config marks that the components fully describe the placeholder, which
				// enables SetComponent and rebuilding in WriteTo.
				config = string.Empty;
			}

			_immutableData = new ImmutableData(argumentString, number, config);
			RefreshStringRepresentation();
		}

		/// <summary>
		/// Creates a regular expression that checks for this argument.
		/// </summary>
		/// <returns>The new regular expression.</returns>
		public string ToRegexString()
		{
			return this.ToRegexString(_immutableData.IsOptional);
		}

		/// <summary>
		/// Creates a regular expression that checks for this argument.
		/// </summary>
		/// <param name="treatAsOptional">Whether or not to read as optional.</param>
		/// <returns>The new regular expression.</returns>
		public string ToRegexString(bool treatAsOptional)
		{
			// An optional argument uses the lazy "??", so the regex tries to leave it unmatched
			// before taking text into it.
			return "(?<" + this.GroupName + ">" + GetRegexString() + (treatAsOptional ? ")??" : ")");
		}

		public override string ToString()
		{
			if (_cachedStringRepresentation == null)
			{
				RefreshStringRepresentation();
			}
			return _cachedStringRepresentation;
		}

		public virtual void WriteTo(StringBuilder sb)
		{
			if (_cachedStringRepresentation != null)
			{
				sb.Append(_cachedStringRepresentation);
				return;
			}
			// A configuration kept as raw text is written back as the original placeholder,
			// unchanged.
			if (!string.IsNullOrEmpty(_immutableData.Configuration))
			{
				// We have a string configuration.
				sb.Append(_immutableData.Value);
				return;
			}

			// We do not have a string configuration, so we need to extrapolate one.
			sb.Append("{");
			sb.Append(this.Number);

			bool first = true;
			foreach (KeyValuePair<FormatComponent, int?> kvp in _configurationComponents)
			{
				// Only standard letters (D and the float letters) are written. Other letters such
				// as 'B', '/' or 'Z' stay in the table for the formatter and never appear in the
				// output text.
				if (kvp.Key.IsStandard)
				{
					if (first)
					{
						sb.Append(':');
						first = false;
					}

					sb.Append((char)kvp.Key);
					if (kvp.Value != null)
					{
						sb.Append(kvp.Value.Value);
					}
				}
			}

			sb.Append('}');
		}

		protected void RefreshStringRepresentation()
		{
			StringBuilder sb = new StringBuilder();
			// The cache is cleared first, so WriteTo rebuilds from the components instead of
			// returning the stale text.
			_cachedStringRepresentation = null;
			WriteTo(sb);
			_cachedStringRepresentation = sb.ToString();
		}

		public IEnumerator<FormatComponent> GetEnumerator()
		{
			return _configurationComponents.Keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region Protected Methods
		protected virtual bool LoadConfigurationComponents(string config)
		{
			// We do not support arguments that have decimals.
			if (config.Contains('.')) { return false; }

			for (int i = 0; i < config.Length; )
			{
				char c = config[i];
				if (char.IsDigit(c))
				{
					i++;
					continue;
				}

				// Each non-digit character is a component letter; digits and '#' that follow it
				// form its value. For example, "D2Z" gives D=2 and Z=null, and "F#" gives F=null
				// because "#" does not parse.
				int start = ++i;
				while (i < config.Length && (char.IsDigit(config[i]) || config[i] == '#'))
				{
					i++;
				}

				int parsedVal;
				if (i > start && int.TryParse(config.Substring(start, i - start), out parsedVal))
				{
					_configurationComponents[c] = parsedVal;
				}
				else
				{
					_configurationComponents[c] = null;
				}
			}

			return true;
		}
		#endregion

		private static string GetGroupSeparatorRegEx()
		{
			string group = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
			// Whitespace group separators, as used by some cultures, are widened to \s so that any
			// space character matches.
			if (group != null && string.IsNullOrWhiteSpace(group)) group = @"\s";
			return group;
		}
	}
}
