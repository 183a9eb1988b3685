/*
 * Keeps truss end-cut settings per truss entity subtype and reconciles them with the configured
 * entity type groups. TrussTypeEndCutSettings pairs the inherited cut values with an identifier.
 * DisplayTrussTypeEndCutSettings wraps one entry for the grid and hands updates to its parent
 * display object. RoofTrussEndCutSettings holds one entry per truss-usage subgroup of the current
 * group, built with Square defaults from EntityTypingUtility. After deserialization it first
 * aligns the stored entries with the configuration and then overlays any legacy roofTrussEndCuts
 * data.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// TrussTypeEndCut Settings
	/// </summary>
    [Serializable]
    public class TrussTypeEndCutSettings : EndCutSettingsBase, IPersist
	{
        /// <summary>
        /// Names the truss subgroup these cuts apply to. The constructors build a new
        /// EntityTypeIdentifier from the source's fields instead of keeping the source reference.
        /// </summary>
        private EntityTypeIdentifier typeIdentifier;

		#region Constructors
		public TrussTypeEndCutSettings() : base()
		{
            typeIdentifier = new EntityTypeIdentifier();
        }

        /// <summary>
        /// Constructs based on a given entity type identifier
        /// </summary>
        /// <param name="eType"></param>
        public TrussTypeEndCutSettings(EntityTypeIdentifier eType)
            : base()
        {
            this.typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName,
                                                           eType.EntityTypeID,
                                                           eType.TypeUsageCategory);
        }

        /// <summary>
        /// constructs based or a given entity type iendifier and an EndCutSettings
        /// </summary>
        /// <param name="eType"></param>
        /// <param name="settings"></param>
        public TrussTypeEndCutSettings(EntityTypeIdentifier eType, 
                                       EndCutSettingsBase   settings)
              : base(settings)
        {
            this.typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName,
                                                           eType.EntityTypeID,
                                                           eType.TypeUsageCategory);
        }
        
        /// <summary>
        /// copy constructor
        /// </summary>
        /// <param name="settings"></param>
		public TrussTypeEndCutSettings(TrussTypeEndCutSettings settings) : base(settings)
		{
            this.typeIdentifier = new EntityTypeIdentifier(settings.typeIdentifier.EntityTypeName,
                                                           settings.typeIdentifier.EntityTypeID,
                                                           settings.typeIdentifier.TypeUsageCategory);
        }
		#endregion

        #region Serialization Constructors & Methods
		private TrussTypeEndCutSettings(SerializationInfo info, StreamingContext context)
			:base()
		{
			// SerializeHelper fills the serialized fields first. Data carrying an "endCutType"
			// string then gets an identifier with that name only, Guid.Empty and Unknown usage.
			// Such an entry can later be matched by name alone, which is how
			// UpdateWithLegacySettingData compares entries.
			SerializeHelper.DataIn(this, info, context);
			
			if (info.Contains("endCutType"))
			{
				string typeName = (string)info.GetValue("endCutType", typeof(string));
                
                if(typeName != null)
                {
                    typeIdentifier = new EntityTypeIdentifier(typeName, Guid.Empty, EntityTypeUsageCategory.Unknown);
                }
		    }
		}
        #endregion

        #region Properties

        public EntityTypeIdentifier TrussTypeEndCutIdentifier
        {
            get { return this.typeIdentifier; }
            // Unlike the constructors, the setter stores the given reference as it is.
            set { this.typeIdentifier = value; }
        }
        #endregion
    }

    /// <summary>
    /// TrussTypeEndCutSettings Summary
    /// </summary>
    [Serializable]
    public class DisplayTrussTypeEndCutSettings : DisplayEndCutSettingsBase
    {
        private TrussTypeEndCutSettings    properties;
        /// <summary>
        /// Null when built with either of the first two constructors, and then
        /// UpdateLocalProperties does nothing.
        /// </summary>
        private DisplayRoofTrussEndCutSettings parentDisplayProps;

        #region Constructors
        public DisplayTrussTypeEndCutSettings() 
            : base()
        {
            this.properties = new TrussTypeEndCutSettings();
        }

        public DisplayTrussTypeEndCutSettings(TrussTypeEndCutSettings settings)
            : base(settings)
        {
            this.properties = new TrussTypeEndCutSettings(settings);
        }

        /// <summary>
        /// Chaining to this(settings) creates the properties copy before the parent is assigned.
        /// </summary>
        public DisplayTrussTypeEndCutSettings(TrussTypeEndCutSettings settings, DisplayRoofTrussEndCutSettings dispMgr)
            :this(settings) 
        {
            this.parentDisplayProps = dispMgr;
        }
        #endregion

        #region override baseclass properties
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Properties.TrussTypeEndCutIdentifier.EntityTypeName; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.TRUSS_END_CUT_PROP_TYPE_NAME); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayCategory
        {
            // Appends the localized category suffix directly to the entity type name.
            get { return Properties.TrussTypeEndCutIdentifier.EntityTypeName + Strings.Text(Strings.ID.TRUSS_END_CUT_CATEGORY); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayHelpText
        {
            get { return Strings.Text(Strings.ID.TRUSS_END_CUT_HELP); }
        }

        public override void SetDisplayFlags()
        {
            // Turns on all four end-cut groups: truss, wall, other objects and objects.
            DisplayEndCutToTrussProps = DisplayEndCutToWallProps = DisplayEndCutToOtherObjectsProps = DisplayEndCutToObjectsProps = true;
        }

        public override void UpdateLocalProperties(EndCutSettingsBase settings)
        {
            if (parentDisplayProps != null)
            {
                // The parent is told which entry changed only by its EntityTypeName, so it must
                // locate the entry by name.
                this.parentDisplayProps.UpdateDisplayRoofTrussEndCutSettings(Properties.TrussTypeEndCutIdentifier.EntityTypeName, settings);
            }
        }

        #endregion

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public TrussTypeEndCutSettings Properties
        {
            get { return this.properties; }
            set { this.properties = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public override DisplayPropertiesBase ParentDisplayProps
        {
            get { return this.parentDisplayProps; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayNameOneObjEndCut
        {
            get { return Strings.Text(Strings.ID.TRUSS_END_CUT_NAME_OBJ_ONE_OBJECT); }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayNameTwoObjEndCut
        {
            get { return Strings.Text(Strings.ID.TRUSS_END_CUT_NAME_OBJ_TWO_OBJECT); }
        }
        #endregion
    }

	/// <summary>
	/// Container for TrussTypeEndCutSettings
	/// </summary>
    [Serializable]
    public class RoofTrussEndCutSettings : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
        // use new containers of TrussTypeEndCutSettings
        private System.Collections.Generic.List<TrussTypeEndCutSettings> containers;
        [NonSerialized]
        private ArrayList entityTypeGroupsList;
        /// <summary>
        /// Selects which group the containers come from. CheckForUpdates looks it up by
        /// EntityTypeID and requires it to be non-null.
        /// </summary>
        private EntityTypeIdentifier currentEntityTypeGroup;

        // leave these here for legacy settings reading
        [NonSerialized]
        private ArrayList       roofTrussEndCuts;

        #region Properties
        public System.Collections.Generic.List<TrussTypeEndCutSettings> Containers
        {
            get { return containers; }
            set { containers = value; }
        }

        public ArrayList EntityTypeGroupsList
        {
            get { return entityTypeGroupsList; }
            set { entityTypeGroupsList = value; }
        }

        public EntityTypeIdentifier CurrentEntityTypeGroup
        {
            get { return currentEntityTypeGroup; }
            set { currentEntityTypeGroup = value; }
        }
        #endregion

		#region Constructors
		public RoofTrussEndCutSettings()
		{
            // Passing null makes InitializeEndCutsSettings pick the group itself, so new instances
            // follow the current configuration.
            InitializeEndCutsSettings(null);
		}

		/// <summary>
		/// Deep-copies the containers, the current group identifier and the entries of the group
		/// list, so nothing is shared with the source.
		/// </summary>
		public RoofTrussEndCutSettings(RoofTrussEndCutSettings rtEndCutProps)
		{
            containers = new System.Collections.Generic.List<TrussTypeEndCutSettings>();
            entityTypeGroupsList = new ArrayList();

            foreach (EntityTypeIdentifier eti in rtEndCutProps.EntityTypeGroupsList)
            {
                EntityTypeIdentifier et = new EntityTypeIdentifier(eti.EntityTypeName,
                                                                   eti.EntityTypeID,
                                                                   eti.TypeUsageCategory);
                this.entityTypeGroupsList.Add(et);
            }

            foreach (TrussTypeEndCutSettings eco in rtEndCutProps.containers)
            {
                TrussTypeEndCutSettings etco = new TrussTypeEndCutSettings(eco);
                this.containers.Add(etco);
            }

            // Needs the source's CurrentEntityTypeGroup and EntityTypeGroupsList to be non-null,
            // because both are dereferenced here.
            this.currentEntityTypeGroup = new EntityTypeIdentifier(rtEndCutProps.CurrentEntityTypeGroup.EntityTypeName,
                                                                   rtEndCutProps.CurrentEntityTypeGroup.EntityTypeID,
                                                                   rtEndCutProps.CurrentEntityTypeGroup.TypeUsageCategory);
		}

        public override void InitializeDefaultValues()
        {
            // Throws away the current containers and group choice and rebuilds the defaults.
            InitializeEndCutsSettings(null);
        }
        /// <summary>
        /// Check properties against configuration data for validity
        /// </summary>
        private void CheckForUpdates()
        {
            // If the stored group ID is no longer defined, everything resets to defaults for the
            // group InitializeEndCutsSettings picks, and the stored cuts are discarded.
            EntityTypeGroup configGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(currentEntityTypeGroup.EntityTypeID);
            if (configGroup == null)
            {
                //an empty set of EndCuts for the assigned EntityTypeGroup
                InitializeEndCutsSettings(null);
                return;
            }
            // The group list is rebuilt from configuration each time, with every usage set to
            // Unknown.
            this.entityTypeGroupsList = new ArrayList();
            foreach (EntityTypeGroup eTG in EntityTypingUtility.GetDefinedEntityTypeGroups())
                this.entityTypeGroupsList.Add(new EntityTypeIdentifier(eTG.Name, eTG.ID, EntityTypeUsageCategory.Unknown));
            bool entityTypeFound = false;
            int configCount = 0;

            // Entries are matched by ID, so taking the configured name keeps a renamed group and
            // its cuts.
            currentEntityTypeGroup.EntityTypeName = configGroup.Name;
            EntityTypeSubGroupCollection eTypeSubGroupCol = configGroup.SubGroups;
            // First pass: each truss subgroup is counted and looked up by ID. A match only has its
            // name refreshed, keeping its cut values, and a miss gets a new all-Square entry.
            // Example: truss subgroups A and B with stored entries B and C leaves B renamed and A
            // appended, so the list is B, C, A and configCount is 2.
            foreach (EntityTypeSubGroup eSG in eTypeSubGroupCol)
            {
                if (eSG.Usage == EntityTypeUsageCategory.Truss)
                {
                    configCount++;
                    entityTypeFound = false;
                    EntityTypeIdentifier identifier = new EntityTypeIdentifier(eSG.Name, eSG.ID, eSG.Usage);
                    for (int i = 0; i < Containers.Count; i++)
                    {
                        TrussTypeEndCutSettings eCut = Containers[i] as TrussTypeEndCutSettings;
                        if (eCut.TrussTypeEndCutIdentifier.EntityTypeID == identifier.EntityTypeID)
                        {
                            entityTypeFound = true;
                            //there is no equals operator for TrussTypeEndCutSettings, so just reset key values
                            eCut.TrussTypeEndCutIdentifier.EntityTypeName = identifier.EntityTypeName;
                            break;
                        }
                    }
                    //add a new value if needed
                    if (!entityTypeFound)
                    {
                        TrussTypeEndCutSettings endCuts = new TrussTypeEndCutSettings(identifier);
                        InitializeDefaultEndCutValues(endCuts);
                        containers.Add(endCuts);
                    }
                }
            }
            //remove values from the save state which are no longer defined
            if (Containers.Count > configCount)
            {
                for (int i = 0; i < Containers.Count; i++)
                {
                    TrussTypeEndCutSettings eCut = Containers[i] as TrussTypeEndCutSettings;
                    entityTypeFound = false;
                    foreach (EntityTypeSubGroup eSG in eTypeSubGroupCol)
                    {
                        if (eSG.Usage == EntityTypeUsageCategory.Truss && eSG.ID == eCut.TrussTypeEndCutIdentifier.EntityTypeID)
                        {
                            entityTypeFound = true;
                            break;
                        }
                    }
                    if (!entityTypeFound)
                    {
                        Containers.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// initializes truss type container setttings - used for default settings
        /// </summary>
        public void InitializeEndCutsSettings(EntityTypeIdentifier entTypeG)
        {
            // Both lists are replaced, so any earlier entries are lost.
            this.entityTypeGroupsList = new ArrayList();
            this.containers = new System.Collections.Generic.List<TrussTypeEndCutSettings>();
            EntityTypeGroupCollection eTypeGroupCol = EntityTypingUtility.GetDefinedEntityTypeGroups();
            
            // find a truss group or use the one given
            if (null != entTypeG)
            {
                // A given group is copied into a new identifier rather than held.
                this.currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName,
                                                                       entTypeG.EntityTypeID,
                                                                       entTypeG.TypeUsageCategory);
            }
            // else find the labeling group 
            else
            {
                // The labeling group is the fallback, replaced by the first group named "Truss End
                // Cuts" if one exists.
                EntityTypeGroup eTypeGroup = eTypeGroupCol.FindLabelingGroup();
                
                foreach (EntityTypeGroup eTG in eTypeGroupCol)
                {
                    if (eTG.Name == "Truss End Cuts")
                    {
                        eTypeGroup = eTG;
                        break;
                    }
                }
                this.currentEntityTypeGroup = new EntityTypeIdentifier(eTypeGroup.Name,
                                                                       eTypeGroup.ID,
                                                                       EntityTypeUsageCategory.Unknown);
            }

            // Every defined group goes into the group list. Containers come only from the group
            // whose name equals the current group's name, compared by name rather than ID, with
            // one all-Square entry per truss-usage subgroup.
            foreach (EntityTypeGroup eTG in eTypeGroupCol)
            {
                EntityTypeIdentifier identifier = new EntityTypeIdentifier(eTG.Name, eTG.ID, EntityTypeUsageCategory.Unknown);
                this.entityTypeGroupsList.Add(identifier);
                if (eTG.Name == this.CurrentEntityTypeGroup.EntityTypeName) // create container using subgroups
                {
                    foreach (EntityTypeSubGroup eTSG in eTG.SubGroups)
                    {
                        if (eTSG.Usage == EntityTypeUsageCategory.Truss)
                        {
                            TrussTypeEndCutSettings endCuts = new TrussTypeEndCutSettings(new EntityTypeIdentifier(eTSG.Name, eTSG.ID, eTSG.Usage));
                            InitializeDefaultEndCutValues(endCuts);
                            containers.Add(endCuts);
                        }
                    }
                }
            }
        }

        private void InitializeDefaultEndCutValues(TrussTypeEndCutSettings props)
        {
            // Sets all six cut kinds to Square: one and two for wall, truss and object.
            props.OneWallEndCut = TrussEndCut.Square;
            props.TwoWallEndCut = TrussEndCut.Square;
            props.OneTrussEndCut = TrussEndCut.Square;
            props.TwoTrussEndCut = TrussEndCut.Square;
            props.OneObjEndCut = TrussEndCut.Square;
            props.TwoObjEndCut = TrussEndCut.Square;
        }
		#endregion

		#region Serialization Constructors & Methods
		private RoofTrussEndCutSettings(SerializationInfo info, StreamingContext context)
		{
			// Only restores fields here. Reconciling with the configuration waits for
			// OnDeserialization, after the whole object graph is rebuilt.
			SerializeHelper.DataIn(this, info, context);

			if (info.Contains("roofTrussEndCuts"))
			{
                this.roofTrussEndCuts = (ArrayList)info.GetValue("roofTrussEndCuts", typeof(ArrayList));
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
        #endregion

        #region IDeserializationCallback Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The order matters. CheckForUpdates first makes the containers match the
            // configuration, then legacy data overwrites the matching entries. Clearing it
            // afterwards applies the legacy data only once.
            CheckForUpdates();
            if (LegacySettingData != null)
            {
                UpdateWithLegacySettingData(LegacySettingData);
                LegacySettingData = null;
            }
        }

        #endregion

        /// <summary>
        /// This property is used to read/write legacy Settings for a roof truss which might 
        /// define equivalent legacy types to the requirement RAM_COM_CN which combines ARAFTER and SRAFTER with "Common"
        /// </summary>
        private ArrayList LegacySettingData
        {
            get { return this.roofTrussEndCuts; }
            // The setter ignores its value and always nulls the field. This class only ever
            // assigns null to it.
            set { this.roofTrussEndCuts = null; }
        }

        /// <summary>
        /// Updates *this* with stored data
        /// </summary>
        /// <param name="legacyEndCutSettings"></param>
        private void UpdateWithLegacySettingData(System.Collections.ArrayList legacyEndCutSettings)
        {
            // Null or empty legacy data leaves the containers unchanged.
            if (legacyEndCutSettings == null || legacyEndCutSettings.Count < 1)
                return;

            // Guid.Empty stands in for the group when no current group is set.
            Guid group = this.CurrentEntityTypeGroup != null ? this.CurrentEntityTypeGroup.EntityTypeID : Guid.Empty;

            //each of 'this' -> is a TrussTypeEndCutSettings; therefore -> target for stored settings
            for (int i = 0; i < this.Containers.Count; i++)
            {
                TrussTypeEndCutSettings cutSet = this.Containers[i];
                //find the equivalent type name for group,subgroup
                string equType = EntityTypingUtility.FindEquivalentLegacyTrussEndCutTypeName(group, cutSet.TrussTypeEndCutIdentifier);
                if (equType.Length < 1)
                    equType = EntityTypingUtility.GetLegacyCommonTrussTypeName();
                //find equivalent stored settings ...
                foreach (TrussTypeEndCutSettings lgc in legacyEndCutSettings)
                {
                    // Legacy entries that are null or lack an identifier are skipped.
                    if (lgc == null || lgc.TrussTypeEndCutIdentifier == null)
                        continue;
                    if (equType == lgc.TrussTypeEndCutIdentifier.EntityTypeName)
                    {
                        //re-write this entity's endcut using stored settings
                        this.Containers[i] = new TrussTypeEndCutSettings(cutSet.TrussTypeEndCutIdentifier, lgc);
                        break;
                    }
                }
            }
        }
    }
}
