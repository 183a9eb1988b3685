using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.Engineering.BuildingCode.IBC;

namespace LormeNix.Engineering.BuildingCode.EOR
{
	/// <summary>
	/// Engineer-of-record design inputs for one building. Every field is saved through
	/// SerializationHelper, so renaming or removing a field changes what older saved files can
	/// restore.
	/// </summary>
	[ Serializable ]
	public class EORProperties : IEORProperties, ISerializable
	{
		#region Constants

		/// <summary>
		/// Raise this whenever a load-time upgrade step is added. Files saved before 1002 get their
		/// topographic factor clamped when they are loaded.
		/// </summary>
		private static short currentSerializationVersion = 1002;
		/// <summary>
		/// Each instance starts at the current version, so the number written on save is the format
		/// it was built under.
		/// </summary>
		private short serializationVersion = currentSerializationVersion;

		#endregion Constants

		#region Fields

		private float allowableSeismicDrift;
		private int allowableWindDrift;
		private AnalysisMethodCategory analysisMethod;
		private float bearingStressFRTReductionFactor;
		private SeismicDesignCategory calculatedSeismicDesignCategory;
		private float compressiveStressFRTReductionFactor;
		private float dampedSpectralAccelerationSa;
		private float dampingRatioBeta;
		private DefaultCompressionPostWidthCategory defaultCompressionPostWidth;
		private float deflectionAmplificationFactorCdx;
		private float deflectionAmplificationFactorCdy;
		private float designSpectralResponseSds;
		private float designSpectralResponseSd1;
		private float fundamentalNaturalFrequencyOfStructureNx;
		private float fundamentalNaturalFrequencyOfStructureNy;
		private float fundamentalPeriodOfStructureTx;
		private float fundamentalPeriodOfStructureTy;
		private bool groundMotionHazardAnalysis;
		private float heightOfPodium;
		/// <summary>
		/// This list and verticalIrregularities are never null after construction or copying, so
		/// callers may enumerate them without a null check.
		/// </summary>
		private List<string> horizontalIrregularities;
		private int longPeriodTransitionPeriodTl;
		private float mappedSpectralResponseSs;
		private float mappedSpectralResponseS1;
		private float overstrengthFactorOmegax;
		private float overstrengthFactorOmegay;
		private float parapetHeight;
		private float redundancyFactorRhox;
		private float redundancyFactorRhoy;
		private float responseModificationFactorRx;
		private float responseModificationFactorRy;
		private SeismicDesignCategoryOverrideCategory seismicDesignCategoryOverride;
		private float serviceWindSpeed;
		private SiteClassCategory siteClass;
		private float spectralResponseAccelerationSms;
		private float spectralResponseAccelerationSm1;
		private SpectrumTypeCategory spectrumType;
		private TerminatedEndConditionCategory terminatedEndCondition;
		private float topographicFactorKzt;
		private bool useApproximateNaturalPeriod;
		private List<string> verticalIrregularities;
		private WindDriftRecurrenceCategory windDriftRecurrence;
		private ConstructionType constructionType;
		private int heightOfPodiumLevels;
		private float latitude;
		private float longitude;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Every input starts at its design default, and both irregularity lists start empty.
		/// </summary>
		public EORProperties()
		{
			Initialize();
		}

		/// <summary>
		/// Writes every field through the helper, including serializationVersion. The deserializing
		/// constructor reads that version back to decide which upgrades to apply.
		/// </summary>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}

