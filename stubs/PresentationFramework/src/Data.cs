// Stand-in for the data-binding types of WPF's PresentationFramework (Mono has no WPF): what the
// suite's value converters call, the converter interfaces, Binding.DoNothing and ValueConversionAttribute.
using System;
using System.Globalization;

namespace System.Windows.Data
{
	public interface IValueConverter
	{
		object Convert(object value, Type targetType, object parameter, CultureInfo culture);

		object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
	}

	public interface IMultiValueConverter
	{
		object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

		object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
	}

	public class Binding
	{
		/// <summary>A converter's answer that tells the binding to leave its target as it is.</summary>
		public static readonly object DoNothing = new object();
	}

	/// <summary>Names the source and target types a value converter converts between.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ValueConversionAttribute : Attribute
	{
		public ValueConversionAttribute(Type sourceType, Type targetType)
		{
			SourceType = sourceType;
			TargetType = targetType;
		}

		public Type SourceType { get; }

		public Type TargetType { get; }
	}
}
