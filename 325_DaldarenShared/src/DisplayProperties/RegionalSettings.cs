/*
 * Keeps a job's region selection as a 64-bit mask in which each region owns the bits of its
 * RegionID, and shows it in a property grid as one yes/no row per region, grouped by category.
 * DisplayRegionalSettings builds a YesNoProperties for every entry in the static
 * RuntimeRegions.Regions list and sets its flag from the mask. It then wraps each one in a
 * DisplayYesNoProperties inside a RegionGroup named after its category. Grid edits write through
 * to those shared YesNoProperties objects, and SetRegionMask folds them back into the mask. The
 * copy constructor and SetRegionMask also write the result into the static
 * Daldaren.DbManager.RegionInfo.RegionsMask, so readers of that static see the last mask written.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.DbManager;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Holds the region bit mask for a job and mirrors it into
    /// Daldaren.DbManager.RegionInfo.RegionsMask.
    /// </summary>
    [Serializable]
    public class RegionalSettings : PropertiesBase, IPersist, ISerializable
    {
        /// <summary>
        /// Starts with every bit but the sign bit set, so any region whose ID uses only
        /// non-negative bits counts as selected until a mask is assigned.
        /// </summary>
        long regionMask = long.MaxValue;
        public RegionalSettings()
        {
        }

        public RegionalSettings(RegionalSettings props)
            :
        this()
        {
            // Rebuilds the mask from the known regions rather than copying it outright: first the
            // OR of every region ID, then that ANDed with the source mask, which drops bits no
            // loaded region owns. With region IDs 1, 2 and 4 and a source mask of 0b1101, the OR
            // gives 0b0111 and the result is 0b0101.
            regionMask = 0;
            RuntimeRegions regions = new RuntimeRegions();
            // LoadRegionData is called on a fresh instance, but the loop reads the static Regions
            // list, so the result depends on what that shared list holds.
            regions.LoadRegionData();

            // If Regions is empty the mask ends as 0, so no region is selected whatever props
            // holds.
            foreach (RuntimeRegionInfo info in RuntimeRegions.Regions)
            {
                regionMask |= info.RegionID;
            }
            regionMask &= props.RegionsMask;
            // Copying has a side effect: the trimmed mask is written to the process-wide static.
            Daldaren.DbManager.RegionInfo.RegionsMask = RegionsMask;
        }

        public long RegionsMask
        { 
            get
            {
                return regionMask;
            }
            set 
            {
                regionMask = value;
            }
        }

        /// <summary>
        /// Deserialization constructor used through ISerializable; the field initializer still runs
        /// first, so any value SerializeHelper.DataIn does not restore keeps the default of
        /// long.MaxValue.
        /// </summary>
        private RegionalSettings(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// DataOut pairs with DataIn in the deserialization constructor above.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        public override void InitializeDefaultValues()
        {
        }
    }
    [Serializable]
    public class DisplayRegionalSettings : CompositeDisplayProperties
    {
        
        /// <summary>
        /// Public so that each RegionGroup can return the same image as its own;
        /// InitializeDisplayItems fills it before any group is created.
        /// </summary>
        public Image displayImage;

        RegionalSettings containedProperties;
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }
        [Browsable(false)]
        public RegionalSettings ContainedProperties
        {
            get
            {
                return containedProperties;
            }
        }

        /// <summary>
        /// One YesNoProperties per region, in the same order as RuntimeRegions.Regions; the
        /// DisplayYesNoProperties rows in the grid share these objects, which is how grid edits
        /// reach SetRegionMask.
        /// </summary>
        ArrayList internalItems = new ArrayList();
        
        /// <summary>
        /// Starts from a default RegionalSettings, so every region appears selected until edited.
        /// </summary>
        public DisplayRegionalSettings()
        {
            containedProperties = new RegionalSettings();
            SortOn = false;
            this.PropertyValueChanged = new PropertyValueChangedDelegate(SetRegionMask);
            InitializeDisplayItems();
        }

        /// <summary>
        /// Goes through the copy constructor, which trims p's mask to the loaded regions and
        /// publishes it to RegionInfo before the rows are built.
        /// </summary>
        public DisplayRegionalSettings(RegionalSettings p)
        {
            containedProperties = new RegionalSettings(p);
            SortOn = false;
            this.PropertyValueChanged = new PropertyValueChangedDelegate(SetRegionMask);
            InitializeDisplayItems();
        }

        /// <summary>
        /// Folds the flags of the container's items back into this instance's mask. A selected item
        /// ORs its bit in, and an unselected one XORs its bit out only when it is set, so bits that
        /// no item owns are kept. From mask 0b0111, an unselected item with ID 0b0010 gives 0b0101,
        /// and a selected item with ID 0b1000 then gives 0b1101. The container is cast to
        /// DisplayRegionalSettings, so it is expected to be one.
        /// </summary>
        public void SetRegionMask(IDisplayProperties container)
        {
            foreach(YesNoProperties item in (container as DisplayRegionalSettings).internalItems)
            {
                long bit = item.RegionID;

                if(item.IsSelected)
                {
                    containedProperties.RegionsMask |= bit;
                }
                else if ((containedProperties.RegionsMask & bit) > 0)
                {
                    containedProperties.RegionsMask ^= bit;
                }
            }
            // The static copy is refreshed on every change so that it follows the grid.
            Daldaren.DbManager.RegionInfo.RegionsMask = containedProperties.RegionsMask;
        }

        private void InitializeDisplayItems()
        {
            RuntimeRegions regions = new RuntimeRegions();
            regions.LoadRegionData();

            foreach (RuntimeRegionInfo info in RuntimeRegions.Regions)
            {
                // Every item starts selected here; the next loop replaces that with the mask's
                // answer.
                YesNoProperties props = new YesNoProperties(info.RegionCategory, info.RegionName, true,
                                                         info.RegionID, info.RegionBrand);
                internalItems.Add(props);
            }

            // Indexes internalItems by position in Regions, which lines up because the loop above
            // appended exactly one item per region, in order. A region is selected when any of its
            // ID bits is in the mask: against mask 0b0101, ID 0b0100 is selected and ID 0b0010 is
            // not.
            for (int i = 0; i < RuntimeRegions.Regions.Count; i++)
            {
                (internalItems[i] as YesNoProperties).IsSelected =
                    (((internalItems[i] as YesNoProperties).RegionID & containedProperties.RegionsMask) > 0)
                    ? true
                    : false;
            }

            // Taken before the groups are made, so RegionGroup.GetDisplayImage has it to return.
            displayImage = base.GetDisplayImage();

            // Groups items by category in order of first appearance: each item joins the first
            // group whose name equals its category, otherwise a new group is added for it. Names
            // compare as exact strings, so a difference in case or spacing makes a separate group.
            foreach (Object item in internalItems)
            {
                DisplayYesNoProperties disProps = new DisplayYesNoProperties(item as YesNoProperties);
                bool found = false;
                foreach (RegionGroup group in this)
                {
                    if (group.DisplayPropertyName == disProps.RegionCategory)
                    {
                        group.CompositeProperties.Add(disProps);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    RegionGroup group = new RegionGroup(disProps.RegionCategory, this);
                    this.Add(group);
                    group.CompositeProperties.Add(disProps);
                }
            }
        }

        /// <summary>
        /// Adds every item straight to this container's own CompositeProperties, without category
        /// groups.
        /// </summary>
        private void InitializeGroupItems()
        {
            foreach(Object item in internalItems)
            {
                DisplayYesNoProperties disProps = new DisplayYesNoProperties(item as YesNoProperties);
                this.CompositeProperties.Add(disProps);
            }
        }

        /// <summary>
        /// One category node in the grid; it keeps the back-reference only to return the parent's
        /// image.
        /// </summary>
        internal class RegionGroup : CompositeDisplayProperties
        {
            DisplayRegionalSettings settingRef;
            public RegionGroup() { }
            public RegionGroup(string name, DisplayRegionalSettings settingRef)
            {
                displayPropertyName = name;
                this.settingRef = settingRef;
                SortOn = false;
            }

            string displayPropertyName;
            [Browsable(false)]
            public override string DisplayPropertyName
            {
                get { return displayPropertyName; }
            }

            string displayPropertyTypeName = "RegionGroup";
            [Browsable(false)]
            public override string DisplayPropertyTypeName
            {
                get { return displayPropertyTypeName; }
            }

            [Browsable(false)]
            public override Image GetDisplayImage()
            {
                return settingRef.displayImage;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return "Regional Defaults";
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return "Regional Defaults";
            }
        }

        [Browsable(false)]
        public override Image GetDisplayImage()
        {
            return displayImage;
        }
    }
    /// <summary>
    /// Grid row for one region. The wrapped YesNoProperties is shared, not copied, so IsSelected
    /// reads and writes the same flag that the parent's internalItems holds.
    /// </summary>
    [Serializable]
    public class DisplayYesNoProperties : DisplayPropertiesBase
    {
        YesNoProperties containedProperties;
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }
        private YesNoProperties ContainedProperties
        {
            get
            {
                return containedProperties;
            }
            set
            {
                containedProperties = value;
            }
        }

        long regionID;
        [Browsable(false)]
        public long RegionID
        {
            get
            {
                return regionID;
            }
            set
            {
                regionID = value;
            }
        }

        Daldaren.RegData.Brand regionBrand = Daldaren.RegData.Brand.Alpine;
        [Browsable(false)]
        public Daldaren.RegData.Brand RegionBrand
        {
            get
            {
                return regionBrand;
            }
            set
            {
                regionBrand = value;
            }
        }

        protected string regionName = "Region Name";
        [Browsable(false)]
        public string RegionName
        {
            get
            {
                return regionName;
            }
            set
            {
                regionName = value;
            }
        }
        
        protected string regionCategory = "Region Category";
        [Browsable(false)]
        public string RegionCategory
        {
            get
            {
                return regionCategory;
            }
            set
            {
                regionCategory = value;
            }
        }

        [Browsable(false)]
        public string RegionGroupDescription
        {
            get
            {
                // The instructions text is a format string whose placeholder is filled with the
                // localized standard-region text.
                string standardString = Strings.Text(Strings.ID.IDS_REGION_STANDARD);
                return string.Format(Strings.Text(Strings.ID.IDS_REGION_GROUP_INSTRUCTIONS), standardString);
            }

        }

        public DisplayYesNoProperties()
        {
            this.PropertyValueChanged = new PropertyValueChangedDelegate(SetRegionMaskBit);
        }

        public DisplayYesNoProperties(string name, string category)
        {
            regionName = name;
            regionCategory = category;
        }

        /// <summary>
        /// Copies name, category and brand for display; the selection is not copied but is read
        /// through containedProperties each time.
        /// </summary>
        public DisplayYesNoProperties(YesNoProperties props)
        {
            containedProperties = props;
            regionName = props.RegionName;
            regionCategory = props.RegionCategory;
            this.regionBrand = props.RegionBrand;
        }

        public void SetRegionMaskBit(IDisplayProperties container)
        { }

        /// <summary>
        /// The dynamic attributes take the row's label, category and help text from the named
        /// properties, so each row shows its region name under its category. This works only on an
        /// instance built from a YesNoProperties, the one constructor that sets
        /// containedProperties.
        /// </summary>
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        [DynamicDisplayName("RegionName")]
        [DynamicCategory("RegionCategory")]
        [DynamicDescription("RegionGroupDescription")]
        public virtual YesNo IsSelected
        {
            // Each get builds a new YesNo wrapper, and the set unwraps value.Value into the shared
            // flag.
            get { return new YesNo(containedProperties.IsSelected); }
            set { containedProperties.IsSelected = value.Value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return regionName;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return "DisplayYesNoProperties";
            }
        }
    }

    [Serializable]
    public class YesNoProperties : PropertiesBase
    {
        bool isSelected = true;
        string regionName;
        string regionCategory;
        /// <summary>
        /// Every non-sign bit is set by default, so against any mask with a non-sign bit the test
        /// in InitializeDisplayItems counts this item as selected.
        /// </summary>
        long regionID = long.MaxValue;
        Daldaren.RegData.Brand regionBrand = Daldaren.RegData.Brand.Alpine;

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>
        /// Copies only from another YesNoProperties and leaves regionID unchanged; input of any
        /// other type is ignored.
        /// </summary>
        public override void Update(IDisplayPropertiesBase idp)
        {
            YesNoProperties props = idp as YesNoProperties;
            if (props != null)
            {
                this.regionName = props.regionName;
                this.isSelected = props.isSelected;
                this.regionCategory = props.regionCategory;
                this.regionBrand = props.regionBrand;
            }
        }

        public YesNoProperties()
        {
        }

        /// <summary>
        /// Copies every field, including regionID.
        /// </summary>
        public YesNoProperties(YesNoProperties props)
        {
            this.isSelected = props.isSelected;
            this.regionName = props.regionName;
            this.regionCategory = props.regionCategory;
            this.regionID = props.regionID;
            this.regionBrand = props.regionBrand;
        }

        public YesNoProperties(string regionCategory, string regionName, bool isSelected, long regionID, Daldaren.RegData.Brand regionBrand)
        {
            this.isSelected = isSelected;
            this.regionName = regionName;
            this.regionCategory = regionCategory;
            this.regionID = regionID;
            this.regionBrand = regionBrand;
        }

        [Browsable(false)]
        public string RegionName
        {
            get
            {
                return regionName;
            }
            set
            {
                regionName = value;
            }
        }
        [Browsable(false)]
        public string RegionCategory
        {
            get
            {
                return regionCategory;
            }
            set
            {
                regionCategory = value;
            }
        }

        [Browsable(false)]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
            }
        }
        [Browsable(false)]
        public long RegionID
        {
            get
            {
                return regionID;
            }
            set
            {
                regionID = value;
            }
        }
        [Browsable(false)]
        public Daldaren.RegData.Brand RegionBrand
        {
            get
            {
                return regionBrand;
            }
            set
            {
                regionBrand = value;
            }
        }
    }
}
