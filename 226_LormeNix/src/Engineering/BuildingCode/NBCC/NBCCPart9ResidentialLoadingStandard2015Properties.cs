/*
 * Defines the residential loading standard for the 2015 code edition on the shared residential
 * base, and reports it as newer than the 2010 edition. It gives the edition, the standard type,
 * the 2015 location data provider, three allowed wind design methods and fixed importance factors.
 * Default setup runs the base first and then swaps a generic MWFRS or CC wind method for the 2015
 * variant. Copy builds a new instance through the protected copy constructor, and the base copies
 * the residential settings.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	[Serializable()]
	public class NBCCPart9ResidentialLoadingStandard2015Properties :
		NBCCPart9ResidentialLoadingStandardPropertiesBase
	{
		protected override LormeNix.Defaults.BuildingCode BuildingCode
		{
			get { return LormeNix.Defaults.BuildingCode.NBCC2015; }
		}

		/// <summary>
		/// Returns true here, unlike the 2005 and 2010 classes, which do not override it.
		/// </summary>
		public override bool IsBuildingCodeNewerThan2010
		{
			get { return true; }
		}

		public override LoadingStandardType LoadingStandard
		{
			get { return LoadingStandardType.NBCCResidential2015; }
		}

		#region Constructors
		public NBCCPart9ResidentialLoadingStandard2015Properties()
		{
		}

		/// <summary>
		/// Used by Copy; the residential fields are copied by the base constructor.
		/// </summary>
		protected NBCCPart9ResidentialLoadingStandard2015Properties(NBCCPart9ResidentialLoadingStandard2015Properties src)
			: base(src)
		{
		}

		/// <summary>
		/// Builds this edition from any NBCC properties; wind and piggyback dead loads are copied
		/// only when src is residential, and otherwise they are reset to defaults in the base.
		/// </summary>
		public NBCCPart9ResidentialLoadingStandard2015Properties(LoadingStandardPropertiesNBCC src)
			: base(src)
		{
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// These checks depend on the wind method the base defaults leave, so they must follow
			// base.InitializeDefaultValues; a method that neither check accepts stays unchanged.
			if (this.IsWindMethodMWFRS())
			{
				this.WindDesignMethod = WindDesignMethodCA.NBCC2015MWFRS;
			}
			else if (this.IsWindMethodCC())
			{
				this.WindDesignMethod = WindDesignMethodCA.NBCC2015CC;
			}
		}
		#endregion

		#region Serializable constructor
		protected NBCCPart9ResidentialLoadingStandard2015Properties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Each read allocates a new array, so callers cannot change the allowed set through the
		/// result.
		/// </summary>
		public override WindDesignMethodCA[] AllowedWindDesignMethods
		{
			get
			{
				return new WindDesignMethodCA[]
		 				{
							WindDesignMethodCA.NBCC2015CC, 
							WindDesignMethodCA.NBCC2015MWFRS, 
							WindDesignMethodCA.UserDefined	
						};
			}
		}


		internal override LocationDataProvider LocationDataProvider
		{
			get
			{
				return LocationDataProviderNBCC2015.Instance;
			}
		}

		#endregion

		#region Methods
		public override LoadingStandardProperties Copy()
		{
			return new NBCCPart9ResidentialLoadingStandard2015Properties(this);
		}
		#endregion

		/// <summary>
		/// The wind deflection factor is 0.75; all other factors here are 1.0.
		/// </summary>
		public override double ImportanceWindDefl
		{
			get { return 0.75; }
		}

		public override double ImportanceSnowDefl
		{
			get { return 1.0; }
		}

		public override double ImportanceSeismicDefl
		{
			get { return 1.0; }
		}

		public override double ImportanceLiveDefl
		{
			get { return 1.0; }
		}

		public override double ImportanceWindStr
		{
			get { return 1.0; }
		}

		public override double ImportanceSnowStr
		{
			get { return 1.0; }
		}

		public override double ImportanceSeismicStr
		{
			get { return 1.0; }
		}

		public override double ImportanceLiveStr
		{
			get { return 1.0; }
		}
	}
}
