using LormeNix.DataManager.Properties;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Scheduled task used to create a back-up file of one or more databases
	/// </summary>
	[PersistentlySerializable]
	public sealed class ScheduledBackup : ScheduledTask
	{
		public event EventHandler OnBackupOptionChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduledBackup"/> class.
		/// </summary>
		public ScheduledBackup()
			: base( Resources.ScheduleType_Backup ) { }

		/// <summary>
		/// Gets or sets the directory to which the backup file should be saved
		/// </summary>
		public String DestinationPath
		{
			get { return _destinationPath; }
			set { Set( ref _destinationPath, value?.Trim() ?? String.Empty ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not a backup file with the same
		/// name should be overwritten if it already exists.
		/// </summary>
		public Boolean Overwrite
		{
			get { return _overwrite; }
			set { Set( ref _overwrite, value ); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether back-up files created by this scheduled
		/// task should be deleted after a specified period of time.
		/// </summary>
		public Boolean CleanupAfterRun
		{
			get { return _cleanupAfterRun; }
			set
			{
				// CleanupAfterRun and DaysToKeep keep each other in step: turning cleanup on sets
				// one day, turning it off sets zero.
				if( Set( ref _cleanupAfterRun, value ) )
					DaysToKeep = _cleanupAfterRun ? 1 : 0;
			}
		}

		/// <summary>
		/// Gets or sets the number of days to keep back-up files created by this scheduled task
		/// after which they should be deleted.
		/// </summary>
		public Int32 DaysToKeep
		{
			get { return _daysToKeep; }
			set
			{
				// Negative values are clamped to 0, and any positive count turns cleanup on. Set
				// returns false when nothing changes, which ends the mutual calls between the two
				// setters.
				if( Set( ref _daysToKeep, value < 0 ? 0 : value ) )
					CleanupAfterRun = _daysToKeep > 0;
			}
		}

		/// <summary>
		/// Any feature other than the full backup counts as a lite backup.
		/// </summary>
		public Boolean IsLiteBackup => _selectedBackupFeature != Resources.BackupOption_Full;

		[XmlIgnore]
		public ObservableCollection<String> SupportedBackupFeatures
		{
			get => _supportedBackupFeatures;
			set => SetObject( ref _supportedBackupFeatures, value ?? new ObservableCollection<String>() );
		}
		public String SelectedBackupFeature
		{
			get => _selectedBackupFeature;
			set
			{
				if( value != null && Set( ref _selectedBackupFeature, value ) )
				{
					OnBackupOptionChanged?.Invoke( this, new EventArgs() );
				}
			}
		}
		#region Overridden Members

		/// <summary>
		/// Appends to backup.log, so output from earlier runs is kept.
		/// </summary>
		protected override String ScriptCommand => "\"" + App.ExePath + "\" /action:RunScheduledTask /name:\"" + EscapeBatchArgument( Name ) + "\" >> backup.log";

		public override void CopyFrom( ScheduledTask source )
		{
			base.CopyFrom( source );
			ScheduledBackup backup = (ScheduledBackup)source;
			DestinationPath = backup.DestinationPath;
			Overwrite = backup.Overwrite;
			// CleanupAfterRun is copied before DaysToKeep, because setting it resets the days to 0
			// or 1; the copied days then win.
			CleanupAfterRun = backup.CleanupAfterRun;
			DaysToKeep = backup.DaysToKeep;
			// A null feature is ignored by the setter, so the current choice stays.
			SelectedBackupFeature = backup.SelectedBackupFeature;
		}
		#endregion
		#region Private Members

		private String _destinationPath = String.Empty;
		private Boolean _overwrite = false;
		private Boolean _cleanupAfterRun = false;
		private Int32 _daysToKeep = 0;

		private ObservableCollection<String> _supportedBackupFeatures = new ObservableCollection<String>();
		private String _selectedBackupFeature = Resources.BackupOption_Full;

		/// <summary>
		/// Offers the full backup plus only the lite features that every selected database
		/// supports. With no databases, only the full backup is listed.
		/// </summary>
		public void UpdateBackupOptions()
		{
			HashSet<String> sharedFeatures = null;

			for( int i = 0, n = Databases.Count() ; i < n ; ++i )
			{
				DatabaseLoginInfo info = Databases[ i ];
				var thisBackupFeatures = GetSupportedLiteBackupFeatures( info );

				if( i == 0 )
				{
					// The first database seeds the set, and each later database narrows it by
					// intersection.
					sharedFeatures = thisBackupFeatures.ToHashSet();
				}
				else
				{
					sharedFeatures.IntersectWith( thisBackupFeatures );
				}
			}

			SupportedBackupFeatures = new ObservableCollection<String> { Resources.BackupOption_Full };

			if( sharedFeatures != null )
			{
				SupportedBackupFeatures.AddRange( sharedFeatures );
			}

			// A choice no longer offered falls back to the full backup, which is always first.
			if( !SupportedBackupFeatures.Contains( SelectedBackupFeature ) )
			{
				SelectedBackupFeature = SupportedBackupFeatures.First();
			}
		}

		public bool IsBackupFeatureSupported( DatabaseLoginInfo info )
		{
			if( !IsLiteBackup )
				return true;

			var supportedFeatures = GetSupportedLiteBackupFeatures( info );
			return supportedFeatures.Contains( SelectedBackupFeature );
		}

		private IEnumerable<string> GetSupportedLiteBackupFeatures( DatabaseLoginInfo info )
		{
			// Connects to each database, so building the list needs every database to be
			// reachable.
			var builder = DataManagerBC.BuildConnection( DatabaseServer, info );
			var _liteBackupService = new LiteBackup.LiteBackupDAC( builder.ConnectionString );
			var results = _liteBackupService.GetLiteBackupOptions()
				.Where( x => !x.DependencyTypes.HasFlag( LiteBackup.LiteBackupDependencyType.UserId ) )
				.Select( x => x.Feature );
			return results;
		}
		#endregion
	}
}
