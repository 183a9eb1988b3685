/*
 * Presents a SplitTrussProperties object in a property grid and writes edits straight back into
 * it. Each Display* property converts between a stored value and an editor type (EnumPicker,
 * Distance, YesNo). Several rows are shown or hidden by DynamicBrowsable, which names a private
 * bool that tests CutMethod or another flag. Changing the cut method rebuilds the composite child
 * list, which holds a key-detail editor only for CutAndKey. That child reports its edits back
 * through KeyDetailPropertiesChanged.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplaySplitTrussProperties : CompositeDisplayProperties, IJobSettings
    {
        /// <summary>
        /// Both constructors assign this, so it is set after construction. The Properties getter
        /// returns this same reference, so every Display* setter changes this object.
        /// </summary>
        private SplitTrussProperties properties;
        /// <summary>
        /// Read by DynamicBrowsable("PiggiesArePresent") on DisplayRetainCap. It defaults to false,
        /// so that row stays hidden until a caller sets it to true.
        /// </summary>
        private bool piggiesArePresent;

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public SplitTrussProperties Properties
        {
	        get { return properties; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool PiggiesArePresent
        {
            get { return piggiesArePresent; }
            set { piggiesArePresent = value; }
        }
        #endregion

        #region Constructors
        public DisplaySplitTrussProperties() : base()
        {
            this.properties = new SplitTrussProperties();
            SetCompositeProperties();
        }

        public DisplaySplitTrussProperties(SplitTrussProperties properties) : base()
        {
            // Builds a new SplitTrussProperties from the argument rather than holding the caller's
            // instance.
            this.properties = new SplitTrussProperties(properties);
            SetCompositeProperties();
        }
		#endregion
		
        #region Methods
		/// <summary>
		/// Rebuilds the child editors on every call. Clearing first stops repeated calls from the
		/// DisplayCutMethod setter from piling up key-detail editors. For any cut method other than
		/// CutAndKey the list ends up empty.
		/// </summary>
		private void SetCompositeProperties()
		{
			CompositeProperties.Clear();

            if (Properties.CutMethod == SplitTrussProperties.SplitMethod.CutAndKey)
            {
                DisplayRoofKeyDetailProperties props = new DisplayRoofKeyDetailProperties(Properties.KeyDetailProps);
                // Hooks the child's change notification so that edits made in the key-detail
                // editor reach Properties.KeyDetailProps through KeyDetailPropertiesChanged.
                props.PropertyValueChanged = props.PropertyValueChanged + new PropertyValueChangedDelegate(KeyDetailPropertiesChanged);
                props.CategoryHint = 5;
                CompositeProperties.Add(props);
            }
        }

        /// <summary>
        /// Takes the sender's Properties and stores it as KeyDetailProps. The sender is expected to
        /// be the DisplayRoofKeyDetailProperties added in SetCompositeProperties.
        /// </summary>
        private void KeyDetailPropertiesChanged(IDisplayProperties displayProps)
        {
            DisplayRoofKeyDetailProperties newKeyProps = displayProps as DisplayRoofKeyDetailProperties;
            this.Properties.KeyDetailProps = newKeyProps.Properties;
        }
		#endregion
		
        #region Display Properties

		/// <summary>
		/// RefreshProperties.All makes the grid query every row again after a change. This is
		/// needed because the cut method decides which rows are browsable and which composite
		/// children exist.
		/// </summary>
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LormeNix.DisplayProperties.SortHint((ushort)1)]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.DIALOG_BUILD_DESIGN_TOOL_PAGE_General, (ushort)1)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_SPLIT_METHOD)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_SPLIT_METHOD_DESC)]
		public EnumPicker DisplayCutMethod
		{
            get { return new EnumPicker((Enum)Properties.CutMethod); }
            set
            {
                // The editor value arrives as a StringPicker whose CurrentData is cast to
                // SplitMethod. SetCompositeProperties must follow so the key-detail child appears
                // or disappears with the new method.
                Properties.CutMethod = (SplitTrussProperties.SplitMethod)((StringPicker)value).CurrentData;
                SetCompositeProperties();
            }
        }

        /// <summary>
        /// DynamicBrowsable finds this property by its name as a string, so renaming it breaks the
        /// link without a compile error. The same holds for the other private bool properties
        /// below.
        /// </summary>
        private bool BrowsableCutAtCenterGap
        {
            get { return Properties.CutMethod == SplitTrussProperties.SplitMethod.CutAtCenter; }
        }
        [LormeNix.DisplayProperties.SortHint((ushort)5)]
        [LormeNix.DisplayProperties.DynamicBrowsable("BrowsableCutAtCenterGap")]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.DIALOG_BUILD_DESIGN_TOOL_PAGE_General, (ushort)1)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_CUT_AT_CENTER_GAP)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_CUT_AT_CENTER_GAP_DESC)]
        public Distance DisplayCutAtCenterGap
        {
            // The getter wraps the stored number in a Distance with the
            // Units.TolTwelveInchToInternal tolerance. The setter stores only value.Value.
            get { return new Distance(Properties.CutAtCenterGap, 0, Units.TolTwelveInchToInternal); }
            set
            {
                Properties.CutAtCenterGap = value.Value;
            }
        }

        private bool IsCutAndOverlap
        {
            get { return Properties.CutMethod == SplitTrussProperties.SplitMethod.CutAndOverlap; }
        }
        [LormeNix.DisplayProperties.SortHint((ushort)10)]
        [LormeNix.DisplayProperties.DynamicBrowsable("IsCutAndOverlap")]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.DIALOG_BUILD_DESIGN_TOOL_PAGE_General, (ushort)1)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_OVERLAP_OFFSET_DIRECTION)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_OVERLAP_OFFSET_DIRECTION_DESC)]
        public EnumPicker DisplayOverlapOffsetDirection
        {
            get { return new EnumPicker((Enum)Properties.OverlapOffsetDirection); }
            set { Properties.OverlapOffsetDirection = (SplitTrussProperties.OffsetDirectionType)((StringPicker)value).CurrentData; }
        }

        private bool IsSplitAtCorridor
        {
            get { return Properties.CutMethod == SplitTrussProperties.SplitMethod.CutAtCorridor; }
        }
        /// <summary>
        /// This row refreshes the grid because BrowsableExtensionGap reads IncludeTCExtention.
        /// Toggling the flag must therefore re-evaluate whether the gap row is shown.
        /// </summary>
        [LormeNix.DisplayProperties.SortHint((ushort)15)]
        [LormeNix.DisplayProperties.DynamicBrowsable("IsSplitAtCorridor")]
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.DIALOG_BUILD_DESIGN_TOOL_PAGE_General, (ushort)1)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_INCLUDE_TC_EXTENSION)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_INCLUDE_TC_EXTENSION_DESC)]
        public YesNo DisplayIncludeTCExtention
        {
            get { return new YesNo(Properties.IncludeTCExtention); }
            set
            {
                Properties.IncludeTCExtention = value.Value;
            }
        }

        private bool BrowsableExtensionGap
        {
            // Both conditions are needed. For example, CutAtCorridor with IncludeTCExtention false
            // hides the gap, and so does CutAndKey with it true.
            get { return IsSplitAtCorridor && Properties.IncludeTCExtention; }
        }
        [LormeNix.DisplayProperties.SortHint((ushort)16)]
        [LormeNix.DisplayProperties.DynamicBrowsable("BrowsableExtensionGap")]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.DIALOG_BUILD_DESIGN_TOOL_PAGE_General, (ushort)1)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_EXTENSION_GAP)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_EXTENSION_GAP_DESC)]
        [LormeNix.DisplayProperties.DisplayNameIndent(1u)]
        public Distance DisplayExtensionGap
        {
            get { return new Distance(Properties.ExtensionGap, 0, Units.TolTwelveInchToInternal); }
            set
            {
                Properties.ExtensionGap = value.Value;
            }
        }

		/// <summary>
		/// Sits in its own connector-plate category. Its visibility depends only on
		/// PiggiesArePresent, not on the cut method.
		/// </summary>
		[LormeNix.DisplayProperties.SortHint((ushort)5)]
        [LormeNix.DisplayProperties.DynamicBrowsable("PiggiesArePresent")]
        [LormeNix.DisplayProperties.CategorySortHint(Strings.ID.TRUSS_SPLIT_CONNECTOR_PLATES, (ushort)10)]
        [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.TRUSS_KEEP_CONNECTOR_PLATES_ON_HALF)]
        [LormeNix.DisplayProperties.LocDescription(Strings.ID.TRUSS_KEEP_CONNECTOR_PLATES_ON_HALF_DESC)]
		public YesNo DisplayRetainCap
		{
            get { return new YesNo(Properties.RetainCap); }
            set
            {
                Properties.RetainCap = value.Value;
            }
		}
		#endregion

		#region Base Overrides
		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyName
		{
            get { return Strings.Text(Strings.ID.ROOF_SPLITTING_TITLE); }
		}

		[System.ComponentModel.Browsable(false)]
		public override string DisplayPropertyTypeName
		{
            get { return Strings.Text(Strings.ID.ROOF_SPLITTING_TITLE); }
		}

		public override PropertiesBase GetBaseProperties()
		{
			// Returns the held object itself, so callers that change it change what this wrapper
			// displays.
			return properties;
		}

		public override System.Drawing.Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetImage("truss.splitTruss.ico");
		}
		#endregion

		#region ISettingStorageIdentification & IJobSettings Implementation

		[System.ComponentModel.Browsable(false)]
		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.Roof_Truss; }
        }

        [System.ComponentModel.Browsable(false)]
        public Guid SettingsID
        {
            get
            {
                // Builds the same GUID on every call, giving these settings a fixed storage
                // identity.
                return new Guid("8FE24D4A-B2C6-41E2-A4D9-659D9FBEEAD5");
            }
        }
        #endregion
    }
}
