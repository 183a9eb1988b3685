/*
 * WPF value converters used by bindings. FlaggedEnumToBooleanConverter reports whether the enum
 * bit given as the converter parameter is set in the bound value. It keeps the last converted
 * value so that ConvertBack can change only that bit and rebuild the enum, which means ConvertBack
 * relies on Convert having run first. MultiBooleanAndConverter replaces an unset base result with
 * its false result. TimeSpanToStringConverter formats a span as a time of day and parses text back
 * into one.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Data.OleDb;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.DataManager
{
	[ValueConversion( typeof( object ), typeof( bool ) )]
	public class FlaggedEnumToBooleanConverter : IValueConverter
	{
		/// <summary>
		/// Holds the integer value from the last Convert call and is shared by every binding that
		/// uses this instance, so ConvertBack keeps all bits other than the parameter's.
		/// </summary>
		private Int32 _state;

		#region IValueConverter Members
		public Object Convert( object value, Type targetType, Object parameter, CultureInfo culture )
		{
			if( value == null || parameter == null )
				return DependencyProperty.UnsetValue;

			Type enumType = ValidateParameter( parameter );

			if( enumType != value.GetType() )
				throw new ArgumentException( "Value and parameter must be both of the same type." );

			Int32 intParam = (Int32)System.Convert.ChangeType( parameter, typeof( Int32 ) );
			_state = (Int32)System.Convert.ChangeType( value, typeof( Int32 ) );

			// True when any bit of the parameter is set; for example, value 5 (0101) with
			// parameter 4 (0100) gives 5 & 4 = 4, so the result is true.
			return ( ( _state & intParam ) != 0 );
		}

		public Object ConvertBack( Object value, Type targetType, Object parameter, CultureInfo culture )
		{
			if( value == null || parameter == null )
				return DependencyProperty.UnsetValue;

			Type enumType = ValidateParameter( parameter );
			Int32 intParam = (Int32)System.Convert.ChangeType( parameter, typeof( Int32 ) );

			// A true value sets the parameter's bits and a false value clears them; for example,
			// from state 5 with parameter 4, false gives 5 & ~4 = 1.
			if( (bool)System.Convert.ChangeType( value, typeof( bool ) ) )
				_state |= intParam;
			else
				_state &= ~intParam;

			return Enum.ToObject( enumType, _state );
		}

		private Type ValidateParameter( Object parameter )
		{
			Type enumType = parameter.GetType();
			if( !enumType.IsEnum )
				throw new ArgumentException( "Parameter must be an enum." );
			return enumType;
		}
		#endregion
	}

	public class MultiBooleanAndConverter : Foundation.Utilities.UI.Converters.MultiBooleanAndConverter
	{
		public override object Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			var result = base.Convert( values, targetType, parameter, culture );
			// An unset base result becomes FalseResult so the binding still receives a boolean.
			if( result == DependencyProperty.UnsetValue )
				return FalseResult;
			return result;
		}
	}

	public sealed class TimeSpanToStringConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			object result = DependencyProperty.UnsetValue;
			if( value is TimeSpan timeSpan )
			{
				string format = parameter as string;
				if( format != null )
				{
					// Adding the span to midnight lets DateTime format strings such as "HH:mm"
					// apply, so a span of 1:30 formats as 01:30.
					DateTime testDate = DateTime.Today.Add( timeSpan );
					result = testDate.ToString( format, culture );
				}
				else
					result = timeSpan.ToString( null, culture );
			}
			return result;
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			object result = DependencyProperty.UnsetValue;
			string testValue = value as string;
			// Only the time of day of the parsed value is returned; text that is null or fails to
			// parse yields UnsetValue.
			if( testValue != null && DateTime.TryParse( testValue, culture, System.Globalization.DateTimeStyles.None, out DateTime time ) )
				result = time.TimeOfDay;
			return result;
		}
	}
}
