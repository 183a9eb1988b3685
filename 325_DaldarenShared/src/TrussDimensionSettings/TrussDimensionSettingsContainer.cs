using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using Daldaren.Serialization;
using Daldaren.Interfaces;

using Daldaren.LocalizedStrings;
using Daldaren.Shared.TrussDimensionLinesSupport;
using Daldaren.Shared.TrussDimensionSettings;

namespace Daldaren.Shared.TrussDimensionSettings
{
    /// <summary>
    /// Holds one TrussDimensionSettingsGroup per truss family; items are reached by casting the
    /// base collection.
    /// </summary>
    [Serializable]
    /// <summary>
    ///  This class is for containing all 
    /// </summary>
    /// <remarks>
    /// Each TrussDimensionSetting field will be determined by the report drawing type.
    /// I don't create individual group settings for each report type because this class
    /// derives from DisplayProperties class.
    /// </remarks>
    public class TrussDimensionSettingsContainer : PropertiesBase, IPersist, Daldaren.Interfaces.ITemplatesContainer
    {
        #region Properties
        public IEnumerable<TrussDimensionSettingsGroup> Groups
        {
            // Cast throws if any item in the collection is not a TrussDimensionSettingsGroup.
            get{ return this.Cast<TrussDimensionSettingsGroup>(); }
        }
        #endregion

        /// <summary>
        /// The flag lets CreateEmptyContainer skip the default groups so a caller can fill the
        /// container itself.
        /// </summary>
        private TrussDimensionSettingsContainer(bool initializeDefaultGroups)
        {
            if (initializeDefaultGroups == true)
            {
                this.CreateDefaultDimensionGroups();
            }
        }

        public TrussDimensionSettingsContainer()
            : this(true)
        {
        }

        /// <summary>
        /// Starts from the current family list and only takes settings from source groups whose
        /// family ID still exists. Families absent from source keep defaults, and source groups for
        /// removed families are dropped.
        /// </summary>
        public TrussDimensionSettingsContainer(TrussDimensionSettingsContainer source)
            : this(true)
        {
            this.CopyAndUpdateDimensionGroups(source.Groups);
        }

        public static TrussDimensionSettingsContainer CreateEmptyContainer()
        {
            return new TrussDimensionSettingsContainer(false);
        }

        #region Private methods
        /// <summary>
        /// One group per known family type, in the order AllFamilyTypes returns them.
        /// </summary>
        private void CreateDefaultDimensionGroups()
        {
            
            foreach( TrussDimensionFamilyType tt in TrussDimensionFamilyType.AllFamilyTypes )
            {
                TrussDimensionSettingsGroup dimensionsGroup = new TrussDimensionSettingsGroup { TrussFamilyName = tt.FamilyName, TrussFamilyID = tt.FamilyID };
                this.Add(dimensionsGroup);
            }
        }
        // Method to replace current list of settings groups with imported files list of groups
        private void CopyAndUpdateDimensionGroups(IEnumerable<TrussDimensionSettingsGroup> previousSettingGroups)
        {
            // We need to update the save as new truss group(id) to use the current truss group(names).
            // The user may have added/removed groups since the previous train was saved.
            Dictionary<Guid, TrussDimensionSettingsGroup> groupsById = new Dictionary<Guid, TrussDimensionSettingsGroup>();
            // We need to update the save as new truss group(id) and name to use the current truss group(names).
            // The user may have added/removed groups since the previous file was saved.
            
            foreach(TrussDimensionSettingsGroup previousSettingGroup in previousSettingGroups)
            {
                // When the source holds several groups with the same family ID, the last one wins.
                groupsById[previousSettingGroup.TrussFamilyID] = previousSettingGroup;
            }
            
            for (int i = 0; i < this.Count; i++)
            {
                TrussDimensionSettingsGroup currentGroup = (TrussDimensionSettingsGroup)this[i];
                TrussDimensionSettingsGroup previousGroup;
                if (groupsById.TryGetValue(currentGroup.TrussFamilyID, out previousGroup))
                {
                    // Remap the favorite dim. settings to our current naming scheme for saving existing
                    // .dpc
                    TrussDimensionSettingsGroup currentSettingsGroup = new TrussDimensionSettingsGroup(previousGroup);
                    // The saved settings are kept, but the name comes from the current family list
                    // so renamed families show their new name.
                    currentSettingsGroup.TrussFamilyName = currentGroup.TrussFamilyName;
                    this[i] = currentSettingsGroup;
                }
            }
        }
        #endregion

        #region Public Access Methods
        
        /// <summary>
        /// Returns null when no group has that family ID; with duplicate IDs the first one in
        /// collection order is returned.
        /// </summary>
        public TrussDimensionSettingsGroup FindGroupByID( Guid familyID)
        {
            return this.Groups.FirstOrDefault(group => group.TrussFamilyID == familyID);
        }

        /// <summary>
        /// Names are compared with ordinal, case-sensitive equality; returns null when no group
        /// matches.
        /// </summary>
        public TrussDimensionSettingsGroup FindGroupByName(string familyName)
        {
            return this.Groups.FirstOrDefault(group => group.TrussFamilyName == familyName);
        }
        #endregion

        public override void InitializeDefaultValues() { }

        #region Serialization Methods
        private TrussDimensionSettingsContainer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        #region ITemplatesContainer Members

        /// <summary>
        /// Always false, so any label is accepted as unused.
        /// </summary>
        bool Daldaren.Interfaces.ITemplatesContainer.TemplateLabelInUse(string name)
        {
            return false;
        }

        #endregion

        #region ContainerFactory
        public static Daldaren.Interfaces.ITemplatesContainerFactory CreateContainerFactory()
        {
            return new TrussDimensionSettingsContainerFactory();
        }

        class TrussDimensionSettingsContainerFactory : Daldaren.Interfaces.ITemplatesContainerFactory
        {
            public  Daldaren.Interfaces.ITemplatesContainer CreateContainerInstance()
            {
                return new TrussDimensionSettingsContainer();
            }
          }
        #endregion
    }
}
