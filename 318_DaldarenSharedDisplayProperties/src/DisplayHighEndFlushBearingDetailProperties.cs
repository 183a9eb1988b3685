/*
 * Defines the high-end flush-bearing detail model and the concrete display wrapper for
 * DisplayFlushBearingDetailProperties. The wrapper creates or copies a model, then calls
 * SetupCompositeProperties. Because the model is not of the low-end type, no box gutter child is
 * built outside CompanyTruss, and BoxGutterProperties stays null. Under CompanyTruss an end-detail
 * child is still added.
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
	public class HighEndFlushBearingDetailProperties : FlushBearingDetailProperties
	{
		public HighEndFlushBearingDetailProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Does not call InitializeDefaultValues itself. A blank end detail is created and then
		/// replaced with one filled from the data and ribbon block material.
		/// </summary>
		public HighEndFlushBearingDetailProperties( IRoofPosiStrutFlushDetailData data, Daldaren.Materials.NonDesignMaterialSelection ribbonBlockMaterial )
		{
			EndDetailProps = EndDetailProperties.New();
			EndDetailProps = EndDetailProperties.New_FromBottomChordEndInterface( EndDetailProps, data, ribbonBlockMaterial );
		}

		public HighEndFlushBearingDetailProperties( HighEndFlushBearingDetailProperties src )
			: base( src )
		{
		}

		public override IRoofTrussDetailProperty Copy()
		{
			return new HighEndFlushBearingDetailProperties( this );
		}

		/// <summary>
		/// The type check runs first, so a different flush-bearing subclass never compares equal,
		/// even with matching base values.
		/// </summary>
		private protected override bool SameProperties( FlushBearingDetailProperties other )
		{
			return other is HighEndFlushBearingDetailProperties && base.SameProperties( other );
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
		}

		protected HighEndFlushBearingDetailProperties( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}
	}

	[System.Serializable()]
	public class DisplayHighEndFlushBearingDetailProperties : DisplayFlushBearingDetailProperties
	{
		[Browsable(false )]
		public HighEndFlushBearingDetailProperties ContainedProperties
		{
			get { return containedProperties as HighEndFlushBearingDetailProperties; }
			set { containedProperties = value; }
		}

		public DisplayHighEndFlushBearingDetailProperties()
		{
			// Order matters here: SetupCompositeProperties reads containedProperties, so the model
			// is assigned first.
			containedProperties = new HighEndFlushBearingDetailProperties();
			SetupCompositeProperties();
		}
		public DisplayHighEndFlushBearingDetailProperties( DisplayHighEndFlushBearingDetailProperties dispProps )
		{
			// Wraps a copy of the source's model rather than the source's own instance.
			containedProperties = new HighEndFlushBearingDetailProperties( dispProps.ContainedProperties );
			SetupCompositeProperties();
		}
		public DisplayHighEndFlushBearingDetailProperties( HighEndFlushBearingDetailProperties props )
		{
			containedProperties = new HighEndFlushBearingDetailProperties( props );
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
				return Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPtrdPossitrussbearingstyledetailproperties );
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// ViewedAsProperties chooses between the properties text and the detail text.
				return this.ViewedAsProperties ? Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPtrdPossitrussbearingstyledetailproperties ) : Daldaren.LocalizedStrings.Strings.Text( Daldaren.LocalizedStrings.Strings.ID.MSGPtrdPossitrussbearingstyledetaildetail );
			}
		}

		[Browsable( false )]
		public override Daldaren.LocalizedStrings.Strings.ID CategoryName
		{
			get { return Daldaren.LocalizedStrings.Strings.ID.MSGPtrdPossitrussbearingstyledetailproperties; }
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
			// A fixed settings id, parsed from the same string on every call.
			get { return new Guid( "A573ACDC-9641-4940-B3C1-167EDC9EC182" ); }
		}
	}
}
