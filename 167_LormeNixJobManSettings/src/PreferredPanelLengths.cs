/*
 * Holds the preferred panel length settings: two nominal size strings and a list of entries, one
 * per consider list. Each entry has light, medium and heavy lengths for its top and bottom 2x4,
 * 2x6, girder, jack and jack girder slots. On read, the stored list is reconciled against the
 * consider lists that MaterialApi reports. Entries for lists no longer offered are dropped, and
 * default entries are added for new ones. A null stored list means defaults are rebuilt on every
 * read. Clone and Copy give the copy its own entries and length objects.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Common;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Utilities;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class PreferredPanelLengths : ISettingsPluginProperties, ISerializable
	{
		/// <summary>
		/// Null until SetPrefPanelList or Copy assigns a list. While it is null, GetPrefPanelList
		/// builds a fresh default list on each call instead of storing one.
		/// </summary>
		private List<PreferredPanelLength>	_prefPanelArray;
		private string				_nomSize1;
		private string				_nomSize2;
		private PersistedPropertiesFlags	_settingFlags;
		private string				_settingName;

	#region  Properties

		public string NomSize1
		{
			get { return _nomSize1; }
			set { _nomSize1 = value; }
		}

		public string NomSize2
		{
			get { return _nomSize2; }
			set { _nomSize2 = value; }
		}

		public double OversizedDepth
		{
			get{ return Convert.ToDouble(_nomSize2, CultureInfo.InvariantCulture); }
			set{ _nomSize2 = value.ToString(CultureInfo.InvariantCulture); }
		}

		#endregion

		/// <summary>
		/// Returns the stored list itself when one is set, so a caller that changes it changes
		/// these settings. Only when nothing is stored does it fall back to the validated list for
		/// no organization, and that result is not kept.
		/// </summary>
		public List<PreferredPanelLength> GetPrefPanelList()
		{
			if (_prefPanelArray == null)
				return GetValidatedPrefPanelList( null );
			else
				return _prefPanelArray;
		}

		/// <summary>
		/// Always reconciles against the consider lists available to the given organization and
		/// returns a new list. The kept entries are still the same objects held here.
		/// </summary>
		public List<PreferredPanelLength> GetPrefPanelList( IOrganization organization )
		{
			return GetValidatedPrefPanelList( organization );
		}

		public void SetPrefPanelList( List<PreferredPanelLength> panelArray )
		{
			_prefPanelArray = panelArray;
		}

		/// <summary>
		/// Reconciles a copy of the stored entries with the consider lists MaterialApi returns for
		/// the ConsiderLists category and this organization. Entries whose list is no longer
		/// returned are dropped, and every returned list without an entry gets a new default entry
		/// appended. Example: with stored entries for lists A and B and available lists B and C,
		/// the result holds B's existing entry followed by a default entry for C.
		/// </summary>
		private List<PreferredPanelLength> GetValidatedPrefPanelList( IOrganization organization )
		{
			// Working on a copy keeps the filtering below from altering the stored list.
			List<PreferredPanelLength> preferredConsiderList = _prefPanelArray == null ? new List<PreferredPanelLength>() : new List<PreferredPanelLength>( _prefPanelArray );
			var considerListApplicationCategory = MaterialApi.MaterialLists.GetApplicationCategory( ApplicationCategoryEnum.ConsiderLists );
			List<IConsiderList> serializedConsiderLists = MaterialApi.MaterialLists.GetConsiderLists( considerListApplicationCategory, organization ).ToList();
			var tempList = new List<IConsiderList>(); 

			foreach(var pPLength in preferredConsiderList) 
				tempList.Add( pPLength.ConsiderList ); 

			// Intersect compares using IConsiderList's own equality and yields each list once,
			// giving the stored lists that are still on offer.
			var validConsideredList = tempList.Intersect( serializedConsiderLists ).ToList();

			// Contains keeps every stored entry whose list survived, so two entries for the same
			// list both remain.
			preferredConsiderList = preferredConsiderList.Where( p => validConsideredList.Contains( p.ConsiderList ) ).ToList(); 

			// Except leaves only the lists that have no entry yet. Each gets the defaults from
			// PreferredPanelLength.Initialize and is appended after the kept entries, in the order
			// the API returned them.
			foreach(var considerList in serializedConsiderLists.Except( validConsideredList )) 
			{ 
				var newPrefPanelLength = new PreferredPanelLength();
				newPrefPanelLength.ConsiderList = considerList;
				preferredConsiderList.Add( newPrefPanelLength ); 
			} 
			return preferredConsiderList;
		}
 
		public PreferredPanelLengths()
		{
			Initialize();
		}
		
		/// <summary>
		/// Initialize is not run here, so field values come only from SetFields.
		/// </summary>
		public PreferredPanelLengths( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.SetFields( this, info, context );
		}
		
		/// <summary>
		/// Sets nominal sizes 3.5 and 5.5 and no stored list, so panel entries come from the
		/// available consider lists until a list is set.
		/// </summary>
		public virtual void Initialize()
		{
			_nomSize1 		= "3.5";
			_nomSize2 		= "5.5"; 
			_prefPanelArray 	= null;
		}
		
		#region ISerializable Members
		
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}
		
		#endregion

		/// <summary>
		/// Copies the sizes and a clone of each entry in the source's list. A source with no stored
		/// list yields its validated default list, which is then stored here. SettingFlags and
		/// SettingName are left unchanged.
		/// </summary>
		public virtual void Copy( PreferredPanelLengths from )
		{
			if (from == null || this == from) return;
			
			_nomSize1 = from.NomSize1;
			_nomSize2 = from.NomSize2;
			_prefPanelArray = new List<PreferredPanelLength>();
			from.GetPrefPanelList().ForEach( item => _prefPanelArray.Add( ( PreferredPanelLength )item.Clone()) );
		}
		
		/// <summary>
		/// MemberwiseClone carries over the sizes, flags and name, and the list is then deep cloned
		/// so entries are not shared. A null list stays null, so the clone also rebuilds defaults
		/// on read.
		/// </summary>
		public virtual Object Clone() 
		{
			PreferredPanelLengths duplicate = (PreferredPanelLengths)this.MemberwiseClone();
			if (_prefPanelArray == null)
				duplicate._prefPanelArray = null;
			else
				duplicate._prefPanelArray = Defaults.CloneHelper.DeepClone( _prefPanelArray ) ;		
			
			return duplicate;
		}

		#region IPersistedProperties Implementation

		public PersistedPropertiesFlags SettingFlags
		{
			get{ return _settingFlags; }
			set{ _settingFlags = value; }
		}

		public string SettingName
		{
			get{ return _settingName; }
			set{ _settingName = value; }
		}

		#endregion
	}

	/// <summary>
	/// Light, medium and heavy lengths for one slot. It holds only floats, so MemberwiseClone in
	/// Clone yields a fully separate copy.
	/// </summary>
	[Serializable]
	public class PanelLengthInfo : ICloneable
	{
		private float		_lightPanLen;
		private float		_mediumPanLen;
		private float		_heavyPanLen;

		#region  Properties

		public float LightPanelLength
		{
			get{ return _lightPanLen; }
			set{ _lightPanLen = value; }
		}

		public float MediumPanelLength
		{
			get{ return _mediumPanLen; }
			set{ _mediumPanLen = value; }
		}

		public float HeavyPanelLength
		{
			get{ return _heavyPanLen; }
			set{ _heavyPanLen = value; }
		}

		#endregion

		/// <summary>
		/// All three weights start at the same length, e.g. 96 for each.
		/// </summary>
		public PanelLengthInfo( float panelLength)
		{
			Initialize( panelLength);
		}

		public virtual void Initialize( float panelLength)
		{
			LightPanelLength	= panelLength;
			MediumPanelLength	= panelLength;
			HeavyPanelLength	= panelLength;
		}

		public virtual void Copy( PanelLengthInfo from )
		{
			if (from == null || this == from) return;

			LightPanelLength	= from.LightPanelLength;
			MediumPanelLength	= from.MediumPanelLength;
			HeavyPanelLength	= from.HeavyPanelLength;
		}

		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Ten PanelLengthInfo slots tied to one consider list. Only the list's Guid is serialized; the
	/// list object is looked up again from that Guid when it is read.
	/// </summary>
	[Serializable]
	public class PreferredPanelLength : ICloneable, ISerializable 
	{
		[NonSerialized] 
		private IConsiderList	_considerList;
		private Guid _considerListID;

		private PanelLengthInfo _top2x4;
		private PanelLengthInfo _top2x6;
		private PanelLengthInfo _bot2x4;
		private PanelLengthInfo _bot2x6;
		private PanelLengthInfo _topGirder;
		private PanelLengthInfo _botGirder;
		private PanelLengthInfo _topJack;
		private PanelLengthInfo _botJack;
		private PanelLengthInfo _topJackGirder;
		private PanelLengthInfo _botJackGirder;

		public IConsiderList ConsiderList
		{
			get
			{
				// Lazy lookup: when the object is null but a Guid is held, the first read fetches
				// it through MaterialDeserializeUtils. Guid.Empty means no list, so the getter
				// returns null without a lookup.
				if (_considerList == null && _considerListID != Guid.Empty)
					_considerList = MaterialDeserializeUtils.GetSerializedConsiderList( _considerList, _considerListID, ApplicationCategoryEnum.ConsiderLists );
				return _considerList;
			}
			set
			{ 
				// Keeps the Guid in step with the object so the serialized reference matches; null
				// clears it to Guid.Empty.
				_considerList = value; 
				if (value != null)
					_considerListID = value.Id;
				else
					_considerListID = Guid.Empty;
			}
		}

		public Guid ConsiderListID 
		{
			get { return _considerListID; }
		}

		public PanelLengthInfo Top2x4
		{
			get{ return _top2x4; }
			set{ _top2x4 = value; }
		}
		
		public PanelLengthInfo Top2x6
		{
			get{ return _top2x6; }
			set{ _top2x6 = value; }
		}

		public PanelLengthInfo Bot2x4
		{
			get{ return _bot2x4; }
			set{ _bot2x4 = value; }
		}
		
		public PanelLengthInfo Bot2x6
		{
			get{ return _bot2x6; }
			set{ _bot2x6 = value; }
		}

		public PanelLengthInfo TopGirder
		{
			get{ return _topGirder; }
			set{ _topGirder = value; }
		}

		
		public PanelLengthInfo BotGirder
		{
			get{ return _botGirder; }
			set{ _botGirder = value; }

		}

		public PanelLengthInfo TopJack
		{
			get{ return _topJack; }
			set{ _topJack = value; }

		}

		public PanelLengthInfo BotJack
		{
			get{ return _botJack; }
			set{ _botJack = value; }

		}

		public PanelLengthInfo TopJackGirder
		{
			get{ return _topJackGirder; }
			set{ _topJackGirder = value; }

		}

		public PanelLengthInfo BotJackGirder
		{
			get{ return _botJackGirder; }
			set{ _botJackGirder = value; }

		}

		public PreferredPanelLength()
		{
			Initialize();
		}

		/// <summary>
		/// Clears the consider list and gives each slot one length for all three weights: 96 for
		/// Top2x4 and TopJack; 120 for Top2x6, Bot2x4 and BotJack; 144 for Bot2x6; and 66 for the
		/// four girder slots.
		/// </summary>
		public virtual void Initialize()
		{
			ConsiderList = null;
			float defaultSizeA = 96.0f;
			float defaultSizeB = 120.0f;
			float defaultSizeC = 144.0f;
			float defaultGSize = 66.0f;

			Top2x4 = new PanelLengthInfo( defaultSizeA); 
			Top2x6 = new PanelLengthInfo( defaultSizeB); 
			Bot2x4 = new PanelLengthInfo( defaultSizeB);
			Bot2x6 = new PanelLengthInfo( defaultSizeC); 
			TopGirder = new PanelLengthInfo( defaultGSize); 
			BotGirder = new PanelLengthInfo( defaultGSize); 
			TopJack = new PanelLengthInfo( defaultSizeA); 
			BotJack = new PanelLengthInfo( defaultSizeB); 
			TopJackGirder = new PanelLengthInfo( defaultGSize); 
			BotJackGirder = new PanelLengthInfo( defaultGSize); 
		}

		/// <summary>
		/// Initialize is not run here, so the slots come only from SetFields.
		/// </summary>
		public PreferredPanelLength( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.SetFields( this, info, context );
		}

		/// <summary>
		/// Takes the source's consider list, and reading it may trigger the lookup. Each slot's
		/// values are copied into this object's existing PanelLengthInfo, so anyone holding those
		/// slot objects sees the new lengths. A null source slot leaves the slot here unchanged,
		/// because PanelLengthInfo.Copy ignores null.
		/// </summary>
		public virtual void Copy( PreferredPanelLength from )
		{
			if (from == null || this == from) return;

			this.ConsiderList = from.ConsiderList;

			Top2x4.Copy(from.Top2x4);
			Bot2x4.Copy(from.Bot2x4);
			Top2x6.Copy(from.Top2x6);
			Bot2x6.Copy(from.Bot2x6);
			TopGirder.Copy(from.TopGirder);
			BotGirder.Copy(from.BotGirder);
			TopJack.Copy(from.TopJack);
			BotJack.Copy(from.BotJack);
			TopJackGirder.Copy(from.TopJackGirder);
			BotJackGirder.Copy(from.BotJackGirder);
		}
		
		/// <summary>
		/// The ten slots get their own copies, while the consider list object and its Guid stay
		/// shared with the source.
		/// </summary>
		public virtual Object Clone() 
		{
			PreferredPanelLength duplicate = (PreferredPanelLength)this.MemberwiseClone();
			
			duplicate.Top2x4 = (PanelLengthInfo)Top2x4.Clone();
			duplicate.Bot2x4 = (PanelLengthInfo)Bot2x4.Clone();
			duplicate.Top2x6 = (PanelLengthInfo)Top2x6.Clone();
			duplicate.Bot2x6 = (PanelLengthInfo)Bot2x6.Clone();
			duplicate.TopGirder = (PanelLengthInfo)TopGirder.Clone();
			duplicate.BotGirder = (PanelLengthInfo)BotGirder.Clone();
			duplicate.TopJack = (PanelLengthInfo)TopJack.Clone();
			duplicate.BotJack = (PanelLengthInfo)BotJack.Clone();
			duplicate.TopJackGirder = (PanelLengthInfo)TopJackGirder.Clone();
			duplicate.BotJackGirder = (PanelLengthInfo)BotJackGirder.Clone();
			
			return duplicate;
		}

		#region Serializable Members
		
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}
		
		#endregion
	}
}
