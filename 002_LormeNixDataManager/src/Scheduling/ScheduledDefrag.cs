using LormeNix.DataManager.Properties;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Scheduled task used to perform a database defragmentation operation
	/// </summary>
	public sealed class ScheduledDefrag : ScheduledTask
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScheduledDefrag"/> class.
		/// </summary>
		public ScheduledDefrag()
			: base( Resources.ScheduleType_Defrag )
		{ }

		#region Overridden Members

		protected override String ScriptCommand
		{
			// Overwrites defrag.log on every run, unlike the backup task, which appends to its
			// log.
			get { return String.Format( "\"{0}\" /action:RunScheduledTask /name:\"{1}\" > defrag.log", App.ExePath, EscapeBatchArgument( Name ) ); }
		}

		#endregion
		#region Public Properties

		public DefragTypes DefragType
		{
			get
			{
				return _defragType;
			}
			set
			{
				Set( ref _defragType, value );
			}
		}
		#endregion
		#region Private Members
		private DefragTypes _defragType;
		#endregion
	}
}
