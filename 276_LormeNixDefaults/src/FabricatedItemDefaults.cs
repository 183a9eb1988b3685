/*
 * Holds default material and fastener settings for fabricated items. A FabItemTemplate lists
 * member templates and a two-column map from alias members to listed members.
 * FabItemMaterialSetting is built from such a template: it keeps one MemberMaterialSetting per
 * listed member, and a hashtable that resolves both listed and alias members to those same
 * objects. LevelTypeTemplate keeps static per-level lists of templates for looking up allowed
 * inventory names. FastenerSettings keeps a ten-slot MaterialSetting array indexed by fastener
 * application, plus plain flags and diameters, and is binary-serialized field by field through
 * SerializationHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;

using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Persistence.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	public class FabItemMaterialSetting : ICloneable
	{
		/// <summary>
		/// Identifies the template this setting was built from; Clone and Copy carry it over
		/// unchanged.
		/// </summary>
		private	Guid		entityTypeId;
		/// <summary>
		/// Owns exactly one MemberMaterialSetting per template member, in template order; this
		/// order fixes what GetACopyOfMemberFromSettingsList and the indexer's fallback (entry 0)
		/// return.
		/// </summary>
		private	ArrayList	memberMaterialSettingsList	= new ArrayList();
		/// <summary>
		/// Maps member keys, both listed members and aliases, to entries of the list; several keys
		/// may share one entry object, so changes made through one key are seen through its
		/// aliases.
		/// </summary>
		private	Hashtable	memberMaterialSettingsTable	= new Hashtable();

		/// <summary>
		/// The members loop must run first, because alias rows resolve their targets by searching
		/// the list it fills.
		/// </summary>
		internal FabItemMaterialSetting(FabItemTemplate fabItemTempl)
		{
			entityTypeId = fabItemTempl.ID;
			int mbrCnt = 0;
			// A template without a map leaves mbrCnt at 0, so only the members themselves become
			// keys.
			if (fabItemTempl.MemberMap != null)
			{
				mbrCnt = fabItemTempl.MemberMap.GetLength(0);
			}
			for (int mbrItr =0; mbrItr<fabItemTempl.Members.Length; mbrItr++) 
			{
				MemberMaterialTemplate mbrMatTempl = fabItemTempl.Members[mbrItr];
				MemberMaterialSetting mbrMatSettings = new MemberMaterialSetting(mbrMatTempl.ID);
				memberMaterialSettingsList.Add(mbrMatSettings);
				// Hashtable.Add throws on a duplicate key, so the template must not repeat a
				// member ID.
				memberMaterialSettingsTable.Add(mbrMatTempl.ID, mbrMatSettings);
			}

			for (int mbrMapItr = 0; mbrMapItr < mbrCnt; mbrMapItr++) 
			{
				var entityMap = fabItemTempl.MemberMap;
				// Column 1 of a map row is the listed member the alias resolves to; if that member
				// is not listed, null is stored and the getter later falls back to entry 0.
				MemberMaterialSetting mbrMatSettings = GetMemberFromSettingsList(entityMap[mbrMapItr, 1]);
				// Column 0 is the alias key; it must differ from every member ID and every other
				// alias, or Add throws.
				memberMaterialSettingsTable.Add(entityMap[mbrMapItr, 0], mbrMatSettings);
			}

		}

	
		public MemberMaterialSetting this[EntityTypeMember fabitemMemb]
		{
			get
			{
				// The table resolves aliases too, so one lookup covers both listed and mapped
				// members.
				MemberMaterialSetting mbrMatlset = (MemberMaterialSetting) memberMaterialSettingsTable[fabitemMemb];
				// Returns a clone, so callers cannot change stored settings through the getter; an
				// unknown or null-mapped member yields a copy of the first list entry, and an
				// empty list throws here.
				return (mbrMatlset != null ) ? (MemberMaterialSetting) mbrMatlset.Clone() : (MemberMaterialSetting) ((MemberMaterialSetting)memberMaterialSettingsList[0]).Clone();
			}
			set
			{
				// Only the list is searched, so only listed members are matched; an alias or
				// unknown member makes the setter do nothing.
				MemberMaterialSetting mbrMatlset = GetMemberFromSettingsList( fabitemMemb );
				if(mbrMatlset != null)
				{
					//Don't want to copy the memberMaterialSettingTemplate but only the settings in it.. So do not
					// replace it with Clone/Copy method. Do it at a lower Object Level.
					mbrMatlset.Fixity = value.Fixity;
					// Writing into the existing entry keeps its identity, so every alias key in
					// the table that points to it sees the new values.
					mbrMatlset.InvID = value.InvID;
					mbrMatlset.DefaultMat = value.DefaultMat;
				}
			}
		}

		/// <summary>
		/// Leaves both collections empty; Clone relies on this and fills them itself.
		/// </summary>
		public FabItemMaterialSetting(Guid id)
		{
			entityTypeId = id;
		}

		public int MemberCount
		{
			get
			{
				return memberMaterialSettingsList.Count;
			}
		}

		/// <summary>
		/// Linear search by reference equality on FabItemMember; returns the first match or null,
		/// never falling back to another entry.
		/// </summary>
		private MemberMaterialSetting GetMemberFromSettingsList(EntityTypeMember fabitemMemb)
		{
			MemberMaterialSetting mbrMatlset = null;
			for(int memb = 0; memb < memberMaterialSettingsList.Count; memb++ )
			{
				mbrMatlset = (MemberMaterialSetting) memberMaterialSettingsList[memb];
				if( fabitemMemb == mbrMatlset.FabItemMember )
				{
					return mbrMatlset;
				}
			}
			return null;

		}

		/// <summary>
		/// Copies values field by field so the target keeps its own Fixity object. A member missing
		/// from the source keeps its values.
		/// </summary>
		static internal void CopyMemberSettingsList(TrussLumberDefaults targetDefaults, TrussLumberDefaults sourceDefaults)
		{
			// Each target is matched to a source entry by its EntityTypeMember through
			// GetMemberSettings; only the first matching source entry is used.
			foreach (MemberLumberSetting target in targetDefaults.MemberLumberSettings)
			{
				MemberLumberSetting source = GetMemberSettings(target.EntityTypeMember, sourceDefaults.MemberLumberSettings);
				if (source == null)
					continue;

				target.DefaultMaterial = source.DefaultMaterial;
				target.ConsiderList = source.ConsiderList;
				target.Fixity.FixityEnumValue = source.Fixity.FixityEnumValue;
				target.Fixity.MaxDepth = source.Fixity.MaxDepth;
				target.Fixity.MaxThickness = source.Fixity.MaxThickness;
				target.Fixity.MinDepth = source.Fixity.MinDepth;
				target.Fixity.MinThickness = source.Fixity.MinThickness;
			}
		}

		/// <summary>
		/// Returns the first entry whose EntityTypeMember equals mbrType, or null when none does or
		/// the list is empty.
		/// </summary>
		static internal MemberLumberSetting GetMemberSettings(EntityTypeMember mbrType, IList<MemberLumberSetting> settings)
		{
			foreach (MemberLumberSetting mls in settings)
			{
				if(mls.EntityTypeMember == mbrType)
				{
					return mls;
				}
			}
			return null;
		}


		public void SetMemberSettingsList(FabItemMaterialSetting fabItemMaterialSetting)
		{
			// Walks this object's list, so members present only in the source are ignored.
			for(int memb = 0; memb < this.memberMaterialSettingsList.Count; memb++ )
			{
				MemberMaterialSetting thisMemberMaterialSetting = (MemberMaterialSetting) this.memberMaterialSettingsList[memb];
				// The source indexer returns a clone and resolves aliases; a member the source
				// lacks receives the source's first entry's values.
				MemberMaterialSetting fabItemMaterialMemberSetting = fabItemMaterialSetting[thisMemberMaterialSetting.FabItemMember];
				thisMemberMaterialSetting.DefaultMat = fabItemMaterialMemberSetting.DefaultMat;
				// Fixity is taken from that clone as a whole object, so later changes to the
				// source's stored settings do not reach this entry through it.
				thisMemberMaterialSetting.Fixity = fabItemMaterialMemberSetting.Fixity;
				thisMemberMaterialSetting.InvID = fabItemMaterialMemberSetting.InvID;	

			}
		}

		/// <summary>
		/// The index follows template member order; an out-of-range index throws from ArrayList.
		/// </summary>
		public MemberMaterialSetting GetACopyOfMemberFromSettingsList(int index)
		{
			return (MemberMaterialSetting) ((MemberMaterialSetting) this.memberMaterialSettingsList[index]).Clone();
		}


		public Guid ID
		{
			get
			{
				return entityTypeId;
			}
			set
			{
				entityTypeId = value;
			}
		}

		public virtual object Clone()
		{
			// The fresh instance starts with an empty table, which the loop below fills.
			FabItemMaterialSetting clone = new FabItemMaterialSetting(this.entityTypeId);
			// ArrayList.Clone copies references only, so each slot is replaced by a cloned entry
			// in the loop.
			clone.memberMaterialSettingsList = (ArrayList) this.memberMaterialSettingsList.Clone();
			
			for(int memb = 0; memb < this.memberMaterialSettingsList.Count; memb++ )
			{
				MemberMaterialSetting mbrMatSetting = (MemberMaterialSetting)this.memberMaterialSettingsList[memb];
				clone.memberMaterialSettingsList[memb] = mbrMatSetting.Clone();
			}

			// Rebuilds alias sharing: each table value is located in the original list by
			// reference, and its key is pointed at the cloned entry at the same index, so keys
			// sharing one entry still share one in the clone.
			IDictionaryEnumerator enumerator = this.memberMaterialSettingsTable.GetEnumerator();
			while(enumerator.MoveNext())
			{
				MemberMaterialSetting mbrMatSetting = (MemberMaterialSetting) enumerator.Value;
				for(int memb = 0; memb < this.memberMaterialSettingsList.Count; memb++ )
				{
					if(mbrMatSetting == this.memberMaterialSettingsList[memb])
					{
						clone.memberMaterialSettingsTable[enumerator.Key] = clone.memberMaterialSettingsList[memb];
					}
				}
			}

			return clone;
		}

		public virtual void Copy(FabItemMaterialSetting from)
		{
			// A null source or copying onto itself changes nothing.
			if( (from == null) || (this == from) )
			{
				return;
			}
			
			// Replaces ID and list wholesale; the list becomes cloned entries in the source's
			// order.
			this.entityTypeId = from.entityTypeId;

			this.memberMaterialSettingsList = (ArrayList) from.memberMaterialSettingsList.Clone();
			for(int memb = 0; memb < from.memberMaterialSettingsList.Count; memb++ )
			{
				MemberMaterialSetting mbrMatSetting = (MemberMaterialSetting)from.memberMaterialSettingsList[memb];
				this.memberMaterialSettingsList[memb] = mbrMatSetting.Clone();
			}

			IDictionaryEnumerator enumerator = from.memberMaterialSettingsTable.GetEnumerator();
			while(enumerator.MoveNext())
			{
				MemberMaterialSetting mbrMatSetting = (MemberMaterialSetting) enumerator.Value;
				for(int memb = 0; memb < from.memberMaterialSettingsList.Count; memb++ )
				{
					if(mbrMatSetting == from.memberMaterialSettingsList[memb])
					{
						this.memberMaterialSettingsTable[enumerator.Key] = from.memberMaterialSettingsList[memb];
					}
				}
			}

		}

	}

	[Serializable]
	public class MemberMaterialTemplate
	{
		private	EntityTypeMember	id;
		private	string			displayName;
		private	string			image;
		private	string			invName;

		/// <summary>
		/// Internal constructor, so member templates are created only within this assembly; all
		/// four fields are fixed after construction.
		/// </summary>
		internal MemberMaterialTemplate(EntityTypeMember fabmbrID, string displayNameIn, string imageIN, string inv)
		{
			id			= fabmbrID;
			displayName	= displayNameIn;
			image		= imageIN;
			invName		= inv;
		}

		public EntityTypeMember ID
		{
			get
			{
				return id;
			}
		}

		public string DisplayName
		{
			get
			{
				return displayName;
			}
		}

		public string Image
		{
			get
			{
				return image;
			}
		}

		public string InventoryName
		{
			get
			{
				return invName;
			}
		}

		public bool Display
		{
			get
			{
				// An image that is null or empty means the member is not shown.
				return ((image != null) && (image.Length > 0));
			}
		}
	}

	[Serializable]
	public class FabItemTemplate
	{
		/// <summary>
		/// All four fields are readonly and set once, but the arrays are returned as they are, so
		/// callers share them.
		/// </summary>
		private	readonly	Guid		id;
		private	readonly	MemberMaterialTemplate[]	memberTemplate;
		/// <summary>
		/// Each row is an alias pair: column 0 is the alias member and column 1 the listed member
		/// it stands for.
		/// </summary>
		private	readonly	EntityTypeMember[,]		memberMap;
		private	readonly	MATERIAL_TYPE	mattype;

		internal FabItemTemplate(Guid entityTypeID, MemberMaterialTemplate[] mbrTempl, EntityTypeMember[,] mbrMap, MATERIAL_TYPE mattype)
		{
			id				= entityTypeID;
			memberTemplate	= mbrTempl;
			memberMap		= mbrMap;
			this.mattype	= mattype;
		}

		public Guid ID
		{
			get
			{
				return id;
			}
		}

		public MemberMaterialTemplate[] Members
		{
			get
			{
				return memberTemplate;
			}
		}

		public EntityTypeMember[,] MemberMap
		{
			get
			{
				return memberMap;
			}
		}

		public MATERIAL_TYPE DefaultMaterialType
		{
			get
			{
				return mattype;
			}
		}

		/// <summary>
		/// Searches listed members only; null when none matches.
		/// </summary>
		private MemberMaterialTemplate Find( EntityTypeMember fabmbr)
		{
			for( int i =0; i < memberTemplate.Length; i++)
			{
				if(memberTemplate[i].ID == fabmbr)
				{
					return memberTemplate[i];
				}
			}
			return null;
		}

		public MemberMaterialTemplate this[EntityTypeMember fabmbr]
		{
			get
			{
				// Listed members win; only when none matches is the alias map consulted, resolving
				// the row's column 1 through Find.
				for( int i =0; i < memberTemplate.Length; i++)
				{
					if(memberTemplate[i].ID == fabmbr)
					{
						return memberTemplate[i];
					}
				}
				// A template built without a map has a null memberMap, and reaching this loop then
				// throws.
				for( int m =0; m < memberMap.GetLength(0 ); m++)
				{
					if(memberMap[m, 0 ] == fabmbr)
					{
						// Only the first matching alias row is used; a target that is not listed
						// yields null.
						return Find( memberMap[m, 1 ] );
					}
				}
				return null;
			}
		}

		public string AllowedInventory(EntityTypeMember fabmbr)
		{
			MemberMaterialTemplate mbrTmpl = this[ fabmbr];
			if(mbrTmpl == null)
			{
				// An unknown member falls back to the first member template's inventory name, so
				// the template needs at least one member.
				return memberTemplate[0].InventoryName;
			}
			else
			{
				return mbrTmpl.InventoryName;
			}
		}



	}

	[Serializable]
	public class LevelTypeTemplate
	{
		/// <summary>
		/// Shared static state, filled from elsewhere; Item selects among the three lists by index.
		/// </summary>
		public static ArrayList roofItems;
		public static ArrayList floorItems;
		public static ArrayList atticItems;

		static LevelTypeTemplate()
		{
			roofItems		= new ArrayList();
			floorItems		= new ArrayList();
			atticItems		= new ArrayList();
		}

		/// <summary>
		/// 0 selects roofItems, 1 floorItems, 2 atticItems; any other index returns null.
		/// </summary>
		public static ArrayList Item(int index)
		{
			if(index == 0)
			{
				return roofItems;
			}
			else if(index == 1)
			{
				return floorItems;
			}
			else if(index == 2)
			{
				return atticItems;
			}
			else
			{
				return null;
			}
		}

		public static string AllowedInventory(int index, Guid id, EntityTypeMember fabmbr)
		{
			string invname;
			ArrayList	items = Item( index );
			if(items != null)
			{
				FabItemTemplate fabItem;
				// Null slots are skipped, and the first template with the matching ID decides the
				// answer.
				for(int it = 0; it < items.Count; it++)
				{
					fabItem = (FabItemTemplate) items[it];
					if(fabItem != null && fabItem.ID == id)
					{
						invname = fabItem.AllowedInventory(fabmbr);
						return invname;
					}
				}
			}
			// Reached when the index is not 0 to 2 or no template in that list has the ID.
			return "Truss";
		}
	}

	[Serializable]
    public class FastenerSettings : ISerializable, DisplayProperties.ISettingsPluginProperties, DisplayProperties.IPersistedProperties, ICloneable
    {
        #region Members

        private bool designPlyToPlyConnectionForFlat;
        private bool useVertMembersForMultiPlyNailing;
        private bool nailTrussSymmetrically;
        private float _topChordBoltHoleDiameter;
        private float _botChordBoltHoleDiameter;
        private float _webBoltHoleDiameter;
        private bool _useCompositeOutOfPlaneSectionProperties;
        private bool _useThreeInchHangerNailForLoadTransfer;
        private LormeNix.DisplayProperties.PersistedPropertiesFlags _settingFlags;
        private string _settingName;
        private bool unique;
        /// <summary>
        /// Set to currentVersion when created; the deserializing constructor compares it against
        /// currentVersion.
        /// </summary>
        private sbyte version;
        private const sbyte currentVersion = 1;
        #endregion

        #region Public Methods
        public bool Unique
        {
            get { return unique; }
            set { unique = value; }
        }

		public bool DesignPlyToPlyConnectionForFlat
		{
			get { return designPlyToPlyConnectionForFlat; }
			set { designPlyToPlyConnectionForFlat = value; }
		}

        /// <summary>
        /// gets and sets the UseVertMembersForMultiPlyNailing
        /// </summary>
        public bool UseVertMembersForMultiPlyNailing
        {
            get
            {
                return this.useVertMembersForMultiPlyNailing;
            }
            set
            {
                this.useVertMembersForMultiPlyNailing = value;
            }
        }

        /// <summary>
        /// gets and sets the nailTrussSymmetrically
        /// </summary>
        public bool NailTrussSymmetrically
        {
            get
            {
                return this.nailTrussSymmetrically;
            }
            set 
            { 
                this.nailTrussSymmetrically = value;
            }
        }


        public float TopChordBoltHoleDiameter
        {
            get { return _topChordBoltHoleDiameter; }
            set { _topChordBoltHoleDiameter = value; }
        }

        public float BottomChordBoltHoleDiameter
        {
            get { return _botChordBoltHoleDiameter; }
            set { _botChordBoltHoleDiameter = value; }
        }

        public float WebBoltHoleDiameter
        {
            get { return _webBoltHoleDiameter; }
            set { _webBoltHoleDiameter = value; }
        }

        public bool UseCompositeOutOfPlaneSectionProperties
        {
            get
            {
                return _useCompositeOutOfPlaneSectionProperties;
            }
            set
            {
                _useCompositeOutOfPlaneSectionProperties = value;
            }
        }

        public bool UseThreeInchHangerNailForLoadTransfer
        {
            get
            {
                return _useThreeInchHangerNailForLoadTransfer;
            }
            set
            {
                _useThreeInchHangerNailForLoadTransfer = value;
            }
        }

        /*
         * IPersistedProperties implementation....
         */

        public LormeNix.DisplayProperties.PersistedPropertiesFlags SettingFlags
        {
            get { return _settingFlags; }
            set { _settingFlags = value; }
        }

        public string SettingName
        {
            get { return _settingName; }
            set { _settingName = value; }
        }

       
        /// <summary>
        /// Replaces every one of the ten slots with a new MaterialSetting, so Clone and Copy, which
        /// clone each slot, can rely on none being null afterwards.
        /// </summary>
        public virtual void Initialize() 
        {
            for (int i = 0; i < settings.Length; ++i)
            {
                settings[i] = new MaterialSetting();
            }

            DesignPlyToPlyConnectionForFlat = false;

            UseVertMembersForMultiPlyNailing = false;
            NailTrussSymmetrically = false;
            TopChordBoltHoleDiameter = 0;
            BottomChordBoltHoleDiameter = 0;
            WebBoltHoleDiameter = 0;
            // This flag defaults to true while the other flags default to false.
            UseCompositeOutOfPlaneSectionProperties = true;
            UseThreeInchHangerNailForLoadTransfer = false;
            SettingFlags = 0;
            SettingName = String.Empty;
            Unique = false;
        }

        /// <summary>
        /// Ten slots indexed by the integer value of FastenerApplicationEnum; the field initializer
        /// runs before any constructor body, so Initialize can fill it even though it is declared
        /// later.
        /// </summary>
        private MaterialSetting[] settings = new MaterialSetting[10];

        public FastenerSettings() 
		{
            // Initialize runs first so that version is set last and is not touched by it.
            Initialize();
			version = currentVersion;
		}
		
        // serialization-deserialization constructor
		public FastenerSettings(SerializationInfo info, StreamingContext context) 
		{
			// Defaults are set before SetFields so any property the stream lacks keeps these
			// values.
			UseCompositeOutOfPlaneSectionProperties = true;

			DesignPlyToPlyConnectionForFlat  = false; // default

            //Use this helper to match the name of the serializable fields to each property.
            SerializationHelper.SetFields(this, info, context);

			// If the stream does not set version it stays at the sbyte default 0, which differs
			// from 1, so the object is marked unique and brought to the current version.
			if (version != currentVersion)
			{
				unique = true;
				version = currentVersion;
			}
		}

		//------------------------
		// Public Methods
		//------------------------

		public MaterialSetting this[FastenerApplicationEnum app]
		{
			get 
			{ 
				// Only values strictly between Default and Max are valid; others return null
				// rather than indexing the array.
				if (app > FastenerApplicationEnum.Default &&
					app < FastenerApplicationEnum.Max)
				{
					return settings[(int)app];
				}
				return null;
			}
		}

		public void SetFixity(FastenerApplicationEnum app, bool fix)
		{
			if (app > FastenerApplicationEnum.Default &&
                app < FastenerApplicationEnum.Max)
			{
				settings[(int)app].Fix = fix;
			}
		}

		public bool GetFixity(FastenerApplicationEnum app)
		{
			if (app > FastenerApplicationEnum.Default &&
                app < FastenerApplicationEnum.Max)
			{
				return settings[(int)app].Fix;
			}
			return false;
		}

        public void SetFastener(FastenerApplicationEnum app, LormeNix.MaterialManagement.BusinessInterfaces.IFastener fastener)
		{
			if (app > FastenerApplicationEnum.Default &&
                app < FastenerApplicationEnum.Max)
			{
				settings[(int)app].Material = fastener;
			}
		}

		public LormeNix.MaterialManagement.BusinessInterfaces.IFastener GetFastener(FastenerApplicationEnum app)
		{
			// The material is returned only when its class type's string form is "Fastener" and
			// the application lies strictly between Default and Max; otherwise the result is null.
			if (settings[(int)app].Material.MaterialClassType.ToString() == "Fastener" )
			{
				if (app > FastenerApplicationEnum.Default &&
                    app < FastenerApplicationEnum.Max)
				{
					return (LormeNix.MaterialManagement.BusinessInterfaces.IFastener) settings[(int)app].Material;
				}
			}
			return null;
		}

        public void SetConsiderList(FastenerApplicationEnum app, LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList considerList)
		{
			if (app > FastenerApplicationEnum.Default &&
                app < FastenerApplicationEnum.Max)
			{
				settings[(int)app].ConsiderList = considerList;
			}
		}

        public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList GetConsiderList(FastenerApplicationEnum app)
		{
			if (app > FastenerApplicationEnum.Default &&
                app < FastenerApplicationEnum.Max)
			{
				return settings[(int)app].ConsiderList;
			}
			return null;
		}

        // Keeps a still valid consider list, otherwise falls back to the first available one
        public void InitializeConsiderLists(LormeNix.Common.IOrganization facility)
        {
            // The same application category and facility are used for every slot, so each slot
            // checks against the same candidate lists.
            for (int settingsItr = 0; settingsItr < settings.Length; ++settingsItr)
            {

                if (settings[settingsItr] != null)
                {
                    MaterialSetting set = settings[settingsItr];
                    IList<LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList> lists = LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetConsiderLists(LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(LormeNix.MaterialManagement.BusinessInterfaces.ApplicationCategoryEnum.ForeignItemTrussLinked), facility);
                    // With no candidate lists the method returns at once, leaving this and every
                    // later slot unchanged.
                    if (lists.Count < 1)
                    {
                        return;
                    }

                    // An empty ID means no list has been chosen yet, so the first candidate is
                    // taken.
                    if (set.ConsiderListID == Guid.Empty)
                    {
                        set.ConsiderList = lists[0];
                    }
                    else
                    {
                        bool listValid = false;
                        foreach (LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList list in lists)
                        {
                            if (list.Id.Equals(set.ConsiderListID))
                            {
                                listValid = true;
                                break;
                            }
                        }

                        // A stored ID that matches none of the candidates is replaced by the first
                        // candidate.
                        if (!listValid)
                        {
                            set.ConsiderList = lists[0];
                        }
                    }
                }
            }
        }

        public void UpdateMaterials()
        {
            for (int settingsItr = 0; settingsItr < settings.Length; ++settingsItr) 
            {
                
                if (settings[settingsItr] != null) 
                {
                    MaterialSetting set = settings[settingsItr];
                    // A material already in its consider list is kept; otherwise the first
                    // material of that list replaces it, and an empty list leaves the slot
                    // unchanged.
                    if (!LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.IsMaterialInConsiderList(set.Material, set.ConsiderList)) 
                    {
                        LormeNix.MaterialManagement.BusinessInterfaces.IMaterial[] materials = LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetMaterials<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial>(set.ConsiderList);
                        if (materials.Length > 0)
                        {
                            set.Material = materials[0];
                        }
                    }
                }
            }
        }

        public virtual object Clone() 
		{
			// MemberwiseClone copies the flags and diameters and shares the array, so the array
			// and each of its slots are cloned below.
			FastenerSettings clone = (FastenerSettings)(MemberwiseClone());

			clone.settings = (MaterialSetting[])settings.Clone();
			for (int i = 0; i < settings.Length; ++i)
			{
				// Every slot is cloned, so all ten must be non-null, as after Initialize.
				clone.settings[i] = (MaterialSetting)settings[i].Clone();
			}
			return clone;
		}

		public virtual void Copy(FastenerSettings from)
		{
			if (from == null || this == from ) 
			{
				return;
			}
			
			// Replaces the array with per-slot clones of the source's settings; every source slot
			// must be non-null.
			this.settings = (MaterialSetting[])from.settings.Clone();
			for (int i = 0; i < settings.Length; ++i) 
			{
				this.settings[i] = (MaterialSetting)from.settings[i].Clone();
			}
			DesignPlyToPlyConnectionForFlat = from.DesignPlyToPlyConnectionForFlat;
			UseVertMembersForMultiPlyNailing = from.UseVertMembersForMultiPlyNailing;
			NailTrussSymmetrically = from.NailTrussSymmetrically;
			TopChordBoltHoleDiameter = from.TopChordBoltHoleDiameter;
			BottomChordBoltHoleDiameter = from.BottomChordBoltHoleDiameter;
			WebBoltHoleDiameter = from.WebBoltHoleDiameter;
			UseCompositeOutOfPlaneSectionProperties = from.UseCompositeOutOfPlaneSectionProperties;
			UseThreeInchHangerNailForLoadTransfer = from.UseThreeInchHangerNailForLoadTransfer;

			SettingFlags	= from.SettingFlags;
			SettingName		= from.SettingName;
			Unique			= from.Unique;
		}

		//-------------------------------
		// Serialization Methods
		//-------------------------------
		public void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
            //Binary serialization uses the FieldInfo objects in this class to grab and retrieve data members.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    }

}