		/// <summary>
		/// Deep-copies both irregularity lists, so editing the copy's lists never changes the
		/// source. A null list in the source becomes an empty list.
		/// </summary>
		public EORProperties( EORProperties source )
		{
			AllowableSeismicDrift = source.AllowableSeismicDrift;
			AllowableWindDrift = source.AllowableWindDrift;
			// CalculatedSeismicDesignCategory is not copied, so a copy keeps that enum's default
			// until the base load calculation sets it again.
			AnalysisMethod = source.AnalysisMethod;

			BearingStressFRTReductionFactor = source.BearingStressFRTReductionFactor;
			CompressiveStressFRTReductionFactor = source.CompressiveStressFRTReductionFactor;

			DampedSpectralAccelerationSa = source.DampedSpectralAccelerationSa;
			DampingRatioBeta = source.DampingRatioBeta;

			DefaultCompressionPostWidth = source.DefaultCompressionPostWidth;

			DeflectionAmplificationFactorCdx = source.DeflectionAmplificationFactorCdx;
			DeflectionAmplificationFactorCdy = source.DeflectionAmplificationFactorCdy;

			DesignSpectralResponseSds = source.DesignSpectralResponseSds;
			DesignSpectralResponseSd1 = source.DesignSpectralResponseSd1;

			FundamentalNaturalFrequencyOfStructureNx = source.FundamentalNaturalFrequencyOfStructureNx;
			FundamentalNaturalFrequencyOfStructureNy = source.FundamentalNaturalFrequencyOfStructureNy;
			FundamentalPeriodOfStructureTx = source.FundamentalPeriodOfStructureTx;
			FundamentalPeriodOfStructureTy = source.FundamentalPeriodOfStructureTy;

			GroundMotionHazardAnalysis = source.GroundMotionHazardAnalysis;

			HeightOfPodium = source.HeightOfPodium;
			if( source.HorizontalIrregularities == null )
			{
				HorizontalIrregularities = new List<string>();
			}
			else
			{
				HorizontalIrregularities = new List<string>( source.HorizontalIrregularities );
			}

			LongPeriodTransitionPeriodTl = source.LongPeriodTransitionPeriodTl;
			MappedSpectralResponseSs = source.MappedSpectralResponseSs;
			MappedSpectralResponseS1 = source.MappedSpectralResponseS1;

			OverstrengthFactorOmegax = source.OverstrengthFactorOmegax;
			OverstrengthFactorOmegay = source.OverstrengthFactorOmegay;

			ParapetHeight = source.ParapetHeight;

			RedundancyFactorRhox = source.RedundancyFactorRhox;
			RedundancyFactorRhoy = source.RedundancyFactorRhoy;
			ResponseModificationFactorRx = source.ResponseModificationFactorRx;
			ResponseModificationFactorRy = source.ResponseModificationFactorRy;

			SeismicDesignCategoryOverride = source.SeismicDesignCategoryOverride;

			ServiceWindSpeed = source.ServiceWindSpeed;

			SiteClass = source.SiteClass;

			SpectrumType = source.SpectrumType;
			SpectralResponseAccelerationSms = source.SpectralResponseAccelerationSms;
			SpectralResponseAccelerationSm1 = source.SpectralResponseAccelerationSm1;

			TerminatedEndCondition = source.TerminatedEndCondition;
			TopographicFactorKzt = source.TopographicFactorKzt;
			UseApproximateNaturalPeriod = source.UseApproximateNaturalPeriod;

			if( source.VerticalIrregularities == null )
			{
				VerticalIrregularities = new List<string>();
			}
			else
			{
				VerticalIrregularities = new List<string>( source.VerticalIrregularities );
			}

			WindDriftRecurrence = source.WindDriftRecurrence;
			ConstructionType = source.ConstructionType;

			HeightOfPodiumLevels = source.HeightOfPodiumLevels;

			Latitude	= source.Latitude;
			Longitude	= source.Longitude;
		}

		#endregion Constructors

		#region Serialization Constructor

		/// <summary>
		/// Fields are restored first and then upgraded. A file written without a
		/// serializationVersion entry skips the upgrade and keeps its stored values as they are.
		/// </summary>
		protected EORProperties( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.SetFields( this, info, context );
			if( SerializationHelper.ContainsName( info, "serializationVersion" ) )
			{
				int version = info.GetInt32( "serializationVersion" );
				// The second test keeps the clamp tied to files older than 1002 even after the
				// current version is raised.
				if( (version < currentSerializationVersion) && (version < 1002) )
				{
					// The clamp applies only when the file actually stored a Kzt. Otherwise the
					// field is left as the helper set it.
					if( SerializationHelper.ContainsName( info, "topographicFactorKzt" ) )
					{
						// Stored factors are kept within 1.0 to 3.0. For example, 0.85 loads as
						// 1.0, 3.4 loads as 3.0, and 1.15 is unchanged.
						if( topographicFactorKzt < 1.0f )
							topographicFactorKzt = 1.0f;
						else if( topographicFactorKzt > 3.0f )
							topographicFactorKzt = 3.0f;
					}
				}
			}

			// After loading, the object counts as the current format, so the next save does not
			// apply the upgrade again.
			serializationVersion = currentSerializationVersion;
		}

		#endregion Serialization Constructor

		#region Interface implementations

		/// <summary>
		/// Returns an independent copy made by the copy constructor, with the same list and field
		/// rules.
		/// </summary>
		public EORProperties Copy()
		{
			return new EORProperties( this );
		}

		#endregion Interface implementations

