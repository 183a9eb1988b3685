/*
 * Wraps a ParapetAttachmentInputProperties for a property grid. Each stored value is exposed as a
 * Distance, EnumPicker or YesNo with localized names, one shared category and ascending sort
 * hints. Getters build a fresh wrapper from the contained value, and setters write the unwrapped
 * value straight back, so the contained object holds all edited state. Constructors copy their
 * source into a new contained object rather than sharing it. The DynamicBrowsable attributes name
 * the private ShowBoxGutterWidth and ShowAttachmentJustification properties: the gutter width is
 * offered only while a box gutter is on, and the justification only while InputOnly is set.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.LocalizedStrings;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayParapetAttachmentInputProperties : DisplayPropertiesBase
	{
		/// <summary>
		/// Passed to every CategorySortHint below so that all these properties share one category.
		/// </summary>
		public const int ParapetAttchmentCategoryIndex = 45;
		[Browsable(false)]
		protected ParapetAttachmentInputProperties _containedProperties;

		// Used by ParapetAttachment wizard to display the attachment justification.
		private bool _inputOnly;

		public DisplayParapetAttachmentInputProperties()
		{
			_containedProperties = new ParapetAttachmentInputProperties();
		}

		public DisplayParapetAttachmentInputProperties(ParapetAttachmentInputProperties parapetInputProperties)
		{
			_containedProperties = new ParapetAttachmentInputProperties(parapetInputProperties);
		}

		/// <summary>
		/// InputOnly is not carried over, so the copy starts with it false and hides the
		/// justification.
		/// </summary>
		public DisplayParapetAttachmentInputProperties(DisplayParapetAttachmentInputProperties dispProps)
		{
			if (dispProps != null)
			{
				_containedProperties = new ParapetAttachmentInputProperties(dispProps.ContainedProperties);
			}
		}

		[SortHint(10)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.Parapet_Backspan)]
		[LocDescription(Strings.ID.Parapet_BackspanDescription)]
		public Distance DisplayBackspan
		{
			// The range passed to Distance runs from 0 to 3000 inches converted to internal units;
			// the parapet height below uses RoofDetailUtil.ParapetHeightMax instead.
			get { return new Distance(_containedProperties.Backspan, 0, UnitsFactory.DefaultInstance.DistanceToInternal(3000, 
				LengthUnits.Inches)); }
			set { _containedProperties.Backspan = value.Value; }
		}

		[SortHint(20)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.CADNailerWizard_ParapetHeight)]
		[LocDescription(Strings.ID.CADNailerWizard_ParapetHeightDescription)]
		public Distance DisplayParapetHeight
		{
			get { return new Distance(_containedProperties.VerticalMemberHeight, 0, RoofDetailUtil.ParapetHeightMax); }
			set { _containedProperties.VerticalMemberHeight = value.Value; }
		}

		[SortHint(30)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.CADNailerWizard_ParapetDropHeight)]
		[LocDescription(Strings.ID.CADNailerWizard_ParapetDropHeightDescription)]
		public Distance DisplayParapetDropHeight
		{
			get { return new Distance(_containedProperties.VerticalMemberDropHeight, 0, UnitsFactory.DefaultInstance.DistanceToInternal(1000, 
				LengthUnits.Inches)); }
			set { _containedProperties.VerticalMemberDropHeight = value.Value; }
		}
		  
		// this should show only in the parapet attachment details wizard
		// this should not be seen when used in the trusses level placement
		[SortHint(40)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.Parapet_AttachmentJustification)]
		[LocDescription(Strings.ID.Parapet_AttachmentJustificationDescription)]
		[DynamicBrowsable("ShowAttachmentJustification")]
		public EnumPicker DisplayParapetAttachmentJustification
		{
			get { return new EnumPicker(_containedProperties.Justification); }
			// CurrentData is cast back to AttachmentJustification, so the picker must hold that
			// enum, as the getter builds it.
			set { _containedProperties.Justification = (ParapetAttachmentInputProperties.AttachmentJustification) value.CurrentData; }
		}

		/// <summary>
		/// Hidden from the grid by Browsable(false), yet its value still decides through
		/// ShowBoxGutterWidth whether DisplayBoxGutterWidth is shown.
		/// </summary>
		[SortHint(50)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.CADNailerWizard_CreateBoxGutter)]
		[LocDescription(Strings.ID.CADNailerWizard_CreateBoxGutterDescription)]
		[Browsable(false)]
		public YesNo DisplayCreateBoxGutter
		{
			get { return new YesNo(_containedProperties.CreateBoxGutter); }
			set { _containedProperties.CreateBoxGutter = value.Value; }
		}

		[SortHint(60)]
		[CategorySortHint(Strings.ID.Category_BackSpan, DisplayParapetAttachmentInputProperties.ParapetAttchmentCategoryIndex)]
		[LocDisplayName(Strings.ID.CADNailerWizard_BoxGutterWidth)]
		[LocDescription(Strings.ID.CADNailerWizard_BoxGutterWidthDescription)]
		[DynamicBrowsable("ShowBoxGutterWidth")]
		public Distance DisplayBoxGutterWidth
		{
			get { return new Distance(_containedProperties.BoxGutterWidth, 0, 
				UnitsFactory.DefaultInstance.DistanceToInternal(1000, LengthUnits.Inches)); }
			set { _containedProperties.BoxGutterWidth = value.Value; }
		}

		[Browsable(false)]
		public bool InputOnly
		{
			get { return _inputOnly; }
			set { _inputOnly = value; }
		}
		[Browsable(false)]
		public ParapetAttachmentInputProperties ContainedProperties
		{
			get { return _containedProperties; }
			
		}

		/// <summary>
		/// These names match the strings in the DynamicBrowsable attributes above;
		/// ShowAttachmentJustification simply mirrors InputOnly.
		/// </summary>
		private bool ShowBoxGutterWidth { get { return _containedProperties.CreateBoxGutter;} }
		private bool ShowAttachmentJustification { get { return InputOnly; } }

		#region DisplayPropertiesBase Members

		[Browsable( false )]
		public override string DisplayPropertyName
		{
			// The name and the type name return the same localized string.
			get { return Strings.Text( Strings.ID.Parapet_ParapetConnection ); }
		}

		[Browsable( false )]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text( Strings.ID.Parapet_ParapetConnection ); }
		}

		/// <summary>
		/// Returns the live contained object, not a copy, so changes made through it show up in
		/// this wrapper.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		#endregion
	}
}
