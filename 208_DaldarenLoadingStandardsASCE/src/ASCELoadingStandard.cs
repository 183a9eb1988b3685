using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Daldaren.Engineering;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using Daldaren.LoadingStandards.ASCE.UnbalancedSnow;
using LormeNix.Engineering.BuildingCode.ASCE;
using Daldaren.Shared;
using LormeNix.LoadingDefinitions;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using Daldaren.LoadingStandards.ASCE.TornadoMWFRS;
using Daldaren.LoadingStandards.ASCE.TornadoInternal;
using Daldaren.LoadingStandards.ASCE.Internal;
using Daldaren.LoadingStandards.ASCE.MWFRS;
using Daldaren.LoadingStandards.ASCE.ComponentsAndCladding;
using Daldaren.LoadingStandards.ASCE.TornadoCC;
using Daldaren.LoadingStandards.UnfactoredSnow;
using Daldaren.LoadingStandards.ASCE.BalancedSnow;

namespace Daldaren.LoadingStandards.ASCE
{
	///<summary>Represents an ASCE Loading Standard that can calculate loads on a ILoadable.</summary>
	[Serializable]
	internal sealed class ASCELoadingStandard : Daldaren.ServiceInterfaces.ILoadingStandard, IPersist, ISerializable
	{
		#region Fields (4) 

		private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties;

		/// <summary>
		/// The labeler and both mode property wrappers are kept out of serialization; their getters
		/// rebuild them on demand from the properties, which are serialized.
		/// </summary>
		[NonSerialized]
		private ILoadCaseLabeler loadCaseLabeler;

		[NonSerialized]
		private IPressureModeProperties windModeProperties;

		[NonSerialized]
		private IPressureModeProperties snowModeProperties;
		#endregion Fields 

		#region Constructors (2) 

		///<summary>Initializes a new instance of the ASCELoadingStandard class.</summary>
		///<param name="properties">The loading standard properties.</param>
		///<exception cref="ArgumentNullException">properties is null.</exception>
		public ASCELoadingStandard(LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties)
		{
			if (properties == null)
			{
				throw new System.ArgumentNullException("properties");
			}

			this.properties = properties;
		}

