/*
 * Presents one truss member's material and analysis choice as an editable property-grid row under
 * a parent per-truss-type display object. The row's category, name and description come from this
 * item's own string properties through the dynamic attributes. Reads go through the parent's
 * contained properties each time, and writes are passed back to the parent, so the item holds no
 * material state of its own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	internal class DisplayTrussMaterialMemberItem : DisplayPropertiesBase
	{
		private DisplayTrussTypeMaterialProperties parentDisplayProps;

		private LormeNix.EntityTypes.EntityTypeMember trussMemberType;

		private string trussTypeCategory;

		private string trussMemberName;

		private string descriptionText;

		[Browsable(false)]
		public DisplayTrussTypeMaterialProperties ParentDisplayProps => parentDisplayProps;

		[Browsable(false)]
		public LormeNix.EntityTypes.EntityTypeMember TrussMemberType => trussMemberType;

		[Browsable(false)]
		public string TrussTypeCategory => trussTypeCategory;

		[Browsable(false)]
		public string TrussMemberName => trussMemberName;

		[Browsable(false)]
		public string DescriptionText
		{
			get
			{
				return descriptionText;
			}
			set
			{
				descriptionText = value;
			}
		}

		/// <summary>
		/// These attribute arguments are the names of this class's properties, so renaming
		/// TrussTypeCategory, TrussMemberName or DescriptionText means changing these strings too.
		/// </summary>
		[DynamicCategory("TrussTypeCategory")]
		[DynamicDisplayName("TrussMemberName")]
		[DynamicDescription("DescriptionText")]
		public DisplayAnalysisMaterialSelection MaterialSelection
		{
			get
			{
				// A new wrapper is built on every read from the parent's current properties, so a
				// value set through the setter shows up on the next get.
				MaterialSelectionBase currentMemberMaterial = parentDisplayProps.ContainedProperties.GetSelectedMaterialForMemberType(TrussMemberType);
				MaterialAnalysisInfo analysisInfo = parentDisplayProps.ContainedProperties.GetSelectedAnalysisForMemberType(TrussMemberType);
				return new DisplayAnalysisMaterialSelection(Daldaren.Shared.UnitsFactory.DefaultInstance, analysisInfo, currentMemberMaterial, base.FacilityAccessor);
			}
			set
			{
				// The parent swaps in a new properties object; trussMemberType selects which
				// member's material and analysis change.
				parentDisplayProps.UpdateTrussTypeMaterialProperties(trussMemberType, value.MaterialSelection, value.AnalysisInfo);
			}
		}

		public DisplayTrussMaterialMemberItem(string typeCategory, string memberTypeName, DisplayTrussTypeMaterialProperties parentProps, LormeNix.EntityTypes.EntityTypeMember trussMemberType)
		{
			trussTypeCategory = typeCategory;
			trussMemberName = memberTypeName;
			this.trussMemberType = trussMemberType;
			parentDisplayProps = parentProps;
			// The description is built once here from the joined type and member text; only the
			// DescriptionText setter changes it afterwards.
			string joinedTrussTypeAndMemberDisplayText = DisplayTrussTypeMaterialProperties.GetJoinedTrussTypeAndMemberDisplayText(typeCategory, memberTypeName);
			descriptionText = string.Format(Strings.Text(Strings.ID.SettingMemberDescTemplate), joinedTrussTypeAndMemberDisplayText);
		}

		[Browsable(false)]
		public override string DisplayPropertyName => TrussMemberName;

		[Browsable(false)]
		public override string DisplayPropertyTypeName => GetType().ToString();

		public override PropertiesBase GetBaseProperties()
		{
			// Returns null because the underlying data belongs to the parent's contained
			// properties, not to this item.
			return null;
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("junctionTemplates.member.ico");
		}
	}
}
