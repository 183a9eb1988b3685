/*
 * Holds the settings of one truss that sit beside the geometry the base class carries: scalar
 * flags and counts, plus a set of sub-objects for bearings, attics, details, loads, drop-top
 * settings, stubs and similar sections. Most sub-object properties create an empty instance on
 * first read, so AreSame, AreSameAndGetDifferences and Copy can call through them without null
 * checks, but reading them changes the instance. ReverseLeftRight mirrors the geometry and each
 * section across the top chord span and then calls UpdateProfilePointOffset to recompute
 * StructureGeometry.ProfilePointAdjustment. Deserialization fills the fields through
 * SerializationHelper and keeps the SerializationInfo, so that the first read of
 * UseStructureDetails can choose between the detail collection and the separate signature, heel
 * and overhang detail objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Objects.Analog.Analysis;
using LormeNix.Objects.Analog.Interfaces;
using LormeNix.Objects.Defaults;
using LormeNix.Objects.Parts;
using LormeNix.TrussBase.Interfaces;
using LormeNix.TrussBase.Objects;

namespace LormeNix.Truss
{
	/// <summary>
	/// Serialization is custom: the ISerializable constructor and GetObjectData both go through
	/// SerializationHelper. Fields marked NonSerialized can still be read back by name from the
	/// kept SerializationInfo in FinalizeUseStructureDetails.
	/// </summary>
	[Serializable]
	public class StructureInformation : BaseStructureInformation, ISerializable
	{
		private bool girder;

		private int plies;

		private int quantity;
		/// <summary>
		/// Copy carries PriceQuantity over, but neither comparison method looks at it.
		/// </summary>
		private int priceQuantity;

		private float spacing;

		private string shapefile;

		private bool descriptivetruss;

		private bool repairTruss;

		private bool piggybackBaseTruss;
		private bool piggybackCapTruss;

		private bool layinGable;

		private bool stackedrafter;

		private bool splicedrafter;

		private bool singlerafter;
		private bool isAutoStubPossible;
		private bool useAutoStubLogic;
		private bool valleyRafter;
		/// <summary>
		/// Each sub-object field from here on starts null after Initialize and is created empty by
		/// its property getter on first read, unless its property says otherwise.
		/// </summary>
		private StructureBearings structureBearings;

		private SturctureGableInfillAreas structureInfillAreas;

		private StructureAttics structureAttics;

		private BirdBlockInfo birdBlockInfo;

		private HingePlatedData hingePlatedData;

		private StructureBevels structureBevels;

		private StructureLoads structureUserAppliedLoads;

		private StructureDetailCollection structureDetails;

		private StructureFloorZones structureFloorZones;

		private StructureTrussConnections structureTrussConnections;

		private StructureTrussMemberMaterials structureTrussMemberMaterials;

		private StructureTrussBasics structureTrussBasics;

		private DropTopSettings dropTopSettings;

		/// <summary>
		/// Unlike dropTopSettings this one is never created on demand: null means no advanced
		/// settings have been applied, and DropTopState, CheckIfDropTopSettingsAreSame,
		/// AreSameAndGetDifferences and Copy all test for it.
		/// </summary>
		private DropTopSettings lastAppliedAdvancedDropTopSettings;

		private StructureDropTopChords structureDropTopChords;

		/// <summary>
		/// These three detail objects are compared only when UseStructureDetails is false; in that
		/// case they stand in for the StructureDetails collection.
		/// </summary>
		[NonSerialized]
		private StructureTrussHeelDetails structureEndHeelDetails;

		[NonSerialized]
		private SturctureTrussOverhangEndDetails structureOverhangDetails;

		[NonSerialized]
		private StructureDetailSignatures structureDetailSignatures;

		/// <summary>
		/// A non-empty list makes HasAlteredProfile true, and the entries flagged as left or right
		/// end stubs decide the offset chosen in UpdateProfilePointOffset.
		/// </summary>
		private List<StructureStubDetail> structureStubDetails;

		private const float ToleranceThirtySecondthInch = 1f / 32f;

		/// <summary>
		/// True by default and whenever StructureDetails is assigned a non-null value; after
		/// deserialization it is replaced once by the result of FinalizeUseStructureDetails.
		/// </summary>
		private bool useStructureDetails = true;

		private WallOpeningData wallOpeningData;

		private LayinGableStudOptions layinGableStudOptions;

		/// <summary>
		/// The initializer gives true, but the default constructor runs Initialize, which sets it
		/// to false; the deserialization constructor skips Initialize, so there it stays true
		/// unless SerializationHelper.SetFields sets it.
		/// </summary>
		private bool changedFromOriginal = true;

		/// <summary>
		/// AreSame compares the two butt-cut distances only when LayinGable is set.
		/// </summary>
		private float bcButtCutDistance;

		private float tcButtCutDistance;

		/// <summary>
		/// Null means no style is chosen; AreSame treats a null on either side as a match and
		/// compares only when both have a value.
		/// </summary>
		private InteriorPeakStyle? defaultPeakStyle;
		/// <summary>
		/// This only used during overhang creation when the gable is inserted after the overhangs are created.
		/// This flag allows the interior peak overhang details to be created.
		/// </summary>
		[NonSerialized]
		private bool createInteriorPeakDetails;

		private HipInfillOverframeData hipInfillOverframeData;

		private StructureMechanicalZones mechanicalZones;
		/// <summary>
		/// Non-null only between deserialization and the first call of FinalizeUseStructureDetails,
		/// which clears it, so the fixup runs once.
		/// </summary>
		[NonSerialized]
		private SerializationInfo serializationFixupInfo;

		public bool Changed
		{
			get
			{
				return changedFromOriginal;
			}
			set
			{
				changedFromOriginal = value;
			}
		}

		public float BCButtCutDistance
		{
			get
			{
				return bcButtCutDistance;
			}
			set
			{
				bcButtCutDistance = value;
			}
		}

		public float TCButtCutDistance
		{
			get
			{
				return tcButtCutDistance;
			}
			set
			{
				tcButtCutDistance = value;
			}
		}

		/// <summary>
		/// Reading this getter can change state: on a freshly deserialized instance it runs
		/// FinalizeUseStructureDetails, which may fill the three detail fields and replace
		/// structureDetails.
		/// </summary>
		public bool UseStructureDetails
		{
			get
			{
				if (serializationFixupInfo != null)
				{
					useStructureDetails = FinalizeUseStructureDetails();
				}
				return useStructureDetails;
			}
		}

		public int Plies
		{
			get
			{
				return plies;
			}
			set
			{
				plies = value;
			}
		}

		public bool Girder
		{
			get
			{
				return girder;
			}
			set
			{
				girder = value;
			}
		}

		public int Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity = value;
			}
		}

		public int PriceQuantity
		{
			get
			{
				return priceQuantity;
			}
			set
			{
				priceQuantity = value;
			}
		}

		public float Spacing
		{
			get
			{
				return spacing;
			}
			set
			{
				spacing = value;
			}
		}

		public string ShapeFile
		{
			get
			{
				return shapefile;
			}
			set
			{
				shapefile = value;
			}
		}

		public bool DescriptiveTruss
		{
			get
			{
				return descriptivetruss;
			}
			set
			{
				descriptivetruss = value;
			}
		}

		public bool RepairTruss
		{
			get
			{
				return repairTruss;
			}
			set
			{
				repairTruss = value;
			}
		}

		public bool PiggybackBaseTruss
		{
			get
			{
				return piggybackBaseTruss;
			}
			set
			{
				piggybackBaseTruss = value;
			}
		}

		public bool PiggybackCapTruss
		{
			get
			{
				return piggybackCapTruss;
			}
			set
			{
				piggybackCapTruss = value;
			}
		}

		public bool LayinGable
		{
			get
			{
				return layinGable;
			}
			set
			{
				layinGable = value;
			}
		}

		public bool StackedRafter
		{
			get
			{
				return stackedrafter;
			}
			set
			{
				stackedrafter = value;
			}
		}

		public bool SplicedRafter
		{
			get
			{
				return splicedrafter;
			}
			set
			{
				splicedrafter = value;
			}
		}

		public bool SingleRafter
		{
			get
			{
				return singlerafter;
			}
			set
			{
				singlerafter = value;
			}
		}

		public bool IsAutoStubPossible
		{
			get
			{
				return isAutoStubPossible;
			}
			set
			{
				isAutoStubPossible = value;
			}
		}

		public bool UseAutoStubLogic
		{
			get
			{
				return useAutoStubLogic;
			}
			set
			{
				useAutoStubLogic = value;
			}
		}

		public bool ValleyRafter
		{
			get
			{
				return valleyRafter;
			}
			set
			{
				valleyRafter = value;
			}
		}

		/// <summary>
		/// Returns the stored bearings or creates and stores an empty set, so this getter never
		/// returns null.
		/// </summary>
		public StructureBearings StructureBearings
		{
			get
			{
				 return structureBearings ?? (structureBearings = new StructureBearings());
			}
			set
			{
				structureBearings = value;
			}
		}

		public SturctureGableInfillAreas StructureInfillAreas
		{
			get
			{
				return structureInfillAreas ?? (structureInfillAreas = new SturctureGableInfillAreas());
			}
			set
			{
				structureInfillAreas = value;
			}
		}
		/// <summary>
		/// Reads through DropTopSettings, which creates default settings when none exist. Setting
		/// the state writes it into the basic settings and, when present, into the last applied
		/// advanced settings, so both always report the same state.
		/// </summary>
		public DropTopOptions DropTopState 
        { 
            get => this.DropTopSettings.DropTopState;
            set
            {
                this.DropTopSettings.DropTopState = value;
                if (this.LastAppliedAdvancedDropTopSettings != default)
                {
                    this.LastAppliedAdvancedDropTopSettings.DropTopState = value;
                }
            }
        }

        /// <summary>
        /// Stores new instances built from the arguments rather than the arguments themselves. A
        /// null basic gives default settings, and a null advanced leaves none applied. When both
        /// exist and their states differ, the basic state wins and is written into the advanced
        /// copy.
        /// </summary>
        public void SetBasicAndLastUsedAdvancedDropTopSettings(DropTopSettings basic, DropTopSettings advanced)
		{
			dropTopSettings = basic == null ? new DropTopSettings() : new DropTopSettings(basic);
            lastAppliedAdvancedDropTopSettings = advanced == null ? null : new DropTopSettings(advanced);
            // We need to make sure the state is in sync.
            if (this.lastAppliedAdvancedDropTopSettings != default && this.dropTopSettings.DropTopState != this.lastAppliedAdvancedDropTopSettings.DropTopState)
            {
                this.lastAppliedAdvancedDropTopSettings.DropTopState = this.dropTopSettings.DropTopState;
            }
        }

		/// <summary>
		/// Read-only; it is set only by SetBasicAndLastUsedAdvancedDropTopSettings,
		/// SwitchDropTopStateToAdvanced and Copy.
		/// </summary>
		public DropTopSettings LastAppliedAdvancedDropTopSettings
		{
			get
			{
				return lastAppliedAdvancedDropTopSettings;
			}
		}

		public DropTopSettings DropTopSettings
        {
            get
            {
                return this.dropTopSettings ?? (this.dropTopSettings = new DropTopSettings());
            }
        }

        /// <summary>
        /// The advanced settings must be assigned before the state changes, because the
        /// DropTopState setter writes Advanced into them as well as into the basic settings;
        /// swapping the two lines would leave the new advanced object with whatever state its
        /// constructor gave it.
        /// </summary>
        public void SwitchDropTopStateToAdvanced(IRakingTopChordData lastUsedDropTopProps)
        {
            this.lastAppliedAdvancedDropTopSettings = new DropTopSettings(lastUsedDropTopProps);
            this.DropTopState = DropTopOptions.Advanced;
        }

		public StructureAttics StructureAttics
		{
			get
			{
				return structureAttics ?? (structureAttics = new StructureAttics());
			}
			set
			{
				structureAttics = value;
			}
		}

		public BirdBlockInfo BirdBlockInfo
		{
			get
			{
				return birdBlockInfo ?? (birdBlockInfo = new BirdBlockInfo());
			}
			set
			{
				birdBlockInfo = value;
			}
		}

		public HingePlatedData HingePlatedData
		{
			get
			{
				return hingePlatedData ?? (hingePlatedData = new HingePlatedData());
			}
			set
			{
				hingePlatedData = value;
			}
		}

		/// <summary>
		/// No on-demand creation here: a null value means no overframe data, and AreSame, Copy and
		/// RequiresRebuildForHipInfillOverframeTypeChange each handle null themselves.
		/// </summary>
		public HipInfillOverframeData HipInfillOverframeData
		{
			get
			{
				return hipInfillOverframeData;
			}
			set
			{
				hipInfillOverframeData = value;
			}
		}

		public StructureMechanicalZones MechanicalZones
		{
			get
			{
				return mechanicalZones ?? (mechanicalZones = new StructureMechanicalZones());
			}
			set
			{
				mechanicalZones = value;
			}
		}

		public LayinGableStudOptions LayinGableStudOptions
		{
			get
			{
				return layinGableStudOptions ?? (layinGableStudOptions = new LayinGableStudOptions());
			}
			set
			{
				layinGableStudOptions = value;
			}
		}

		public StructureBevels StructureBevels
		{
			get
			{
				 return structureBevels ?? (structureBevels = new StructureBevels());
			}
			set
			{
				structureBevels = value;
			}
		}

		public StructureLoads StructureUserAppliedLoads
		{
			get
			{
				 return structureUserAppliedLoads ?? (structureUserAppliedLoads = new StructureLoads());
			}
			set
			{
				structureUserAppliedLoads = value;
			}
		}

		public StructureDetailSignatures StructureDetailSignatures
		{
			get
			{
				 return structureDetailSignatures ?? (structureDetailSignatures = new StructureDetailSignatures());
			}
			set
			{
				structureDetailSignatures = value;
			}
		}

		/// <summary>
		/// Assigning a non-null collection switches comparisons back to the collection form;
		/// assigning null leaves the flag as it is, and the next read creates an empty collection.
		/// </summary>
		public StructureDetailCollection StructureDetails
		{
			get
			{
				 return structureDetails ?? (structureDetails = new StructureDetailCollection());
			}
			set
			{
				structureDetails = value;
				if (structureDetails != null)
				{
					useStructureDetails = true;
				}
			}
		}

		public StructureFloorZones StructureFloorZones
		{
			get
			{
				 return structureFloorZones ?? (structureFloorZones = new StructureFloorZones());
			}
			set
			{
				structureFloorZones = value;
			}
		}

		public StructureTrussConnections StructureTrussConnections
		{
			get
			{
				 return structureTrussConnections ?? (structureTrussConnections = new StructureTrussConnections());
			}
			set
			{
				structureTrussConnections = value;
			}
		}

		public StructureTrussMemberMaterials StructureTrussMemberMaterials
		{
			get
			{
				 return structureTrussMemberMaterials ?? (structureTrussMemberMaterials = new StructureTrussMemberMaterials());
			}
			set
			{
				structureTrussMemberMaterials = value;
			}
		}

		public StructureTrussHeelDetails StructureEndHeelDetails
		{
			get
			{
				 return structureEndHeelDetails ?? (structureEndHeelDetails = new StructureTrussHeelDetails());
			}
			set
			{
				structureEndHeelDetails = value;
			}
		}

		public SturctureTrussOverhangEndDetails StructureOverhangDetails
		{
			get
			{
				 return structureOverhangDetails ?? (structureOverhangDetails = new SturctureTrussOverhangEndDetails());
			}
			set
			{
				structureOverhangDetails = value;
			}
		}

		public StructureTrussBasics StructureTrussBasics
		{
			get
			{
				 return structureTrussBasics ?? (structureTrussBasics = new StructureTrussBasics());
			}
			set
			{
				structureTrussBasics = value;
			}
		}

		public StructureDropTopChords StructureDropTopChords
		{
			get
			{
				 return structureDropTopChords ?? (structureDropTopChords = new StructureDropTopChords());
			}
			set
			{
				structureDropTopChords = value;
			}
		}

		public List<StructureStubDetail> StructureStubDetails
		{
			get
			{
				 return structureStubDetails ?? (structureStubDetails = new List<StructureStubDetail>());
			}
			set
			{
				structureStubDetails = value;
			}
		}

		/// <summary>
		/// Reading this may create the empty stub list.
		/// </summary>
		public bool HasAlteredProfile => StructureStubDetails.Count > 0;

        /// <summary>
        /// True only when at least one webbing zone exists; UpdateProfilePointOffset makes no
        /// change while this holds.
        /// </summary>
        public bool HasFloorZones => StructureFloorZones != default && StructureFloorZones.WebbingZones.Count > 0;

        public WallOpeningData WallOpeningData
		{
			get
			{
				 return wallOpeningData ?? (wallOpeningData = new WallOpeningData());
			}
			set
			{
				wallOpeningData = value;
			}
		}

		public InteriorPeakStyle? DefaultPeakStyle
		{
			get
			{
				return defaultPeakStyle;
			}
			set
			{
				defaultPeakStyle = value;
			}
		}

		public bool CreateInteriorPeakDetails
		{
			get
			{
				return this.createInteriorPeakDetails;
			}
			set
			{
				this.createInteriorPeakDetails = value;
			}
		}

		/// <summary>
		/// Decides after deserialization which detail form to use. When the stored collection is
		/// missing or has no left details, it reads the signature, overhang and heel detail objects
		/// by name from the kept SerializationInfo. The collection form is chosen, and a fresh
		/// empty collection replaces the stored one, if any of the three is still null; only when
		/// all three exist does it return false. A collection that already has left details keeps
		/// the result true.
		/// </summary>
		private bool FinalizeUseStructureDetails()
		{
			bool retVal = true;
			if (serializationFixupInfo != null)
			{
				if (structureDetails == null || structureDetails.LeftDetails == null || structureDetails.LeftDetails.Count() < 1)
				{
					if (SerializationHelper.ContainsName(serializationFixupInfo, "structureDetailSignatures"))
					{
						structureDetailSignatures = serializationFixupInfo.GetValue("structureDetailSignatures", typeof(StructureDetailSignatures)) as StructureDetailSignatures;
					}
					if (SerializationHelper.ContainsName(serializationFixupInfo, "structureOverhangDetails"))
					{
						structureOverhangDetails = serializationFixupInfo.GetValue("structureOverhangDetails", typeof(SturctureTrussOverhangEndDetails)) as SturctureTrussOverhangEndDetails;
					}
					if (SerializationHelper.ContainsName(serializationFixupInfo, "structureEndHeelDetails"))
					{
						structureEndHeelDetails = serializationFixupInfo.GetValue("structureEndHeelDetails", typeof(StructureTrussHeelDetails)) as StructureTrussHeelDetails;
					}
					// Example: a stream with an empty detail collection but all three named
					// entries present gives false, so AreSame compares signatures, heel and
					// overhang details; if the heel entry is absent the result is true and
					// comparisons use the new empty collection.
					retVal = structureDetailSignatures == null || structureOverhangDetails == null || structureEndHeelDetails == null;
					if (retVal)
					{
						structureDetails = new StructureDetailCollection();
					}
				}
				// Cleared on every path through the guard, so later reads of UseStructureDetails
				// return the stored flag without repeating this work.
				serializationFixupInfo = null;
			}
			return retVal;
		}

		/// <summary>
		/// Runs Initialize so a new instance starts with every flag false, every sub-object unset
		/// and Changed false.
		/// </summary>
		public StructureInformation()
		{
			Initialize();
		}

		/// <summary>
		/// Resets the fields declared here to defaults and sets sub-objects to null so their
		/// getters recreate them empty. Base-class state, priceQuantity and the two butt-cut
		/// distances are left as they are.
		/// </summary>
		public virtual void Initialize()
		{
			plies = 0;
			girder = false;
			quantity = 0;
			spacing = 0f;
			shapefile = "";
			descriptivetruss = false;
			repairTruss = false;
			piggybackBaseTruss = false;
			piggybackCapTruss = false;
			layinGable = false;
			stackedrafter = false;
			splicedrafter = false;
			singlerafter = false;
			isAutoStubPossible = false;
			useAutoStubLogic = false;
			valleyRafter = false;
			structureBearings = null;
			structureInfillAreas = null;
			dropTopSettings = null;
			lastAppliedAdvancedDropTopSettings = null;
			structureDropTopChords = null;
			structureAttics = null;
			birdBlockInfo = null;
			hingePlatedData = null;
			structureBevels = null;
			structureUserAppliedLoads = null;
			structureDetails = null;
			structureDetailSignatures = null;
			structureFloorZones = null;
			structureTrussConnections = null;
			structureTrussMemberMaterials = null;
			structureEndHeelDetails = null;
			structureOverhangDetails = null;
			structureTrussBasics = null;
			structureStubDetails = null;
			useStructureDetails = true;
			wallOpeningData = null;
			layinGableStudOptions = null;
			defaultPeakStyle = null;
			createInteriorPeakDetails = false;
			hipInfillOverframeData = null;
			mechanicalZones = null;
			changedFromOriginal = false;
		}

		/// <summary>
		/// Returns false at the first section that differs, so the checks after it do not run.
		/// Reading sub-object properties creates empty objects on both instances, and reading
		/// UseStructureDetails can run this instance's deserialization fixup. Some sections are
		/// compared only under conditions on this instance: butt-cut distances and stud options
		/// when LayinGable is set, and stub details when IsAutoStubPossible is set.
		/// </summary>
		public virtual bool AreSame(StructureInformation structureInfo, bool compareProfiles)
		{
			// The profile check runs only when the caller asks for it, and this instance's
			// DescriptiveTruss flag is passed along to it.
			if (compareProfiles && !AreProfilesSame(structureInfo, DescriptiveTruss))
			{
				return false;
			}
			// Spacing is a float compared exactly, so values that differ only by rounding count as
			// different.
			if (girder != structureInfo.girder || plies != structureInfo.plies || quantity != structureInfo.quantity || spacing != structureInfo.spacing)
			{
				return false;
			}
			if (shapefile != structureInfo.shapefile)
			{
				return false;
			}
			if (descriptivetruss != structureInfo.descriptivetruss)
			{
				return false;
			}
			if (repairTruss != structureInfo.repairTruss)
			{
				return false;
			}
			if (piggybackBaseTruss != structureInfo.piggybackBaseTruss)
			{
				return false;
			}
			if (piggybackCapTruss != structureInfo.piggybackCapTruss)
			{
				return false;
			}
			if (layinGable != structureInfo.layinGable)
			{
				return false;
			}
			// The layin gable flags already match here, so checking this instance alone covers
			// both.
			if (LayinGable)
			{
				if (BCButtCutDistance != structureInfo.BCButtCutDistance || TCButtCutDistance != structureInfo.TCButtCutDistance)
				{
					return false;
				}
			}
			if (stackedrafter != structureInfo.stackedrafter)
			{
				return false;
			}
			if (DefaultPeakStyle.HasValue && structureInfo.DefaultPeakStyle.HasValue && DefaultPeakStyle != structureInfo.DefaultPeakStyle)
			{
				return false;
			}
			// Bearings receive the whole other object together with this geometry's current
			// ProfilePointAdjustment, so the result can depend on the last
			// UpdateProfilePointOffset call.
			if (!StructureBearings.AreSame(structureInfo, StructureGeometry.ProfilePointAdjustment, true))
			{
				return false;
			}
			if (!StructureInfillAreas.AreSame(structureInfo.StructureInfillAreas))
			{
				return false;
			}
			if (!StructureAttics.AreSame(structureInfo.StructureAttics))
			{
				return false;
			}
			if (!BirdBlockInfo.AreSame(structureInfo.BirdBlockInfo))
			{
				return false;
			}
			if (!HingePlatedData.AreSame(structureInfo.HingePlatedData))
			{
				return false;
			}
			if (layinGable && !LayinGableStudOptions.AreSame(structureInfo.LayinGableStudOptions))
			{
				return false;
			}
			if (!StructureBevels.AreSame(structureInfo.StructureBevels))
			{
				return false;
			}
			if (!StructureUserAppliedLoads.AreSame(structureInfo.StructureUserAppliedLoads))
			{
				return false;
			}
			// This instance's flag alone decides which detail form is compared on both sides.
			if (UseStructureDetails)
			{
				if (!StructureDetails.AreSame(structureInfo.StructureDetails))
				{
					return false;
				}
			}
			else
			{
				if (!StructureDetailSignatures.AreSame(structureInfo.StructureDetailSignatures))
				{
					return false;
				}
				if (!StructureEndHeelDetails.AreSame(structureInfo.StructureEndHeelDetails))
				{
					return false;
				}
				if (!StructureOverhangDetails.AreSame(structureInfo.StructureOverhangDetails))
				{
					return false;
				}
			}
			if (!StructureFloorZones.AreSame(structureInfo.StructureFloorZones))
			{
				return false;
			}
			if (!StructureTrussConnections.AreSame(structureInfo.StructureTrussConnections))
			{
				return false;
			}
			if (!StructureTrussMemberMaterials.AreSame(structureInfo.StructureTrussMemberMaterials))
			{
				return false;
			}
			if (!StructureTrussBasics.AreSame(structureInfo.StructureTrussBasics))
			{
				return false;
			}
			if (!CheckIfDropTopSettingsAreSame(structureInfo))
			{
				return false;
			}
			if (IsAutoStubPossible)
			{
				if (UseAutoStubLogic != structureInfo.UseAutoStubLogic)
				{
					return false;
				}
				if (!StructureStubDetailsUtility.AreSame(StructureStubDetails, structureInfo.StructureStubDetails))
				{
					return false;
				}
			}
			// Compared only if at least one side holds data; the property getter then creates an
			// empty object on the null side before comparing.
			if (wallOpeningData != null || structureInfo.wallOpeningData != null)
			{
				if (!WallOpeningData.AreSame(structureInfo.WallOpeningData))
				{
					return false;
				}
			}
			// Null on this side and non-null on the other counts as different; when this side has
			// data, the other side's field, which may be null, is passed to its AreSame.
			if (hipInfillOverframeData != null || structureInfo.HipInfillOverframeData != null)
			{
				if (hipInfillOverframeData != null)
				{
					if (!hipInfillOverframeData.AreSame(structureInfo.hipInfillOverframeData))
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			if (!MechanicalZones.AreSame(structureInfo.MechanicalZones))
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// The states must match first. Basic compares only the basic settings; Advanced compares
        /// the last applied advanced settings when this side has them, and then the drop top
        /// chords. Any other state is judged on state alone.
        /// </summary>
        private bool CheckIfDropTopSettingsAreSame(StructureInformation structureInfo)
        {
            if (this.DropTopState != structureInfo.DropTopState)
            {
                return false;
            }

            if (this.DropTopState == DropTopOptions.Basic)
            {
                if (!this.DropTopSettings.AreSame(structureInfo.DropTopSettings))
                {
                    return false;
                }
            }
            else if (this.DropTopState == DropTopOptions.Advanced)
            {
                if (this.LastAppliedAdvancedDropTopSettings != null)
                {
                    if (!this.LastAppliedAdvancedDropTopSettings.AreSame(structureInfo.LastAppliedAdvancedDropTopSettings))
                    {
                        return false;
                    }
                }
                // The other side's raw field is passed, so a chord set never read on that side
                // arrives as null.
                if (!this.StructureDropTopChords.AreSame(structureInfo.structureDropTopChords))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike AreSame, this checks every section and appends one line per difference, returning
        /// true only when nothing was added. Its set of checks is different: butt-cut distances,
        /// peak style, hip infill overframe data and mechanical zones are not checked, while wall
        /// openings, the drop-top sections and stub details are checked unconditionally.
        /// </summary>
        public virtual bool AreSameAndGetDifferences(StructureInformation structureInfo, bool compareProfiles, out string differences)
        {
			differences = string.Empty;
			if (compareProfiles && !AreProfilesSame(structureInfo, DescriptiveTruss))
			{
				differences += "Profiles have changed." + Environment.NewLine;
			}
			if (girder != structureInfo.girder || plies != structureInfo.plies || quantity != structureInfo.quantity || spacing != structureInfo.spacing)
			{
				differences += "Girder, plies, quantity or spacing has changed." + Environment.NewLine;
			}
			if (shapefile != structureInfo.shapefile)
			{
				differences += "Shape file has changed." + Environment.NewLine;
			}
			if (descriptivetruss != structureInfo.descriptivetruss)
			{
				differences += "Descriptive truss has changed." + Environment.NewLine;
			}
			if (repairTruss != structureInfo.repairTruss)
			{
				differences += "Repair truss has changed." + Environment.NewLine;
			}
			if (piggybackCapTruss != structureInfo.piggybackCapTruss)
			{
				differences += "Piggyback cap truss has changed." + Environment.NewLine;
			}
			if (piggybackBaseTruss != structureInfo.piggybackBaseTruss)
			{
				differences += "Piggyback base truss has changed." + Environment.NewLine;
			}
			if (layinGable != structureInfo.layinGable)
			{
				differences += "Layin Gable has changed." + Environment.NewLine;
			}
			if (stackedrafter != structureInfo.stackedrafter)
			{
				differences += "Stacked rafter has changed." + Environment.NewLine;
			}
			if (!StructureBearings.AreSame(structureInfo, StructureGeometry.ProfilePointAdjustment, true))
			{
				differences += "Profile Point Adjustment has changed." + Environment.NewLine;
			}
			if (!StructureInfillAreas.AreSame(structureInfo.StructureInfillAreas))
			{
				differences += "Infill Areas have changed." + Environment.NewLine;
			}
			if (!StructureAttics.AreSame(structureInfo.StructureAttics))
			{
				differences += "Attics have changed." + Environment.NewLine;
			}
			if (!BirdBlockInfo.AreSame(structureInfo.BirdBlockInfo))
			{
				differences += "Bird Block Info has changed." + Environment.NewLine;
			}
			if (!HingePlatedData.AreSame(structureInfo.HingePlatedData))
			{
				differences += "Hinge Plated Data has changed." + Environment.NewLine;
			}
			if (layinGable && !LayinGableStudOptions.AreSame(structureInfo.LayinGableStudOptions))
			{
				differences += "Layin Gable Stud Options have changed." + Environment.NewLine;
			}
			if (!StructureBevels.AreSame(structureInfo.StructureBevels))
			{
				differences += "Bevels have changed." + Environment.NewLine;
			}
			if (!StructureUserAppliedLoads.AreSame(structureInfo.StructureUserAppliedLoads))
			{
				differences += "User Applied Loads have changed." + Environment.NewLine;
			}
			if (!WallOpeningData.AreSame(structureInfo.WallOpeningData))
			{
				differences += "Wall Opening Data has changed." + Environment.NewLine;
			}
			if (UseStructureDetails)
			{
				if (!StructureDetails.AreSame(structureInfo.StructureDetails))
				{
					differences += "Details have changed." + Environment.NewLine;
				}
			}
			else
			{
				if (!StructureDetailSignatures.AreSame(structureInfo.StructureDetailSignatures))
				{
					differences += "Detail Signatures have changed." + Environment.NewLine;
				}
				if (!StructureEndHeelDetails.AreSame(structureInfo.StructureEndHeelDetails))
				{
					differences += "End Heel Details have changed." + Environment.NewLine;
				}
				if (!StructureOverhangDetails.AreSame(structureInfo.StructureOverhangDetails))
				{
					differences += "Overhang Details have changed." + Environment.NewLine;
				}
			}
			if (!StructureFloorZones.AreSame(structureInfo.StructureFloorZones))
			{
				differences += "Floor Zones have changed." + Environment.NewLine;
			}
			if (!StructureTrussConnections.AreSame(structureInfo.StructureTrussConnections))
			{
				differences += "Truss Connections have changed." + Environment.NewLine;
			}
			if (!StructureTrussMemberMaterials.AreSame(structureInfo.StructureTrussMemberMaterials))
			{
				differences += "Truss Member Materials have changed." + Environment.NewLine;
			}
			if (!StructureTrussBasics.AreSame(structureInfo.StructureTrussBasics))
			{
				differences += "Truss Basics have changed." + Environment.NewLine;
			}
            // All drop-top sections are checked whatever the state, so this can report differences
            // in settings that CheckIfDropTopSettingsAreSame would ignore.
            if (this.DropTopState != structureInfo.DropTopState)
            {
                differences += "Drop Top State has changed." + Environment.NewLine;
            }
            if (!this.DropTopSettings.AreSame(structureInfo.DropTopSettings))
            {
                differences += "Drop Top Settings have changed." + Environment.NewLine;
            }
            // If this side has no advanced settings and the other does, the change is reported;
            // the opposite case reaches AreSame with a null argument.
            if (this.LastAppliedAdvancedDropTopSettings != default)
            {
                if (!this.LastAppliedAdvancedDropTopSettings.AreSame(structureInfo.LastAppliedAdvancedDropTopSettings))
                {
                    differences += "Last Applied Advanced Drop Top Settings have changed." + Environment.NewLine;
                }
            }
            else if(structureInfo.LastAppliedAdvancedDropTopSettings != default)
            {
                differences += "Last Applied Advanced Drop Top Settings changed from null to non-null." + Environment.NewLine;
            }
            if (!this.StructureDropTopChords.AreSame(structureInfo.StructureDropTopChords))
            {
                differences += "Truss Top Chord Drops have changed." + Environment.NewLine;
            }
            if (!StructureStubDetailsUtility.AreSame(StructureStubDetails, structureInfo.StructureStubDetails))
			{
				differences += "Stub Details have changed." + Environment.NewLine;
			}
			// Any appended message means at least one section differs.
			if (differences != string.Empty)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A rebuild is needed whenever the given stub list differs from the current one.
		/// </summary>
		public bool RequiresRebuildForStructureStubDetails(List<StructureStubDetail> stubDetails)
		{
			return !StructureStubDetailsUtility.AreSame(StructureStubDetails, stubDetails);
		}

		/// <summary>
		/// A missing object and an overframe type of 0 count as equal. For example, current null
		/// with new type 0 gives false; current type 2 with new null gives true; equal types with
		/// different IsRetainEar give true.
		/// </summary>
		public bool RequiresRebuildForHipInfillOverframeTypeChange(HipInfillOverframeData hipInfillOverframe)
		{
			if (hipInfillOverframeData == null)
			{
				if (hipInfillOverframe != null && hipInfillOverframe.HipInfillOverframeType != 0)
				{
					return true;
				}
				return false;
			}
			if (hipInfillOverframe == null)
			{
				if (hipInfillOverframeData.HipInfillOverframeType != 0)
				{
					return true;
				}
				return false;
			}
			return hipInfillOverframeData.HipInfillOverframeType != hipInfillOverframe.HipInfillOverframeType || !(hipInfillOverframeData.IsRetainEar == hipInfillOverframe.IsRetainEar);
		}

		/// <summary>
		/// Mirrors the truss end for end. The geometry is reset and mirrored first, because the
		/// span used for every later step is measured from its mirrored top chord points. Bearings,
		/// details, floor zones, loads and infill areas then map each x to span minus x. Stubs are
		/// mirrored and applied to the geometry. Finally UpdateProfilePointOffset runs with
		/// flipTruss set, so a right end stub can shape the new offset.
		/// </summary>
		public void ReverseLeftRight(bool ignoreOverhang)
		{
			if (StructureGeometry != null)
			{
				StructureGeometry.ResetProfilePointAdjustment();
				StructureGeometry.ReverseLeftRight();
			}
			if (StructureTrussBasics != null)
			{
				StructureTrussBasics.ReverseLeftRight();
			}
			// Span as the x distance from the first to the last top chord point, which needs at
			// least one point; for example points from 0 to 240 give 240.
			float num = StructureGeometry.TCProfilePoints[StructureGeometry.TCProfilePoints.Count - 1].X - StructureGeometry.TCProfilePoints[0].X;
			if (StructureBearings != null)
			{
				StructureBearings.ReverseLeftRight(num);
			}
			if (StructureDetails != null)
			{
				StructureDetails.ReverseLeftRight(num);
			}
			if (StructureFloorZones != null)
			{
				StructureFloorZones.ReverseLeftRight(num);
			}
			if (StructureStubDetails.Count > 0)
			{
				StructureStubDetailsUtility.ReverseLeftRight(StructureStubDetails);
				foreach (StructureStubDetail structureStubDetail in StructureStubDetails)
				{
					StructureGeometry.AdjustProfilePointsForStubDetail(structureStubDetail);
				}
			}
			// A single-point load at x 30 on a 240 span moves to x 210, keeping its y.
			foreach (StructureLoad getLoad in StructureUserAppliedLoads.GetLoads)
			{
				if (getLoad.Location.Length == 1)
				{
					getLoad.Location[0] = new Point2D(num - getLoad.Location[0].X, getLoad.Location[0].Y);
					continue;
				}
				// Two-point loads also swap ends so the first point stays on the left: (30, y1)
				// and (90, y2) on a 240 span become (150, y2) and (210, y1).
				if (getLoad.Location.Length == 2)
				{
					// The first point is saved before it is overwritten, because the second point
					// is built from its old value.
					Point2D point2D = default(Point2D);
					point2D.Copy(getLoad.Location[0]);
					getLoad.Location[0] = new Point2D(num - getLoad.Location[1].X, getLoad.Location[1].Y);
					getLoad.Location[1] = new Point2D(num - point2D.X, point2D.Y);
				}
			}
			if (StructureInfillAreas != null)
			{
				StructureInfillAreas.ReverseLeftRight(num);
			}
			UpdateProfilePointOffset(flipTruss: true, ignoreOverhang);
		}

		/// <summary>
		/// Sets StructureGeometry.ProfilePointAdjustment, and makes no change for descriptive
		/// trusses or trusses with floor zones. In order of priority: a left end stub's offset; for
		/// a layin gable, the negated leftmost top chord point; with both chord point lists
		/// present, an offset built from the first top and bottom chord points; otherwise zero.
		/// </summary>
		public void UpdateProfilePointOffset(bool flipTruss, bool ignoreOverhang)
		{
			if (StructureGeometry == null || DescriptiveTruss || HasFloorZones)
			{
				return;
			}
			StructureStubDetail structureStubDetail = null;
			StructureStubDetail structureStubDetail2 = null;
			if (StructureStubDetails != null)
			{
				structureStubDetail = StructureStubDetails.FirstOrDefault((StructureStubDetail stub) => stub.IsLeftEndStub);
				structureStubDetail2 = StructureStubDetails.FirstOrDefault((StructureStubDetail stub) => stub.IsRightEndStub);
			}
			if (structureStubDetail != null)
			{
				StructureGeometry.ProfilePointAdjustment = new Point2D(structureStubDetail.OffsetProfile);
			}
			else if (LayinGable)
			{
				// Keeps the leftmost top chord point, and among points at nearly the same x the
				// lowest one. Example: (5,10), (0,12), (0,8) first moves to (0,12) and then to
				// (0,8), giving an adjustment of (0,-8).
				float num = Tolerance.SixteenthInch;
				Point2D point2D = StructureGeometry.TCProfilePoints[0];
				for (int i = 0; i < StructureGeometry.TCProfilePoints.Count; i++)
				{
					if (point2D.X - StructureGeometry.TCProfilePoints[i].X > num)
					{
						point2D = StructureGeometry.TCProfilePoints[i];
					}
					else if (Tolerance.IsNearEqual(StructureGeometry.TCProfilePoints[i].X, point2D.X) && point2D.Y - StructureGeometry.TCProfilePoints[i].Y > num)
					{
						point2D = StructureGeometry.TCProfilePoints[i];
					}
				}
				StructureGeometry.ProfilePointAdjustment = new Point2D(-point2D.X, -point2D.Y);
			}
			else if (StructureGeometry.TCProfilePoints != null && StructureGeometry.TCProfilePoints.Any() && StructureGeometry.BCProfilePoints != null && StructureGeometry.BCProfilePoints.Any())
			{
				// Half of Tolerance.SixteenthInch, used for the near-equal and near-zero tests
				// below.
				float num2 = Tolerance.SixteenthInch / 2f;
				Point2D point2D2 = StructureGeometry.TCProfilePoints[0];
				Point2D point2D3 = StructureGeometry.BCProfilePoints[0];
				// Only when flipping with a right end stub: x comes from the chord difference,
				// while y is the top chord y plus the stub's y offset.
				if (structureStubDetail2 != null && flipTruss)
				{
					StructureGeometry.ProfilePointAdjustment = new Point2D(point2D2.X - point2D3.X, point2D2.Y + structureStubDetail2.OffsetProfile.Y);
				}
				else if (ignoreOverhang && Tolerance.IsNearEqual(point2D2.X, point2D3.X, num2) && Tolerance.IsNearZero(point2D3.X, num2) && Tolerance.IsNearZero(point2D3.Y, num2))
				{
					StructureGeometry.ProfilePointAdjustment = new Point2D(0f, 0f);
				}
				else
				{
					// Example: top chord starting at (-12, 4) and bottom chord at (0, 0) give
					// (-12, 4).
					StructureGeometry.ProfilePointAdjustment = new Point2D(point2D2.X - point2D3.X, point2D2.Y - point2D3.Y);
				}
			}
			else
			{
				StructureGeometry.ProfilePointAdjustment = new Point2D(0f, 0f);
			}
		}

		/// <summary>
		/// Copies the base-class state as well.
		/// </summary>
		public void Copy(StructureInformation from)
		{
			Copy(from, doAlsoCopyBase: true);
		}

		/// <summary>
		/// Does nothing for null or when copying onto itself. Scalars are assigned; most
		/// sub-objects are copied into this instance's own objects, created on demand, through
		/// their Copy methods. The signature, heel and overhang detail objects are assigned by
		/// reference, so both instances then share them.
		/// </summary>
		public void Copy(StructureInformation from, bool doAlsoCopyBase)
		{
			if (from != null && this != from)
			{
				if (doAlsoCopyBase)
				{
					base.Copy(from);
				}
				plies = from.plies;
				girder = from.girder;
				quantity = from.quantity;
				priceQuantity = from.PriceQuantity;
				spacing = from.spacing;
				shapefile = from.shapefile;
				descriptivetruss = from.descriptivetruss;
				repairTruss = from.repairTruss;
				piggybackCapTruss = from.piggybackCapTruss;
				piggybackBaseTruss = from.piggybackBaseTruss;
				layinGable = from.layinGable;
				stackedrafter = from.stackedrafter;
				splicedrafter = from.splicedrafter;
				singlerafter = from.singlerafter;
				isAutoStubPossible = from.IsAutoStubPossible;
				useAutoStubLogic = from.UseAutoStubLogic;
				// Reading the source's UseStructureDetails first runs its deserialization fixup,
				// so the three detail fields read next are already filled in.
				useStructureDetails = from.UseStructureDetails;
				structureDetailSignatures = from.structureDetailSignatures;
				structureEndHeelDetails = from.structureEndHeelDetails;
				structureOverhangDetails = from.structureOverhangDetails;
				valleyRafter = from.ValleyRafter;
				StructureBearings.Copy(from.StructureBearings);
				StructureInfillAreas.Copy(from.StructureInfillAreas);
                this.StructureDropTopChords.Copy(from.StructureDropTopChords);

                this.DropTopSettings.Copy(from.DropTopSettings);
                // Existing advanced settings receive the values; otherwise a new instance is
                // built, and only when the source has settings.
                if (this.LastAppliedAdvancedDropTopSettings != default)
                {
                    this.LastAppliedAdvancedDropTopSettings.Copy(from.LastAppliedAdvancedDropTopSettings);
                }
                else if (from.LastAppliedAdvancedDropTopSettings != default)
                {
                    this.lastAppliedAdvancedDropTopSettings = new DropTopSettings(from.LastAppliedAdvancedDropTopSettings);
                }

                StructureAttics.Copy(from.StructureAttics);
				BirdBlockInfo.Copy(from.BirdBlockInfo);
				HingePlatedData.Copy(from.HingePlatedData);
				StructureBevels.Copy(from.StructureBevels);
				StructureUserAppliedLoads.Copy(from.StructureUserAppliedLoads);
				StructureDetails.Copy(from.StructureDetails);
				StructureFloorZones.Copy(from.StructureFloorZones);
				StructureTrussConnections.Copy(from.StructureTrussConnections);
				StructureTrussMemberMaterials.Copy(from.StructureTrussMemberMaterials);
				StructureTrussBasics.Copy(from.StructureTrussBasics);
				// The stub list is replaced by the one StructureStubDetailsUtility.Copy returns,
				// not filled in place.
				StructureStubDetails = StructureStubDetailsUtility.Copy(from.StructureStubDetails);
				WallOpeningData.Copy(from.WallOpeningData);
				LayinGableStudOptions.Copy(from.LayinGableStudOptions);
				// A target object is created only when the source has overframe data; when both
				// are null nothing happens.
				if (HipInfillOverframeData == null && from.HipInfillOverframeData != null)
				{
					HipInfillOverframeData = new HipInfillOverframeData();
				}
				HipInfillOverframeData?.Copy(from.HipInfillOverframeData);
				MechanicalZones.Copy(from.MechanicalZones);
				changedFromOriginal = from.changedFromOriginal;
			}
		}

		/// <summary>
		/// Materials match when both Id and MaterialCategoriesId are equal. With a null on either
		/// side, the flag decides: true returns true at once, and false returns true only when both
		/// are null.
		/// </summary>
		public static bool AreMaterialsEquivalent(IMaterial mat1, IMaterial mat2, bool eitherIsNullReturnsTrue)
		{
			if (mat1 == null || mat2 == null)
			{
				if (eitherIsNullReturnsTrue)
				{
					return true;
				}
				return mat1 == null && mat2 == null;
			}
			return mat1.Id == mat2.Id && mat1.MaterialCategoriesId == mat2.MaterialCategoriesId;
		}

		/// <summary>
		/// Initialize is not called here; SerializationHelper.SetFields fills the fields, and the
		/// info is kept so UseStructureDetails can finish the detail fixup on first read.
		/// </summary>
		public StructureInformation(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
			serializationFixupInfo = info;
		}

		/// <summary>
		/// Field values are written through SerializationHelper.GetFieldData, the counterpart of
		/// SetFields in the constructor above.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}
	}
}