		///<summary>Initializes an instance of the ASCE loading standard from serialized data.</summary>
		///<param name="info">SerializationInfo.</param>
		///<param name="context">StreamingContext.</param>
		private ASCELoadingStandard(SerializationInfo info, StreamingContext context)
		{
			// The fields are restored by SerializeHelper, so the marked fields stay null until
			// their lazy getters run.
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion Constructors 

		///<summary>Writes the data of the loading standard for serialization.</summary>
		///<param name="info">SerializationInfo.</param>
		///<param name="context">StreamingContext.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#region Properties (6)

		private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties Properties => properties;

		/// <summary>
		/// A new filter is built on every read, so it always reflects the current state of the
		/// shared properties object.
		/// </summary>
		private ILoadCaseFilter LoadCaseFilter => new ASCELoadCaseFilter(Properties);

		/// <summary>
		/// Built lazily because the field is not serialized, so after deserialization it starts out
		/// null and is recreated on first use.
		/// </summary>
		private ILoadCaseLabeler LoadCaseLabeler => loadCaseLabeler ?? (loadCaseLabeler = new ASCELoadCaseLabeler());

		public string DisplayName => Properties.Name;
		/// <summary>
		/// Always zero, so plan north lines up with the model axes for this standard.
		/// </summary>
		public float PlanNorthAngle => 0.0f;

		public BuildingEnvelopeComposition BuildingEnvelopeCompositionForLoadApplication => BuildingEnvelopeComposition.NotApplicable;
		#endregion

		#region Methods (6) 
		#region Public Methods 

		///<summary>Returns the custom IMembersLoadingStandardDataCalculator for the
		///ASCE Loading Standard. Null is returned since there is no 
		///IMemberLoadingStandardDataCalculator for the ASCE Loading Standard.</summary>
		///<returns>Null.</returns>
		public IMembersLoadingStandardDataCalculator MembersLoadingStandardDataCalculator => null;

		///<summary>Calculates the load scaling factor for the given plane load</summary>
		///<param name="pl">The structural element plane load on which to calculate the factor.</param>
		///<param name="brg">The supporting bearing</param>
		///<returns>The load scaling factor.</returns>
		public float CalculateLoadScalingFactor(IPlaneLoad pl, IBearing brg) => 1.0f;

		public System.Enum BuildingImportance => Properties.ImportanceFactor;

		public void ModePropertiesUpdated(DisplayPropertiesBase dispProps)
		{
		}
		///<summary>Is wind loading enabled?</summary>
		public bool IsWindLoadingEnabled => Properties.IsWindLoadingEnabled || this.IsUserWindLoadingEnabled;

		///<summary>Is user defined wind loading enabled?</summary>
		public bool IsUserWindLoadingEnabled => ((LoadingStandardProperties)Properties).IsUserWindLoadingEnabled;

		///<summary>Is tornado loading enabled?</summary>
		public bool IsTornadoLoadingEnabled => Properties is LormeNix.Engineering.BuildingCode.ASCE.ASCE722Properties p && p.IsTornadoLoadingEnabled;

		///<summary>creates a new instance of ASCEWindModeProperties</summary>
		///<returns>A new instance of ASCEWindModeProperties.</returns>
		public DisplayPropertiesBase CreateWindModeDisplayProperties() => new DisplayASCEWindModeProperties(Properties);

		///<summary>creates or modifies the existing instance of the WindPressureModeProperties</summary>
		public IPressureModeProperties WindModeProperties => windModeProperties ?? (windModeProperties = new WindPressureModeProperties(Properties));

		///<summary>Creates the WindZoneEntities enumerable.</summary>
		///<param name="buildingEnvelope">The buildingEnvelope on which to create the wind zones.</param>
		///<returns>The enumerable wind zones.</returns>
		public IEnumerable<WindZoneEntity> CreateWindZones(BuildingEnvelope buildingEnvelope)
		{
			// The structure size goes into the shared pressure mode configuration before any
			// factory runs, so every factory below reads the dimensions of this envelope.
			Properties.GetPressureModeConfiguration().StructureDimensions = buildingEnvelope.StructuralSize;
			List<WindZoneEntity> zones = new List<WindZoneEntity>();

			// Zones are added in a fixed order: components and cladding, then main wind force
			// resisting system, then internal, and then the tornado sets. The list keeps that
			// order.
			CCWindZoneFactory ccWindZoneFactory = new CCWindZoneFactory(Properties);
			zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)ccWindZoneFactory).CreateZones(buildingEnvelope));

