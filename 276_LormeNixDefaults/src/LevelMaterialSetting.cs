namespace LormeNix.Defaults
{
	using System;
	using System.Runtime.Serialization;
	using LormeNix.DisplayProperties;
	using LormeNix.Geometry;
	using LormeNix.MaterialManagement.BusinessEntities;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.Defaults.Interfaces;
	using LormeNix.Materials.EngMaterialsAPI;
	using System.Collections.Generic;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Settings;
	using LormeNix.EntityTypes;
	using LormeNix.Foundation.Utilities.Serialization;
	using LormeNix.Utilities;
	using LormeNix.Common;
	using MaterialsAPI = LormeNix.MaterialManagement.MaterialsAPI;

	/// <summary>
	/// Lumber material defaults for the truss member types of each entity type on a level.
	/// </summary>
	[Serializable]
	public class LevelMaterialSetting : ITrussMaterialSettings, ISettingsPluginProperties, IPersistedProperties, ICloneable, ISerializable, IDeserializationCallback
	{
		#region Data_Members

		// This LevelType is to know context of RofTruss profile
		private LevelTypeEnum levelType;
		// default member material to be used for dealing with global members and some infilly members during infilly genration 
		[NonSerialized]
		private IMaterial defaultBracingMaterial;
		private Guid defaultBracingMaterialID;
		[NonSerialized]
		private IConsiderList defaultBracingConsiderList;
		private Guid defaultBracingConsiderListID;
		private FixityToken defaultBracingFixityToken;
		private Guid entityTypeId;
		private LormeNix.DisplayProperties.PersistedPropertiesFlags _settingFlags;
		private String _settingName;
		[NonSerialized]
		private SerializationInfo _serializationInfo;
		#endregion Data_Members

		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		public LevelMaterialSetting()
		{
			Initialize();
		}

		private void Initialize()
		{
			EntityTypeCollection defTypes = EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).GetDefinedEntityTypes();
			// The viewer application gets an empty collection, so lookups there depend on
			// deserialized fields.
			if ( !ApplicationSettings.IsViewerApplication )
			{
				FillTrussLumberDefaultsCollection( defTypes );
			}
			entityTypeId = Guid.Empty;
			SettingFlags = 0;
			SettingName = String.Empty;
		}

		private void FillTrussLumberDefaultsCollection( EntityTypeCollection entityTypes )
		{
			List<MemberLumberSetting> settings = null;
			TrussLumberDefaults tld = null;
			List<MemberLumberSettingSerializedFields> fields = null;
			TrussLumberDefaultsSerializedFields tldFields = null;

			// When the fields are serialized, the entity types in tldfields are deserialized and may or may not be the 
			// same as the ones in the collection 'defTypes'.  This is particularly true if the entity types are user defined.
			foreach ( EntityType entityType in entityTypes )
			{
				// Only roof and floor entity types get defaults. Other usages are never present in
				// the collection.
				if ( entityType.Usage == EntityTypeUsageCategory.Roof || entityType.Usage == EntityTypeUsageCategory.Floor )
				{
					settings = new List<MemberLumberSetting>();
					fields = new List<MemberLumberSettingSerializedFields>();

					foreach ( EntityTypeMemberOption option in entityType.MemberOptions )
					{
						// Hidden member options get no setting of their own. They are resolved
						// later through their SettingsType.
						if ( option.Visible )
						{
							IApplicationCategory appCat = GetApplicationCategory( option.Type );
							MemberLumberSetting setting = new MemberLumberSetting( option.Type, appCat );
							settings.Add( setting );
							// Fields are recorded at the same time as the settings, so the two
							// lists start in step.
							fields.Add( new MemberLumberSettingSerializedFields( setting.EntityTypeMember, setting.Orientation, setting.ConsiderListsId, setting.DefaultMaterialsId, setting.Fixity ) );
						}
					}

					tld = new TrussLumberDefaults( entityType.ID, settings );
					_trussLumberDefaultsCollection.Add( tld );

					tldFields = new TrussLumberDefaultsSerializedFields( entityType.ID, fields );
					_trussLumberDefaultsFields.Add( tldFields );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public LevelMaterialSetting( SerializationInfo info, StreamingContext context )
		{
			// Initialize runs before the fields are restored, so the non-serialized collection
			// starts with one entry per visible roof and floor member. The restored
			// _trussLumberDefaultsFields then replace the freshly built fields. The collection is
			// only rebuilt from them later, on demand.
			Initialize();

			SerializationHelper.SetFields( this, info, context );
			// The info is kept so that OnDeserialization can read the "defaultBracingFixity"
			// entry, which is not mapped to any field. It is cleared there once used.
			_serializationInfo = info;
		}

		private bool MaterialsNotSet()
		{
			foreach ( TrussLumberDefaults defaults in _trussLumberDefaultsCollection )
			{
				foreach ( MemberLumberSetting setting in defaults.MemberLumberSettings )
				{
					if ( setting.ConsiderList == null || setting.DefaultMaterial.MaterialClassType == MaterialClassType.None )
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// 
		/// </summary>
		public List<TrussLumberDefaults> TrussLumberDefaultsCollection
		{
			get
			{
				// The collection is rebuilt from the serialized fields when it is empty or when
				// any member lacks a consider list or a defined material class. That rebuild only
				// happens if the fields hold at least one complete entry. Otherwise the collection
				// is returned unchanged.
				if ( _trussLumberDefaultsCollection == null || _trussLumberDefaultsCollection.Count == 0 || MaterialsNotSet() )
				{
					DeserializeTrussLumberDefaultCollection();
				}
				return _trussLumberDefaultsCollection;
			}
		}

		// This method has been added to ensure that the component default and serailized fields 
		// are checked for available result set. ISUE:201450 - Default materials for center post are not loading correctly from XML Default for Multi Ply Trusses.
		private bool IsSerializationFieldsAvailable()
		{
			for ( int i = 0; i < _trussLumberDefaultsFields.Count; ++i )
			{
				List<MemberLumberSettingSerializedFields> memberLumberSettings = _trussLumberDefaultsFields[ i ].MemberLumberSettingFields;
				for ( int j = 0; j < memberLumberSettings.Count; ++j )
				{
					MemberLumberSettingSerializedFields fields = memberLumberSettings[ j ];
					// One member with both a consider list ID and a material ID is enough. Other
					// members may still carry empty IDs and go through the material lookups with
					// Guid.Empty.
					if ( fields.ConsiderListID != Guid.Empty && fields.DefaultMaterialID != Guid.Empty )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 
		/// </summary>
		public void DeserializeTrussLumberDefaultCollection()
		{
			// When no complete entry exists, the current collection is kept as it is rather than
			// being replaced with an empty one.
			if ( IsSerializationFieldsAvailable() )
			{
				_trussLumberDefaultsCollection = new List<TrussLumberDefaults>();
				for ( int i = 0; i < _trussLumberDefaultsFields.Count; ++i )
				{
					List<MemberLumberSetting> settings = new List<MemberLumberSetting>( );

					TrussLumberDefaultsSerializedFields tldFields = _trussLumberDefaultsFields[ i ];
					List<MemberLumberSettingSerializedFields> memberLumberSettings = tldFields.MemberLumberSettingFields;
					for ( int j = 0; j < memberLumberSettings.Count; ++j )
					{
						MemberLumberSettingSerializedFields fields = memberLumberSettings[ j ];
						IConsiderList cl = null;
						// The consider list is resolved first because the material lookup is given
						// that list.
						cl = MaterialDeserializeUtils.GetSerializedConsiderList( cl, fields.ConsiderListID, ApplicationCategoryEnum.Lumber );
						IMaterial m = null;
						m = MaterialDeserializeUtils.GetSerializedMaterial( m, fields.DefaultMaterialID, cl );

						// The fields carry no material objects, only IDs. Each setting is rebuilt
						// from the looked-up list and material together with the stored fixity,
						// orientation, member type and application category.
						MemberLumberSetting setting = new MemberLumberSetting( fields.Fixity, cl, m, fields.Orientation, fields.EntityTypeMember, fields.ApplicationCategory );

						settings.Add( setting );
					}

					// Entries keep the order and truss type IDs of the serialized fields, so
					// lookups by TrussTypeId still match after a rebuild.
					TrussLumberDefaults tld = new TrussLumberDefaults( tldFields.TrussTypeId, settings );
					_trussLumberDefaultsCollection.Add( tld );
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void SetTrussLumberDefaultSerializedFields()
		{
			// As we are going to completely reset the serialized data, we must
			// ensure that the fields exist first, in case this method is called within the
			// constructor and recalculation is triggered.  The recalculation will attempt to
			// use these fields when looking for defaults ... this results in an empty set of fields
			_trussLumberDefaultsFields = new List<TrussLumberDefaultsSerializedFields>();
			List<MemberLumberSettingSerializedFields> memberLSSerilizedFields = null;
			TrussLumberDefaultsSerializedFields tldSerializedFields = null;

			for ( int i = 0; i < _trussLumberDefaultsCollection.Count; ++i )
			{
				TrussLumberDefaults defaults = _trussLumberDefaultsCollection[ i ];
				memberLSSerilizedFields = new List<MemberLumberSettingSerializedFields>();

				for ( int j = 0; j < defaults.MemberLumberSettings.Count; ++j )
				{
					MemberLumberSetting setting = defaults.MemberLumberSettings[ j ];
					memberLSSerilizedFields.Add( new MemberLumberSettingSerializedFields( setting.EntityTypeMember, 
                                                                                            setting.Orientation, 
                                                                                            setting.ConsiderListsId, 
                                                                                            setting.DefaultMaterialsId, 
                                                                                            setting.Fixity ) );
				}
				tldSerializedFields = new TrussLumberDefaultsSerializedFields( defaults.TrussTypeId, memberLSSerilizedFields );
				_trussLumberDefaultsFields.Add( tldSerializedFields );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabItemEnum"></param>
		private void SetTrussLumberDefaultSerializedFields( FabricatedItemEnum fabItemEnum )
		{
			// Empty fields mean nothing has been recorded yet, so every type is written from the
			// live collection instead of patching a single one.
			if ( _trussLumberDefaultsFields.Count == 0 )
			{
				// If the defaults etc. in the fields at constructions is not full then we're hydrating 
				// onto the truss and should thus replace the fields with the one from current truss.
				SetTrussLumberDefaultSerializedFields();
				return;
			}
			// Fab items with no entry in FabItemEntityTypeMap leave the fields untouched.
			if ( FabItemEntityTypeMap.ContainsKey( fabItemEnum ) )
			{
				Guid entityTypeID = FabItemEntityTypeMap[ fabItemEnum ];

				for ( int i = 0; i < _trussLumberDefaultsCollection.Count; ++i )
				{
					TrussLumberDefaults defaults = _trussLumberDefaultsCollection[ i ];

					if ( entityTypeID == defaults.TrussTypeId )
					{
						for ( int j = 0; j < _trussLumberDefaultsFields.Count; ++j )
						{
							TrussLumberDefaultsSerializedFields trussFields = _trussLumberDefaultsFields[ j ];
							if ( trussFields.TrussTypeId == entityTypeID )
							{
								// Members are matched by position k, not by EntityTypeMember. The
								// serialized list and the live settings list must have the same
								// order and at least as many live entries as serialized ones.
								for ( int k = 0; k < trussFields.MemberLumberSettingFields.Count; ++k )
								{
									MemberLumberSettingSerializedFields fields =
										trussFields.MemberLumberSettingFields[ k ];
									fields.ConsiderListID = defaults.MemberLumberSettings[ k ].ConsiderListsId;
									fields.DefaultMaterialID = defaults.MemberLumberSettings[ k ].DefaultMaterialsId;
									fields.Orientation = defaults.MemberLumberSettings[ k ].Orientation;
									fields.EntityTypeMember = defaults.MemberLumberSettings[ k ].EntityTypeMember;
									// The fixity is copied into the existing serialized Fixity
									// instead of replacing the reference.
									fields.Fixity.Copy( defaults.MemberLumberSettings[ k ].Fixity );
								}
							}
						}
						// Only the first live entry with the mapped ID is written to the fields.
						return;
					}
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public TrussLumberDefaults this[ Guid entityTypeId ]
		{
			get
			{
				TrussLumberDefaults ret = GetTrussLumberDefaultsFromList(entityTypeId);
				if ( ret == null )
				{
					//
					// Rather than opening the roof rafter default for salt and pepper (unfamiliar)
					// types, get the closest available default.
					//
					Guid id = GetClosestFabItemMaterialSettingEnum(entityTypeId);
					ret = GetTrussLumberDefaultsFromList(id);
				}
				return ret;
			}
			set
			{
				// The setter never adds an entry. For an unknown ID it does nothing. For a known
				// ID the member values are copied into the stored settings and then the serialized
				// fields for that type are refreshed.
				TrussLumberDefaults tld = GetTrussLumberDefaultsFromList(entityTypeId);
				if ( tld != null) 
				{
					CopyMemberSettingsList(tld, value);
					// The ID is turned into a FabricatedItemEnum and back again through
					// FabItemEntityTypeMap. Types outside the map resolve to ROOF_COMMON or
					// FLOOR_COMMON, and only the mapped type's fields are updated.
					SetTrussLumberDefaultSerializedFields(GetFabricatedItemID(entityTypeId));
				}
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public LevelTypeEnum LevelType { get { return this.levelType; } set { this.levelType = value; } }

		/// <summary>
		/// 
		/// </summary>
		public Guid CurrentEntityType { get { return this.entityTypeId; } }

		#endregion Properties

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        public void LoadDefaultSchemeLumberDefaults()
        {
            LoadDefaultSchemeLumberDefaults(EngMaterialApi.Instance.Facility);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="facility"></param>
        public void LoadDefaultSchemeLumberDefaults(IOrganization facility)
        {
            // The company defaults fully replace both the live collection and the serialized
            // fields. The fields are then rebuilt from the new collection, so the two stay in
            // step.
            IList<TrussLumberDefaults> rosetteDefaults = LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetDefaultTrussLumberDefaults(facility);
            _trussLumberDefaultsFields.Clear();
            _trussLumberDefaultsCollection.Clear();
            for ( int i = 0; i < rosetteDefaults.Count; ++i )
            {
                _trussLumberDefaultsCollection.Add( rosetteDefaults[i] );
            }
            SetTrussLumberDefaultSerializedFields();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="tld"></param>
        public void SetTrussLumberDefaults( TrussLumberDefaults tld )
        {
            // Skips the reset when this setting already holds only this truss type.
            if ( this.entityTypeId == tld.TrussTypeId && this._trussLumberDefaultsCollection.Count == 1 )
            {
                return;
            }
            _trussLumberDefaultsFields.Clear();
            _trussLumberDefaultsCollection.Clear();
            // A clone is stored so later edits to the caller's instance do not reach this setting.
            // The serialized fields are built from the argument, which has the same values at this
            // point.
            _trussLumberDefaultsCollection.Add( (TrussLumberDefaults)((BaseEntity)tld).Clone() );

            List<MemberLumberSettingSerializedFields> memberLSSerilizedFields = new List<MemberLumberSettingSerializedFields>();

            foreach ( MemberLumberSetting setting in tld.MemberLumberSettings )
            {
                memberLSSerilizedFields.Add( new MemberLumberSettingSerializedFields( setting.EntityTypeMember,
                                                                                        setting.Orientation,
                                                                                        setting.ConsiderListsId,
                                                                                        setting.DefaultMaterialsId,
                                                                                        setting.Fixity ) );
            }

            TrussLumberDefaultsSerializedFields tldSerializedFields = new TrussLumberDefaultsSerializedFields( tld.TrussTypeId, memberLSSerilizedFields );
            _trussLumberDefaultsFields.Add( tldSerializedFields );
            // CurrentEntityType follows the single stored type, so the overloads without an entity
            // type ID act on it.
            this.entityTypeId = tld.TrussTypeId;
        }

        /// <summary>
        /// 
        /// modified the set method to include a Boolean variable that we will use to decide if the
        /// program should keep the default entities we already have and only use the LSs from 
        /// the TrussLumberDefaults the program passes back 
        /// used for changing profile and t type
        /// <param name="tld"></param>
        /// <param name="bKeepDefaultMaterialsOnChangedEntity"></param>
        /// </summary>
        public void SetTrussLumberDefaults( TrussLumberDefaults tld, bool bKeepDefaultMaterialsOnChangedEntity )
        {
            TrussLumberDefaults originalLevelMaterialSettings = GetTrussLumberDefaultsFromList( tld.TrussTypeId );
            if ( originalLevelMaterialSettings != null )
            {
                // The requested type is already stored. With a single entry nothing changes.
                // Otherwise the stored instance replaces the argument and the collection is cut
                // down to it.
                if ( this._trussLumberDefaultsCollection.Count == 1 )
                {
                    return;
                }
                tld = originalLevelMaterialSettings;
            }
            else if ( bKeepDefaultMaterialsOnChangedEntity )
            {
                TrussLumberDefaults originalDefaults = GetTrussLumberDefaultsFromList( this.entityTypeId );
                if ( originalDefaults != null )
                {
                    foreach ( MemberLumberSetting setting in tld.MemberLumberSettings )
                    {
                        MemberLumberSetting originalSetting = GetMemberSettings( setting.EntityTypeMember, originalDefaults.MemberLumberSettings );

                        if ( originalSetting != null )
                        {
                            // This writes into the caller's tld, which is cloned only afterwards
                            // in SetTrussLumberDefaults.
                            setting.ConsiderList = originalSetting.ConsiderList;
                            setting.DefaultMaterial = originalSetting.DefaultMaterial;
                            setting.Fixity.Copy( originalSetting.Fixity );
                            setting.IsFlatOrientation = originalSetting.IsFlatOrientation;
                            setting.Orientation = originalSetting.Orientation;
                        }
                    }
                }
            }

            SetTrussLumberDefaults( tld );
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="exludedEntityTypes"></param>
        public void CopyMemberSettingsListFromDefault( IList<Guid> exludedEntityTypes )
        {
            // Reading the property may first rebuild the collection from the serialized fields.
            if ( TrussLumberDefaultsCollection.Count < 1 )
            {
                return;
            }

            TrussLumberDefaults tldDefaults = TrussLumberDefaultsCollection[ 0 ];
            
            // Entry 0 is the source, so copying starts at index 1. Excluded IDs keep their own
            // settings.
            for ( int i = 1; i < TrussLumberDefaultsCollection.Count; ++i )
            {
                TrussLumberDefaults tld = TrussLumberDefaultsCollection[ i ];
                if ( !exludedEntityTypes.Contains( tld.TrussTypeId ) )
                {
                    CopyMemberSettingsList( tld, tldDefaults );
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="targetDefaults"></param>
        /// <param name="sourceDefaults"></param>
        internal void CopyMemberSettingsList( TrussLumberDefaults targetDefaults,TrussLumberDefaults sourceDefaults )
        {
            // Only members that exist in the target are written, matched by EntityTypeMember.
            // Target members with no match in the source keep their values.
            for ( int i = 0; i < targetDefaults.MemberLumberSettings.Count; ++i )
            {
                MemberLumberSetting targetSetting = targetDefaults.MemberLumberSettings[ i ];

                MemberLumberSetting sourceSetting = GetMemberSettings( targetSetting.EntityTypeMember, sourceDefaults.MemberLumberSettings );
                if ( sourceSetting != null )
                {
                    targetSetting.DefaultMaterial = sourceSetting.DefaultMaterial;
                    targetSetting.ConsiderList = sourceSetting.ConsiderList;
                    // The fixity values are copied one by one into the target's own Fixity object.
                    // Orientation is not copied.
                    targetSetting.Fixity.FixityEnumValue = sourceSetting.Fixity.FixityEnumValue;
                    targetSetting.Fixity.MaxDepth = sourceSetting.Fixity.MaxDepth;
                    targetSetting.Fixity.MaxThickness = sourceSetting.Fixity.MaxThickness;
                    targetSetting.Fixity.MinDepth = sourceSetting.Fixity.MinDepth;
                    targetSetting.Fixity.MinThickness = sourceSetting.Fixity.MinThickness;
                }
            }
        }

        /// <summary>
        /// Gets a mapped <seealso cref="EntityTypeMember"/> if the requested <paramref name="mbrType"/> is not defined
        /// in the default set of <c>EntityTypeMembers</c>.  This method is intended to be called after
        /// a TryGetMemberSttings call determines that the <paramref name="mbrType"/> is undefined.
        /// </summary>
        /// <param name="entityTypeID">The <seealso cref="Guid"/> for a defined <see cref="LormeNix.EntityTypes.EntityType"/>
        /// to search for a hidden <see cref="EntityTypeMember"/>.</param>
        /// <param name="mbrType">The <see cref="EntityTypeMember"/> that is undefined in the current defaults
        /// value set.</param>
        /// <param name="settings">The <see cref="MemberLumberSetting"/> collection to search for a matching
        /// <see cref="EntityTypeMember"/> in.</param>
        /// <returns>The found hidden <see cref="EntityTypeMember"/>; <see langword="null"/> is returned otherwise.</returns>
		internal EntityTypeMember GetMappedEntityType(Guid entityTypeID, EntityTypeMember mbrType, IList<MemberLumberSetting> settings)
		{
            // A member present in the settings maps to itself. Otherwise the first hidden option
            // of the same entity type with that member type gives its SettingsType. If none is
            // found, Undefined is returned.
            if (GetMemberSettings(mbrType, settings) != null)
                return mbrType;

            else
            {
                EntityTypeCollection defTypes = EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).GetDefinedEntityTypes();
                
                foreach (EntityType entityType in defTypes)
                {
                    foreach(EntityTypeMemberOption option in entityType.MemberOptions)
                    {
                        if (option.Visible == false && entityTypeID.Equals(entityType.ID) && option.Type == mbrType )
                        {
                            return option.SettingsType;
                        }
                    }
                }
            }

            return EntityTypeMember.None;
		}

        /// <summary>
        /// Determines if we can translate between two truss member types.  This method is
        /// used when checking for a specific default when the <see cref="EntityTypeMember"/>
        /// is not found.
        /// </summary>
        /// <param name="mbrType">The requested <see cref="EntityTypeMember"/>.</param>
        /// <param name="alternativeMemberType">An <c>out</c> parameter containing an alternative
        /// <see cref="EntityTypeMember"/> to be considered.</param>
        /// <returns><see langword="true"/> if an alternative exists; <see langword="false"/> otherwise.</returns>
        private bool HasAlternativeEntityTypeMember(EntityTypeMember mbrType, out EntityTypeMember alternativeMemberType)
        {
            // Member kinds without their own setting borrow a related one. Overhang, extensions,
            // sub-top and main members borrow the top chord, WebLine borrows Web, and sub-bottom
            // members borrow the bottom chord.
            switch( mbrType)
            {
                case EntityTypeMember.Overhang :
                case EntityTypeMember.TopChordExtension :
                case EntityTypeMember.SUBTOP :
                case EntityTypeMember.SUBTOP_X:
                case EntityTypeMember.MainMember :
                    alternativeMemberType = EntityTypeMember.TopChord;
                    return true;
                case EntityTypeMember.WebLine:
                    alternativeMemberType = EntityTypeMember.Web;
                    return true;
                case EntityTypeMember.SUBBOTTOM :
                case EntityTypeMember.SUBBOTTOM_X :
                    alternativeMemberType = EntityTypeMember.BottomChord;
                    return true;
            }

            alternativeMemberType = EntityTypeMember.None;
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="entityTypeID"></param>
        /// <param name="mbrType"></param>
        /// <param name="settings"></param>
        /// <param name="trySettingsMbr"></param>
        /// <returns></returns>
        internal MemberLumberSetting GetMemberSettings(Guid entityTypeID, EntityTypeMember mbrType, IList<MemberLumberSetting> settings, bool trySettingsMbr)
        {
            // The lookup order is the exact member, then its alternative, then a hidden option's
            // SettingsType, then the first setting. The last two steps run only when
            // trySettingsMbr is true.
            MemberLumberSetting ret = GetMemberSettings(mbrType, settings);

            EntityTypeMember alternativeMemberType;
            if ( ret == null && HasAlternativeEntityTypeMember(mbrType, out alternativeMemberType) )
            {
                ret = GetMemberSettings(alternativeMemberType, settings);
            }

            if (ret == null && trySettingsMbr)
            {
                EntityTypeCollection defTypes = EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).GetDefinedEntityTypes();

                foreach (EntityType entityType in defTypes)
                {
                    foreach (EntityTypeMemberOption option in entityType.MemberOptions)
                    {
                        if (option.Visible == false && entityTypeID.Equals(entityType.ID) && option.Type == mbrType)
                        {
                            ret = GetMemberSettings(option.SettingsType, settings);
                            if (ret != null)
                            {
                                return ret;
                            }
                        }
                    }
                }
            }

            // With trySettingsMbr true, null is returned only when the settings list is empty.
            if (ret == null && trySettingsMbr && settings.Count > 0 )
            {
                // Use First one as default
                ret = settings[0];
            }

            return ret;
        }


        internal MemberLumberSetting GetMemberSettings( EntityTypeMember mbrType, IList<MemberLumberSetting> settings )
        {
            MemberLumberSetting ret = null;
            // This can rebuild _trussLumberDefaultsCollection before the given list is searched.
            if ( MaterialsNotSet() && IsSerializationFieldsAvailable() )
            {
                DeserializeTrussLumberDefaultCollection();
            }

            // The first setting with a matching member type is returned, so a duplicate member
            // type later in the list is never found.
            for ( int i = 0; i < settings.Count; ++i )
            {
                ret = settings[i];
                if ( ret.EntityTypeMember == mbrType )
                    return ret;
            }

            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        public LormeNix.DisplayProperties.PersistedPropertiesFlags SettingFlags
        {
            get { return this._settingFlags; }
            set { this._settingFlags = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public String SettingName
        {
            get { return this._settingName; }
            set { this._settingName = value; }
        }

        #endregion Methods

		#region Obsolete_Methods

		/// <summary>
		/// 
		/// </summary>
		/// <param name="EntityTypeID"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IApplicationCategory GetApplicationCategory( Guid EntityTypeID, EntityTypeMember fabmbr )
		{
			return GetApplicationCategory( fabmbr );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		internal static IApplicationCategory GetApplicationCategory( EntityTypeMember fabmbr )
		{
			if ( fabmbr == EntityTypeMember.RoofF_Rafter || fabmbr == EntityTypeMember.RoofC_Rafter )
			{
				return LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.RoofFAndCRafters);
			}
			else if ( fabmbr == EntityTypeMember.RoofRafter )
			{
				return LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.RoofRafters);
			}
			else if ( fabmbr == EntityTypeMember.Bracing )
			{
				return LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.Bracing);
			}
			else
			{
				return LormeNix.MaterialManagement.MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.Lumber);
			}
		}

		#endregion

		#region Get_Default_Methods

		private FabricatedItemEnum GetFabricatedItemID(Guid trussTypeID)
		{
			if (FabItemEntityTypeMap.ContainsValue(trussTypeID))
			{
				foreach (KeyValuePair<FabricatedItemEnum, Guid> pair in FabItemEntityTypeMap)
				{
					if (pair.Value == trussTypeID)
					{
						return pair.Key;
					}
				}
			}

			// IDs missing from FabItemEntityTypeMap are classed by the usage of their entity type.
			EntityType entityType = EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).GetEntityType(trussTypeID);

			if (entityType != null)
			{
				if (entityType.Usage == EntityTypeUsageCategory.Roof)
				{
					return FabricatedItemEnum.ROOF_COMMON;
				}
				else if (entityType.Usage == EntityTypeUsageCategory.Floor)
				{
					return FabricatedItemEnum.FLOOR_COMMON;
				}
			}
			// Unknown IDs and types that are neither roof nor floor map to ROOF_COMMON.
			return FabricatedItemEnum.ROOF_COMMON;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public FabricatedItemEnum GetCurrentFabricatedItemId()
		{
			return GetFabricatedItemID(CurrentEntityType);
		}

		/// <summary>
		/// Gets the entity type usage category from a specifc <c>LevelTypeEnum</c>.
		/// </summary>
		/// <param name="levelEnum">The LevelTypeEnum to convert from</param>
		/// <returns>An EntityTypeUsageCategory set to the corresponding value</returns>
		private EntityTypeUsageCategory GetEntityTypeUsageCategory( LevelTypeEnum levelEnum )
		{
			// Depends on each EntityTypeUsageCategory value being one more than the matching
			// LevelTypeEnum value. Reordering either enum changes the result.
			return ( EntityTypeUsageCategory ) (levelEnum + 1);
		}

		#endregion

		#region ICloneable_Members

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sourceLevelSetting"></param>
		public virtual void Copy( LevelMaterialSetting sourceLevelSetting )
		{
			// Reading sourceLevelSetting.TrussLumberDefaultsCollection may rebuild the source's
			// collection from its fields before the copy.
			this._trussLumberDefaultsCollection.Clear();
			this._trussLumberDefaultsFields.Clear();
			for ( int i = 0; i < sourceLevelSetting.TrussLumberDefaultsCollection.Count; ++i )
			{
				TrussLumberDefaults sourceTrussLumberDefaults = sourceLevelSetting.TrussLumberDefaultsCollection[i];
				// Each entry is cloned, so the two settings do not share TrussLumberDefaults
				// instances.
				this._trussLumberDefaultsCollection.Add((TrussLumberDefaults)((BaseEntity)(sourceTrussLumberDefaults)).Clone());
			}

			for ( int i = 0; i < sourceLevelSetting._trussLumberDefaultsFields.Count; ++i )
			{
				TrussLumberDefaultsSerializedFields sourceTldFields = sourceLevelSetting._trussLumberDefaultsFields[ i ];
				this._trussLumberDefaultsFields.Add( (TrussLumberDefaultsSerializedFields)sourceTldFields.Clone() );
			}

			this.entityTypeId = sourceLevelSetting.entityTypeId;
			this.LevelType = sourceLevelSetting.LevelType;

			this.SettingFlags = sourceLevelSetting.SettingFlags;
			this.SettingName = sourceLevelSetting.SettingName;
		}
		#endregion

		#region ICloneable_Members

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// MemberwiseClone shares the bracing material, consider list and fixity token
			// references with the original. Only the two lists are deep cloned.
			LevelMaterialSetting newLevelMaterialSetting = (LevelMaterialSetting)this.MemberwiseClone();
			
			newLevelMaterialSetting._trussLumberDefaultsCollection = CloneHelper.DeepClone<TrussLumberDefaults>( this._trussLumberDefaultsCollection );
			// The original's fields are refreshed first, but only when every member has a
			// material, so the clone's fields match the live collection. Otherwise the fields are
			// copied as they stand.
			if (!this.MaterialsNotSet())
			{
				SetTrussLumberDefaultSerializedFields();
			}
			newLevelMaterialSetting._trussLumberDefaultsFields = CloneHelper.DeepClone<TrussLumberDefaultsSerializedFields>(this._trussLumberDefaultsFields);
			
			return newLevelMaterialSetting;
		}

		#endregion

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabItemEnum"></param>
		/// <returns></returns>
		public Guid GetEntityType( FabricatedItemEnum fabItemEnum )
		{
			if ( FabItemEntityTypeMap.ContainsKey( fabItemEnum ) )
				return FabItemEntityTypeMap[fabItemEnum];
			else
				return Guid.Empty;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeID"></param>
		/// <returns></returns>
        private TrussLumberDefaults GetTrussLumberDefaultsFromList(Guid entityTypeID)
        {
			// Ensure component defaults are looked for in the serialized fields
			// to avoid getting the wrong component default.
			if ( MaterialsNotSet() && IsSerializationFieldsAvailable() )
			{
				DeserializeTrussLumberDefaultCollection();
			}

            for ( int i = 0; i < this._trussLumberDefaultsCollection.Count; ++i )
            {
                TrussLumberDefaults trussDefault = this._trussLumberDefaultsCollection[i];
                if ( entityTypeID == trussDefault.TrussTypeId )
                    return trussDefault;
            }
            return null;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <returns></returns>
		private TrussLumberDefaults GetFabItemMaterialSettingOrClosestFromList(Guid entityTypeId)
		{
			TrussLumberDefaults newLevelMaterialSetting = GetTrussLumberDefaultsFromList(entityTypeId);
			if (newLevelMaterialSetting == null)
			{
				entityTypeId = GetClosestFabItemMaterialSettingEnum(entityTypeId);
				newLevelMaterialSetting = GetTrussLumberDefaultsFromList(entityTypeId);
			}
			return newLevelMaterialSetting;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <returns></returns>
		private Guid GetClosestFabItemMaterialSettingEnum(Guid entityTypeId)
		{
			// Returns one fixed entity type ID whatever is passed in.
			return new Guid("9dc5a692-becc-988d-82da-48d5ad1a90e8");
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="levelTypeEnum"></param>
		/// <param name="profileEnum"></param>
		/// <param name="TTypeEnum"></param>
		/// <param name="bGirder"></param>
		/// <returns></returns>
		private FabricatedItemEnum FabricateItem( LevelTypeEnum levelTypeEnum, StdProfTypeEnum profileEnum, TrussTypeEnum TTypeEnum, int bGirder )
		{
			// Packs four values into one FabricatedItemEnum: level in bits 16 to 20, profile in
			// bits 9 to 15, truss type in bits 2 to 6 and the girder flag in bits 0 and 1. The
			// shift binds tighter than the & and the | joins the parts, so each field is masked on
			// its own. The truss type is shifted first and then masked with 0x7F, so only values 0
			// to 31 survive. For example, level 1, profile 3, type 5 and girder 1 give 65536 +
			// 1536 + 20 + 1 = 67093.
			return ( (FabricatedItemEnum) ( ( (Int32) levelTypeEnum & 0x1F ) << 16 | ( (Int32) profileEnum & 0x7F ) << 9 | ( (Int32) TTypeEnum << 2 ) & 0x7F | bGirder & 0x3) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="levelType"></param>
		/// <param name="profile"></param>
		/// <param name="TType"></param>
		/// <param name="bGirder"></param>
		/// <returns></returns>
		public static FabricatedItemEnum FabricateItem( Int32 levelType, Int32 profile, Int32 TType, Int32 bGirder )
		{
			// Uses the same layout as the private overload, so values built here decode with
			// GetLevelEnum, GetFabricatedProfileType, GetFabricatedTrussType and
			// GetFabricatedGirderFlag. For example, (1, 3, 5, 1) gives 67093.
			return ( (FabricatedItemEnum) ( (Int32) ( (levelType & 0x1F) << 16 | (profile & 0x7F) << 9 | (TType << 2) & 0x7F |  (bGirder & 0x3) ) ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabItem"></param>
		/// <returns></returns>
		private LevelTypeEnum GetLevelEnum( FabricatedItemEnum fabItem )
		{
			// The shift takes every bit from 16 upward with no mask. A value built by
			// FabricateItem keeps the level within 5 bits, so for 67093 this gives 1.
			return ( (LevelTypeEnum) ( (Int32) fabItem >> 16 ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabItem"></param>
		/// <returns></returns>
		private TrussTypeEnum GetFabricatedTrussType( FabricatedItemEnum fabItem )
		{
			// FabricateItem(0, 0, 127, 0) gives (127 << 2) & 0x7F = 124, which masks bits 2 to 6.
			// Shifting right by 2 then returns the truss type. For example, 67093 & 124 = 20, and
			// 20 >> 2 = 5.
			return ( (TrussTypeEnum) ( ( Int32 ) ( FabricateItem( 0, 0, 127, 0 ) & fabItem ) >> 2 ) );
		}

		/// <summary>
		///
		/// </summary>
		/// <param name="fabItem"></param>
		/// <returns></returns>
		private StdProfTypeEnum GetFabricatedProfileType( FabricatedItemEnum fabItem )
		{
			// FabricateItem(0, 127, 0, 0) gives 127 << 9 = 65024, the profile bits. For example,
			// 67093 & 65024 = 1536, and 1536 >> 9 = 3.
			return ( (StdProfTypeEnum) ( ( Int32 ) ( FabricateItem( 0, 127, 0, 0 ) & fabItem ) >> 9 ) );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabItem"></param>
		/// <returns></returns>
		private Int32 GetFabricatedGirderFlag( FabricatedItemEnum fabItem )
		{
			// The girder flag is the low two bits, so 67093 & 3 = 1.
			return ( (Int32) fabItem & 3 );
		}

		/// <summary>
		/// Gets the DefaultMaterial for the specified structural member based on the
		/// context of the current fabricated item in the level settings.
		/// </summary>
		/// <param name="fabmbr">Structural member type to get material default for</param>
		/// <returns>The instance of the IMaterial for the memver if defined; NullMaterial otherwise</returns>
		public IMemberMaterial GetDefaultMaterial( EntityTypeMember fabmbr )
		{
			return GetDefaultMaterial( CurrentEntityType, fabmbr );
		}

		/// <summary>
		/// Gets the DefaultMaterial for the member if the current fabricated item includes the category.
		/// </summary>
		/// <returns>The instance of the IMaterial for the member if defined; NullMaterial otherwise</returns>
		public IMemberMaterial GetDefaultRoofRafterMaterial()
		{
			// Uses a fixed entity type ID with the top chord member.
			return GetDefaultMaterial( new Guid("cf8576c9-031b-615f-e5ac-874b86083853"), EntityTypeMember.TopChord);
		}

		private readonly Guid _gableEntityTypeId = new Guid("7CDAB2DA-D6A4-FB85-D863-FCF16559CCC6");

		/// <summary>
		/// Gets the DefaultMaterial for the member in the gable entity type.
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns>The instance of the IMaterial for the member if defined; NullMaterial otherwise</returns>
		public IMemberMaterial GetDefaultGableMaterial( EntityTypeMember fabmbr )
		{
			return GetDefaultMaterial( _gableEntityTypeId, fabmbr );
		}

		/// <summary>
		/// Gets the <c>DefaultMaterial</c> for the user's specific bracing member definition within the
		/// defined fabricated item within the overall material default settings.
		/// </summary>
		/// <returns></returns>
		public IMaterial GetDefaultBracingMaterial()
		{
			// Resolved from the stored ID on first use. NullMaterial is cached when the lookup
			// fails, so the lookup is not retried.
			if ( defaultBracingMaterial == null)
			{
				defaultBracingMaterial = MaterialDeserializeUtils.GetSerializedMaterial( defaultBracingMaterial, defaultBracingMaterialID, null );
				if ( defaultBracingMaterial == null)
				{
					defaultBracingMaterial = MaterialCategory.NullMaterial;
				}

			}
			return defaultBracingMaterial;
		}

		/// <summary>
		/// Gets the <c>DefaultMaterial</c> for the specific <c>EntityTypeMember</c> defined
		/// in the defined entity type <see cref="Guid"/>.
		/// </summary>
		/// <param name="entityTypeId">The <c>Guid</c> of a <c>EntityTypeUsageCategory</c> material assignment to consider.</param>
		/// <param name="fabmbr">The member type to get the material for.</param>
		/// <returns></returns>
		public IMemberMaterial GetDefaultMaterial( Guid entityTypeId, EntityTypeMember fabmbr )
		{
			// Undefined members short-circuit before any lookup.
			if ( fabmbr == EntityTypeMember.None )
			{
				return MaterialCategory.NullMaterial;
			}

			TrussLumberDefaults lmSetting = this[entityTypeId];
			if (lmSetting == null)
			{ 
				return MaterialsAPI.MaterialApi.NullMaterial;
			}

			// The fallback lookup is used, so an unknown member can pick up an alternative member,
			// a hidden option's setting or the first setting.
			MemberLumberSetting setting = GetMemberSettings(entityTypeId, fabmbr, lmSetting.MemberLumberSettings, true);
			IMemberMaterial trg = setting != null ? setting.DefaultMaterial as IMemberMaterial : null;
			if (trg == null)
			{
				trg = MaterialsAPI.MaterialApi.NullMaterial;
			}

			return trg;
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public EntityTypeMember GetMappedEntityTypeMember(EntityTypeMember fabmbr)
		{
			if ( fabmbr == EntityTypeMember.None )
			{
				return EntityTypeMember.None;
			}

			TrussLumberDefaults tld = this[CurrentEntityType];
			if ( tld == null )
			{
				return EntityTypeMember.None;
			}

			return GetMappedEntityType(this.CurrentEntityType, fabmbr, tld.MemberLumberSettings);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IFixity GetDefaultFixity(EntityTypeMember fabmbr)
		{
			// Bracing is kept outside the per-type collection and does not depend on
			// CurrentEntityType. A token is created on first use when none was stored.
			if (fabmbr == EntityTypeMember.Bracing)
			{
				if (defaultBracingFixityToken == null)
				{
					defaultBracingFixityToken = FixityToken.NewInstance();
				}
				return defaultBracingFixityToken.Fixity;
			}
			else
			{
				return GetDefaultFixity( CurrentEntityType, fabmbr );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IFixity GetDefaultFixity(Guid entityTypeId, EntityTypeMember fabmbr)
		{
			TrussLumberDefaults lmSetting = this[entityTypeId];
			if (lmSetting == null)
			{
				return LormeNix.MaterialManagement.BusinessEntities.Fixity.Empty;
			}
			MemberLumberSetting setting = GetMemberSettings(entityTypeId, fabmbr, lmSetting.MemberLumberSettings, true);
			if ( setting == null )
			{
				return LormeNix.MaterialManagement.BusinessEntities.Fixity.Empty;
			}
			// The setting keeps an immutable fixity, and callers receive its ToMutable form rather
			// than setting.Fixity.
			return setting.ImmutableFixity.ToMutable();
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public bool GetDefaultOrientation(EntityTypeMember fabmbr)
		{
			return GetDefaultOrientation(CurrentEntityType, fabmbr);
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public bool GetDefaultOrientation(Guid entityTypeId, EntityTypeMember fabmbr)
		{
			TrussLumberDefaults lmSetting = this[entityTypeId];
			if (lmSetting == null)
			{
				return false;
			}
			MemberLumberSetting setting = GetMemberSettings(entityTypeId, fabmbr, lmSetting.MemberLumberSettings, true );
			if ( setting == null )
			{
				return false;
			}
			// Only Flat counts as true. Every other orientation, and any missing setting, gives
			// false.
			return setting.Orientation == OrientationOptionsEnum.Flat;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IConsiderList GetDefaultInventoryID(EntityTypeMember fabmbr)
		{
			// Bracing keeps its own consider list. When the stored ID does not resolve, the
			// facility's Bracing list is used and cached.
			if (fabmbr == EntityTypeMember.Bracing)
			{
				// Since the original default material may not have a consider list,
				// the bracing consider list is stored separately and loaded on first use.
				if (defaultBracingConsiderList == null)
				{
					defaultBracingConsiderList = MaterialDeserializeUtils.GetSerializedConsiderList( defaultBracingConsiderList, defaultBracingConsiderListID, ApplicationCategoryEnum.Bracing );
					if ( defaultBracingConsiderList == null )
					{
						IApplicationCategory appCategory = MaterialsAPI.MaterialApi.MaterialLists.GetApplicationCategory( ApplicationCategoryEnum.Bracing );
						defaultBracingConsiderList = MaterialsAPI.MaterialApi.MaterialLists.GetConsiderList( Guid.Empty, appCategory, EngMaterialApi.Instance.Facility, false );
					}
				}
				return defaultBracingConsiderList;
			}
			else
			{
				return GetDefaultInventoryID( CurrentEntityType, fabmbr );
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IConsiderList GetDefaultConsiderList( EntityTypeMember fabmbr )
		{
			// Unlike GetDefaultInventoryID(EntityTypeMember), this skips the separate bracing list
			// and goes through the per-type settings.
			return GetDefaultInventoryID( CurrentEntityType, fabmbr );
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="entityTypeId"></param>
        /// <param name="fabmbr"></param>
        /// <returns></returns>
        public IConsiderList GetDefaultConsiderList(Guid entityTypeId, EntityTypeMember fabmbr)
        {
            return GetDefaultInventoryID(entityTypeId, fabmbr);
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public IConsiderList GetDefaultInventoryID( Guid entityTypeId, EntityTypeMember fabmbr )
		{
			if (fabmbr == EntityTypeMember.RoofRafter)
			{
				// Roof rafters always get the facility list for their application category,
				// whatever the stored setting holds.
				return MaterialsAPI.MaterialApi.MaterialLists.GetConsiderList( Guid.Empty, GetApplicationCategory( fabmbr ), EngMaterialApi.Instance.Facility, false );
			}
			else
			{
				TrussLumberDefaults lmSetting = this[entityTypeId];
				if ( lmSetting == null )
				{
					return null;
				}
				MemberLumberSetting setting = GetMemberSettings(entityTypeId, fabmbr, lmSetting.MemberLumberSettings, true);
				if (setting == null)
				{
					return null;
				}
				if (setting.ConsiderList == null)
				{
					// A missing list is filled from the setting's application category and stored
					// back on the setting, so later calls return the same list.
					setting.ConsiderList = MaterialsAPI.MaterialApi.MaterialLists.GetConsiderList(Guid.Empty, setting.ApplicationCategory, EngMaterialApi.Instance.Facility, false);
				}

				return setting.ConsiderList;
			}
		}

		/// <summary>
		/// Gets the <see cref="IConsiderList"/> of defaults for a specified <see cref="EntityTypeMember"/> in the
		/// gable designer.
		/// </summary>
		/// <param name="fabmbr">The <see cref="EntityTypeMember"/> the defaults are being retrieved for.</param>
		/// <returns>The <see cref="IConsiderList"/> for the specified <see cref="EntityTypeMember"/>.</returns>
		public IConsiderList GeDefaultGableConsiderList( EntityTypeMember fabmbr )
		{
			return GetDefaultInventoryID( _gableEntityTypeId, fabmbr );
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="Mat"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public Boolean SetDefaultMaterial( LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Mat, EntityTypeMember fabmbr )
		{
			return SetDefaultMaterial( Mat, CurrentEntityType, fabmbr );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="Mat"></param>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public Boolean SetDefaultMaterial( IMaterial Mat, Guid entityTypeId, EntityTypeMember fabmbr )
		{
			if ( Mat == null)
			{
				return false;
			}

			TrussLumberDefaults levelSetting = this[entityTypeId];
			if ( levelSetting == null )
			{
				return false;
			}
			// Setters use the exact lookup without alternatives, so an unknown member returns
			// false instead of overwriting another member's setting.
			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings);
			if (setting == null)
			{
				return false;
			}
			setting.DefaultMaterial = Mat;
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="invID"></param>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public Boolean SetDefaultInvID(LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList invID, Guid entityTypeId, EntityTypeMember fabmbr)
		{
			TrussLumberDefaults levelSetting = this[entityTypeId];
			if (levelSetting == null)
			{
				return false;
			}

			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings );
			if (setting == null)
			{
				return false;
			}
			setting.ConsiderList = invID;
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fixity"></param>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public Boolean SetDefaultFixity(IFixity fixity, Guid entityTypeId, EntityTypeMember fabmbr)
		{
			TrussLumberDefaults levelSetting = this[entityTypeId];
			if (levelSetting == null)
			{
				return false;
			}
			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings );
			if (setting == null)
			{
				return false;
			}
			setting.Fixity.Copy(fixity);
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="isFlat"></param>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <returns></returns>
		public Boolean SetDefaultOrientation( Boolean isFlat, Guid entityTypeId, EntityTypeMember fabmbr )
		{
			TrussLumberDefaults levelSetting = this[entityTypeId];
			if (levelSetting == null)
			{
				return false;
			}
			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings );
			if (setting == null)
			{
				return false;
			}
            setting.Orientation = isFlat ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge;
			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbrEnum"></param>
		/// <param name="Mat"></param>
		/// <param name="invID"></param>
		/// <param name="fixity"></param>
		/// <param name="isFlat"></param>
		/// <returns></returns>
		public Boolean SetMaterialDefaults( EntityTypeMember fabmbrEnum, IMaterial Mat, IConsiderList invID, IFixity fixity, Boolean isFlat )
		{
			return SetMaterialDefaults( CurrentEntityType, fabmbrEnum, Mat, invID, fixity, isFlat );
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entityTypeId"></param>
		/// <param name="fabmbr"></param>
		/// <param name="Mat"></param>
		/// <param name="invID"></param>
		/// <param name="fixity"></param>
		/// <param name="isFlat"></param>
		/// <returns></returns>
		public Boolean SetMaterialDefaults(Guid entityTypeId, EntityTypeMember fabmbr, IMaterial Mat, IConsiderList invID, IFixity fixity, Boolean isFlat )
		{
			if (Mat == null)
			{
				return false;
			}

			// Bracing is stored outside the per-type collection. entityTypeId and isFlat are not
			// used on this path.
			if (fabmbr == EntityTypeMember.Bracing)
			{ 
				defaultBracingMaterial = Mat;
				defaultBracingConsiderList = invID;
				if (Mat != null)
				{ 
					defaultBracingMaterialID = Mat.Id;
				}
				else
				{
					defaultBracingMaterialID = Guid.Empty;
				}
				if (invID != null)
				{ 
					defaultBracingConsiderListID = invID.Id;
				}
				else
				{
					defaultBracingConsiderListID = Guid.Empty;
				}
				// A fixity token is built from the fixity passed in, replacing any token read at
				// deserialization.
				defaultBracingFixityToken = FixityToken.NewInstance( fixity );

				return true;
			}

			TrussLumberDefaults levelSetting = null;
			// With a single stored type, the indexer's fallback to a fixed type is bypassed, so an
			// unknown ID returns false instead of editing that entry.
			if (this._trussLumberDefaultsCollection.Count == 1)
			{
				levelSetting = GetTrussLumberDefaultsFromList( entityTypeId );
			}
			else
			{
				levelSetting = this[entityTypeId];
			}
			if (levelSetting == null)
			{
				return false;
			}

			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings );
			if (setting == null)
			{
				return false;
			}

			setting.DefaultMaterial = Mat;
			setting.ConsiderList = invID;
			// The fixity is copied into the setting's existing Fixity instead of sharing the
			// caller's instance.
			setting.Fixity.Copy(fixity);
            setting.Orientation = isFlat ? OrientationOptionsEnum.Flat : OrientationOptionsEnum.Edge;

			return true;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="fabmbr"></param>
		/// <param name="Mat"></param>
		/// <param name="invID"></param>
		/// <returns></returns>
		public Boolean SetMaterialDefaults( EntityTypeMember fabmbr, IMaterial Mat, IConsiderList invID )
		{
			if (Mat == null)
			{
				return false;
			}
			else if (fabmbr == EntityTypeMember.Bracing)
			{ 
				// This overload leaves the bracing fixity token unchanged.
				defaultBracingMaterial = Mat;
				defaultBracingConsiderList = invID;
				if (Mat != null)
				{
					defaultBracingMaterialID = Mat.Id;
				}
				else
				{
					defaultBracingMaterialID = Guid.Empty;
				}
				if (invID != null)
				{
					defaultBracingConsiderListID = invID.Id;
				}
				else
				{
					defaultBracingConsiderListID = Guid.Empty;
				}

				return true;
			}

			// Non-bracing members are always written to the current entity type. Fixity and
			// orientation are left as they are.
			TrussLumberDefaults levelSetting = this[CurrentEntityType];
			if (levelSetting == null)
			{
				return false;
			}

			MemberLumberSetting setting = GetMemberSettings(fabmbr, levelSetting.MemberLumberSettings );
			if (setting == null)
			{
				return false;
			}

			setting.DefaultMaterial = Mat;
			setting.ConsiderList = invID;

			return true;
		}

		#region ISerializable_Members

		/// <summary>
		/// 
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// The fields are refreshed from the live collection only when every member has a
			// material. Otherwise the stored fields are written so that incomplete live data does
			// not replace them.
			if (!MaterialsNotSet())
			{
				SetTrussLumberDefaultSerializedFields();
			}
			SerializationHelper.GetFieldData( this, info, context );
		}

		#endregion ISerializable_Members

		#region IDeserializationCallback Members

		/// <summary>
		/// 
		/// </summary>
		/// <param name="sender"></param>
		public void OnDeserialization( object sender )
		{
			// "defaultBracingFixity" is an entry outside the field set, stored as a Fixity. It is
			// wrapped in a FixityToken here. When the entry is absent, the token stays as
			// SetFields left it.
			if ( this._serializationInfo != null && SerializationHelper.ContainsName( _serializationInfo,  "defaultBracingFixity"))
			{
				defaultBracingFixityToken = FixityToken.NewInstance( (IFixity)this._serializationInfo.GetValue( "defaultBracingFixity", typeof( LormeNix.MaterialManagement.BusinessEntities.Fixity ) ) );
			}
			_serializationInfo = null;
		}

		#endregion

		#region PKG_Members

		/// <summary>
		/// Built once when the type is first used. Each fixed ID is passed through
		/// FindCurrentEntityTypeID, and entities stored against these IDs should use the result.
		/// </summary>
		private static Dictionary<FabricatedItemEnum, Guid> FabItemEntityTypeMap = new Dictionary<FabricatedItemEnum, Guid>
                                                                                        {
                                                                                            {FabricatedItemEnum.ROOF_COMMON, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("3e220bfc-a30a-0ec7-f93c-03310df82611"))},
                                                                                            {FabricatedItemEnum.ROOF_COMMON_GIRDER, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("fd2194af-0a46-d727-fd99-3d5ce329f01e"))},
                                                                                            {FabricatedItemEnum.ROOF_VALLEY, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("e67374da-2af1-76da-161b-17f81d0f7da0"))},
                                                                                            {FabricatedItemEnum.ROOF_CLOSED_JACK, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("ba78865d-b523-37db-9f9b-f916f6f3d4bf"))},
                                                                                            {FabricatedItemEnum.ROOF_JACK_RAFTER, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("0266fc4b-938f-835c-4527-a7137230663b"))},
                                                                                            {FabricatedItemEnum.ROOF_ROOF_RAFTER, EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("cf8576c9-031b-615f-e5ac-874b86083853"))},
                                                                                            {FabricatedItemEnum.ROOF_CEIL_RAFTER,EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("a5c69b91-f1da-604b-1a85-3c3ec9e8da61"))},
                                                                                            {FabricatedItemEnum.FLOOR_COMMON,EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("0639fd59-031f-8d71-7b1c-d4fae7846272"))},
                                                                                            {FabricatedItemEnum.ATTIC_COMMON,EntityTypeManager.GetInstance( DataContextBuilder.DefaultContext ).FindCurrentEntityTypeID(new Guid("670de5be-8c6d-f09d-8cd7-a60d4ffe4843"))}
                                                                                        };

		#endregion

		#region New_Methods
		public TrussLumberDefaults GetFabItemSettings(Guid entityTypeId)
		{
			return this[entityTypeId];
		}

		/// <summary>
		/// The truss lumber defaults for each entity type.
		/// </summary>
		[NonSerialized]
		private List<TrussLumberDefaults> _trussLumberDefaultsCollection = new List<TrussLumberDefaults>();

		/// <summary>
		/// Serialized form of the truss lumber defaults.
		/// </summary>
		private List<TrussLumberDefaultsSerializedFields> _trussLumberDefaultsFields = new List<TrussLumberDefaultsSerializedFields>();

		/// <summary>
		/// Overload that performs conversion to the legacy <see cref="FabricatedItemEnum"/>.
		/// </summary>
		/// <param name="fabItemEnum">The<seealso cref="FabricatedItemEnum"/> to get defaults for.</param>
		/// <returns>The requested <c>TrussLumberDefaults</c> instance</returns>
		private TrussLumberDefaults GetTrussLumberDefaultsFromList( FabricatedItemEnum fabItemEnum )
		{
			// Fab items missing from the map give null and do not fall back to another type.
			if ( FabItemEntityTypeMap.ContainsKey( fabItemEnum ) )
			{
				Guid entityTypeID = FabItemEntityTypeMap[fabItemEnum];
				return GetTrussLumberDefaultsFromList( entityTypeID );
			}

			return null;
		}

		#endregion
	}
}
