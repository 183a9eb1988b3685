using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Container for data links (ProviderData) and organization and user settings
	/// (SettingsData), all packaged as lists of serializable
	/// objects.
	/// </summary>
	[PersistentlySerializable]
	public class CommonContainer : PersistedData
	{
		public CommonContainer()
		{
			// Null here means the setters create empty lists.
			Settings = null;
			Providers = null;
		}

		public CommonContainer( CommonContainer copy )
		{
			// The copy gets new lists that hold the same item references. ProviderData items are
			// shared with the source, not duplicated.
			if( copy == null )
				throw new ArgumentNullException( "copy" );

			Settings = new List<SettingsData>( copy.Settings );
			Providers = new List<ProviderData>( copy.Providers );
		}

		/// <summary>
		/// Clear all stored non-persisted data.
		/// </summary>
		public override void Clear()
		{
			base.Clear();

			// This empties the lists in place, so anyone holding a reference to them sees the
			// change.
			_settings.Clear();
			_providers.Clear();
		}

		/// <summary>
		/// Clear all known temporary, non-persisted data in
		/// this element.
		/// </summary>
		public override void ClearNonPersistedData()
		{
			base.ClearNonPersistedData();

			// Settings items carry no non-persisted state cleared here; only providers are walked.
			foreach( ProviderData item in _providers )
				item.ClearNonPersistedData();
		}

		/// <summary>
		/// A list of the default settings in use at the org being backed up.
		/// </summary>
		public List<SettingsData> Settings
		{
			get { return _settings; }
			set { _settings = value ?? new List<SettingsData>(); }
		}
		private List<SettingsData> _settings;

		/// <summary>
		/// A list of the links
		/// </summary>
		[XmlArrayItem( "Provider" )]
		public List<ProviderData> Providers
		{
			get { return _providers; }
			set { _providers = value ?? new List<ProviderData>(); }
		}
		private List<ProviderData> _providers;

		/// <summary>
		/// Applicable to Import() operations - Typically, true if no data ends up being imported with the current ImportMode.
		/// </summary>
		public bool IsEmpty
		{
			// After an import, true means the chosen ImportMode let nothing through.
			get { return Settings.Count == 0 && Providers.Count == 0; }
		}
	}
}
