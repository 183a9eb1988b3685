/*
 * Property-grid view of beam properties for an import setting. It holds its own BeamProperties,
 * either a copy of the one passed or a new one on null, and exposes material, ply, a material
 * summary and a yes/no flag. ContainedProperties reads through GetBaseProperties, so every editor
 * acts on that held instance. Material and Ply appear only when the ViewProperties setting
 * DisplayIndividualMaterialProperties allows it, and both write a DesignMaterialSelection into the
 * same Material field; RefreshProperties.Repaint redraws the grid so the other editors show the
 * change. Material2Display, the default property, rewrites Material with the current ply count
 * whenever it is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;

using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	[DefaultProperty("Material2Display")]
	public class DisplayImportBDXBeamProperties : DisplayPropertiesBase
	{
		private BeamProperties containedProperties					= null;
		private bool alwaysUseBeamProps = false;

		[Browsable(false)]
		public BeamProperties ContainedProperties
		{
			get
			{
				return GetBaseProperties() as BeamProperties;
			}
		}

		public DisplayImportBDXBeamProperties()
		{

			containedProperties = new BeamProperties();
		}

		/// <summary>
		/// A null argument yields a default BeamProperties; otherwise the grid edits a copy made by
		/// the copy constructor.
		/// </summary>
		public DisplayImportBDXBeamProperties( BeamProperties props )
		{
			if( props == null )
				containedProperties						= new BeamProperties();
			else
				containedProperties						= new BeamProperties( props );
		}

		public override PropertiesBase GetBaseProperties()
		{
			return containedProperties;
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.IPC_BeamImportSetting);
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return Strings.Text(Strings.ID.IPC_BeamImportSetting);
			}
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		[BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.IPC_BeamProperties,(ushort)CategoryOrder.General)]
		[SortHint( (ushort)2 )]
		[LocDisplayName(Strings.ID.IPC_BeamMaterial)]
		[LocDescription(Strings.ID.IPC_BeamMaterialDesc)]
		public MaterialPicker Material
		{
			get
			{
				return new MaterialPicker(ContainedProperties.Material, this.FacilityAccessor);
			}

			set
			{
				ContainedProperties.Material					= value.DesignMaterialSelection;
			}
		}

		[BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CategorySortHint(Strings.ID.IPC_BeamProperties, (ushort)CategoryOrder.General)]
		[SortHint((ushort)4)]
		[LocDisplayName(Strings.ID.IPC_Ply)]
		[LocDescription(Strings.ID.IPC_PlyOverrideDesc)]
		public PlyPicker Ply
		{
			get
			{
				return new PlyPicker(ContainedProperties.Material);
			}

			set
			{
				ContainedProperties.Material = value.DesignMaterialSelection;
			}
		}

		[RefreshProperties( RefreshProperties.Repaint )]
		[CategorySortHint(Strings.ID.IPC_BeamProperties,(ushort)CategoryOrder.General)]
		[SortHint( (ushort)1 )]
		[LocDisplayName(Strings.ID.IPC_Material)]
		[LocDescription(Strings.ID.IPC_MaterialSummary)]
		public DisplayDesignMaterialSelection Material2Display
		{
			get
			{
				// Reading has a side effect: Material is replaced by a copy carrying the current
				// Plies count, so the summary matches the ply setting. The as cast gives null if
				// the copy is not a DesignMaterialSelection.
				ContainedProperties.Material					= ContainedProperties.Material.Copy_SetPlies( ContainedProperties.Plies ) as DesignMaterialSelection;
				return new DisplayDesignMaterialSelection( ContainedProperties.Material, DisplayDesignMaterialSelection.MaterialSelectionDisplayType.MaterialWithSpecies, this.FacilityAccessor );
			}

			set
			{
				ContainedProperties.Material					= value.ContainedSelection;
			}
		}

		[SortHint((ushort)7)]
		[CategorySortHint(Strings.ID.IPC_BeamProperties, (ushort)CategoryOrder.General)]
		[LocDisplayName(Strings.ID.IPC_AlwaysUseBeamProps)]
		[LocDescription(Strings.ID.IPC_AlwaysUseBeamPropsDesc)]
		public LormeNix.DisplayProperties.YesNo DisplayAlwaysUseBeamProps
		{
			get
			{
				return new LormeNix.DisplayProperties.YesNo(alwaysUseBeamProps);
			}
			set
			{
				// The flag lives only in this display object; it is not written to the contained
				// BeamProperties.
				alwaysUseBeamProps = value.Value;
			}
		}
	}
}
