/*
 * Base class for per-user application preferences, written to XML through XmlElement-marked
 * properties and keyed by a settings id fixed at construction. Most properties are plain stores
 * with no change notification. The exception is SingleProjectWindow: turning it on also clears
 * OpenSearchInNewWindow.
 */
using System;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	[Serializable]
	public abstract class ApplicationUserSettings
	{
		private readonly Guid _applicationUserSettingsId;
		private bool _workAssignmentIncludeCreatedOrFrom;
		private int _workAssignmentPastDays;
		private XMLSerializableDictionary<string, Guid> _lastSelectedSavedQuickSearchIds;
		private string _themeName;
		private string _unitScheme;
		private IconSize _iconSize;
		private bool _openSearchInNewWindow;
		private bool _keepSearchResultsOpen;
		/// <summary>
		/// Starts true, while OpenSearchInNewWindow starts false, so the two defaults already
		/// agree.
		/// </summary>
		private bool _singleProjectWindow = true;
		private ProjectShellVersion _projectShellVersion;

		[XmlElement]
		public Guid ApplicationUserSettingsId => _applicationUserSettingsId;

		[XmlElement]
		public bool WorkAssignmentIncludeCreatedOrFrom
		{
			get { return _workAssignmentIncludeCreatedOrFrom; }
			set { _workAssignmentIncludeCreatedOrFrom = value; }
		}

		[XmlElement]
		public int WorkAssignmentPastDays
		{
			get { return _workAssignmentPastDays; }
			set { _workAssignmentPastDays = value; }
		}

		[XmlElement]
		public XMLSerializableDictionary<string, Guid> LastSelectedSavedQuickSearchIds
		{
			get { return _lastSelectedSavedQuickSearchIds; }
			set { _lastSelectedSavedQuickSearchIds = value; }
		}

		[XmlElement]
		public string ThemeName
		{
			get { return _themeName; }
			set { _themeName = value; }
		}

		[XmlElement]
		public string UnitScheme
		{
			get { return _unitScheme; }
			set { _unitScheme = value; }
		}

		[XmlElement]
		public IconSize IconSize
		{
			get { return _iconSize; }
			set { _iconSize = value; }
		}

		[XmlElement]
		public bool OpenSearchInNewWindow
		{
			get { return _openSearchInNewWindow; }
			set { _openSearchInNewWindow = value; }
		}

		[XmlElement]
		public bool KeepSearchResultsOpen
		{
			get { return _keepSearchResultsOpen; }
			set { _keepSearchResultsOpen = value; }
		}

		[XmlElement]
		public bool SingleProjectWindow
		{
			get { return _singleProjectWindow; }
			set
			{
				// Setting this to true after OpenSearchInNewWindow forces that value to false.
				// Setting OpenSearchInNewWindow afterwards can turn it back on, so the final pair
				// depends on the order of assignment.
				_singleProjectWindow = value;
				if (_singleProjectWindow)
				{
					_openSearchInNewWindow = false;
				}
			}
		}

		[XmlElement]
		public ProjectShellVersion ProjectShellVersion
		{
			get { return _projectShellVersion; }
			set { _projectShellVersion = value; }
		}


		/// <summary>
		/// Leaves the quick-search dictionary null, so readers must handle a missing dictionary;
		/// the settings id stays Guid.Empty here.
		/// </summary>
		protected ApplicationUserSettings()
		{
			_lastSelectedSavedQuickSearchIds = null;
		}

		/// <summary>
		/// The only place the read-only settings id is assigned; this() runs first.
		/// </summary>
		protected ApplicationUserSettings(Guid settingsId)
			: this()
		{
			_applicationUserSettingsId = settingsId;
		}
	}
}
