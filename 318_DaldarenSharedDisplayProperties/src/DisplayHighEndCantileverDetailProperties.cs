/*
 * Defines the high-end cantilever detail model and the display wrapper that shows it. The model
 * adds only copying, type-aware comparison and deserialization to CantileverDetailProperties. The
 * wrapper creates or copies a model, then calls SetupCompositeProperties. It also supplies the
 * names, category, sort hint, setting category and settings id its base requires.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Foundation.Units;

namespace Daldaren.Shared.DisplayProperties
{
	[System.Serializable()]
	public class HighEndCantileverDetailProperties : CantileverDetailProperties
	{
		public HighEndCantileverDetailProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// All setup from the data and ribbon block material is done by the base constructor.
		/// </summary>
		public HighEndCantileverDetailProperties( IRoofPosiStrutCantileverDetailData data, Daldaren.Materials.NonDesignMaterialSelection ribbonBlockMaterial )
			: base( data, ribbonBlockMaterial )
		{
		}

		public HighEndCantileverDetailProperties( HighEndCantileverDetailProperties src )
			: base( src )
		{
		}

		public override IRoofTrussDetailProperty Copy()
		{
			return new HighEndCantileverDetailProperties( this );
		}

		/// <summary>
		/// The type check runs first, so only another high-end cantilever model with equal base
		/// values compares equal.
		/// </summary>
		private protected override bool SameProperties( CantileverDetailProperties other )
		{
			return other is HighEndCantileverDetailProperties && base.SameProperties( other );
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
		}

		protected HighEndCantileverDetailProperties( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}

	[System.Serializable()]
	public class DisplayHighEndCantileverDetailProperties : DisplayCantileverDetailProperties
	{
		[Browsable(false )]
		public HighEndCantileverDetailProperties ContainedProperties
		{
			// The as-cast returns null if containedProperties holds a different detail type.
			get { return containedProperties as HighEndCantileverDetailProperties; }
			set { containedProperties = value; }
		}

		public DisplayHighEndCantileverDetailProperties()
		{
			// The contained object must be set before SetupCompositeProperties, which builds from
			// it.
			containedProperties = new HighEndCantileverDetailProperties();
			SetupCompositeProperties();
		}
		public DisplayHighEndCantileverDetailProperties( DisplayHighEndCantileverDetailProperties dispProps )
		{
			// Copies the source wrapper's model, so the two wrappers do not share data.
			containedProperties = new HighEndCantileverDetailProperties( dispProps.ContainedProperties );
			SetupCompositeProperties();
		}
		public DisplayHighEndCantileverDetailProperties( HighEndCantileverDetailProperties props )
		{
			containedProperties = new HighEndCantileverDetailProperties( props );
			SetupCompositeProperties();
		}

		[Browsable( false )]
		public override IRoofTrussDetailProperty ContainedDetailProperties
		{
			get { return ContainedProperties; }
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPpdpPossitrusspitchbreakdetailproperties );
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// ViewedAsProperties picks the properties text; otherwise the detail text is
				// shown.
				return this.ViewedAsProperties ? Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPpdpPossitrusspitchbreakdetailproperties )
					: Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPpdpPossitrusspitchbreakdetaildetail );
			}
		}

		[Browsable( false )]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get { return Daldaren.LocalizedStrings.Strings.ID.MSGPpdpPossitrusspitchbreakdetailproperties; }
		}

		[Browsable( false )]
		public override int CategorySortHint
		{
			get { return 1; }
		}

		public override SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.PosiStrutHighEndDetail; }
		}

		[Browsable( false )]
		public override Guid SettingsID
		{
			// A fixed id, rebuilt from the same string on every call.
			get { return new Guid( "B7DF723E-E0DB-430e-868E-AF90AACF3A80" ); }
		}
	}
}
