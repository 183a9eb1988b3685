/*
 * Defines the residential loading standard for the 2020 code edition on the shared residential
 * base. Besides the edition, the standard type, the 2020 location data provider, the allowed wind
 * methods and the importance factors, it keeps its own storage for the roof top and bottom chord
 * dead loads. It also sets its own dead load defaults and turns off roof truss and beam moving
 * loads. InitializeDefaultValues first runs the base defaults, then these edition-specific
 * defaults, and then maps a generic MWFRS or CC wind method to its 2020 variant, so the 2020 dead
 * loads replace the base ones.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	[Serializable]
	public class NBCCPart9ResidentialLoadingStandard2020Properties :
		NBCCPart9ResidentialLoadingStandardPropertiesBase
	{
		protected override LormeNix.Defaults.BuildingCode BuildingCode
		{
			get { return LormeNix.Defaults.BuildingCode.NBCC2020; }
		}

		/// <summary>
		/// Returns true, so this edition is treated as newer than 2010, as the 2015 class is.
		/// </summary>
		public override bool IsBuildingCodeNewerThan2010
		{
			get { return true; }
		}

		public override LoadingStandardType LoadingStandard
		{
			get { return LoadingStandardType.NBCCResidential2020; }
		}

		#region Constructors
		public NBCCPart9ResidentialLoadingStandard2020Properties()
		{
		}

		/// <summary>
		/// Called by Copy; the body is empty, so anything copied comes from the base constructors.
		/// </summary>
		protected NBCCPart9ResidentialLoadingStandard2020Properties(NBCCPart9ResidentialLoadingStandard2020Properties src)
			: base(src)
		{
		}

		public NBCCPart9ResidentialLoadingStandard2020Properties(LoadingStandardPropertiesNBCC src)
			: base(src)
		{
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// This call must follow base.InitializeDefaultValues. The base sets the roof top chord
			// to 3.0 psf and the bottom chord to 7.0 psf, and this call then overwrites them with
			// 5.2 and 7.3 psf. Reversing the order would restore the base values.
			this.InitializeLoadingStandardSpecificDefaults();
			
			// The wind method left by the base is mapped to its 2020 form; a method that neither
			// check accepts is kept.
			if (this.IsWindMethodMWFRS())
			{
				this.WindDesignMethod = WindDesignMethodCA.NBCC2020MWFRS;
			}
			else if (this.IsWindMethodCC())
			{
				this.WindDesignMethod = WindDesignMethodCA.NBCC2020CC;
			}
		}
		#endregion

		#region Serializable constructor
		protected NBCCPart9ResidentialLoadingStandard2020Properties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// A new array is created on each read, so changes made by a caller do not persist.
		/// </summary>
		public override WindDesignMethodCA[] AllowedWindDesignMethods
		{
			get
			{
				return new WindDesignMethodCA[]
		 				{
							WindDesignMethodCA.NBCC2020CC, 
							WindDesignMethodCA.NBCC2020MWFRS, 
							WindDesignMethodCA.UserDefined	
						};
			}
		}


		internal override LocationDataProvider LocationDataProvider
		{
			get
			{
				return LocationDataProviderNBCC2020.Instance;
			}
		}

		#endregion

		#region Methods
		public override LoadingStandardProperties Copy()
		{
			return new NBCCPart9ResidentialLoadingStandard2020Properties(this);
		}
		#endregion

		/// <summary>
		/// Wind deflection is 0.75; the other factors are 1.0.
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


		/// <summary>
		/// Backs RoofTopChordDeadLoad for this edition instead of the inherited storage; any code
		/// that reads the virtual property gets this field.
		/// </summary>
		private double _roofTopChordDeadLoad;
		public override double RoofTopChordDeadLoad
		{
			get
			{
				return _roofTopChordDeadLoad;
			}

			set
			{
				this._roofTopChordDeadLoad = value;
			}
		}

		/// <summary>
		/// Backs RoofBottomChordDeadLoad for this edition, in the same way as the top chord field.
		/// </summary>
		private double _roofBottomChordDeadLoad;
		public override double RoofBottomChordDeadLoad
		{
			get
			{
				return this._roofBottomChordDeadLoad;
			}

			set
			{
				this._roofBottomChordDeadLoad = value;
			}
		}

		public override void InitializeLoadingStandardSpecificDefaults()
		{
			// Values are given in psf and converted to internal units as float, then widened to
			// double where the property is double.
			this.RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.FloorTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.PoundsPerSquareFeet);
			this.FloorBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
			// Moving loads on roof trusses and roof beams are switched off by default for this
			// edition.
			this.ConsiderRoofTrussMovingLoad = false; 
			this.ConsiderRoofBeamMovingLoad = false;
		}
	}
}
