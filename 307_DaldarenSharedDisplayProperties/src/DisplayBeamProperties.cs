/*
 * Presents a beam's BeamProperties in a property grid. Each Display property wraps a value of the
 * held BeamProperties in a picker or unit value, and its setter writes the user's choice back.
 * Named boolean members, referenced from DynamicBrowsable and DynamicReadOnly attributes, decide
 * which rows show or lock. Their inputs are the build type, the material, ConvertToBeam, edit
 * mode, the configuration and licence checks. Construction fills the BeamProperties and then adds
 * child composites (additional products, custom bracing, ply-to-ply lamination) to the base
 * CompositeProperties; the typed SetCompositeProperties helper swaps a child by removing entries
 * that share its type name. Choosing a custom build type selects a library template and builds
 * dynamic material rows, whose edits come back through ItemValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared.SchemesTemplates;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Marked Serializable, so every instance field here except customTemplateMaterialProperties is
	/// part of binary serialization. Most beam state lives in the BeamProperties returned by
	/// GetBaseProperties. The fields below hold grid-side flags, values shown read-only and the
	/// typed child composites.
	/// </summary>
	[Serializable]
	public class DisplayBeamProperties : CompositeDisplayProperties, BribeLioSettings, ICommonLevelSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification, ILibrarySettingsAccessorConsumer, IDisplaySavablePropertiesTemplate, IPropertiesRequiresUpgrade, IPropertiesUsedInSchemedCommands
	{
		/// <summary>
		/// Set only by the four-argument constructor. It gates the end-cut read-only flags and
		/// hides the elevation reference style row.
		/// </summary>
		private bool inEditMode;
		/// <summary>
		/// The BeamProperties that every Display property reads and writes. GetBaseProperties
		/// returns it, so ContainedProperties and this field reach the same object, and every
		/// constructor assigns it before anything reads it.
		/// </summary>
		private BeamProperties containedProperties;
		/// <summary>
		/// Design status handed to the Material2Display row. The shorter constructors pass null
		/// here.
		/// </summary>
		private Lormenix.Design.IDesignStatusResults results;
		/// <summary>
		/// Set from outside and shown only as the read-only DisplayActualLength row.
		/// </summary>
		private float actualLength;
		private bool edittingExistingBeamProperties;
		private bool convertToBeam;
		private DisplayCrippleFramingProperties crippleFramingProperties;
		/// <summary>
		/// Left out of serialization, so after deserialization it is null until
		/// AddCustomBeamMaterialProperties runs again. It holds the dynamic material rows of the
		/// selected custom template.
		/// </summary>
		[NonSerialized]
		private DynamicDisplayProperties customTemplateMaterialProperties;
		private DisplaySetForDesignProperties setForDesignProperties;
		private DisplayPropertiesBase setForSolidDeflection;
		/// <summary>
		/// Scheme names offered by DisplayBeamSchemes. That getter builds a new list from it, so it
		/// must be set before the row is read.
		/// </summary>
		private List<string> possibleSchemes;
		private Daldaren.ServiceInterfaces.ICassette parentCassette;
		private Daldaren.ServiceInterfaces.IEntityParent _associatedContainingLevel;
		private LormeNix.Settings.ILibrarySettingsAccessor librarySettingsAccessor;
		private string label;
		private bool labelModified;
		/// <summary>
		/// Sentinel stored in PreferredFastener, cast to the enum, meaning no specific fastener.
		/// FastenerType maps it to its leading All row and back. FastenerManufacturerAllValue plays
		/// the same role for PreferredFastenerManufacturer.
		/// </summary>
		private const int FastenerTypeAllValue = -1;
		private const int FastenerManufacturerAllValue = -1;
		/// <summary>
		/// Null means no elevation reference object. A list of two or more entries can be collapsed
		/// to its second entry through DisplayElevationReferenceObjectText.
		/// </summary>
		private string[] elevationReferenceObjectTextStrings;
		private bool elevationReferenceObjectTextStringsChanged;
		private float jobElevation;
		private float levelElevation;
		/// <summary>
		/// Both default to true, but IsLeftEndCutNull and IsRightEndCutNull also require edit mode.
		/// Objects built without the four-argument constructor therefore keep both end cuts
		/// editable.
		/// </summary>
		private bool isLeftEndCutNull = true;
		private bool isRightEndCutNull = true;
		/// <summary>
		/// Outline points handed to the justification control each time BeamJustification is read.
		/// </summary>
		private Point[] alignmentFigure = new Point[] { new Point(0, 0), new Point(12, 0), new Point(12, 50), new Point(12, 0), new Point(24, 0), new Point(24, 50), new Point(0, 50) };
		/// <summary>
		/// Both start editable. isLinkEditable is cleared when the elevation style becomes
		/// UserSpecifiedElevation and set again for any other style.
		/// </summary>
		private bool isElevationReferenceStyleEditable = true;
		private bool isLinkEditable = true;

		[Browsable(false)]
		public bool IsLeftEndCutNull {
			get {
				return InEditMode && isLeftEndCutNull;
			}
		}

		[Browsable(false)]
		public bool IsRightEndCutNull {
			get {
				return InEditMode && isRightEndCutNull;
			}
		}

		[Browsable(false)]
		public bool InEditMode {
			get {
				return inEditMode;
			}
		}

		[Browsable(false)]
		public BeamMethod BeamMethodType {
			get {
				return ContainedProperties.BeamMethodType;
			}
			set {
				ContainedProperties.BeamMethodType = value;
			}
		}

		[Browsable(false)]
		public float ExtendLength {
			get {
				return ContainedProperties.ExtendLength;
			}
			set {
				ContainedProperties.ExtendLength = value;
			}
		}

		/// <summary>
		/// The Label row shows only for generic material that does not hide its generic label, and
		/// only when the object is viewed as properties.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableLabel => ContainedProperties.IsGenericMaterial && !ContainedProperties.HideGenericLabel && ViewedAsProperties;

		[Browsable(false)]
		public bool IsGenericMaterial => ContainedProperties.IsGenericMaterial;

		[Browsable(false)]
		public bool IsCustomBeam => ContainedProperties.MaterialType == BeamBuildType.CustomBeam;

		private bool IsAsiaPacific => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);

		/// <summary>
		/// The service level and applied ceiling rows hide in the AsiaPacific configuration and for
		/// custom beams.
		/// </summary>
		private bool IsAppliedCeilingBrowsable => !IsAsiaPacific && !IsCustomBeam;

		[Browsable(false)]
		public bool IsGenericOrCustomBeam => ContainedProperties.IsGenericOrCustomBeam;

		[Browsable(false)]
		public bool IsDordatixBeam => ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInventoryMaterial.Manufacturer.ID == MaterialManufacturers.BoiseID;

		/// <summary>
		/// Custom beams never show Ply. Otherwise generic material always shows it, and other
		/// material shows it only when DisplayIndividualMaterialProperties is on.
		/// </summary>
		[Browsable(false)]
		public bool IsPlyBrowsable {
			get {
				if (ContainedProperties.MaterialType == BeamBuildType.CustomBeam) {
					return false;
				}

				return IsGenericMaterial || ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties;
			}
		}

		/// <summary>
		/// The plain Material picker shows for real materials only when individual material
		/// properties are displayed. Material2Display is gated only on the beam not being generic
		/// or custom.
		/// </summary>
		[Browsable(false)]
		public bool IsSimpleMaterialBrowsable => !IsGenericOrCustomBeam && ProgramSettings.ViewProperties.DisplayIndividualMaterialProperties;

		/// <summary>
		/// Resolved through the virtual GetBaseProperties with an as cast; the override below
		/// returns containedProperties, so the code mixes this property and the field freely.
		/// </summary>
		[Browsable(false)]
		public BeamProperties ContainedProperties {
			get {
				return GetBaseProperties() as BeamProperties;
			}
		}

		[Browsable(false)]
		public bool ShowLevelName => ViewedAsProperties;

		[Browsable(false)]
		public float ActualLength {
			get {
				return actualLength;
			}
			set {
				actualLength = value;
			}
		}

		[Browsable(false)]
		public bool EdittingExistingBeamProperties {
			get {
				return edittingExistingBeamProperties;
			}
			set {
				edittingExistingBeamProperties = value;
			}
		}

		[Browsable(false)]
		public bool ConvertToBeam {
			get {
				return convertToBeam;
			}
			set {
				convertToBeam = value;
			}
		}

		/// <summary>
		/// Each DynamicBrowsable or DynamicReadOnly attribute names a single member. Conditions
		/// that also depend on ConvertToBeam are therefore folded into these combined flags.
		/// </summary>
		[Browsable(false)]
		public bool ShowLengthOverrideSettingsAndNOTConvertToBeam => ShowLengthOverrideSettings && !ConvertToBeam;

		[Browsable(false)]
		public bool ShowDynamicElevationValues => IsElevationReferenceObjectSet && !ConvertToBeam;

		[Browsable(false)]
		public bool IsElevationReferenceStyleBrowsable => !InEditMode && !ConvertToBeam;

		[Browsable(false)]
		public bool NOTIsLinkEditableAndNOTConvertToBeam => !IsLinkEditable && !ConvertToBeam;

		/// <summary>
		/// Each of the four typed children is set through SetCompositeProperties&lt;T&gt;. It
		/// removes the old child's entries from the base CompositeProperties and adds the new one,
		/// so the field and the base list stay in step. Assigning null only removes.
		/// </summary>
		[Browsable(false)]
		public DisplayCrippleFramingProperties CrippleFramingProperties {
			get {
				return crippleFramingProperties;
			}
			set {
				crippleFramingProperties = SetCompositeProperties<DisplayCrippleFramingProperties>(crippleFramingProperties, value);
			}
		}

		[Browsable(false)]
		public DynamicDisplayProperties CustomTemplateMaterialProperties {
			get {
				return customTemplateMaterialProperties;
			}
			set {
				customTemplateMaterialProperties = SetCompositeProperties<DynamicDisplayProperties>(customTemplateMaterialProperties, value);
			}
		}

		[Browsable(false)]
		public DisplaySetForDesignProperties SetForDesignProperties {
			get {
				return setForDesignProperties;
			}
			set {
				setForDesignProperties = SetCompositeProperties<DisplaySetForDesignProperties>(setForDesignProperties, value);
			}
		}

		[Browsable(false)]
		public DisplayPropertiesBase SetForSolidDeflection {
			get {
				return setForSolidDeflection;
			}
			set {
				setForSolidDeflection = SetCompositeProperties<DisplayPropertiesBase>(setForSolidDeflection, value);
			}
		}

		[Browsable(false)]
		public bool ShowLabelTemplateChoices => !ConvertToBeam && ContainedProperties.UseMultipleTemplatesFromLabeling;

		/// <summary>
		/// With a selected custom template, the test looks at the template's core member material;
		/// otherwise it looks at the beam's own inventory material. Steel, user-defined I-shape or
		/// user-defined C-shape material qualifies, and ConvertToBeam hides the row in either case.
		/// </summary>
		[Browsable(false)]
		public bool ShowMaterialSectionJustification {
			get {
				bool flag = false;
				bool result;
				if (containedProperties.LinearTemplate != null && containedProperties.LinearTemplate.SelectedTemplate != null) {
					flag = CustomLinearTemplateUtilities.GetCoreMemberProperties(containedProperties.LinearTemplate.SelectedTemplate.Template).Material.SelectedInventoryMaterial is Daldaren.Materials.IInventorySteelMaterial;
				}
				else {
					flag = ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInventoryMaterial is Daldaren.Materials.IInventorySteelMaterial || ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInventoryMaterial is Daldaren.Materials.IInventoryUserDefinedIShapeMaterial || ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInventoryMaterial is Daldaren.Materials.IInventoryUserDefinedCShapeMaterial;
				}

				result = (!ConvertToBeam && flag);
				return result;
			}
		}

		/// <summary>
		/// The capping plate rows form a chain. ConvertToBeam hides them all, and
		/// CreateCappingPlate shows the type row. The type then picks the Generic rows (height) or
		/// the Material rows (material and justification).
		/// </summary>
		[Browsable(false)]
		public bool ShowCappingHeight {
			get {
				if (!ConvertToBeam && ContainedProperties.CreateCappingPlate) {
					return ContainedProperties.CappingPlateType == Daldaren.Materials.EntityMaterialType.Generic;
				}

				return false;
			}
		}

		private bool ShowCreateCappingPlate => !ConvertToBeam;

		private bool ShowCappingPlateType {
			get {
				if (!ConvertToBeam) {
					return ContainedProperties.CreateCappingPlate;
				}

				return false;
			}
		}

		private bool ShowCappingPlateMaterial {
			get {
				if (!ConvertToBeam && ContainedProperties.CreateCappingPlate) {
					return ContainedProperties.CappingPlateType == Daldaren.Materials.EntityMaterialType.Material;
				}

				return false;
			}
		}

		/// <summary>
		/// Needs a capping plate, a BeamType of Custom and the AsiaPacific configuration, all with
		/// ConvertToBeam off.
		/// </summary>
		private bool ShowOffsetIncludesCappingPlate {
			get {
				if (!ConvertToBeam && ContainedProperties.CreateCappingPlate && ContainedProperties.BeamType == Daldaren.Shared.DisplayProperties.ObjectJustification.MedialPosition.Custom) {
					return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
				}

				return false;
			}
		}

		private bool ShowCappingPlateJustification {
			get {
				if (!ConvertToBeam && ContainedProperties.CreateCappingPlate) {
					return ContainedProperties.CappingPlateType == Daldaren.Materials.EntityMaterialType.Material;
				}

				return false;
			}
		}

		[Browsable(false)]
		public List<string> PossibleSchemes {
			get {
				return possibleSchemes;
			}
			set {
				possibleSchemes = value;
			}
		}

		[Browsable(false)]
		public Daldaren.ServiceInterfaces.ICassette ParentCassette {
			get {
				return parentCassette;
			}
			set {
				parentCassette = value;
			}
		}

		[Browsable(false)]
		public Daldaren.ServiceInterfaces.IEntityParent AssociatedContainingLevel {
			get {
				return _associatedContainingLevel;
			}
			set {
				_associatedContainingLevel = value;
			}
		}

		/// <summary>
		/// Both shorter constructors lead into the two-argument one, passing null for the missing
		/// arguments.
		/// </summary>
		public DisplayBeamProperties()
			: this((BeamProperties)null, (Lormenix.Design.IDesignStatusResults)null) {
		}

		public DisplayBeamProperties(BeamProperties props)
			: this(props, (Lormenix.Design.IDesignStatusResults)null) {
		}

		/// <summary>
		/// A null props gives a default BeamProperties; otherwise a new one is built from props
		/// through the BeamProperties(props) constructor. SetCompositeProperties runs last because
		/// it reads ContainedProperties, which must already reach the new object.
		/// </summary>
		public DisplayBeamProperties(BeamProperties props, Lormenix.Design.IDesignStatusResults results) {
			if (props == null) {
				containedProperties = new BeamProperties();
			}
			else {
				containedProperties = new BeamProperties(props);
			}

			this.results = results;
			SetCompositeProperties();
		}

		/// <summary>
		/// The two flags say whether each end's trim line is missing. Setting inEditMode makes them
		/// count, so an end without a trim line gets a read-only cut, and it hides the elevation
		/// reference style row.
		/// </summary>
		public DisplayBeamProperties(BeamProperties props, Lormenix.Design.IDesignStatusResults results, bool startTrimLineNull, bool endTrimLineNull)
			: this(props, results) {
			isLeftEndCutNull = startTrimLineNull;
			isRightEndCutNull = endTrimLineNull;
			inEditMode = true;
		}

		/// <summary>
		/// Does nothing without a selected template. Otherwise it builds fresh dynamic rows for the
		/// template, with ItemValueChanged as their callback. The CustomTemplateMaterialProperties
		/// setter then swaps out the previous rows, so repeated calls leave a single set in the
		/// composite list.
		/// </summary>
		public void AddCustomBeamMaterialProperties() {
			if (containedProperties.LinearTemplate != null && containedProperties.LinearTemplate.SelectedTemplate != null) {
				CustomTemplateMaterialProperties = CustomLinearTemplateUtilities.GetDynamicDisplayProperties(containedProperties.LinearTemplate.SelectedTemplate, ItemValueChanged);
			}
		}

		/// <summary>
		/// Reacts only to material values coming from a dynamic row. Either value type is reduced
		/// to a MaterialSelectionBase and applied to the template slot named by the row. A non-null
		/// result replaces LinearTemplate and rebuilds the rows; a null result sets CancelUpdate so
		/// the grid keeps the old value.
		/// </summary>
		private void ItemValueChanged(object sender, DynamicDisplayItemInfo.ItemValueChangedEventArgs e) {
			if (sender is DynamicDisplayItemInfo) {
				DynamicDisplayItemInfo dynamicDisplayItemInfo = sender as DynamicDisplayItemInfo;
				if (e.NewValue is DisplayNonDesignMaterial || e.NewValue is DisplayDesignMaterialSelection) {
					Daldaren.Materials.MaterialSelectionBase materialSelection;
					if (e.NewValue is DisplayNonDesignMaterial) {
						materialSelection = (e.NewValue as DisplayNonDesignMaterial).MaterialSelection;
					}
					else {
						materialSelection = (e.NewValue as DisplayDesignMaterialSelection).ContainedSelection;
					}

					Daldaren.ServiceInterfaces.LinearSectionTemplateSelection linearSectionTemplateSelection = CustomLinearTemplateUtilities.SetMaterial(containedProperties.LinearTemplate, dynamicDisplayItemInfo.Name, materialSelection);
					if (linearSectionTemplateSelection != null) {
						containedProperties.LinearTemplate = linearSectionTemplateSelection;
						AddCustomBeamMaterialProperties();
					}
					else {
						e.CancelUpdate = true;
					}
				}
			}
		}

		/// <summary>
		/// Removal matches by DisplayPropertyTypeName, not by reference, so every entry sharing the
		/// current child's type name goes. For example, replacing crippleFramingProperties with a
		/// new instance removes the old entry, adds the new one and returns it for the field. A
		/// null current skips removal; a null new only removes and returns null.
		/// </summary>
		private T SetCompositeProperties<T>(T currentDisplayProperties, T newDisplayProperties) where T : IDisplayProperties {
			if (currentDisplayProperties != null) {
				// The matches are first copied into a new list. Removing items while the lazy
				// Where query is still walking CompositeProperties would change the collection
				// during enumeration.
				foreach (IDisplayProperties item in new List<IDisplayProperties>(base.CompositeProperties.Where((IDisplayProperties properties) => properties.DisplayPropertyTypeName == currentDisplayProperties.DisplayPropertyTypeName))) {
					base.CompositeProperties.Remove(item);
				}
			}

			if (newDisplayProperties != null) {
				base.CompositeProperties.Add(newDisplayProperties);
			}

			return newDisplayProperties;
		}

		/// <summary>
		/// The handler writes the edited product list back into ContainedProperties and then raises
		/// PropertyValueChanged when a listener is attached. Changes made inside the additional
		/// products child thus reach this object's listeners.
		/// </summary>
		public void SetCompositeProperties() {
			DisplayAdditionalProducts.ProductSpecificationsModifiedHandler handler = delegate(ProductSpecificationCollection updatedProductSelections) {
				ContainedProperties.AdditionalProducts = updatedProductSelections;
				if (base.PropertyValueChanged != null) {
					base.PropertyValueChanged(this);
				}
			};
			DisplayAdditionalProducts displayAdditionalProducts = new DisplayAdditionalProducts(ContainedProperties.AdditionalProducts, handler);
			// Any existing additional products child is found by type, so the last call swaps it
			// for the new one instead of adding a second. The bracing and ply-to-ply children are
			// added directly, with no such swap.
			DisplayAdditionalProducts currentDisplayProperties = base.CompositeProperties.Where((IDisplayProperties a) => a is DisplayAdditionalProducts).FirstOrDefault() as DisplayAdditionalProducts;
			base.CompositeProperties.Add(GetDisplayCustomMemberBracingPropertiesComposite());
			base.CompositeProperties.Add(GetBeamPlyToPlyLaminationPropertiesComposite());
			SetCompositeProperties(currentDisplayProperties, displayAdditionalProducts);
		}

		public bool IsDordatixMember() {
			return IsDordatixMaterial;
		}

		/// <summary>
		/// Wires the bracing child's visibility and read-only questions to methods of this class,
		/// so those rows follow this beam's material and build type. The two sort hints set the
		/// child's place in the grid.
		/// </summary>
		private DisplayCustomMemberBracingProperties GetDisplayCustomMemberBracingPropertiesComposite() {
			DisplayCustomMemberBracingProperties displayCustomMemberBracingProperties = new DisplayCustomMemberBracingProperties(ContainedProperties.CustomMemberBracingProperties);
			displayCustomMemberBracingProperties.UseCustomBracingDynamicBrowsable += UseCustomBracingVisible;
			displayCustomMemberBracingProperties.TopBracingReadOnly += TopBracingReadOnly;
			displayCustomMemberBracingProperties.BottomBracingReadOnly += BottomBracingReadOnly;
			displayCustomMemberBracingProperties.TopBracingDynamicBrowsable += TopBracingVisible;
			displayCustomMemberBracingProperties.BottomBracingDynamicBrowsable += BottomBracingVisible;
			displayCustomMemberBracingProperties.TopBracingLengthDynamicBrowsable += TopBracingLengthVisible;
			displayCustomMemberBracingProperties.BottomBracingLengthDynamicBrowsable += BottomBracingLengthVisible;
			displayCustomMemberBracingProperties.CategorySortHint = 7;
			displayCustomMemberBracingProperties.BaseSortHint = 15;
			return displayCustomMemberBracingProperties;
		}

		/// <summary>
		/// Custom bracing applies only to real materials. Generic and custom beams hide the whole
		/// bracing group through this method and ShowBracingProps.
		/// </summary>
		public bool UseCustomBracingVisible() {
			return !ContainedProperties.IsGenericOrCustomBeam;
		}

		public bool TopBracingVisible() {
			return ShowBracingProps;
		}

		public bool BottomBracingVisible() {
			return ShowBracingProps;
		}

		/// <summary>
		/// True only when a material is selected and its instance material implements IJoistEWP.
		/// TopBracingReadOnly and BottomBracingReadOnly then lock both bracing rows.
		/// </summary>
		private bool IsIJoist {
			get {
				if (ContainedProperties.Material != null) {
					if ((object)((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial is Daldaren.Materials.IJoistEWP) {
						return true;
					}

					return false;
				}

				return false;
			}
		}

		private bool ShowBracingProps {
			get {
				if (UseCustomBracingVisible()) {
					return ContainedProperties.CustomMemberBracingProperties.UseCustomBracing;
				}

				return false;
			}
		}

		public bool TopBracingReadOnly() {
			return IsIJoist;
		}

		public bool BottomBracingReadOnly() {
			return IsIJoist;
		}

		/// <summary>
		/// Each face's length row shows only when the bracing rows show and that face's selection
		/// is Length.
		/// </summary>
		public bool TopBracingLengthVisible() {
			if (ShowBracingProps) {
				return ContainedProperties.CustomMemberBracingProperties.TopBracingSelection == CustomBracingOptions.Length;
			}

			return false;
		}

		public bool BottomBracingLengthVisible() {
			if (ShowBracingProps) {
				return ContainedProperties.CustomMemberBracingProperties.BottomBracingSelection == CustomBracingOptions.Length;
			}

			return false;
		}

		/// <summary>
		/// Builds the ply-to-ply child with its visibility callbacks pointing back to this class.
		/// Its category hint of 8 follows the bracing child's 7.
		/// </summary>
		private DisplayPlyToPlyLaminationProperties GetBeamPlyToPlyLaminationPropertiesComposite() {
			DisplayPlyToPlyLaminationProperties displayPlyToPlyLaminationProperties = new DisplayPlyToPlyLaminationProperties(ContainedProperties.BeamPlyToPlyLaminationProperties);
			displayPlyToPlyLaminationProperties.DesignPlyToPlyConnectionsIsVisible += DesignPlyToPlyConnectionsIsVisible;
			displayPlyToPlyLaminationProperties.PlyToPlyConnectorsListIsVisible += PlyToPlyConnectorsListIsVisible;
			displayPlyToPlyLaminationProperties.PlyToPlyFastenerIsVisible += PlyToPlyFastenerIsVisible;
			// The Dordatix flag is copied once when the composite is created, so it does not
			// follow later material changes.
			displayPlyToPlyLaminationProperties.IsDordatixMember = IsDordatixMember();
			// The unique property row follows the same rule as the design option row.
			displayPlyToPlyLaminationProperties.UniquePropertyIsVisible += DesignPlyToPlyConnectionsIsVisible;
			displayPlyToPlyLaminationProperties.CategorySortHint = 8;
			displayPlyToPlyLaminationProperties.DisplayNameIndent = 0;
			return displayPlyToPlyLaminationProperties;
		}

		/// <summary>
		/// Dordatix material never shows the ply-to-ply design option. For other material it shows
		/// only for the Material build type.
		/// </summary>
		public bool DesignPlyToPlyConnectionsIsVisible() {
			if (!IsDordatixMaterial) {
				return ContainedProperties.MaterialType == BeamBuildType.Material;
			}

			return false;
		}

		/// <summary>
		/// The connectors list row is hidden in every case.
		/// </summary>
		public bool PlyToPlyConnectorsListIsVisible() {
			return false;
		}

		/// <summary>
		/// The fastener row needs the design option row to be visible and DesignPlyToPlyConnections
		/// to be switched on in BeamPlyToPlyLaminationProperties.
		/// </summary>
		public bool PlyToPlyFastenerIsVisible() {
			if (DesignPlyToPlyConnectionsIsVisible()) {
				return ContainedProperties.BeamPlyToPlyLaminationProperties.DesignPlyToPlyConnections;
			}

			return false;
		}

		public override PropertiesBase GetBaseProperties() {
			return containedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName => Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)14713);

		[Browsable(false)]
		public override string DisplayPropertyTypeName => Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)14714);

		public override Image GetDisplayImage() {
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.Beam;

		/// <summary>
		/// Setting the state to All or SchemeContents gives the beam a new SchemeID on every such
		/// assignment, even when the state already had that value. Other states leave the ID alone.
		/// IPropertiesUsedInSchemedCommands.ID reports this ID.
		/// </summary>
		[Browsable(false)]
		public override DisplayPropertiesState PropertyState {
			get {
				return base.PropertyState;
			}
			set {
				base.PropertyState = value;
				if (value == DisplayPropertiesState.All || value == DisplayPropertiesState.SchemeContents) {
					ContainedProperties.SchemeID = Guid.NewGuid();
				}
			}
		}

		[Browsable(false)]
		public LormeNix.Settings.ILibrarySettingsAccessor LibrarySettingsAccessor {
			get {
				return librarySettingsAccessor;
			}
			set {
				librarySettingsAccessor = value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)25055, 0)]
		[SortHint(0)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)25056)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)25057)]
		[DynamicBrowsable("ViewedAsProperties")]
		public LormeNix.DisplayProperties.StringPicker DisplayBeamSchemes {
			// Works on a copy, so possibleSchemes is not altered. A current scheme missing from
			// the list is put first: with schemes A and B and SchemeUsed C, the picker lists C, A,
			// B with C selected.
			get {
				List<string> possibleValues = new List<string>(possibleSchemes);
				if (!possibleValues.Contains(containedProperties.SchemeUsed)) {
					possibleValues.Insert(0, containedProperties.SchemeUsed);
				}

				return new LormeNix.DisplayProperties.StringPicker(possibleValues, containedProperties.SchemeUsed);
			}
			set {
				// The as cast stores null when the chosen data is not a string.
				containedProperties.SchemeUsed = value.CurrentData as string;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)528, 1)]
		[SortHint(1)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)530)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)531)]
		public LormeNix.DisplayProperties.EnumPicker DisplayBeamType {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.MaterialType);
			}
			set {
				// Nothing happens unless the build type actually changes. The picker's CurrentData
				// is cast straight to BeamBuildType.
				BeamBuildType beamBuildType = (BeamBuildType)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
				if (containedProperties.MaterialType != beamBuildType) {
					// Switching to CustomBeam walks the joist floor-member library and selects the
					// first template whose Template is set; both loops stop at that hit. If the
					// library, category or a usable template is missing, an Exception with a
					// localized message is thrown and MaterialType stays as it was.
					if (beamBuildType == BeamBuildType.CustomBeam) {
						bool flag = false;
						Daldaren.ServiceInterfaces.ILinearSectionLibraryCollection lib = LibrarySettingsAccessor.GetLibrarySetting(typeof(Daldaren.ServiceInterfaces.IDisplayLinearSectionLibraryCollection)) as Daldaren.ServiceInterfaces.ILinearSectionLibraryCollection;
						if (lib != null) {
							Daldaren.ServiceInterfaces.ILinearSectionCategoryCollection library = lib.GetLibrary(Daldaren.Materials.MaterialApplicationCategory.FloorMembers_Joist);
							if (library != null) {
								foreach (Daldaren.ServiceInterfaces.ILinearSectionTemplateCollection item2 in library) {
									foreach (Daldaren.ServiceInterfaces.ILinearSectionTemplateProperties item3 in item2) {
										if (item3.Template != null) {
											containedProperties.LinearTemplate = new Daldaren.ServiceInterfaces.LinearSectionTemplateSelection(item3, item2.CollectionName, Daldaren.Materials.MaterialApplicationCategory.FloorMembers_Joist);
											AddCustomBeamMaterialProperties();
											flag = true;
											break;
										}
									}

									if (flag) {
										break;
									}
								}
							}
						}

						// AddCustomBeamMaterialProperties runs again after MaterialType changes.
						// The call inside the loop has already built rows, and the swap in
						// CustomTemplateMaterialProperties keeps only the latest set.
						if (flag) {
							containedProperties.MaterialType = beamBuildType;
							AddCustomBeamMaterialProperties();
						}
						else {
							throw new Exception(Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)532));
						}
					}
					else {
						// Leaving CustomBeam removes the dynamic template rows from the composite
						// list and clears the field before the type changes.
						SetCompositeProperties(customTemplateMaterialProperties, null);
						containedProperties.MaterialType = beamBuildType;
					}

					// After a change, an existing set-for-design child is rebuilt with its
					// previous state, member type and read-only flag. Its fourth argument is true
					// when the new material is not generic. Without a child, nothing is rebuilt.
					if (SetForDesignProperties != null) {
						SetForDesignProperties setForDesignProperties = new SetForDesignProperties(SetForDesignProperties.ContainedProps.SetForDesignState, SetForDesignProperties.ContainedProps.DesignMemberType, SetForDesignProperties.ContainedProps.IsReadOnly, !ContainedProperties.IsGenericMaterial);
						SetForDesignProperties = new DisplaySetForDesignProperties(setForDesignProperties, SetForDesignProperties.ContainedProps.SetForDesignState, null, null, null, null, null);
					}
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)528, 1)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)662)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)663)]
		public LormeNix.DisplayProperties.EnumPicker DisplayBeamInputMethod {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(BeamMethodType);
			}
			set {
				BeamMethodType = (BeamMethod)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		private bool IsDuringBeamInput => !EdittingExistingBeamProperties;

		/// <summary>
		/// Shown only while a new beam is being entered, not when an existing one is edited. The
		/// configuration attribute also names AsiaPacific.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("IsDuringBeamInput")]
		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.AsiaPacific)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)528, 1)]
		[SortHint(3)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)664)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)665)]
		public LormeNix.DisplayProperties.YesNo DisplayApplyAutoCurtainWall {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.ApplyAutoCurtainWall);
			}
			set {
				ContainedProperties.ApplyAutoCurtainWall = (bool)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("IsSimpleMaterialBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)503)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)504)]
		public MaterialPicker Material {
			get {
				return new MaterialPicker(ContainedProperties.Material, FacilityAccessor);
			}
			// Rebuilds the design selection in the picked material's application category while
			// keeping the current Plies. The bracing utilities then adjust the bracing selection
			// for the new instance material.
			set {
				ContainedProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewInstance(((Daldaren.Materials.MaterialSelectionBase)value.DesignMaterialSelection).ApplicationCategory, value.DesignMaterialSelection, ContainedProperties.Plies);
				SetCapHeightFromMaterial();
				CustomMemberBracingUtilities.UpdateBracingSelectionForMaterial(((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial, ContainedProperties.CustomMemberBracingProperties);
			}
		}

		[DynamicBrowsable("BrowsableLabel")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)1350)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)533)]
		public string Label {
			get {
				return label;
			}
			set {
				// Text longer than MaxLabelTextLength is cut to that many leading characters.
				// labelModified is set on every assignment, even one that repeats the old text. A
				// null value throws on Length.
				if (value.Length > DisplayLabelProperties.MaxLabelTextLength) {
					label = value.Substring(0, DisplayLabelProperties.MaxLabelTextLength);
				}
				else {
					label = value;
				}

				labelModified = true;
			}
		}

		[Browsable(false)]
		public bool LabelModified {
			get {
				return labelModified;
			}
			set {
				labelModified = value;
			}
		}

		[DynamicBrowsable("IsGenericOrCustomBeam")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(3)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)640)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)535)]
		[DynamicReadOnly("IsCustomBeam")]
		public Distance Depth {
			// Real material reports its instance depth, and a custom beam with a template reports
			// the template's overall height. Anything else reports zero. The editable range runs
			// from TolSixteenthInchToInternal up to ten times
			// TolOneHundredAndTwentyInchToInternal.
			get {
				if (ContainedProperties.MaterialType == BeamBuildType.Material && ContainedProperties.Material != null && ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial != null) {
					return new Distance(((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualDepth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
				}

				if (ContainedProperties.MaterialType == BeamBuildType.CustomBeam && ContainedProperties.LinearTemplate != null) {
					return new Distance(ContainedProperties.LinearTemplate.SelectedTemplate.OverallHeight, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
				}

				return new Distance(0f);
			}
			set {
				// Only generic material is resized. A new generic joist-category instance is built
				// from the entered depth, keeping the current width, product weight and ply. Other
				// material ignores the value, and custom beams are read-only through IsCustomBeam.
				if (IsGenericMaterial) {
					ContainedProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewGenericInstance(Daldaren.Materials.MaterialApplicationCategory.FloorMembers_Joist, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualWidth, ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value, ((Daldaren.Materials.IUserDefinedMaterial)((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial).ProductWeight, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedMaterialPly);
				}
			}
		}

		[DynamicBrowsable("IsGenericOrCustomBeam")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(4)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)639)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)534)]
		[DynamicReadOnly("IsCustomBeam")]
		public Distance Width {
			get {
				if (ContainedProperties.MaterialType == BeamBuildType.Material && ContainedProperties.Material != null && ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial != null) {
					return new Distance(((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualWidth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
				}

				if (ContainedProperties.MaterialType == BeamBuildType.CustomBeam && ContainedProperties.LinearTemplate != null) {
					return new Distance(ContainedProperties.LinearTemplate.SelectedTemplate.OverallWidth, Units.TolSixteenthInchToInternal, Units.TolOneHundredAndTwentyInchToInternal * 10f);
				}

				return new Distance(0f);
			}
			set {
				// Works like the Depth setter, except the entered value replaces the width and the
				// current depth is kept.
				if (IsGenericMaterial) {
					ContainedProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewGenericInstance(Daldaren.Materials.MaterialApplicationCategory.FloorMembers_Joist, ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualDepth, ((Daldaren.Materials.IUserDefinedMaterial)((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial).ProductWeight, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedMaterialPly);
				}
			}
		}

		[DynamicBrowsable("IsPlyBrowsable")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(5)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)505)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)506)]
		public PlyPicker Ply {
			get {
				return new PlyPicker(ContainedProperties.Material);
			}
			set {
				// Keeps the current material and application category and takes only the ply from
				// the picker's selection.
				ContainedProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewInstance(((Daldaren.Materials.MaterialSelectionBase)containedProperties.Material).ApplicationCategory, containedProperties.Material, ((Daldaren.Materials.MaterialSelectionBase)value.DesignMaterialSelection).SelectedMaterialPly);
			}
		}

		[DynamicBrowsable("!IsGenericOrCustomBeam")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(1)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)507)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)508)]
		public DisplayDesignMaterialSelection Material2Display {
			get {
				return new DisplayDesignMaterialSelection(ContainedProperties.Material, results, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.Joist, FacilityAccessor);
			}
			set {
				// Takes the selection as edited by the display object, then updates bracing the
				// same way as the Material setter.
				ContainedProperties.Material = value.ContainedSelection;
				SetCapHeightFromMaterial();
				CustomMemberBracingUtilities.UpdateBracingSelectionForMaterial(((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial, ContainedProperties.CustomMemberBracingProperties);
			}
		}

		private void SetCapHeightFromMaterial() {
		}

		[DynamicBrowsable("IsGenericMaterial")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)497, 2)]
		[SortHint(8)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)536)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)537)]
		public ForcePerUnitLength Weight {
			// ProductWeight is read only when the generic instance material is an
			// IUserDefinedMaterial; otherwise the row shows zero. The editable range runs from 0
			// to 3000 lb/ft, converted to internal units.
			get {
				if (IsGenericMaterial) {
					Daldaren.Materials.IUserDefinedMaterial userDefinedMaterial = ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial as Daldaren.Materials.IUserDefinedMaterial;
					if (userDefinedMaterial != null) {
						return new ForcePerUnitLength(userDefinedMaterial.ProductWeight, 0f, UnitsFactory.DefaultInstance.ForcePerUnitLengthToInternal(3000f, Daldaren.Shared.Units.ForcePerUnitLengthUnits.lb_ft));
					}
				}

				return new ForcePerUnitLength(0f);
			}
			set {
				if (IsGenericMaterial) {
					// Rebuilds the generic instance with the entered weight, keeping width, depth
					// and ply.
					ContainedProperties.Material = Daldaren.Materials.DesignMaterialSelection.NewGenericInstance(Daldaren.Materials.MaterialApplicationCategory.FloorMembers_Joist, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualWidth, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedInstanceMaterial.ActualDepth, ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value, ((Daldaren.Materials.MaterialSelectionBase)ContainedProperties.Material).SelectedMaterialPly);
				}
			}
		}

		[SortHint(4)]
		[DynamicBrowsable("ViewedAsProperties")]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)10235)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)10237)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)10225, 11)]
		[DynamicReadOnly("IsLeftEndCutNull")]
		public TrussEndCutControl LeftVerticalEndCutDisplay {
			// The end cut enum goes to the control as an int and comes back from its current
			// edge's EnumValue. The row is read-only when IsLeftEndCutNull holds, that is, in edit
			// mode with no left trim line; the right end works the same way.
			get {
				return new TrussEndCutControl((int)ContainedProperties.LeftVerticalEndCut);
			}
			set {
				ContainedProperties.LeftVerticalEndCut = (BeamProperties.VerticalEndCut)value.CurrentEdge.EnumValue;
			}
		}

		[SortHint(2)]
		[DynamicBrowsable("ViewedAsProperties")]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)10236)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)10237)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)10225, 11)]
		[DynamicReadOnly("IsRightEndCutNull")]
		public TrussEndCutControl RightVerticalEndCutDisplay {
			get {
				return new TrussEndCutControl((int)ContainedProperties.RightVerticalEndCut);
			}
			set {
				ContainedProperties.RightVerticalEndCut = (BeamProperties.VerticalEndCut)value.CurrentEdge.EnumValue;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DynamicBrowsable("!ConvertToBeam")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(1)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)509)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)510)]
		public Daldaren.Shared.DisplayProperties.ObjectJustification.RefSidesJustification BeamJustification {
			get {
				// A new control is built on every read and loaded with BeamEdgeJustification as
				// the horizontal position and BeamType as the vertical one; the setter reads both
				// positions back. BeamType also gates ShowOffsetIncludesCappingPlate.
				Daldaren.Shared.DisplayProperties.ObjectJustification.RefSidesJustification refSidesJustification = new Daldaren.Shared.DisplayProperties.ObjectJustification.RefSidesJustification(Daldaren.Shared.DisplayProperties.ObjectJustification.Locations.All, alignmentFigure, "woodLam.jpg", "Daldaren.Shared.Properties.Justification.Images", addXButton: true, addCOMButton: true, addCOMLineButton: true);
				((Daldaren.Shared.DisplayProperties.ObjectJustification.Justification)refSidesJustification).horizontalJustification.Position = ContainedProperties.BeamEdgeJustification;
				((Daldaren.Shared.DisplayProperties.ObjectJustification.Justification)refSidesJustification).verticalJustification.Position = ContainedProperties.BeamType;
				return refSidesJustification;
			}
			set {
				ContainedProperties.BeamEdgeJustification = (Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition)((Daldaren.Shared.DisplayProperties.ObjectJustification.Justification)value).horizontalJustification.Position;
				ContainedProperties.BeamType = (Daldaren.Shared.DisplayProperties.ObjectJustification.MedialPosition)((Daldaren.Shared.DisplayProperties.ObjectJustification.Justification)value).verticalJustification.Position;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DynamicBrowsable("ShowMaterialSectionJustification")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(5)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)511)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)512)]
		public LormeNix.DisplayProperties.EnumPicker BeamMaterialSectionJustification {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.MaterialSectionJustification, new Enum[] { (Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition)(-1), Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition.Custom });
			}
			set {
				ContainedProperties.MaterialSectionJustification = (Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(9)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)676)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)677)]
		public LormeNix.DisplayProperties.EnumPicker DisplayBeamLocation {
			get {
				// Outside the Brazil configuration the plain enum picker is returned. In Brazil,
				// the entry whose text matches one localized string is relabelled with another,
				// and a second matched entry is pulled out. The rest are sorted, and the pulled
				// entry is appended at the end.
				LormeNix.DisplayProperties.EnumPicker enumPicker = new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.BeamLocationType);
				if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Brazil)) {
					for (int i = 0; i < enumPicker.Contents.Count; i++) {
						if (enumPicker.Contents[i].str == Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)679)) {
							enumPicker.Contents[i].str = Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)682);
							break;
						}
					}

					LormeNix.DisplayProperties.StringPickerNode stringPickerNode = null;
					for (int j = 0; j < enumPicker.Contents.Count; j++) {
						if (enumPicker.Contents[j].str == Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)681)) {
							stringPickerNode = enumPicker.Contents.GetItem(j);
							enumPicker.Contents.RemoveAt(j);
							break;
						}
					}

					enumPicker.Contents.Sort();
					if (stringPickerNode != null) {
						enumPicker.Contents.Insert(enumPicker.Contents.Count, stringPickerNode);
					}

					// Sorting reorders the entries, so the selected index is looked up again from
					// the stored BeamLocationType.
					enumPicker.CurrentIndex = enumPicker.IndexOf((Enum)ContainedProperties.BeamLocationType);
				}

				return enumPicker;
			}
			set {
				ContainedProperties.BeamLocationType = (Daldaren.ServiceInterfaces.BeamLocation)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("ShowLabelTemplateChoices")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(11)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)709)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)710)]
		public LormeNix.DisplayProperties.EnumPicker DisplayLabelTemplate {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.BeamLabelTemplate);
			}
			set {
				ContainedProperties.BeamLabelTemplate = (BeamProperties.LabelTemplate)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("ShowCreateCappingPlate")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(5)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)515)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)516)]
		public LormeNix.DisplayProperties.YesNo DisplayCreateCappingPlate {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.CreateCappingPlate);
			}
			set {
				ContainedProperties.CreateCappingPlate = value.Value;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("ShowCappingPlateType")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(6)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)519)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)520)]
		public LormeNix.DisplayProperties.EnumPicker DisplayCappingPlateType {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.CappingPlateType);
			}
			set {
				ContainedProperties.CappingPlateType = (Daldaren.Materials.EntityMaterialType)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
				// Choosing Generic resets any justification other than TopChord to TopChord, so a
				// generic plate always ends up top-chord justified.
				if (ContainedProperties.CappingPlateType == Daldaren.Materials.EntityMaterialType.Generic && ContainedProperties.CappingPlateJustification != TrussEdgeDefinition.TopChord) {
					ContainedProperties.CappingPlateJustification = TrussEdgeDefinition.TopChord;
				}
			}
		}

		[DynamicBrowsable("ShowCappingPlateMaterial")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(7)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)517)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)518)]
		public DisplayNonDesignMaterial DisplayCappingPlateMaterial {
			get {
				return new DisplayNonDesignMaterial(ContainedProperties.CappingPlateMaterial, FacilityAccessor);
			}
			set {
				ContainedProperties.CappingPlateMaterial = Daldaren.Materials.NonDesignMaterialSelection.NewInstance(value.MaterialSelection);
			}
		}

		[DynamicBrowsable("ShowCappingHeight")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(8)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)513)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)514)]
		public Distance CappingHeight {
			get {
				// The height is bounded by the units factory's StandardZero and StandardHeight.
				return new Distance(ContainedProperties.GenericCappingHeight, UnitsFactory.DefaultInstance.StandardZero, UnitsFactory.DefaultInstance.StandardHeight);
			}
			set {
				ContainedProperties.GenericCappingHeight = ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value;
			}
		}

		[DynamicBrowsable("ShowOffsetIncludesCappingPlate")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(9)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)521)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)522)]
		public LormeNix.DisplayProperties.YesNo DisplayOffsetIncludesCappingPlate {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.OffsetIncludesCappingPlate);
			}
			set {
				ContainedProperties.OffsetIncludesCappingPlate = value.Value;
			}
		}

		[DynamicBrowsable("ShowCappingPlateJustification")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)12454, 5)]
		[SortHint(10)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)523)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)524)]
		public TrussEdgeJustification DisplayCappingPlateJustification {
			get {
				return new TrussEdgeJustification((int)ContainedProperties.CappingPlateJustification);
			}
			set {
				ContainedProperties.CappingPlateJustification = (TrussEdgeDefinition)value.CurrentEdge.EnumValue;
			}
		}

		/// <summary>
		/// Shown only when an existing beam is edited. Turning it on reveals the override and
		/// actual length rows through ShowLengthOverrideSettings.
		/// </summary>
		[DynamicBrowsable("EdittingExistingBeamProperties")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)15595, 1000)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)15596)]
		[SortHint(10)]
		public LormeNix.DisplayProperties.YesNo DisplayAllowLengthOverride {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.AllowLengthOverride);
			}
			set {
				ContainedProperties.AllowLengthOverride = value.Value;
			}
		}

		/// <summary>
		/// The override and actual length rows need an existing beam with AllowLengthOverride on;
		/// their combined flag also needs ConvertToBeam off.
		/// </summary>
		[Browsable(false)]
		public bool ShowLengthOverrideSettings => EdittingExistingBeamProperties && ((BeamProperties)containedProperties).AllowLengthOverride;

		[DynamicBrowsable("ShowLengthOverrideSettingsAndNOTConvertToBeam")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)15595, 1000)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)15598)]
		[SortHint(20)]
		public Distance DisplayLengthOverride {
			get {
				return new Distance(containedProperties.LengthOverride);
			}
			set {
				ContainedProperties.LengthOverride = ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value;
			}
		}

		[PlanChecker(Show = false)]
		[DynamicBrowsable("ShowLengthOverrideSettingsAndNOTConvertToBeam")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)15595, 1000)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)15597)]
		[SortHint(30)]
		public Distance DisplayActualLength => new Distance(ActualLength);

		/// <summary>
		/// Screws count only on a beam that is not a custom beam.
		/// </summary>
		[Browsable(false)]
		public bool FastenerIsScrews => ContainedProperties.PreferredFastener == Lormenix.Design.PreferredFastener.Screws && ((BeamProperties)containedProperties).MaterialType != BeamBuildType.CustomBeam;

		/// <summary>
		/// True when PreferredFastener holds the -1 sentinel written by the FastenerType row.
		/// </summary>
		private bool FastenerIsAll => (int)ContainedProperties.PreferredFastener == FastenerTypeAllValue;

		/// <summary>
		/// The null-conditional chain makes a missing material, inventory material or manufacturer
		/// count as not Dordatix instead of throwing.
		/// </summary>
		[Browsable(false)]
		public bool IsDordatixMaterial => ((Daldaren.Materials.MaterialSelectionBase)containedProperties.Material)?.SelectedInventoryMaterial?.Manufacturer?.ID == MaterialManufacturers.BoiseID;

		[Browsable(false)]
		public bool DisplayMultiPlyConnectionDesignSection {
			get {
				// The section is hidden when features under consideration are hidden, and also for
				// custom beams. Otherwise it shows only for Dordatix material.
				if (!SecurityChecker.HideFeaturesUnderConsideration && !IsCustomBeam) {
					return IsDordatixMaterial;
				}

				return false;
			}
		}

		[Browsable(false)]
		public bool DisplayPreferredFastener => !IsCustomBeam && IsDordatixMaterial;

		/// <summary>
		/// The manufacturer row follows the multi-ply section and also needs either screws on a
		/// non-custom beam or the All sentinel.
		/// </summary>
		[Browsable(false)]
		public bool DisplayMultiPlyManufacturer => DisplayMultiPlyConnectionDesignSection && (FastenerIsScrews || FastenerIsAll);

		[DynamicBrowsable("DisplayMultiPlyConnectionDesignSection")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1406, 5)]
		[SortHint(0)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23207)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23208)]
		public LormeNix.DisplayProperties.StringPicker MaterialList {
			// The first row has null data and stands for no list. A stored ID selects its matching
			// row; an ID that is no longer offered falls back to the first row.
			get {
				LormeNix.DisplayProperties.StringPicker stringPicker = new LormeNix.DisplayProperties.StringPicker();
				stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)17275), null));
				ConsiderList[] dordatixConnectorMaterialLists = GetDordatixConnectorMaterialLists();
				if (dordatixConnectorMaterialLists != null) {
					foreach (ConsiderList considerList in dordatixConnectorMaterialLists) {
						stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(considerList.DisplayName, considerList.ID));
					}
				}

				stringPicker.CurrentIndex = ((!ContainedProperties.BoisePlyToPlyMaterialListId.HasValue) ? 0 : FindPickerIndexByData(stringPicker, ContainedProperties.BoisePlyToPlyMaterialListId.Value));
				return stringPicker;
			}
			set {
				Guid data;
				// Choosing the first row, or any row whose data is not a Guid, clears the stored
				// ID to null.
				if (TryGetPickerData<Guid>(value, out data)) {
					ContainedProperties.BoisePlyToPlyMaterialListId = data;
				}
				else {
					ContainedProperties.BoisePlyToPlyMaterialListId = null;
				}
			}
		}

		[DynamicBrowsable("DisplayMultiPlyConnectionDesignSection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1406, 5)]
		[SortHint(1)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23213)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23214)]
		public LormeNix.DisplayProperties.StringPicker FastenerType {
			get {
				LormeNix.DisplayProperties.StringPicker stringPicker = new LormeNix.DisplayProperties.StringPicker();
				stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode("All", null));
				// After the All row, which has null data, every PreferredFastener value gets a row
				// labelled with its enum text. For example, a stored -1 selects row 0. Choosing
				// row 0 makes TryGetPickerData fail on the null data, so -1 is written back.
				Lormenix.Design.PreferredFastener[] array = (Lormenix.Design.PreferredFastener[])Enum.GetValues(typeof(Lormenix.Design.PreferredFastener));
				foreach (Lormenix.Design.PreferredFastener preferredFastener in array) {
					stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(preferredFastener.ToString(), preferredFastener));
				}

				stringPicker.CurrentIndex = (((int)ContainedProperties.PreferredFastener != FastenerTypeAllValue) ? FindPickerIndexByData(stringPicker, ContainedProperties.PreferredFastener) : 0);
				return stringPicker;
			}
			set {
				Lormenix.Design.PreferredFastener data;
				if (TryGetPickerData<Lormenix.Design.PreferredFastener>(value, out data)) {
					ContainedProperties.PreferredFastener = data;
				}
				else {
					ContainedProperties.PreferredFastener = (Lormenix.Design.PreferredFastener)FastenerTypeAllValue;
				}
			}
		}

		[DynamicBrowsable("DisplayMultiPlyManufacturer")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1406, 5)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23215)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23216)]
		public LormeNix.DisplayProperties.StringPicker MultiPlyManufacturer {
			get {
				LormeNix.DisplayProperties.StringPicker stringPicker = new LormeNix.DisplayProperties.StringPicker();
				stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode("All", null));
				// The manufacturer rows depend on licensing. The Dordatix/Cascade row is always
				// offered. The Grip-Rite row needs the FastenMaster licence. The LormeNix row needs
				// either the Simpson licence, or the BC Framer mode together with the Simpson BRAVERIA
				// licence. A stored manufacturer whose row is absent falls back to "All".
				stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(GetEnumDisplayName(FastenerManufacturer.DordatixCascade), FastenerManufacturer.DordatixCascade));
				if (SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.FastenMasterID)) {
					stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(GetEnumDisplayName(FastenerManufacturer.Grip_Rite), FastenerManufacturer.Grip_Rite));
				}

				if ((SecurityChecker.IsMiveLor && SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.SimpsonBCFID)) || SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.SimpsonID)) {
					stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(GetEnumDisplayName(FastenerManufacturer.LormeNix), FastenerManufacturer.LormeNix));
				}

				stringPicker.CurrentIndex = (((int)ContainedProperties.PreferredFastenerManufacturer != FastenerManufacturerAllValue) ? FindPickerIndexByData(stringPicker, ContainedProperties.PreferredFastenerManufacturer) : 0);
				return stringPicker;
			}
			set {
				// As with FastenerType, the All row's null data makes TryGetPickerData fail, and
				// the -1 sentinel is stored.
				FastenerManufacturer data;
				if (TryGetPickerData<FastenerManufacturer>(value, out data)) {
					ContainedProperties.PreferredFastenerManufacturer = data;
				}
				else {
					ContainedProperties.PreferredFastenerManufacturer = (FastenerManufacturer)FastenerManufacturerAllValue;
				}
			}
		}

		[Browsable(false)]
		[DynamicBrowsable("DisplayMultiPlyConnectionDesignSection")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1406, 5)]
		[SortHint(3)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23209)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23210)]
		public string ConnectionDesign => "Not Yet Implemented";

		[Browsable(false)]
		[DynamicBrowsable("DisplayMultiPlyConnectionDesignSection")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1406, 5)]
		[SortHint(4)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23211)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23212)]
		public string ConcentratedLoads => "Not Yet Implemented";

		private ConsiderList[] GetDordatixConnectorMaterialLists() {
			return DataMap.GetConsiderLists(FacilityAccessor).GetConsiderLists(Daldaren.Materials.MaterialApplicationCategory.Fasteners);
		}

		private static string GetEnumDisplayName(Enum value) {
			return LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(value);
		}

		/// <summary>
		/// Starts at 1 to skip the leading All or none row and compares only entries whose data is
		/// of type T. When nothing matches it returns defaultIndex (0), so a stale value shows as
		/// the first row.
		/// </summary>
		private static int FindPickerIndexByData<T>(LormeNix.DisplayProperties.StringPicker picker, T selectedValue, int defaultIndex = 0, int startIndex = 1) {
			for (int i = startIndex; i < picker.Contents.Count; i++) {
				object data = picker.Contents[i].data;
				if (data is T && EqualityComparer<T>.Default.Equals((T)data, selectedValue)) {
					return i;
				}
			}

			return defaultIndex;
		}

		/// <summary>
		/// A null picker, null data or data of another type yields false and default(T). The
		/// callers treat false as the All or none choice.
		/// </summary>
		private static bool TryGetPickerData<T>(LormeNix.DisplayProperties.StringPicker picker, out T data) {
			data = default(T);
			if (picker != null && picker.CurrentData != null && picker.CurrentData is T) {
				T val = (T)picker.CurrentData;
				data = val;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The fastener picker needs a non-custom Dordatix beam, and this manufacturer picker also
		/// needs screws.
		/// </summary>
		[Browsable(false)]
		public bool DisplayPreferredFastenerManufacturer => DisplayPreferredFastener && FastenerIsScrews;

		[Browsable(false)]
		public string ServiceLevelDisplayName => Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)23219);

		[Browsable(false)]
		public string ServiceLevelDescription => Daldaren.LocalizedStrings.Strings.Text((Daldaren.LocalizedStrings.Strings.ID)23220);

		[DynamicBrowsable("IsAppliedCeilingBrowsable")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(2)]
		[DynamicDisplayName("ServiceLevelDisplayName")]
		[DynamicDescription("ServiceLevelDescription")]
		public LormeNix.DisplayProperties.EnumPicker ServiceLevel {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.ServiceLevel);
			}
			set {
				ContainedProperties.ServiceLevel = (Lormenix.Design.ServiceLevel)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("DisplayPreferredFastener")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(3)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23213)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23214)]
		public LormeNix.DisplayProperties.EnumPicker Fastener {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.PreferredFastener);
			}
			set {
				ContainedProperties.PreferredFastener = (Lormenix.Design.PreferredFastener)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("DisplayPreferredFastenerManufacturer")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(4)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)23215)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)23216)]
		public LormeNix.DisplayProperties.EnumPicker Manufacturer {
			// Offers the same licence-filtered manufacturers as MultiPlyManufacturer, but without
			// an All row. The list is passed to EnumPicker as its possible values.
			get {
				List<Enum> possibleValueList = new List<Enum> { FastenerManufacturer.DordatixCascade };
				if (SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.FastenMasterID)) {
					possibleValueList.Add(FastenerManufacturer.Grip_Rite);
				}

				if ((SecurityChecker.IsMiveLor && SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.SimpsonBCFID)) || SecurityChecker.IsManufacturerLicensedForInclusion(MaterialManufacturers.SimpsonID)) {
					possibleValueList.Add(FastenerManufacturer.LormeNix);
				}

				Enum[] possibleValues = possibleValueList.ToArray();
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.PreferredFastenerManufacturer, possibleValues);
			}
			set {
				ContainedProperties.PreferredFastenerManufacturer = (FastenerManufacturer)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("IsAppliedCeilingBrowsable")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(6)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)8889)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)8890)]
		public LormeNix.DisplayProperties.EnumPicker DisplayAppliedCeiling {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.AppliedCeiling, 0, 3);
			}
			set {
				ContainedProperties.AppliedCeiling = (Daldaren.Engineering.AppliedCeilings)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.AsiaPacific)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(7)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)622)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)622)]
		public LormeNix.DisplayProperties.YesNo DisplayGrounded {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.IsGrounded);
			}
			set {
				ContainedProperties.IsGrounded = (bool)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(8)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)25093)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)25094)]
		public LormeNix.DisplayProperties.EnumPicker DisplayFabricationType {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.FabricationType);
			}
			set {
				ContainedProperties.FabricationType = (Daldaren.ServiceInterfaces.FabricatedType)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[DynamicBrowsable("IsStructuralBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(9)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)25095)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)25096)]
		public LormeNix.DisplayProperties.YesNo DisplayStructural {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.IsStructural);
			}
			set {
				ContainedProperties.IsStructural = (bool)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// The structural row hides when IsMiveLor holds, unless IsSystemTrace also holds.
		/// </summary>
		[Browsable(false)]
		public bool IsStructuralBrowsable => SecurityChecker.IsSystemTrace || !SecurityChecker.IsMiveLor;

		[DynamicBrowsable("HasFloorCassette")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)1405, 6)]
		[SortHint(12)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)8830)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)8831)]
		public LormeNix.DisplayProperties.StringPicker DisplayParentCassette {
			// A blank entry with null data is added first, and choosing it sets ParentCassette to
			// null through the as cast. Cassettes are gathered from the containing level's
			// entities, labelled by ToString and sorted with EntityAlphaNumericComparer. After the
			// sort, the current cassette is found again with IndexOf. Without a containing level,
			// only the blank entry is offered.
			get {
				LormeNix.DisplayProperties.StringPicker stringPicker = new LormeNix.DisplayProperties.StringPicker();
				stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(string.Empty, null));
				if (_associatedContainingLevel != null) {
					foreach (Daldaren.ServiceInterfaces.ICassette item in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(_associatedContainingLevel.Entities, typeof(Daldaren.ServiceInterfaces.ICassette), true)) {
						stringPicker.Contents.Add(new LormeNix.DisplayProperties.StringPickerNode(item.ToString(), item));
					}

					stringPicker.Contents.Sort(new EntityAlphaNumericComparer());
					if (parentCassette == null) {
						stringPicker.CurrentIndex = 0;
					}
					else {
						stringPicker.CurrentIndex = stringPicker.Contents.IndexOf(new LormeNix.DisplayProperties.StringPickerNode(parentCassette.ToString(), parentCassette));
					}
				}

				return stringPicker;
			}
			set {
				ParentCassette = (value.CurrentData as Daldaren.ServiceInterfaces.ICassette);
			}
		}

		/// <summary>
		/// Runs the same cassette search as DisplayParentCassette and shows that row only when the
		/// search finds at least one. It is false without a containing level.
		/// </summary>
		[Browsable(false)]
		private bool HasFloorCassette {
			get {
				bool result = false;
				if (_associatedContainingLevel != null) {
					result = ((IEnumerable<Daldaren.ServiceInterfaces.IEntity>)Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(_associatedContainingLevel.Entities, typeof(Daldaren.ServiceInterfaces.ICassette), true)).Any();
				}

				return result;
			}
		}

		[DynamicBrowsable("IsElevationReferenceStyleBrowsable")]
		[DynamicReadOnly("!IsElevationReferenceStyleEditable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)656)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)657)]
		public LormeNix.DisplayProperties.EnumPicker DisplayElevationReferenceStyle {
			get {
				return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.ElevationReferenceStyle);
			}
			// UserSpecifiedElevation forces Link on and locks it. Clearing isLinkEditable makes
			// NOTIsLinkEditableAndNOTConvertToBeam true, which marks DisplayLink read-only. Any
			// other style unlocks Link but leaves its value as it was.
			set {
				ContainedProperties.ElevationReferenceStyle = (BeamProperties.ElevationReferenceStyles)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
				if (ContainedProperties.ElevationReferenceStyle == BeamProperties.ElevationReferenceStyles.UserSpecifiedElevation) {
					ContainedProperties.Link = true;
					isLinkEditable = false;
				}
				else {
					isLinkEditable = true;
				}
			}
		}

		[Browsable(false)]
		public bool IsElevationReferenceStyleEditable {
			get {
				return isElevationReferenceStyleEditable;
			}
			set {
				isElevationReferenceStyleEditable = value;
			}
		}

		[Browsable(false)]
		public bool IsElevationReferenceObjectSet => ElevationReferenceObjectTextStrings != null;

		/// <summary>
		/// True with no strings or with exactly one. DisplayElevationReferenceObjectText is
		/// read-only while it holds.
		/// </summary>
		[Browsable(false)]
		public bool IsElevationReferenceObjectEditable => ElevationReferenceObjectTextStrings == null || ElevationReferenceObjectTextStrings.Length == 1;

		[DynamicBrowsable("ShowDynamicElevationValues")]
		[DynamicReadOnly("IsElevationReferenceObjectEditable")]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(3)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)658)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)659)]
		public LormeNix.DisplayProperties.StringPicker DisplayElevationReferenceObjectText {
			// Returns null when no reference object is set; otherwise it offers the strings with
			// the first one selected.
			get {
				if (ElevationReferenceObjectTextStrings == null) {
					return null;
				}

				return new LormeNix.DisplayProperties.StringPicker(ElevationReferenceObjectTextStrings, 0);
			}
			set {
				// Only picking the second entry has an effect: the list collapses to that entry,
				// and the changed flag is raised for the caller. For example, P, Q with index 1
				// becomes just Q, which also makes the row read-only because one entry is left.
				if (value.CurrentIndex == 1) {
					ElevationReferenceObjectTextStrings = new string[1] { ElevationReferenceObjectTextStrings[1] };
					ElevationReferenceObjectTextStringsChanged = true;
				}
			}
		}

		[Browsable(false)]
		public string[] ElevationReferenceObjectTextStrings {
			get {
				return elevationReferenceObjectTextStrings;
			}
			set {
				elevationReferenceObjectTextStrings = value;
			}
		}

		[Browsable(false)]
		public bool ElevationReferenceObjectTextStringsChanged {
			get {
				return elevationReferenceObjectTextStringsChanged;
			}
			set {
				elevationReferenceObjectTextStringsChanged = value;
			}
		}

		[DynamicBrowsable("ViewedAsProperties")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(4)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)660)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)661)]
		public Distance DisplayElevationOffset {
			get {
				// The offset is limited to minus 300 through plus 300 feet, converted to internal
				// units. DisplayExtendLength uses the same range.
				return new Distance(ContainedProperties.ElevationOffset, UnitsFactory.DefaultInstance.DistanceToInternal(-300f, Daldaren.Shared.Units.LengthUnits.Feet), UnitsFactory.DefaultInstance.DistanceToInternal(300f, Daldaren.Shared.Units.LengthUnits.Feet));
			}
			set {
				ContainedProperties.ElevationOffset = ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value;
			}
		}

		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(6)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)668)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)669)]
		public Distance DisplayExtendLength {
			get {
				return new Distance(ExtendLength, UnitsFactory.DefaultInstance.DistanceToInternal(-300f, Daldaren.Shared.Units.LengthUnits.Feet), UnitsFactory.DefaultInstance.DistanceToInternal(300f, Daldaren.Shared.Units.LengthUnits.Feet));
			}
			set {
				ExtendLength = ((LormeNix.DisplayProperties.DisplayPropertiesTypeBase)value).Value;
			}
		}

		/// <summary>
		/// The job and level elevations are set from outside and shown read-only. They appear only
		/// when a reference object is set and ConvertToBeam is off.
		/// </summary>
		[DynamicBrowsable("ShowDynamicElevationValues")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)655, 5)]
		[SortHint(2)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)670)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)671)]
		[PlanChecker(Show = false)]
		public Distance DisplayJobElevation => new Distance(JobElevation);

		[Browsable(false)]
		public float JobElevation {
			get {
				return jobElevation;
			}
			set {
				jobElevation = value;
			}
		}

		[Browsable(false)]
		public float LevelElevation {
			get {
				return levelElevation;
			}
			set {
				levelElevation = value;
			}
		}

		[DynamicBrowsable("ShowDynamicElevationValues")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)655, 5)]
		[SortHint(1)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)672)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)673)]
		[PlanChecker(Show = false)]
		public Distance DisplayLevelElevation => new Distance(LevelElevation);

		[DynamicReadOnly("NOTIsLinkEditableAndNOTConvertToBeam")]
		[DynamicBrowsable("!ConvertToBeam")]
		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)498, 4)]
		[SortHint(10)]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)674)]
		[LocDescription((Daldaren.LocalizedStrings.Strings.ID)675)]
		public LormeNix.DisplayProperties.YesNo DisplayLink {
			get {
				return new LormeNix.DisplayProperties.YesNo(ContainedProperties.Link);
			}
			set {
				ContainedProperties.Link = (bool)((LormeNix.DisplayProperties.StringPicker)value).CurrentData;
			}
		}

		[Browsable(false)]
		public bool IsLinkEditable {
			get {
				return isLinkEditable;
			}
			set {
				isLinkEditable = value;
			}
		}

		private bool BrowsableLinearTemplate => containedProperties.MaterialType == BeamBuildType.CustomBeam;

		[CategorySortHint((Daldaren.LocalizedStrings.Strings.ID)528, 1)]
		[DynamicBrowsable("BrowsableLinearTemplate")]
		[LocDisplayName((Daldaren.LocalizedStrings.Strings.ID)24425)]
		[SortHint(200)]
		public Daldaren.ServiceInterfaces.DisplayLinearSectionTemplateSelection DisplayLinearTemplate {
			get {
				return new Daldaren.ServiceInterfaces.DisplayLinearSectionTemplateSelection(containedProperties.LinearTemplate);
			}
			set {
				// Picking a template replaces LinearTemplate and rebuilds the dynamic material
				// rows for it.
				containedProperties.LinearTemplate = value.ContainedSelection;
				AddCustomBeamMaterialProperties();
			}
		}

		/// <summary>
		/// A fixed GUID, so every instance reports the same storage identity whatever its content.
		/// </summary>
		[Browsable(false)]
		public Guid SettingsID => new Guid("1B6E6AC2-1AAD-4d2f-AF6E-5D41340592DC");

		/// <summary>
		/// The scheme identity and name come straight from the contained properties. PropertyState
		/// changes and DisplayBeamSchemes edits therefore show up through this interface.
		/// </summary>
		Guid IPropertiesUsedInSchemedCommands.ID => containedProperties.SchemeID;

		string IPropertiesUsedInSchemedCommands.SchemeName {
			get {
				return containedProperties.SchemeUsed;
			}
			set {
				containedProperties.SchemeUsed = value;
			}
		}
	}

}
