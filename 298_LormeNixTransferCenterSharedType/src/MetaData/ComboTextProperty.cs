using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Text property holding a typed value picked from a list of typed options; the value and the
	/// options are shown as text in the current UI culture, as in TextProperty of T.
	/// </summary>
	[Serializable]
	public sealed class ComboTextProperty<T> : TextProperty, IComboTextProperty
	{
		private static readonly DefaultConverter _converter = new DefaultConverter();

		private T _value;
		private ObservableCollection<T> _options = new ObservableCollection<T>();
		private bool _allowCustomInput;

		public ComboTextProperty(int? id = null) : base(id)
		{
		}

		public T Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public ObservableCollection<T> Options
		{
			get { return _options; }
			set { SetObject(ref _options, value ?? new ObservableCollection<T>()); }
		}

		/// <summary>
		/// False keeps the value to one of the options.
		/// </summary>
		public bool AllowCustomInput
		{
			get { return _allowCustomInput; }
			set { Set(ref _allowCustomInput, value); }
		}

		IEnumerable<string> IComboTextProperty.Options => _options.Select(ToText);

		public override Type PropertyType
		{
			get { return typeof(T); }
		}

		protected override string ObjectValue
		{
			get { return ToText(Value); }
			set { Value = (T)_converter.ConvertBack(value, PropertyType, null, CultureInfo.CurrentUICulture); }
		}

		private static string ToText(T value) => (string)_converter.Convert(value, typeof(string), null, CultureInfo.CurrentUICulture);

		protected override void DoCopyFrom(IProperty p)
		{
			var p2 = (ComboTextProperty<T>)p;
			base.DoCopyFrom(p2);
			Options = new ObservableCollection<T>(p2.Options);
			AllowCustomInput = p2.AllowCustomInput;
			Value = p2.Value;
		}
	}
}