			MWFRSWindZoneFactory mwfrsWindZoneFactory = new MWFRSWindZoneFactory(Properties);
			zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)mwfrsWindZoneFactory).CreateZones(buildingEnvelope));

			InternalWindZoneFactory internalWindZoneFactory = new InternalWindZoneFactory(Properties);
			zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)internalWindZoneFactory).CreateZones(buildingEnvelope));

			// Tornado zones are added only for ASCE722Properties with tornado loading enabled, so
			// for other properties the result holds only the three wind sets.
			if (Properties is LormeNix.Engineering.BuildingCode.ASCE.ASCE722Properties asceProperties && asceProperties.IsTornadoLoadingEnabled)
			{
				TornadoCCWindZoneFactory tornadoCCWindZoneFactory = new TornadoCCWindZoneFactory(Properties);
				zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)tornadoCCWindZoneFactory).CreateZones(buildingEnvelope));

				TornadoMWFRSWindZoneFactory tornadoMWFRSWindZoneFactory = new TornadoMWFRSWindZoneFactory(Properties);
				zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)tornadoMWFRSWindZoneFactory).CreateZones(buildingEnvelope));

				TornadoInternalWindZoneFactory tornadoInternalWindZoneFactory = new TornadoInternalWindZoneFactory(Properties);
				zones.AddRange(((PressureZoneEntityFactory<WindZoneEntity>)tornadoInternalWindZoneFactory).CreateZones(buildingEnvelope));
			}

			return zones;
		}


		///<summary>Is SnowLoading enabled?</summary>
		public bool IsSnowLoadingEnabled => Properties.IsSnowLoadingEnabled;

		///<summary>creates a new instance of ASCESnowModeProperties</summary>
		///<returns>A new Instance of ASCESnowModeProperties.</returns>
		public DisplayPropertiesBase CreateSnowModeDisplayProperties() => new DisplayASCESnowModeProperties(Properties);

		///<summary>creates or modifies the existing instance of the SnowPressureModeProperties</summary>
		public IPressureModeProperties SnowModeProperties => snowModeProperties ?? (snowModeProperties = new SnowPressureModeProperties(Properties));

		///<summary>Creates the SnowZoneEntities enumerable.</summary>
		///<param name="buildingEnvelope">The buildingEnvelope on which to create the snow zones.</param>
		///<returns>The enumerable snow zones.</returns>
		public IEnumerable<SnowZoneEntity> CreateSnowZones(BuildingEnvelope buildingEnvelope)
		{
			List<SnowZoneEntity> zones = new List<SnowZoneEntity>();

			// Any design method other than Asce or UnfactoredSnow matches no case, and an empty
			// list is returned.
			switch (Properties.SnowDesignMethod)
			{
				case SnowDesignMethod.ASCE:
					BalancedSnowZoneFactory balancedSnowZoneFactory = new BalancedSnowZoneFactory(Properties);
					zones.AddRange(((PressureZoneEntityFactory<SnowZoneEntity>)balancedSnowZoneFactory).CreateZones(buildingEnvelope));

					BalancedOverhangSnowFactory balancedOverhangSnowFactory = new BalancedOverhangSnowFactory(Properties);
					zones.AddRange(((PressureZoneEntityFactory<SnowZoneEntity>)balancedOverhangSnowFactory).CreateZones(buildingEnvelope));

					UnbalancedSnowZoneFactory unbalancedSnowZoneFactory = new UnbalancedSnowZoneFactory(Properties);
					zones.AddRange(((PressureZoneEntityFactory<SnowZoneEntity>)unbalancedSnowZoneFactory).CreateZones(buildingEnvelope));
					break;
				case SnowDesignMethod.Unfactored:
					// The unfactored method uses only the ground snow load, converted from suite
					// units. It gets no balanced, overhang or unbalanced zones.
					UnfactoredSnowZoneFactory unfactoredSnowZoneFactory = new UnfactoredSnowZoneFactory(UnitsFactory.DefaultInstance.PressureFromSuite(Properties.GroundSnowLoad));
					zones.AddRange(((PressureZoneEntityFactory<SnowZoneEntity>)unfactoredSnowZoneFactory).CreateZones(buildingEnvelope));
					break;
			}

			return zones;
		}

		///<returns>A LoadCaseAssembler with the appropriate loadcase filter and labeler.</returns>
		public LoadCaseAssembler LoadCaseAssembler => new LoadCaseAssembler(LoadCaseFilter, LoadCaseLabeler);

		///<summary>Returns string representation of ASCE loading standard.</summary>
		///<returns>Display name of the loading standard.</returns>
		public override string ToString()
		{
			return DisplayName;
		}
		#endregion Public Methods


		#region Nested Classes
		///<summary>ASCE load case filter class.</summary>
		private class ASCELoadCaseFilter : ILoadCaseFilter
		{
			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties;


			/// <summary>
			/// Seismic1 and Seismic2 are turned away even when they count as standard load case
			/// types.
			/// </summary>
			private bool EC5OnlyStandardType(LoadCaseType type)
			{
				switch (type)
				{
					case LoadCaseType.Seismic1:
					case LoadCaseType.Seismic2:
						return true;
				}
				return false;
			}

			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties Properties => properties;

			///<summary>Initializes a new instance of the ASCE load case filter class.</summary>
			///<param name="properties">The loading standard properties.</param>
			///<exception cref="System.ArgumentNullException">properties is null.</exception>
			public ASCELoadCaseFilter(LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties)
			{
				if (properties == null)
				{
					throw new System.ArgumentNullException("properties");
				}

				this.properties = properties;
			}

			#region ILoadCaseFilter Members

			///<summary>Tests if a load case type is supported for the ASCE loading standard.</summary>
			///<param name="type">The load case type to test.</param>
			///<returns>true if the load case type is supported; otherwise, false.</returns>
			bool ILoadCaseFilter.IsLoadCaseTypeSupported(LoadCaseType type)
			{
				// The order of these checks matters. Wind, primary tornado and snow types must be
				// handled before the general standard-type test, which would otherwise accept them
				// without checking whether that loading is enabled.
				if (type.IsPrimaryWindLoadCaseType() ||
					type.IsSecondaryWindLoadCaseType())
				{
					return IsWindLoadCaseTypeSupported(type);
				}

				if (type.IsPrimaryTornadoLoadCaseType())
				{
					return IsTornadoLoadCaseTypeSupported(type);
				}

				if (LoadCaseTypeUtilities.IsSnowLoadCaseType(type))
				{
					return IsSnowLoadCaseTypeSupported(type);
				}

				// Standard tornado types are accepted whether or not tornado loading is enabled,
				// unlike primary tornado types.
				if (type.IsStandardTornadoLoadCaseType())
				{
					return true;
				}

				return LoadCaseTypeUtilities.IsStandardLoadCaseType(type) && !EC5OnlyStandardType(type);
			}

			private bool IsWindLoadCaseTypeSupported(LoadCaseType type)
			{
				// Only the code wind flag is checked here. User-defined wind loading alone does
				// not make wind load case types supported.
				if (Properties.IsWindLoadingEnabled == false)
				{
					return false;
				}
				// Intercardinal wind cases are offered only when Directions is Two. Any other
				// setting keeps just the non-intercardinal primary cases.
				if (type.IsPrimaryWindIntercardinalLoadCaseType() && Properties.Directions != NumberOfWindDirections.Two)
				{
					return false;
				}

				return true;
			}

			private bool IsTornadoLoadCaseTypeSupported(LoadCaseType type)
			{
				if (Properties is LormeNix.Engineering.BuildingCode.ASCE.ASCE722Properties asceProperties && asceProperties.IsTornadoLoadingEnabled)
				{
					// The same direction rule as for wind applies to intercardinal tornado cases.
					if (type.IsPrimaryTornadoIntercardinalLoadCaseType() && Properties.Directions != NumberOfWindDirections.Two)
					{
						return false;
					}

					return true;
				}
				return false;
			}

			private bool IsSnowLoadCaseTypeSupported(LoadCaseType type)
			{
				switch (type)
				{
					// Ground snow needs only snow loading enabled. The L, Ld and Lu snow cases
					// also need the Asce design method, which matches the zones built in
					// CreateSnowZones.
					case LoadCaseType.GroundSnow:
						return Properties.IsSnowLoadingEnabled;

					case LoadCaseType.LSnow:
					case LoadCaseType.LdSnow1:
					case LoadCaseType.LdSnow2:
					case LoadCaseType.LuSnow:
						return Properties.IsSnowLoadingEnabled && Properties.SnowDesignMethod == SnowDesignMethod.ASCE;
				}
				// Any other snow type is rejected even when snow loading is enabled.
				return false;
			}
			#endregion
		}

		///<summary>ASCE load case labeler class.</summary>
		private class ASCELoadCaseLabeler : ILoadCaseLabeler
		{
			///<summary>Creates an instance of ASCE
			/// load case labeler.</summary>
			public ASCELoadCaseLabeler()
			{
			}

			#region ILoadCaseLabeler Members

			///<summary>Gets a load case type description.</summary>
			///<param name="type">The load case type.</param>
			///<returns>The load case type description.</returns>
			public string GetLoadCaseTypeDescription(LoadCaseType type)
			{
				if (type.IsPrimaryWindLoadCaseType() || type.IsSecondaryWindLoadCaseType())
				{
					string windIndicator;
					if (type.IsPrimaryWindLoadCaseType())
					{
						windIndicator = Strings.Text(Strings.ID.UNBALANCED_PRIMARY_WIND_DESCRIPTION);
					}
					else
					{
						windIndicator = Strings.Text(Strings.ID.UNBALANCED_SECONDARY_WIND_DESCRIPTION);
					}

					// The description has the form "<primary or secondary indicator> <base
					// description>" and is built for both primary and secondary wind types.
					return windIndicator + " " + type.GetDescription();
				}

				return type.GetDescription();
			}

			///<summary>Gets a load case help text.</summary>
			///<param name="type">The load case type.</param>
			///<returns>The load case type help text.</returns>
			public string GetLoadCaseTypeHelpText(LoadCaseType type)
			{
				if (type.IsPrimaryWindLoadCaseType() || type.IsSecondaryWindLoadCaseType())
				{
					string windIndicator;
					if (type.IsPrimaryWindLoadCaseType())
					{
						windIndicator = Strings.Text(Strings.ID.UNBALANCED_PRIMARY_WIND_HELP);
					}
					else
					{
						windIndicator = Strings.Text(Strings.ID.UNBALANCED_SECONDARY_WIND_HELP);
					}

					// The help text's first letter is lowercased so it reads on from the indicator
					// as one sentence. For example, "Wind from north" becomes "<indicator> wind
					// from north".
					return windIndicator + " " + ToLowerCase(type.GetHelpText());
				}

				return type.GetHelpText();
			}

			private static string ToLowerCase(string text)
			{
				// Null or empty text is returned unchanged, so Substring is never called on text
				// too short for it.
				if (text == null || text == string.Empty)
				{
					return text;
				}
				else
				{
					// Only the first character is lowercased, and the rest of the text keeps its
					// case. A one-character string is handled without calling Substring(1).
					return text.Substring(0, 1).ToLower() + (text.Length == 1 ? string.Empty : text.Substring(1));
				}
			}
			#endregion
		}

		///<summary>Wrapper class for pressure related ASCE LoadingStandardProperties</summary>
		private class WindPressureModeProperties : IPressureModeProperties
		{
			#region Fields (1) 

			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties;
			#endregion Fields 

			#region Constructors (1) 

			///<summary>Initializes a WindPressureModeProperties instance for wrapping pressure related ASCE loading standard properties.</summary>
			///<param name="properties">ASCE LoadingStandardProperties.</param>
			public WindPressureModeProperties(LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties)
			{
				if (properties == null)
				{
					throw new System.ArgumentNullException("properties");
				}
				this.properties = properties;
			}
			#endregion Constructors 

			#region Properties (3) 

			///<summary>The ground height in suite units.</summary>
			public float GroundHeight => UnitsFactory.DefaultInstance.DistanceFromSuite(Properties.GetGroundHeight(WindDirection));

			///<summary>The PressureModeCaseType object or null if not needed</summary>
			public IPressureCaseType PressureCaseType => Properties.GetPressureModeConfiguration().WindPressureCaseType;

			///<summary>The ASCE wind direction.</summary>
			public LormeNix.DisplayProperties.Direction WindDirection => Properties.GetPressureModeConfiguration().WindModeWindDirection;

			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties Properties => properties;
			#endregion Properties 
		}

		///<summary>Wrapper class for pressure related ASCE LoadingStandardProperties</summary>
		private class SnowPressureModeProperties : IPressureModeProperties
		{
			#region Fields (1) 

			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties;
			#endregion Fields 

			#region Constructors (1) 

			///<summary>Initializes a SnowPressureModeProperties instance for wrapping pressure related ASCE loading standard properties.</summary>
			///<param name="properties">ASCE LoadingStandardProperties.</param>
			public SnowPressureModeProperties(LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties properties)
			{
				if (properties == null)
				{
					throw new System.ArgumentNullException("properties");
				}

				this.properties = properties;
			}
			#endregion Constructors 

			#region Properties (3) 

			///<summary>The ground height in suite units.</summary>
			public float GroundHeight => UnitsFactory.DefaultInstance.DistanceFromSuite(Properties.GetGroundHeight(WindDirection));

			///<summary>The PressureModeCaseType object or null if not needed</summary>
			public IPressureCaseType PressureCaseType => Properties.GetPressureModeConfiguration().SnowPressureCaseType(Properties);

			///<summary>The ASCE wind direction.</summary>
			public LormeNix.DisplayProperties.Direction WindDirection => Properties.GetPressureModeConfiguration().SnowModeWindDirection(Properties);


			private LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties Properties => properties;
			#endregion Properties 
		}
		#endregion Nested Classes
		#endregion Methods 
	}
}
