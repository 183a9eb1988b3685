/*
 * One-way converter that turns a bound SqlConnectionStringBuilder into a data context created from
 * its connection string; any other value, including null, becomes null.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data.SqlClient;

namespace LormeNix.DataManager.UI
{
	public sealed class ConnectionStringBuilderToDataContextConverter : OneWayToTargetValueConverter
	{
		public override Object Convert( Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture )
		{
			SqlConnectionStringBuilder builder = value as SqlConnectionStringBuilder;
			if( builder != null )
			{
				return DataContextBuilder.Create( builder.ToString() );
			}
			return null;
		}
	}
}
