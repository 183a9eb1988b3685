/*
 * Base for named symbols that produce a string from the current data selection through the
 * abstract Evaluate. A name containing a backslash carries a group header, which is stored apart
 * from the name and used in SortKey. Each symbol records which context types it applies to: a
 * single type, every type when that type is None, or a sorted set when several differ.
 * SupportsContextType answers from whichever form is stored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public abstract class DataContextSymbol
	{
		protected DataContextSymbol()
		{
			_symbolName = string.Empty;
			_symbolDescription = string.Empty;
		}

		protected DataContextSymbol(string name, string description, bool isPath,
												DataContextType supportedContextType)
		{
			InitializeNameAndGroup(name);
			_symbolDescription = description;
			_isPath = isPath;
			_firstContextType = supportedContextType;
			_supportedContextTypes = null;
		}

		protected DataContextSymbol(string name, string description, bool isPath,
											IList<DataContextType> supportedContextTypes)
		{
			InitializeNameAndGroup(name);
			_symbolDescription = description;
			_isPath = isPath;

			InitializeContextTypes(supportedContextTypes);
		}

		protected DataContextSymbol(string groupName, string name, string description, bool isPath,
									IList<DataContextType> supportedContextTypes)
		{
			InitializeNameAndGroup(name);
			
			// When the name embeds a group different from groupName, that group's length is cut
			// from the start of the name. For example, "Grp\Item" with group "Other" gives the
			// name "Item" under "Other". With the same group, the joined name "GrpItem" is kept.
			if (!string.IsNullOrEmpty(_symbolGroup) && _symbolGroup != groupName)
			{
				_symbolName = _symbolName.Substring(_symbolGroup.Length);
			}
			_symbolGroup = groupName;
			_symbolDescription = description;
			_isPath = isPath;

			InitializeContextTypes(supportedContextTypes);
		}

		public string Name
		{
			get
			{
				return _symbolName;
			}
			set
			{
				_symbolName = value;
			}
		}

		public string Description
		{
			get
			{
				return _symbolDescription;
			}
			set
			{
				_symbolDescription = value;
			}
		}

		public bool IsPath
		{
			get
			{
				return _isPath;
			}
			set
			{
				_isPath = value;
			}
		}

		[Obsolete("The SupportedContextType property has been superseded by the SupportsContextType() method.")]
		public DataContextType SupportedContextType
		{
			get
			{
				return _firstContextType;
			}
		}

		public bool HasGroupHeader
		{
			get
			{
				return !string.IsNullOrEmpty(_symbolGroup);
			}
		}

		public string GroupHeader
		{
			get
			{
				return _symbolGroup;
			}
		}

		public string SortKey
		{
			get
			{
				if (HasGroupHeader)
				{
					// The key is the group, a backslash, then the name, so symbols sort by group
					// first.
					return _symbolGroup + _groupSeparator + _symbolName;
				}
				return _symbolName;
			}
		}

		public bool SupportsContextType(DataContextType contextType)
		{
			if (_supportedContextTypes == null)
			{
				// Without a set, only the single stored type matches, and a stored None matches
				// every type.
				return ((contextType == _firstContextType) || (_firstContextType == DataContextType.None));
			}
			return _supportedContextTypes.Contains(contextType);
		}

		public bool IsInGroup(string groupHeader)
		{
			return (groupHeader == _symbolGroup);
		}

		static public string StripGroupDelimiter(string symbolName)
		{
			return symbolName.Replace(_groupSeparator, string.Empty);
		}

		public abstract bool Evaluate(ReadOnlyCollection<DataContextPart> currentDataSelection, out string value);

		private void InitializeNameAndGroup(string name)
		{
			// The group is the text before the first backslash, and the name is the whole text
			// with every backslash removed. For example, "Grp\Item" gives group "Grp" and name
			// "GrpItem".
			if (name.Contains(_groupSeparator))
			{
				_symbolGroup = name.Split(_groupSeparatorChar)[0];
				_symbolName = name.Replace(_groupSeparator, string.Empty);
			}
			else
			{
				_symbolName = name;
				_symbolGroup = string.Empty;
			}
		}

		private void InitializeContextTypes(IList<DataContextType> supportedContextTypes)
		{
			// No types means None, which SupportsContextType treats as matching every type.
			// Several types are kept as a set only while they are distinct and exclude None. A
			// list [T, T] collapses to just T, and any list containing None matches everything.
			if (supportedContextTypes == null || supportedContextTypes.Count < 1)
			{
				_firstContextType = DataContextType.None;
			}
			else
			{
				_firstContextType = supportedContextTypes[0];
				if (supportedContextTypes.Count > 1)
				{
					_supportedContextTypes = new SortedSet<DataContextType>(supportedContextTypes);
					if (_supportedContextTypes.Count == 1)
					{
						_supportedContextTypes = null;
					}
					else if (_supportedContextTypes.Contains(DataContextType.None))
					{
						_firstContextType = DataContextType.None;
						_supportedContextTypes = null;
					}
				}
			}
		}

		private const string _groupSeparator = "\\";
		private const char _groupSeparatorChar = '\\';
		private string _symbolName;
		private string _symbolGroup;
		private string _symbolDescription;
		private bool _isPath;
		/// <summary>
		/// Used alone when _supportedContextTypes is null; it is also what the obsolete
		/// SupportedContextType returns.
		/// </summary>
		private DataContextType _firstContextType;
		private SortedSet<DataContextType> _supportedContextTypes;
	}
}
