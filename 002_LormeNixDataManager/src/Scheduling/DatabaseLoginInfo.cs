using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Login information paired with a specific database to which the current login can connect
	/// </summary>
	public sealed class DatabaseLoginInfo : Foundation.Utilities.ObservableObject
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the database name
		/// </summary>
		public String Database
		{
			get
			{
				return _database;
			}
			set
			{
				// Any change to the database, user or password clears CanConnect, because an
				// earlier connection test no longer applies.
				if( Set( ref _database, value?.Trim() ?? String.Empty ) )
				{
					CanConnect = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the login username
		/// </summary>
		public String UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				if( Set( ref _userName, value?.Trim() ?? String.Empty ) )
				{
					CanConnect = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the password
		/// </summary>
		public Byte[] Password
		{
			get
			{
				return _password;
			}
			set
			{
				// Null becomes an empty array, so Password is never null.
				if( Set( ref _password, value ?? new Byte[ 0 ] ) )
				{
					CanConnect = null;
				}
			}
		}

		public Boolean UseWindowsAuthentication
		{
			get
			{
				return _useWindowsAuthentication;
			}
			set
			{
				if( Set( ref _useWindowsAuthentication, value ) )
				{
					// Turning on Windows authentication clears the stored user name and password;
					// turning it off keeps them empty until set again.
					if( _useWindowsAuthentication )
					{
						UserName = null;
						Password = null;
					}
					CanConnect = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the status indicator as to whether the current login credentials can connect to the associated database
		/// </summary>
		[XmlIgnore]
		public Boolean? CanConnect { get { return _canConnect; } set { Set( ref _canConnect, value ); } }

		#endregion
		#region Private Members

		private String _database = String.Empty;
		private String _userName = String.Empty;
		private Byte[] _password = new Byte[ 0 ];
		private Boolean _useWindowsAuthentication = true;
		private Boolean? _canConnect = null;
		#endregion
	}
}
