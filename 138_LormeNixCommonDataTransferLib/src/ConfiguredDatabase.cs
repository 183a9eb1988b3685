using System;

using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Bundle of all information associated with a configured SQL profile.
	/// Type here is a simple immutable wrapper around an <see cref="IDataContext"/>.
	/// </summary>
	public sealed class ConfiguredDatabase
	{
		/// <summary>
		/// Both arguments are required and fixed once constructed.
		/// </summary>
		public ConfiguredDatabase( string profileName, IDataContext dataContext )
		{
			if( profileName == null )
				throw new ArgumentNullException( nameof(profileName) );
			if( dataContext == null )
				throw new ArgumentNullException( nameof(dataContext) );

			_profileName = profileName;
			_dataContext = dataContext;
		}

		public string ProfileName
		{
			get { return _profileName; }
		}
		readonly string _profileName;

		public IDataContext DataContext
		{
			get { return _dataContext; }
		}
		readonly IDataContext _dataContext;
	}
}
