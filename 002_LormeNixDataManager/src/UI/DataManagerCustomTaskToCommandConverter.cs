/*
 * One-way converter that wraps an IDataManagerCustomTask in a command whose execution calls the
 * task's RunTask with an IDataContext argument; any value that is not such a task becomes null.
 */
using LormeNix.DataManager.SharedTypes;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.DataManager.UI
{
	public sealed class DataManagerCustomTaskToCommandConverter : OneWayToTargetValueConverter
	{
		public override Object Convert( Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture )
		{
			IDataManagerCustomTask taskContainer = value as IDataManagerCustomTask;
			if( taskContainer != null )
				return new DelegateCommand<IDataContext>( taskContainer.RunTask, null );
			return null;
		}
	}
}
