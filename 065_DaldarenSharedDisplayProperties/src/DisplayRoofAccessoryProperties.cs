/*
 * Exposes a RoofAccessoryProperties object to a property grid as orientation, justification and
 * material pickers. Each getter builds a new picker from the wrapped value, and each setter writes
 * the picked value back. GetBaseProperties returns the wrapped object, which is null when the copy
 * constructor was given null.
 */
using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Geometry;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.DisplayProperties;


namespace Daldaren.Shared.DisplayProperties
{
	#region serialization readme
	[Serializable]
	#endregion
	public class DisplayRoofAccessoryProperties : DisplayPropertiesBase
	{
		private RoofAccessoryProperties containedProperties;

		[Browsable(false)]
		public RoofAccessoryProperties ContainedProperties
		{
			get
			{
				return containedProperties; 
			}
		}

		/// <summary>
		/// Default Constructor
		/// </summary>
		public DisplayRoofAccessoryProperties()
		{
			containedProperties = new RoofAccessoryProperties();
		}

		/// <summary>
		/// New copy of DisplayRoofAccessoryProperties
		/// </summary>
		/// <param name="props">RoofAccessoryProperties to copy</param>
		public DisplayRoofAccessoryProperties(RoofAccessoryProperties props)
		{
			// A null source leaves the wrapper empty, so ContainedProperties and GetBaseProperties
			// return null, and the picker properties would dereference null.
			if (props == null)
			{
				containedProperties = null;
				return;
			}

			// The source is passed to the RoofAccessoryProperties copy constructor, and the result
			// is what this wrapper edits.
			containedProperties = new RoofAccessoryProperties(props);
		}

		/// <summary>
		/// Orientation of /|/ or \|\
		/// </summary>
		[SortHint((ushort)1)]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[CategorySortHint(UIStrings.CategoryGeneral, 1)]
        [LocDisplayName(UIStrings.TiledLayoutPattern)]
		[LocDescription(UIStrings.TiledLayoutPatternDescription)]
		public EnumPicker DisplayOrientation
		{
			get
			{
				return new EnumPicker(ContainedProperties.Orientation);
			}
			set
			{
				// The picker's CurrentData is cast back to RoofAccessoryDirection.
				ContainedProperties.Orientation = (RoofAccessoryDirection)((StringPicker)value).CurrentData;
			}
		}

		/// <summary>
		/// Justification of L or |
		/// </summary>
		[SortHint((ushort)2)]
		[CategorySortHint(UIStrings.CategoryGeneral, 1)]
        [LocDisplayName(UIStrings.TiledLayoutJustify)]
        [LocDescription(UIStrings.TiledLayoutJustifyDescription)]
		public GeneralObjectReferenceSide DisplayJustification
		{
			get
			{
				// The justification passes through the side picker as its integer value. The
				// setter reads the chosen edge's EnumValue and casts it back to
				// RoofAccessoryJustification.
				return new GeneralObjectReferenceSide((int)ContainedProperties.Justification);
			}
			set
			{
				ContainedProperties.Justification = (RoofAccessoryJustification)((EdgeJustificationBase)value).CurrentEdge.EnumValue;
			}
		}

		/// <summary>
		/// Material to use in placing the accessory
		/// </summary>
		[SortHint((ushort)3)]
        [CategorySortHint(UIStrings.CategoryGeneral, 1)]
        [LocDisplayName(UIStrings.TiledLayoutMaterial)]
		[LocDescription(UIStrings.TiledLayoutMaterialDescription)]
		public DisplayNonDesignMaterial DisplayAccessoryMaterialList
		{
			get 
			{ 
				// The picker is built from the current material selection and FacilityAccessor.
				// The setter stores whatever MaterialSelection the edited picker holds.
				return new DisplayNonDesignMaterial(ContainedProperties.RoofAccessoryMaterial, FacilityAccessor); 
			}
			set
			{
				ContainedProperties.RoofAccessoryMaterial = value.MaterialSelection;
			}
		}

		#region Overridden DisplayPropertiesBase methods
		/// <summary>
		/// Gets the base properties from these properties (ContainedProperties)
		/// </summary>
		/// <returns>Returns a RoofAccessoryProperties</returns>
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return ContainedProperties;
		}

		/// <summary>
		/// Display name
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.TiledLayoutCommand);
			}
		}

		/// <summary>
		/// Display type name
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.TiledLayoutCommandType);
			}
		}
		#endregion
	}
}
