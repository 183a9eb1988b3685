/*
 * Holds one chosen level ID and lets a property grid change it through a picker of named levels.
 * The constructor stores the starting ID and an ID-to-name map. Each read of DisplaySelectLevel
 * builds a picker from that map. Its setter writes the chosen ID back into selectedLevelID, which
 * SelectedLevelID then returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Security;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplaySelectLevelImportProperties : DisplayPropertiesBase
    {
        #region Properties
        [Browsable(false)]
        public Guid SelectedLevelID
        {
            get { return selectedLevelID; }
        }
        #endregion

        #region Ctors
        public DisplaySelectLevelImportProperties(Guid currentLevel, Dictionary<Guid, string> levelMap)
        {
            selectedLevelID = currentLevel;
            // The map is kept by reference, not copied, so later changes to it show up in the next
            // picker that is built.
            this.levelMap = levelMap;
        }
        #endregion

        #region PropertyGridProperties
        [LocDisplayName(Strings.ID.DSLIP_PROP_DISPLAYSELECTLEVEL)]
        [LicensedProperty(new LicenseCategory[] { LicenseCategory.LCC_ONSCREEN_ALIGN_FLOORS })]
        public StringPicker DisplaySelectLevel
        {
            get
            {
                // A new picker is built on every read, so its selection always matches
                // selectedLevelID. Entries follow the dictionary's enumeration order. If no key
                // matches, CurrentIndex is never assigned here. levelMap must be non-null, or the
                // foreach throws.
                StringPicker picker = new StringPicker();
                foreach (KeyValuePair<Guid, string> pair in this.levelMap)
                {
                    StringPickerNode node = new StringPickerNode(pair.Value, pair.Key);
                    picker.Contents.Add(node);
                    if (selectedLevelID == pair.Key)
                        picker.CurrentIndex = picker.Contents.IndexOf(node);                  
                }
                return picker;
            }
            // CurrentData must hold a boxed Guid, as the getter stores each key in its node; any
            // other value makes the unboxing cast throw.
            set { selectedLevelID = (Guid)value.CurrentData; }
        }
        #endregion

        #region DisplayPropertiesBase Overrides
        public override PropertiesBase GetBaseProperties()
        {
            return null;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayPropertyTypeName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.BP_3DTRACE); }
        }
        #endregion

        #region ClassMembers
        private Guid selectedLevelID;
        private Dictionary<Guid, string> levelMap;
        #endregion
    }
}
