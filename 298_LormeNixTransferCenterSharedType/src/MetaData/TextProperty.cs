/*
 * Text property holding a typed value T. It converts to and from string through a shared
 * converter, using the current UI culture.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class TextProperty<T> : TextProperty
	{
		private static readonly DefaultConverter _converter = new DefaultConverter();

		private T _value;

		static TextProperty()
		{
			// Runs once per closed type. For example, TextProperty<decimal> or
			// TextProperty<DateTime> throws on first use, wrapped in a
			// TypeInitializationException, since neither type is primitive.
			if (!typeof(T).IsPrimitive && typeof(T) != typeof(string))
			{
				throw new ArgumentException("Only primitive and string types can be used as parameters to this generic class.");
			}
		}

		public TextProperty(int? id = null) : base(id)
		{
		}

		public T Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		public override Type PropertyType
		{
			get { return typeof(T); }
		}

		protected override string ObjectValue
		{
			get { return (string)_converter.Convert(Value, typeof(string), null, CultureInfo.CurrentUICulture); }
			// A converter result that is not a T makes this cast throw.
			set { Value = (T)_converter.ConvertBack(value, PropertyType, null, CultureInfo.CurrentUICulture); }
		}

		protected override void DoCopyFrom(IProperty p)
		{
			var p2 = (TextProperty<T>)p;
			base.DoCopyFrom(p2);
			Value = p2.Value;
		}
	}
}