		#region Methods
		/// <summary>
		/// Resets site class and both irregularity lists to their defaults. All other inputs are
		/// kept.
		/// </summary>
		public void AdjustValuesFromCodeChange()
		{
			SiteClass = SiteClassCategory.D_StiffSoil;
			// New list instances are assigned, so any list held by other code from before the call
			// is left untouched.
			HorizontalIrregularities = new List<string>();
			VerticalIrregularities = new List<string>();
		}

		private void Initialize()
		{
			AllowableSeismicDrift = 0.020f;
			// This is the denominator of h/XXX. The default 400 allows a drift of h/400, so a 120
			// in storey may drift 0.3 in.
			AllowableWindDrift = 400;
			AnalysisMethod = AnalysisMethodCategory.SemiRigid;
			BearingStressFRTReductionFactor = 0.935f;
			CompressiveStressFRTReductionFactor = 0.935f;
			DampedSpectralAccelerationSa = 0.0f;
			DampingRatioBeta = 0.020f;
			DefaultCompressionPostWidth = DefaultCompressionPostWidthCategory.TwoTimes;
			DeflectionAmplificationFactorCdx = DeflectionAmplificationFactorCdy = 4f;
			DesignSpectralResponseSds = DesignSpectralResponseSd1 = 1.0f;
			FundamentalNaturalFrequencyOfStructureNx = FundamentalNaturalFrequencyOfStructureNy = 0.0f;
			FundamentalPeriodOfStructureTx = FundamentalPeriodOfStructureTy = 0.0f;
			GroundMotionHazardAnalysis = false;
			HeightOfPodium = 0.0f;
			HorizontalIrregularities = new List<string>();
			LongPeriodTransitionPeriodTl = 12;
			MappedSpectralResponseSs = MappedSpectralResponseS1 = 1f;
			OverstrengthFactorOmegax = OverstrengthFactorOmegay = 3f;
			ParapetHeight = 0.0f;
			RedundancyFactorRhox = RedundancyFactorRhoy = 1.0f;
			ResponseModificationFactorRx = ResponseModificationFactorRy = 6.5f;
			SeismicDesignCategoryOverride = SeismicDesignCategoryOverrideCategory.None;
			// The speed is stored in internal units. 80 mph is converted here, so reading the
			// property returns the internal value, not 80.
			ServiceWindSpeed = LormeNix.Foundation.Units.UnitsAPI.ConvertToInternal( 80.0f, SpeedMeasurementUnit.MilesPerHour );
			SiteClass = SiteClassCategory.D_StiffSoil;
			SpectralResponseAccelerationSms = 1f;
			SpectralResponseAccelerationSm1 = 1f;
			SpectrumType = SpectrumTypeCategory.Code;
			TerminatedEndCondition = TerminatedEndConditionCategory.TopPlateTermination;
			TopographicFactorKzt = 1.0f;
			UseApproximateNaturalPeriod = true;
			VerticalIrregularities = new List<string>();
			WindDriftRecurrence = WindDriftRecurrenceCategory.TenYearMRI;
			ConstructionType = ConstructionType.V_A;

			HeightOfPodiumLevels = 0;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// These are pick lists for entry. They are static and are not part of the saved object
		/// data.
		/// </summary>
		[ NonSerialized ]
		public static readonly string[] LongPeriodTransitionPeriodItems = new string[] { "6", "8", "10", "12", "14", "16" };
		[ NonSerialized ]
		public static readonly string[] RedundancyFactorRhoItems = new string[] { "1", "1.3" };

		/// <summary>allowable story drift for seismic loading</summary>
		public float AllowableSeismicDrift { get { return allowableSeismicDrift; } set { allowableSeismicDrift = value; } }

		/// <summary>allowable story drift for wind loading denominator in h/XXX</summary>
		public int AllowableWindDrift { get { return allowableWindDrift; } set { allowableWindDrift = value; } }

		/// <summary>The Equivalent lateral force or the modal response spectrum analysis</summary>
		public AnalysisMethodCategory AnalysisMethod { get { return analysisMethod; } set { analysisMethod = value; } }

		/// <summary>From the ASCE 16 standard - This input value is used to determine the allowable bearing/end-grain compression 
		/// value when designing for engineered lumber. It inflates the allowable values by a certain percentage based on the 
		/// frt of the chord plies.</summary>
		public float BearingStressFRTReductionFactor { get { return bearingStressFRTReductionFactor; } set { bearingStressFRTReductionFactor = value; } }

		/// <summary>The seismic design category calculated by the software. This variable is set by the base load calculation method.</summary>
		public SeismicDesignCategory CalculatedSeismicDesignCategory { get { return calculatedSeismicDesignCategory; } set { calculatedSeismicDesignCategory = value; } }

		/// <summary>From the ASCE 16 standard - This input value is used to determine the allowable compression 
		/// parallel to grain value when designing for engineered lumber. It inflates the allowable values by a certain percentage 
		/// based on the frt of the chord plies.</summary>
		public float CompressiveStressFRTReductionFactor { get { return compressiveStressFRTReductionFactor; } set { compressiveStressFRTReductionFactor = value; } }

		/// <summary>Damped spectral acceleration (Sa) as directed by risk category and seismic design parameters</summary>
		public float DampedSpectralAccelerationSa { get { return dampedSpectralAccelerationSa; } set { dampedSpectralAccelerationSa = value; } }

		/// <summary>Damping ratio for calculation of Sa</summary>
		public float DampingRatioBeta { get { return dampingRatioBeta; } set { dampingRatioBeta = value; } }

		/// <summary>The default column width of 3.5" or 5.5" to be used for compression members</summary>
		public DefaultCompressionPostWidthCategory DefaultCompressionPostWidth { get { return defaultCompressionPostWidth; } set { defaultCompressionPostWidth = value; } }

		/// <summary>Deflection amplification factor Cdx in the x direction</summary>
		public float DeflectionAmplificationFactorCdx { get { return deflectionAmplificationFactorCdx; } set { deflectionAmplificationFactorCdx = value; } }

		/// <summary>Deflection amplification factor Cdy in the y direction</summary>
		public float DeflectionAmplificationFactorCdy { get { return deflectionAmplificationFactorCdy; } set { deflectionAmplificationFactorCdy = value; } }

		/// <summary>Design spectral response acceleration at short period (0.2s) as determined by the ASCE table #1613.3.3.1</summary>
		public float DesignSpectralResponseSds { get { return designSpectralResponseSds; } set { designSpectralResponseSds = value; } }

		/// <summary>Design spectral response acceleration at a 1 second period as determined by the ASCE table #1613.3.3.2</summary>
		public float DesignSpectralResponseSd1 { get { return designSpectralResponseSd1; } set { designSpectralResponseSd1 = value; } }

		/// <summary>Fundamental Natural Frequency of the Structure in the x direction</summary>
		public float FundamentalNaturalFrequencyOfStructureNx { get { return fundamentalNaturalFrequencyOfStructureNx; } set { fundamentalNaturalFrequencyOfStructureNx = value; } }

		/// <summary>Fundamental Natural Frequency of the Structure in the y direction</summary>
		public float FundamentalNaturalFrequencyOfStructureNy { get { return fundamentalNaturalFrequencyOfStructureNy; } set { fundamentalNaturalFrequencyOfStructureNy = value; } }

		/// <summary>Fundamental Period of the Structure in the x direction</summary>
		public float FundamentalPeriodOfStructureTx { get { return fundamentalPeriodOfStructureTx; } set { fundamentalPeriodOfStructureTx = value; } }

		/// <summary>Fundamental Period of the Structure in the y direction</summary>
		public float FundamentalPeriodOfStructureTy { get { return fundamentalPeriodOfStructureTy; } set { fundamentalPeriodOfStructureTy = value; } }

		/// <summary>flag if the spectral response was obtained from a ground motion hazard analysis</summary>
		public bool GroundMotionHazardAnalysis { get { return groundMotionHazardAnalysis; } set { groundMotionHazardAnalysis = value; } }

		/// <summary>The height of Podium floors.</summary>
		public float HeightOfPodium { get { return heightOfPodium; } set { heightOfPodium = value; } }

		/// <summary>The horizontal irregularities present in the model.</summary>
		public System.Collections.Generic.List<string> HorizontalIrregularities { get { return horizontalIrregularities; } set { horizontalIrregularities = value; } }

		/// <summary>The long period transition height, Tl, for use in determining the deflection amplification factor for periods greater than Tl</summary>
		public int LongPeriodTransitionPeriodTl { get { return longPeriodTransitionPeriodTl; } set { longPeriodTransitionPeriodTl = value; } }

		/// <summary>Maped MCER spectral response acceleration at short period of 0.2s</summary>
		public float MappedSpectralResponseSs { get { return mappedSpectralResponseSs; } set { mappedSpectralResponseSs = value; } }

		/// <summary>Maped MCER spectral response acceleration at 1 second period</summary>
		public float MappedSpectralResponseS1 { get { return mappedSpectralResponseS1; } set { mappedSpectralResponseS1 = value; } }

		/// <summary>Overstrength factor Omega x</summary>
		public float OverstrengthFactorOmegax { get { return overstrengthFactorOmegax; } set { overstrengthFactorOmegax = value; } }

		/// <summary>Overstrength factor Omega y</summary>
		public float OverstrengthFactorOmegay { get { return overstrengthFactorOmegay; } set { overstrengthFactorOmegay = value; } }

		/// <summary>The height of the parapet if it exists.</summary>
		public float ParapetHeight { get { return parapetHeight; } set { parapetHeight = value; } }

		/// <summary>Redundancy factor, rho x.</summary>
		public float RedundancyFactorRhox { get { return redundancyFactorRhox; } set { redundancyFactorRhox = value; } }

		/// <summary>Redundancy factor, rho y.</summary>
		public float RedundancyFactorRhoy { get { return redundancyFactorRhoy; } set { redundancyFactorRhoy = value; } }

		/// <summary>Response Modification factor Rx</summary>
		public float ResponseModificationFactorRx { get { return responseModificationFactorRx; } set { responseModificationFactorRx = value; } }

		/// <summary>Response Modification factor Ry</summary>
		public float ResponseModificationFactorRy { get { return responseModificationFactorRy; } set { responseModificationFactorRy = value; } }

		/// <summary>A override of the Seismic Design Category for all site classes and spectral responses E and below</summary>
		public SeismicDesignCategoryOverrideCategory SeismicDesignCategoryOverride { get { return seismicDesignCategoryOverride; } set { seismicDesignCategoryOverride = value; } }

		/// <summary>This input value is used to determine the system wind pressure based off the simplified main wind force 
		/// resisting system method.The value should correlate to the service level wind speed.</summary>
		public float ServiceWindSpeed { get { return serviceWindSpeed; } set { serviceWindSpeed = value; } }

		/// <summary>Design site classification</summary>
		public SiteClassCategory SiteClass { get { return siteClass; } set { siteClass = value; } }

		/// <summary>MCER spectral response accleration at short periods (from USGS Seismic Design Maps)</summary>
		public float SpectralResponseAccelerationSms { get { return spectralResponseAccelerationSms; } set { spectralResponseAccelerationSms = value; } }

		/// <summary>MCER spectral response accleration at one second</summary>
		public float SpectralResponseAccelerationSm1 { get { return spectralResponseAccelerationSm1; } set { spectralResponseAccelerationSm1 = value; } }

		/// <summary>Spectrum type being used for analysis: Code for using code-based calculations, Site Specific for using USGS ground motion hazard analysis, or Peak Ground Accerleration for using the PGAm method</summary>
		public SpectrumTypeCategory SpectrumType { get { return spectrumType; } set { spectrumType = value; } }

		/// <summary>Terminated End Condition.  Used in design of non-bearing, non-shear conditions at accidentally terminated ends.</summary>
		public TerminatedEndConditionCategory TerminatedEndCondition { get { return terminatedEndCondition; } set { terminatedEndCondition = value; } }

		/// <summary>Topographic factor, kzt, for use with 2009 or newer ASCE standard, decimal points to two places</summary>
		public float TopographicFactorKzt { get { return topographicFactorKzt; } set { topographicFactorKzt = value; } }

		/// <summary>flag if the approximate natural period equation should be use during analysis</summary>
		public bool UseApproximateNaturalPeriod { get { return useApproximateNaturalPeriod; } set { useApproximateNaturalPeriod = value; } }

		/// <summary>The vertical irregularities present in the model.</summary>
		public System.Collections.Generic.List<string> VerticalIrregularities { get { return verticalIrregularities; } set { verticalIrregularities = value; } }

		/// <summary>The recurrence used to determine wind deflections.</summary>
		public WindDriftRecurrenceCategory WindDriftRecurrence { get { return windDriftRecurrence; } set { windDriftRecurrence = value; } }

		/// <summary>
		/// Construction Type
		/// </summary>
		public ConstructionType ConstructionType { get { return constructionType; } set { constructionType = value; } }

		/// <summary>
		/// This is a count of podium levels, kept separately from HeightOfPodium, which is a
		/// length.
		/// </summary>
		public int HeightOfPodiumLevels { get { return heightOfPodiumLevels; } set { heightOfPodiumLevels = value; } }

		#endregion Properties
		/// <summary>seismic latitude for USGS spectral response accelerations Ss and S1</summary>
		public float Latitude		{ get { return latitude; } set { latitude = value; } }
		/// <summary>seismic longitude for USGS spectral response accelerations Ss and S1 </summary>
		public float Longitude		{ get { return longitude; } set { longitude = value; } }
	}
}
