using System;

using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;

using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties {
	#region DisplayBottomChordBearingIntermediateDetailProperties
	/// <summary>
	/// Property-grid wrapper around a copy of BottomChordBearingIntermediateDetailProperties. It
	/// exposes the values through the detailing data interfaces and picks its fields by the active
	/// program configuration.
	/// </summary>
	[Serializable]
	public class DisplayBottomChordBearingIntermediateDetailProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty, IRoofPosiStrutBottomChordBearingIntermediateData, IDetailTrussBottomChordIntermediateData, IJobSettings {
		#region Member Variables
		private BottomChordBearingIntermediateDetailProperties containedProperties;

		private bool inEditMode;
		#endregion
		#region Public Properties
		/// <summary>Get the properties being displayed</summary>
		[Browsable(false)]
		public BottomChordBearingIntermediateDetailProperties ContainedProperties {
			get { return containedProperties; }
			set { containedProperties = value; }
		}

		/// <summary>Get or set the edited state of the display</summary>
		[Browsable(false)]
		public bool InEditMode {
			get { return inEditMode; }
			set { inEditMode = value; }
		}
		#endregion

		#region Constructors
		/// <summary>Standard constructor for creating display properties</summary>
		public DisplayBottomChordBearingIntermediateDetailProperties() {
			containedProperties = new BottomChordBearingIntermediateDetailProperties();
			SetupCompositeProperties();
		}

		/// <summary>Constructor for data from an already existing display properties object</summary>
		/// <param name="dispProps">An existing display properties object</param>
		public DisplayBottomChordBearingIntermediateDetailProperties(DisplayBottomChordBearingIntermediateDetailProperties dispProps) {
			// Copies the contained properties, so edits here do not reach the source wrapper.
			containedProperties = new BottomChordBearingIntermediateDetailProperties(dispProps.ContainedProperties);
			SetupCompositeProperties();
        }

        /// <summary>Constructor for data from an already existing display properties object</summary>
        /// <param name="props">An existing properties object</param>
        public DisplayBottomChordBearingIntermediateDetailProperties(BottomChordBearingIntermediateDetailProperties props) {
			// Works on a copy; changes reach the caller only through ContainedProperties or
			// GetBaseProperties.
			containedProperties = new BottomChordBearingIntermediateDetailProperties(props);
			SetupCompositeProperties();
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Rebuilt on every construction. The nested intermediate editor is added only under the
		/// Annaplan configuration, and there the vertical count comes from the nested settings
		/// instead of NumberOfVerticals.
		/// </summary>
		private void SetupCompositeProperties() {
			CompositeProperties.Clear();
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Annaplan)) {
				DisplayBottomChordIntermediateDetailProperties intermediateDetailProperties = new DisplayBottomChordIntermediateDetailProperties(containedProperties.IntermediateDetailProps, float.MaxValue);
				// The nested editor may hand back a different properties instance, so this wrapper
				// must listen and store it; otherwise its edits would be lost.
				intermediateDetailProperties.PropertyValueChanged += IntermediateDetailPropertiesChanged;
				CompositeProperties.Add(intermediateDetailProperties);
			}
		}

		#region EventMethods
		/// <summary>
		/// Replaces the nested settings with the editor's current ones whenever one of its values
		/// changes. Other sender types are ignored.
		/// </summary>
		private void IntermediateDetailPropertiesChanged(IDisplayProperties container) {
			if (container is DisplayBottomChordIntermediateDetailProperties dispBCIntermediateDetailProperties) {
				containedProperties.IntermediateDetailProps = dispBCIntermediateDetailProperties.ContainedProperties;
			}
		}
		#endregion
		#endregion

		#region IDisplayRoofTrussDetailProperty and IRoofVerticals Implementation
		/// <summary>Gets or sets the number of verticals to be considered in the final detailing</summary>
		[DynamicBrowsableConfigAttribute(LormeNix.Settings.Configuration.Daldaren | LormeNix.Settings.Configuration.Replicator)]
		[DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint")]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.POSISTRUT_BC_NUMVERTS)]
		[LocDescription(Strings.ID.POSISTRUT_BC_NUMVERTS_HELP)]
		public EnumPicker DisplayNumberOfVerticals {
			get {
				// Limits the picker to one through five plies, whatever else EndVerticalPlyCount
				// may define.
				Enum[] values = {
							EndVerticalPlyCount.One,
							EndVerticalPlyCount.Two,
							EndVerticalPlyCount.Three,
							EndVerticalPlyCount.Four,
							EndVerticalPlyCount.Five
						};
				return new EnumPicker(containedProperties.NumberOfVerticals, values);
			}
			set {
				// Assumes the grid passes back an EnumPicker; any other type throws
				// InvalidCastException.
				containedProperties.NumberOfVerticals = (EndVerticalPlyCount)((EnumPicker)value).CurrentData;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the setting for the orientation of BC verts at the end of the truss
		/// </summary>
		[DynamicBrowsableConfigAttribute(LormeNix.Settings.Configuration.Daldaren | LormeNix.Settings.Configuration.Replicator)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicCategorySortHintAttribute("CategoryName", "CategorySortHint")]
		[SortHint(20)]
		[LocDisplayName(Strings.ID.POSISTRUT_END_CHORD_MEMBER_ORIENTATION)]
		[LocDescription(Strings.ID.POSISTRUT_END_CHORD_MEMBER_ORIENTATION_HELP)]
		public EnumPicker DisplayMemberOrientation {
			get {
				// Offers every value of MemberOrientationType, unlike the restricted picker above.
				return new EnumPicker(containedProperties.MemberOrientation);
			}
			set {
				containedProperties.MemberOrientation = (MemberOrientationType)((EnumPicker)value).CurrentData;
			}
		}

		#endregion

		#region IDisplayRoofTrussDetailProperty and IRoofBottomChordBearingIntermediate Implementation

		/// <summary>Gets the contained Common style detail properties</summary>
		[Browsable(false)]
		public IRoofTrussDetailProperty ContainedDetailProperties => ContainedProperties;

        #endregion

        #region ModelItem Implementation

        /// <summary>Gets the name of the properties</summary>
        [Browsable(false)]
		public override string DisplayPropertyName {
			get { return Strings.Text(Strings.ID.POSISTRUT_BT_BC_INTER_DTL_PROPS); }
		}

		/// <summary>Gets the name of the property type</summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName => ViewedAsProperties ? Strings.Text(Strings.ID.POSISTRUT_BT_BC_INTER_DTL_PROPS) : Strings.Text(Strings.ID.POSISTRUT_BC_INTER_DETAIL_TYPE);

		#endregion

		#region PropertiesBase Overrides
		/// <summary>Collects and returns the underlying data properties</summary>
		/// <returns>A reference to the underlying detail properties</returns>
		public override PropertiesBase GetBaseProperties() {
			return containedProperties;
		}
        #endregion

        #region BaseDisplayProperties Overrides
		/// <summary>Gets the child category name for this object</summary>
		[Browsable(false)]
		public Strings.ID CategoryName => Strings.ID.POSISTRUT_BT_BC_INTER_DTL_PROPS;

		/// <summary>Gets the sort position of the child category</summary>
		[Browsable(false)]
		public int CategorySortHint => 1;
		#endregion

		#region Implementation of ISettingsIdentification
		/// <summary>Collects and returns the default settings category for the current data set</summary>
		public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.PosiStrutIntermediateDetail;
		#endregion

		#region IRoofBottomChordBearingIntermediate implementations

		/// <summary>Gets the member orientation of the end verticals</summary>
		LormeNix.ModeledTruss.Details.MemberOrientationType IRoofPosiStrutBottomChordBearingIntermediateData.MemberOrientation => RoofDetailUtil.ConvertToCommonOrientationType(ContainedProperties.MemberOrientation);

        /// <summary>Gets the number of end verticals to be considered in the final detailing</summary>
        int IRoofPosiStrutBottomChordBearingIntermediateData.NumberOfVerticals => ((IDetailTrussBottomChordIntermediateData)this).Verticals;

        #endregion

        #region IIntermediateDetailData Implementation

        /// <summary>
        /// Annaplan takes the count from the nested intermediate settings. Other configurations
        /// cast the EndVerticalPlyCount value to int, so those enum values must equal the ply
        /// numbers.
        /// </summary>
        int IDetailTrussBottomChordIntermediateData.Verticals {
			get {
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Annaplan)) {
					return containedProperties.IntermediateDetailProps.Verticals;
				}
				return (int)ContainedProperties.NumberOfVerticals;
			}
		}

		/// <summary>
		/// The strongback, webbing, justification and field-cut values always come from the nested
		/// settings, in any configuration.
		/// </summary>
		bool IDetailTrussBottomChordIntermediateData.AddStrongbackVertical => containedProperties.IntermediateDetailProps.AddStrongbackVertical;

		StrongbackVerticalsHorizontalPlacement IDetailTrussBottomChordIntermediateData.StrongbackVerticalHorizontalPlacement => containedProperties.IntermediateDetailProps.StrongbackVerticalHorizontalPlacement;

		StrongbackVerticalsVerticalPlacement IDetailTrussBottomChordIntermediateData.StrongbackVerticalVerticalPlacement => containedProperties.IntermediateDetailProps.StrongbackVerticalVerticalPlacement;

		VerticalDetailWebbingStyles IDetailTrussBottomChordIntermediateData.VerticalDetailWebbingStyle => containedProperties.IntermediateDetailProps.VerticalDetailWebbingStyle;

		InteriorDetailVerticalJustification IDetailTrussBottomChordIntermediateData.InteriorDetailVerticalJustification => containedProperties.IntermediateDetailProps.InteriorDetailVerticalJustification;

		bool IDetailTrussBottomChordIntermediateData.CutInField => containedProperties.IntermediateDetailProps.CutInField;

		float IDetailTrussBottomChordIntermediateData.FieldCutGap => containedProperties.IntermediateDetailProps.FieldCutGap;

		#endregion

		#region IJobSettings Implementation
		/// <summary>
		/// This GUID identifies the job settings and must stay fixed for saved settings to match.
		/// </summary>
		[Browsable(false)]
		public Guid SettingsID => new Guid("C735C7CC-7A28-4d84-915E-7596F73840FF");
		#endregion
	}
	#endregion
}
