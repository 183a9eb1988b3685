using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

#pragma warning disable 1591
namespace Daldaren.Shared.DisplayProperties
{
	#region enum

	/// <summary>
	/// The numeric values are fixed explicitly; renumbering changes what stored integers map to.
	/// </summary>
	public enum BeamBuildType
	{
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamBuildTypeGeneric)]
		Generic = 0,

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamBuildTypeMaterial)]
		Material = 1,

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamBuildTypeCustom)]
		CustomBeam = 2,
		// Part 186: a steel beam (its costing lists no main member row for it).
		Steel = 3
	}

	public enum BeamLabelingTemplate
	{
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamLabelingTemplateDefault)] 
		TypicalBeam = 0,

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamLabelingTemplateBeamFlushDropped)]
		BeamFlushDropped = 1
	}

	public enum BeamMethod
	{
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamMethodLineSelection)]
		LineSelection = 0,

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.BeamMethodPointSelection)] 
		PointSelection = 1
	}

	#endregion enum

	/// <summary>
	/// Only the picker is browsable; the backing list and node are hidden from the grid.
	/// </summary>
	public class DisplayGenericCappingPlateCommandProperties : DisplayPropertiesBase
	{
		#region Member Variables

		private StringPickerNode entityAboveBeam;
		private StringPickerNodeCollection validEntitesAboveBeam = new StringPickerNodeCollection();

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the valid entites above beam.
		/// </summary>
		/// <value>The valid entites above beam.</value> 
		[Browsable(false)]
		public LormeNix.DisplayProperties.StringPickerNodeCollection ValidEntitesAboveBeam
		{
			get { return validEntitesAboveBeam; }
			set { validEntitesAboveBeam = value; }
		}

		/// <summary>
		/// Gets or sets the entity above beam.
		/// </summary>
		/// <value>The entity above beam.</value>
		[Browsable(false)]
		public LormeNix.DisplayProperties.StringPickerNode EntityAboveBeam
		{
			get { return entityAboveBeam; }
			set { entityAboveBeam = value; }
		}

		/// <summary>
		/// Gets or sets the picker for the entity above beam.
		/// </summary>
		/// <value>The display entities above beam.</value>
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CommandEntityAboveBeam)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.CommandEntityAboveBeamDescription)]
		public LormeNix.DisplayProperties.StringPicker DisplayEntitiesAboveBeam
		{
			get
			{
				// An empty list is seeded with a single "(None)" node that also becomes the
				// current selection, so the picker always has at least one entry and a non-null
				// default; once the list has entries this never runs again.
				if (ValidEntitesAboveBeam.Count == 0)
				{
					EntityAboveBeam = new StringPickerNode("(None)", this);
					ValidEntitesAboveBeam.Add(EntityAboveBeam);
				}

				// A new picker is built on every read, wrapping the shared collection and current
				// node rather than holding its own state.
				return new StringPicker(ValidEntitesAboveBeam, EntityAboveBeam);
			}
			// A selection that is not a StringPickerNode leaves EntityAboveBeam null, and a null
			// value throws.
			set { EntityAboveBeam = value.CurrentData as StringPickerNode; }
		}

		/// <summary>
		/// This overridden property is required to keep the Command Line a proper friendly name.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return "EntitiesAboveBeam"; }
		}

		/// <summary>
		/// This overridden property is required to keep the Command Line a proper friendly name.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return "EntitiesAboveBeam"; }
		}

		#endregion Properties
	}
}
#pragma warning restore 1591
