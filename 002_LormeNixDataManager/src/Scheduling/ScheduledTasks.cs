using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace LormeNix.DataManager.Scheduling
{
	/// <summary>
	/// Type used to serialize a collection of scheduled tasks to an XML file
	/// </summary>
	[XmlRoot( "Schedule" )]
	public sealed class ScheduledTasks
	{
		/// <summary>
		/// Gets the version of the current XML schema
		/// </summary>
		public static Int32 CurrentSchemaVersion { get { return _currentSchemaVersion; } }

		/// <summary>
		/// Gets or sets the schema version used to generate this document
		/// </summary>
		[XmlAttribute]
		public int SchemaVersion { get { return _schemaVersion; } set { _schemaVersion = value; } }

		/// <summary>
		/// Gets the list of the scheduled tasks contained in this instance
		/// </summary>
		[XmlElement( "Backup", typeof( ScheduledBackup ) )]
		[XmlElement( "Defrag", typeof( ScheduledDefrag ) )]
		public List<ScheduledTask> Tasks { get { return _tasks; } }

		/// <summary>
		/// Returns the scheduled task with the specified name, if one exists
		/// </summary>
		/// <param name="taskName">String name used to locate the associated task.</param>
		public ScheduledTask GetTask( String taskName )
		{
			// Names are compared without regard to case under the current culture, so names
			// differing only by case count as the same task.
			return _tasks.FirstOrDefault( t => String.Equals( t.Name, taskName, StringComparison.CurrentCultureIgnoreCase ) );
		}

		/// <summary>
		/// Deletes the scheduled task with the specified name, if one exists
		/// </summary>
		/// <param name="taskName">String name used to locate the associated task.</param>
		public Boolean DeleteTask( String taskName )
		{
			ScheduledTask task = GetTask( taskName );
			if( task != null )
			{
				_tasks.Remove( task );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the specified task to the collection of tasks on this instance
		/// </summary>
		/// <param name="task">Task to be added.</param>
		public void AddTask( ScheduledTask task )
		{
			if( task == null )
				throw new ArgumentNullException( "task" );
			// A name already in use, in any case, is rejected.
			if( GetTask( task.Name ) != null )
				throw new ArgumentException( $"A task named '{task.Name}' already exists", "task" );
			_tasks.Add( task );
		}
		#region Private Members

		/// <summary>
		/// Saved documents carry this version; raise it when the XML layout changes.
		/// </summary>
		private static readonly Int32 _currentSchemaVersion = 2;
		private readonly List<ScheduledTask> _tasks = new List<ScheduledTask>();
		private Int32 _schemaVersion;
		#endregion
	}
}
