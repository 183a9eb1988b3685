/*
 * Carries a selection change for one shell: the sender, the new and previous data, optional
 * identifiers of the chosen entity, the module name and a group name. The shorter constructors all
 * forward to the nine-argument one and pass null for the parts they omit. Sender and ModuleName
 * are fixed at construction; handlers can reassign the other values.
 */
using System;

namespace LormeNix.Foundation.UI.Events
{
	public class SelectedItemChangedEventArgs : ShellAwareEventArgs
	{
		private readonly string _moduleName;

		private readonly object _sender;

		private object _oldData;

		private Enum _startLocation;

		private Guid? _selectedEntityId;

		private long? _selectedEntityDatabaseId;

		private string _selectedEntityName;

		private string _groupName;

		private object _data;

		public object Sender => _sender;

		public object Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		public Enum StartLocation
		{
			get
			{
				return _startLocation;
			}
			set
			{
				_startLocation = value;
			}
		}

		public string GroupName
		{
			get
			{
				return _groupName;
			}
			set
			{
				_groupName = value;
			}
		}

		public string ModuleName => _moduleName;

		public object OldData
		{
			get
			{
				return _oldData;
			}
			set
			{
				_oldData = value;
			}
		}

		public Guid? SelectedEntityId
		{
			get
			{
				return _selectedEntityId;
			}
			set
			{
				_selectedEntityId = value;
			}
		}

		public long? SelectedEntityDatabaseId
		{
			get
			{
				return _selectedEntityDatabaseId;
			}
			set
			{
				_selectedEntityDatabaseId = value;
			}
		}

		public string SelectedEntityName
		{
			get
			{
				return _selectedEntityName;
			}
			set
			{
				_selectedEntityName = value;
			}
		}

		/// <summary>
		/// Leaves old data, group and entity identifiers null, so GroupName is derived from the
		/// type of data.
		/// </summary>
		public SelectedItemChangedEventArgs(object sender, object data, Guid shellId, string moduleName)
			: this(sender, data, null, null, shellId, null, null, null, moduleName)
		{
		}

		public SelectedItemChangedEventArgs(object sender, object data, Guid shellId, Guid? selectedEntityId, long? selectedEntityDatabaseId, string selectedEntityName, string moduleName)
			: this(sender, data, null, null, shellId, selectedEntityId, selectedEntityDatabaseId, selectedEntityName, moduleName)
		{
		}

		public SelectedItemChangedEventArgs(object sender, object data, object oldData, Guid shellId, string moduleName)
			: this(sender, data, oldData, null, shellId, null, null, null, moduleName)
		{
		}

		public SelectedItemChangedEventArgs(object sender, object data, string groupName, Guid shellId, string moduleName)
			: this(sender, data, null, groupName, shellId, null, null, null, moduleName)
		{
		}

		/// <summary>
		/// Assigns every field as given; GroupName is the only value that is derived when it is
		/// missing.
		/// </summary>
		public SelectedItemChangedEventArgs(object sender, object data, object oldData, string groupName, Guid shellId, Guid? selectedEntityId, long? selectedEntityDatabaseId, string selectedEntityName, string moduleName)
			: base(shellId)
		{
			_sender = sender;
			_data = data;
			_oldData = oldData;
			_selectedEntityDatabaseId = selectedEntityDatabaseId;
			_selectedEntityId = selectedEntityId;
			_selectedEntityName = selectedEntityName;
			_moduleName = moduleName;
			// A null groupName falls back to the full type name of data, or to an empty string
			// when data is null; for example, data of type System.String gives the group
			// "System.String". An explicit empty string is kept as given.
			if (groupName != null)
			{
				_groupName = groupName;
			}
			else
			{
				_groupName = ((data == null) ? string.Empty : data.GetType().FullName);
			}
		}
	}
}
