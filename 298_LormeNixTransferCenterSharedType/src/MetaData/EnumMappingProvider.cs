using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Holds the options of an enum-valued filter as EnumMappings (the enum's number and its display
	/// text) and the ones selected; values can be read and written as enums or as text.
	/// </summary>
	[Serializable]
	public sealed class EnumMappingProvider : Observable
	{
		public const string SeparatorString = "; ";

		private IReadOnlyCollection<EnumMapping> _options;
		private IReadOnlyCollection<EnumMapping> _values;

		public IReadOnlyCollection<EnumMapping> Options => _options;

		public IReadOnlyCollection<EnumMapping> Values
		{
			get { return _values; }
			set
			{
				if (SetObject(ref _values, value ?? new EnumMapping[0]))
					OnPropertyChanged(nameof(Value));
			}
		}

		/// <summary>
		/// The first selected mapping, or null when nothing is selected.
		/// </summary>
		public EnumMapping? Value => _values.Count == 0 ? (EnumMapping?)null : _values.First();

		public IEnumerable<string> StringValues => _values.Select(m => m.DisplayString);

		public IEnumerable<string> StringOptions => _options.Select(m => m.DisplayString);

		/// <summary>
		/// The selected display texts joined by SeparatorString; setting it selects the options
		/// whose texts are named, and texts that match no option are dropped.
		/// </summary>
		public string StringValue
		{
			get { return string.Join(SeparatorString, StringValues); }
			set
			{
				var names = (value ?? string.Empty).Split(new[] { SeparatorString.Trim() }, StringSplitOptions.RemoveEmptyEntries)
					.Select(name => name.Trim()).ToList();
				Values = _options.Where(m => names.Contains(m.DisplayString)).ToArray();
			}
		}

		public T? GetValue<T>() where T : struct => Value.HasValue ? ToEnum<T>(Value.Value) : (T?)null;

		public IEnumerable<T> GetValues<T>() where T : struct => _values.Select(ToEnum<T>).ToList();

		public void SetValue<T>(T value) => Values = Select(new[] { value });

		public void SetValues<T>(IEnumerable<T> values) where T : struct => Values = Select(values ?? Enumerable.Empty<T>());

		public List<T> GetOptions<T>() where T : struct => _options.Select(ToEnum<T>).ToList();

		/// <summary>
		/// Each option is shown by the resource string named after it, or by its own name when the
		/// resources hold none.
		/// </summary>
		public void SetOptions<T>(ResourceManager resourceManager, IEnumerable<T> options) where T : struct
		{
			_options = (options ?? Enumerable.Empty<T>())
				.Select(o => new EnumMapping(Convert.ToInt32(o), resourceManager?.GetString(o.ToString()) ?? o.ToString()))
				.ToArray();
			OnPropertyChanged(nameof(Options));
			Values = _values.Where(v => _options.Any(o => o.Value == v.Value)).ToArray();
		}

		public EnumMappingProvider Clone() => new EnumMappingProvider { _options = _options, _values = _values };

		private EnumMapping[] Select<T>(IEnumerable<T> values)
		{
			var numbers = values.Select(v => Convert.ToInt32(v)).ToList();
			return _options.Where(o => numbers.Contains(o.Value)).ToArray();
		}

		private static T ToEnum<T>(EnumMapping mapping) => (T)Enum.ToObject(typeof(T), mapping.Value);

		protected override void Init()
		{
			base.Init();

			_options = new EnumMapping[0];
			Values = null;
		}
	}
}
