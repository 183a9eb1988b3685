using Microsoft.Win32.TaskScheduler;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Object representing a scheduled task for which XML serialization and deserialization are supported and a batch
	/// file can be created with the specified settings
	/// </summary>
	public abstract class ScheduledTask : ObservableObject, ICloneable
	{
		/// <summary>
		/// Gets the command to be issued to the operating system to launch this task
		/// </summary>
		protected abstract String ScriptCommand { get; }

		/// <summary>
		/// The display type is fixed at construction and is not saved to XML.
		/// </summary>
		protected ScheduledTask( String displayType )
		{
			_displayType = displayType;
		}

		/// <summary>
		/// Gets the name of the type of scheduled task
		/// </summary>
		[XmlIgnore]
		public String DisplayType { get { return _displayType; } }

		/// <summary>
		/// Gets or sets a userId associated with the scheduled task
		/// </summary>
		[XmlIgnore]
		public String UserId { get { return _userId; } set { Set( ref _userId, value?.Trim() ?? String.Empty ); } }

		/// <summary>
		/// Gets or sets the name of the scheduled task.
		/// </summary>
		public String Name { get { return _name; } set { Set( ref _name, value?.Trim() ?? String.Empty ); } }

		/// <summary>
		/// Gets or sets the name of the database server to which this scheduled task should connect.
		/// </summary>
		public String DatabaseServer { get { return _databaseServer; } set { Set( ref _databaseServer, value?.Trim() ?? String.Empty ); } }

		/// <summary>
		/// Gets or sets a collection of <see cref="DatabaseLoginInfo"/> objects specifying the navigation
		/// paths to, and credentials for accessing, the databases on which this scheduled task should operate
		/// </summary>
		[XmlArray]
		public ObservableCollection<DatabaseLoginInfo> Databases { get { return _databases; } private set { Set( ref _databases, value ); } }

		/// <summary>
		/// Gets or sets the trigger condition(s) for this scheduled task.
		/// </summary>
		public TriggerInfo Trigger
		{
			get { return _triggerInfo; }
			set
			{
				// Keeps TriggerType in step with the trigger object; the field is set directly so
				// a new trigger instance is not created again.
				if( SetObject( ref _triggerInfo, value ) )
					Set( ref _triggerType, _triggerInfo?.TriggerType ?? ScheduleTriggerTypes.Invalid, "TriggerType" );
			}
		}

		/// <summary>
		/// Gets or sets the email recipient(s) for status notification emails.
		/// </summary>
		public String EmailDistribution { get { return _emailDistribution; } set { Set( ref _emailDistribution, value?.Trim() ?? String.Empty ); } }

		/// <summary>
		/// Gets or sets the email notification trigger
		/// </summary>
		public NotificationTrigger EmailNotificationTrigger
		{
			get
			{
				return _emailNotificationTrigger;
			}
			set
			{
				// Turning notifications off also clears the recipient list.
				if( Set( ref _emailNotificationTrigger, value ) && value == NotificationTrigger.None )
					EmailDistribution = String.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the type of trigger associated with this scheduled backup
		/// </summary>
		/// <remarks>
		/// This property takes precedence over the current value of the <see cref="Trigger"/> property
		/// so setting this value to anything other than <see cref="ScheduleTriggerTypes.Invalid"/> will
		/// create a new <see cref="TriggerInfo"/> instance assigned to the current <see cref="Trigger"/> value
		/// that corresponds to this trigger type.</remarks>
		[XmlIgnore]
		public ScheduleTriggerTypes TriggerType
		{
			get
			{
				return _triggerType;
			}
			set
			{
				// Setting a new type always replaces the trigger with a fresh default instance of
				// that type; setting the current type does nothing.
				if( Set( ref _triggerType, value ) )
				{
					TriggerInfo oldInfo = _triggerInfo;
					switch( _triggerType )
					{
						case ScheduleTriggerTypes.Invalid: Trigger = null; break;
						case ScheduleTriggerTypes.SingleOccurance: Trigger = new SingleOccuranceTriggerInfo(); break;
						case ScheduleTriggerTypes.Daily: Trigger = new DailyTriggerInfo(); break;
						case ScheduleTriggerTypes.Weekly: Trigger = new WeeklyTriggerInfo(); break;
						case ScheduleTriggerTypes.Monthly: Trigger = new MonthlyTriggerInfo(); break;
						case ScheduleTriggerTypes.MonthlyDOW: Trigger = new MonthlyDOWTriggerInfo(); break;
						// A new enum member needs its own case here, or setting it throws.
						default: throw new NotImplementedException( $"No implementation for trigger type {value}" );
					}

					//if the user switches between trigger types without restarting the app,
					//transfer as many values as possible from the previous trigger to the new trigger
					if( _triggerInfo != null && oldInfo != null )
					{
						_triggerInfo.StartDate = oldInfo.StartDate;
						// A daily trigger with several times passes on only its first time,
						// because the other trigger types hold a single time.
						Boolean tryMultipleExecuteTimes = oldInfo.TriggerType == ScheduleTriggerTypes.Daily && oldInfo.HasMultipleExecuteTimes;
						_triggerInfo.ExecuteTime = tryMultipleExecuteTimes ? oldInfo.MultipleExecuteTimes.FirstOrDefault() : oldInfo.ExecuteTime;
						// The SingleOccuranceTriggerInfo does not have the EndDate property
						if( _triggerType != ScheduleTriggerTypes.SingleOccurance )
						{
							_triggerInfo.EndDate = oldInfo.EndDate;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this scheduled task is currently running
		/// </summary>
		[XmlIgnore]
		public Boolean IsRunning { get { return _isRunning; } internal set { Set( ref _isRunning, value ); } }

		/// <summary>
		/// Gets a value indicating whether this scheduled task can be run by the current user
		/// </summary>
		[XmlIgnore]
		public Boolean CanRun { get { return _canRun; } internal set { Set( ref _canRun, value ); } }

		/// <summary>
		/// Returns a string containing the contents of a batch (.bat) file that can be used to launch the datamanager
		/// from the official installation path with the specified action flag and any other settings associated with this
		/// instance
		/// </summary>
		public String BatchScriptString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( "@echo off" );
			sb.AppendLine( "setlocal" );
			sb.AppendLine( "cls" );
			// The command line is placed as is; values in it must first go through
			// EscapeBatchArgument.
			sb.AppendLine( ScriptCommand );
			sb.AppendLine( ":end" );
			sb.AppendLine( "endlocal" );
			return sb.ToString();
		}

		/// <summary>
		/// Makes a value safe to be placed inside a double-quoted argument of a batch file command
		/// </summary>
		protected static String EscapeBatchArgument( String value )
		{
			// Doubles "%" so the batch file does not expand it as a variable, and removes quotes
			// so the value cannot close its quoted argument. Example: 50% "night" becomes 50%%
			// night.
			return ( value ?? String.Empty ).Replace( "%", "%%" ).Replace( "\"", String.Empty );
		}
		#region Public Members (Methods)

		/// <summary>
		/// Updates the properties in the current object with the values from the specified instance.
		/// </summary>
		/// <param name="source">Object from which to copy.</param>
		/// <remarks>
		/// Callers may assume that the internal member variables of this instance are identical after
		/// this operation.</remarks>
		public virtual void CopyFrom( ScheduledTask source )
		{
			if( source == null )
				throw new ArgumentNullException( "source" );
			// Both objects must be the exact same runtime type, since the subclasses cast the
			// source to their own type.
			if( GetType() != source.GetType() )
				throw new ArgumentException( String.Format( "Object of type {0} cannot be copied from object of type {1}", GetType(), source.GetType() ), "source" );
			Name = source.Name;
			DatabaseServer = source.DatabaseServer;
			// Each login is copied into a new object, so editing the copy never changes the
			// source's logins.
			Databases = new ObservableCollection<DatabaseLoginInfo>
			(
				from info in source.Databases
				select new DatabaseLoginInfo
				{
					Database = info.Database,
					UseWindowsAuthentication = info.UseWindowsAuthentication,
					UserName = info.UserName,
					Password = info.Password,
					CanConnect = info.CanConnect
				}
			);
			EmailDistribution = source.EmailDistribution;
			EmailNotificationTrigger = source.EmailNotificationTrigger;
			UserId = source.UserId;
			IsRunning = source.IsRunning;
			CanRun = source.CanRun;
			// The trigger is cloned and set together with its type, without going through
			// TriggerType, which would replace the copy with a new default trigger.
			SetObject( ref _triggerInfo, source.Trigger?.Clone(), "Trigger" );
			Set( ref _triggerType, source.TriggerType, "TriggerType" );
		}
		#endregion
		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a copy of the current instance
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public Object Clone()
		{
			// MemberwiseClone would leave the collection and trigger shared with the original;
			// CopyFrom then gives the clone its own copies of them.
			ScheduledTask clone = (ScheduledTask)MemberwiseClone();
			clone.CopyFrom( this );
			return clone;
		}
		#endregion
		#region Private Members

		private readonly String _displayType;
		private String _userId = String.Empty;
		private String _name = String.Empty;
		private String _databaseServer = String.Empty;
		private ObservableCollection<DatabaseLoginInfo> _databases = new ObservableCollection<DatabaseLoginInfo>();
		private String _emailDistribution = String.Empty;
		private TriggerInfo _triggerInfo;
		private ScheduleTriggerTypes _triggerType = ScheduleTriggerTypes.Invalid;
		private Boolean _isRunning;
		private Boolean _canRun;
		private NotificationTrigger _emailNotificationTrigger = NotificationTrigger.None;
		#endregion
	}
}
