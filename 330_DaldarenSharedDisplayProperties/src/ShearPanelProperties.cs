using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.PropertyControls;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ModelProperties.PropertyControls;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.Utilities;
using Daldaren.SuiteHelpers;
using Daldaren.SuiteHelpers.Persistence;
using static Daldaren.SuiteHelpers.Facilities;
using ShearCalculationLibrary.ProgramData.Enumerations;
using ShearCalculationLibrary.ProgramData.Structs;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The Shear Panel Properties class holds data to be edited through the Shear Panel Properties window.
	/// </summary>	
	[Serializable]
	public partial class ShearPanelProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		#region Member Variables
		private ShearAssemblyType panelType;
		private bool generateHoldDowns;

		//variables needed for shear calculations
		private ShearPanelAnalysis shearAnalysisMethod;
		private StrappingAttachment strappingAttachment;
		private NonDesignMaterialSelection strappingMaterial;

		//Shear Panel Specific Variables
		private Manufacturer panelManufacturer;
		private PlacementType placement;
		private float groutDepth;
		private ComponentJustification justification = ComponentJustification.Centerline;
		private NonDesignMaterialSelection panelSelection;
		private StudPlacement placeOuterStuds;
		private StartEndPly studPly;
		private StartEndMaterial studMaterial;
		private MemberJustification wallJustification;
		private HFCavityJustification cavityJustification;
		private float elevationOffset;
		private float topElevationDifference;
		private float referenceLocation;
		private HFPanelType hfPanelType;
		private TJType bribeLioPanelType = TJType.bribeLioShearBrace;
		private PanelMaterialFabricationType panelMaterialFabricationType;

		//Framed Shear Properties
		private CommonShearFrameProperties framedShearAssemblyProperties;

		public bool InputDoublePly
		{
			get { return inputDoublePly; }
			set { inputDoublePly = value; }
		}

		private bool inputDoublePly;

		public bool Standalone
		{
			get { return standalone; }
			set { standalone = value; }
		}

		private bool standalone;
		private ShearComponentLineJustification inputJustification;
		private Angle inputAngle = (Angle)0.0f;

		// Shear Header
		private HeaderProperties headerProps;
		private bool createHeader;
		private PanelMaterialFabricationType headerFabricationType;

		[NonSerialized]
		private SerializationInfo serializationInfo;
		private byte FileSerializedVersion;

		private enum SerializedVersion
		{
			FixPanelMan = 1,	// changed storage of PanelManufacturer to a fixed enum.
												// this is a hack because we did not realize we needed to actually have enum storage.
			SideStudPlacement = 2,// Side stud placement was changed from a boolean to an enum.
			Current = 3,
		}
		#endregion


		public ShearPanelProperties()
			: base()
		{
			this.InitializeDefaultValues();
			this.FileSerializedVersion = (byte)SerializedVersion.Current;
		}

		/// <summary>
		/// Copy constructor used to duplicate PanelAssemblyCommandProperties.
		/// </summary>
		/// <param name="props">Properties used for initialization.</param>
		public ShearPanelProperties(ShearPanelProperties props)
			: base()
		{
			this.panelManufacturer = props.panelManufacturer;
			this.Placement = props.placement;
			// Material selections and header properties are duplicated with NewInstance rather
			// than shared by reference.
			this.panelSelection = NonDesignMaterialSelection.NewInstance(props.panelSelection);
			this.placeOuterStuds = props.placeOuterStuds;
			this.studPly = props.studPly;
			this.studMaterial = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(props.studMaterial.Startmost), NonDesignMaterialSelection.NewInstance(props.studMaterial.Endmost));
			this.justification = props.justification;
			this.wallJustification = props.wallJustification;
			this.cavityJustification = props.cavityJustification;
			this.referenceLocation = props.referenceLocation;

			this.elevationOffset = props.elevationOffset;
			this.topElevationDifference = props.topElevationDifference;
			this.BribeLioPanelTypeSelection = props.BribeLioPanelTypeSelection;
			this.HFPanelTypeSelection = props.HFPanelTypeSelection;
			this.PanelMaterialFabricationType = props.panelMaterialFabricationType;
			this.panelType = props.panelType;
			this.shearAnalysisMethod = props.shearAnalysisMethod;
			this.strappingAttachment = props.strappingAttachment;
			this.strappingMaterial = NonDesignMaterialSelection.NewInstance(props.strappingMaterial);
			this.inputDoublePly = props.inputDoublePly;
			this.standalone = props.standalone;
			this.inputAngle = props.inputAngle;
			this.inputJustification = props.inputJustification;
			this.groutDepth = props.groutDepth;

			this.headerProps = HeaderProperties.NewInstance(props.headerProps);
			this.createHeader = props.createHeader;
			this.headerFabricationType = props.headerFabricationType;

			//only create framed shear assembly properties if there is something to copy
			if (props.framedShearAssemblyProperties != null)
			{
				this.framedShearAssemblyProperties = new CommonShearFrameProperties(props.framedShearAssemblyProperties);
			}

			this.generateHoldDowns = props.generateHoldDowns;

			// Make sure placement is among the applicable for this panel type or set to the first applicable if not.
			this.EnsureValidPlacementType();

			this.FileSerializedVersion = (byte)SerializedVersion.Current;
		}

		#region Init
		/// <summary>
		/// This runs only from the copy constructor. An invalid placement falls back to DoubleNut
		/// for HardyFrame or TopOfConcrete for TrusJoist. Any other manufacturer keeps its
		/// placement unchanged.
		/// </summary>
		private void EnsureValidPlacementType()
		{
			if (this.panelManufacturer == Manufacturer.HardyFrame)
			{
				if (this.placement != PlacementType.Nut && this.placement != PlacementType.DoubleNut && this.placement != PlacementType.SillPlate)
				{
					this.placement = PlacementType.DoubleNut;
				}
			}
			else if (this.panelManufacturer == Manufacturer.TrusJoist)
			{
				if (this.placement != PlacementType.TopOfConcrete && this.placement != PlacementType.TopOfDecking)
				{
					this.placement = PlacementType.TopOfConcrete;
				}
			}
		}

		/// <summary>
		/// Takes the Consider Lists used on a shear panel job to determine which manufacturers are allowed.
		/// </summary>
		internal static HashSet<Manufacturer> GetPanelManufacturersByMaterials(ICollection<ConsiderList> considerLists)
		{
			var tempManufactures = new HashSet<Manufacturer>();

			// Only materials that implement IShearPanel count. The result can be empty, and
			// duplicates collapse because it is a set.
			foreach (ConsiderList list in considerLists)
			{
				foreach (IMaterial mat in list.LicensedMaterials)
				{
					if (mat is IShearPanel panel)
					{
						if (panel.Manufacturer.ID == MaterialManufacturers.bribeLioID)
						{
							tempManufactures.Add(Manufacturer.TrusJoist);
						}
						else if (panel.Manufacturer.ID == MaterialManufacturers.HardyFrameID)
						{
							tempManufactures.Add(Manufacturer.HardyFrame);
						}		
					}
				}
			}

			return tempManufactures;
		}

		#endregion


		#region Associated Methods
		public override bool Equals(object obj)
		{
			var isEqual = false;
			var propsToComare = obj as ShearPanelProperties;
			if (propsToComare != null)
			{
				// The comparison reads panelSelection, studMaterial, strappingMaterial and
				// HeaderProps through members of the operand. If this object's selection fields
				// are null, it throws instead of returning false.
				isEqual =
					this.justification.Equals(propsToComare.justification) &&
					this.wallJustification.Equals(propsToComare.wallJustification) &&
					this.cavityJustification.Equals(propsToComare.cavityJustification) &&
					this.panelManufacturer.Equals(propsToComare.panelManufacturer) &&
					this.panelSelection.SameContents(propsToComare.panelSelection) &&
					this.placement.Equals(propsToComare.placement) &&
					this.placeOuterStuds.Equals(propsToComare.placeOuterStuds) &&
					this.referenceLocation.Equals(propsToComare.referenceLocation) &&
					this.studMaterial.Equals(propsToComare.studMaterial) &&
					this.studPly.Equals(propsToComare.studPly) &&
					this.elevationOffset.Equals(propsToComare.elevationOffset) &&
					this.topElevationDifference.Equals(propsToComare.topElevationDifference) &&
					this.BribeLioPanelTypeSelection.Equals(propsToComare.BribeLioPanelTypeSelection) &&
					this.HFPanelTypeSelection.Equals(propsToComare.HFPanelTypeSelection) &&
					this.PanelMaterialFabricationType.Equals(propsToComare.panelMaterialFabricationType) &&
					this.panelType == propsToComare.panelType &&
					this.shearAnalysisMethod == propsToComare.shearAnalysisMethod &&
					this.strappingAttachment == propsToComare.strappingAttachment &&
					this.strappingMaterial.SameContents(propsToComare.strappingMaterial) &&
					!(this.framedShearAssemblyProperties == null ^ propsToComare.framedShearAssemblyProperties == null) &&
					(this.framedShearAssemblyProperties == null || this.framedShearAssemblyProperties.EquivalentProperties(propsToComare.framedShearAssemblyProperties)) &&
					this.generateHoldDowns == propsToComare.generateHoldDowns &&
					this.InputDoublePly == propsToComare.InputDoublePly &&
					this.standalone == propsToComare.standalone &&
					this.inputAngle == propsToComare.inputAngle &&
					this.inputJustification == propsToComare.inputJustification &&
					this.groutDepth == propsToComare.groutDepth &&
					this.createHeader == propsToComare.createHeader &&
					this.headerFabricationType == propsToComare.headerFabricationType &&
					this.HeaderProps.Equals(propsToComare.HeaderProps);
			}

			return isEqual;
		}

		/// <summary>
		/// The hash comes from the base class and ignores the fields compared in Equals. Two equal
		/// instances can therefore hash differently in dictionaries or sets.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void InitializeDefaultValues()
		{
			this.panelManufacturer = Manufacturer.TrusJoist;
			this.placement = PlacementType.TopOfConcrete;
			this.panelSelection = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FramingShear, RootOrganization.Id);
			this.placeOuterStuds = StudPlacement.None;
			this.studPly = StartEndPly.New();
			this.studMaterial = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FramingStud, RootOrganization.Id));
			this.strappingAttachment = StrappingAttachment.Factory;
			this.strappingMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.ShearStrapping, RootOrganization.Id);
			this.justification = ComponentJustification.Centerline;
			this.wallJustification = MemberJustification.Primary;
			this.cavityJustification = HFCavityJustification.Primary;
			this.referenceLocation = 0.0f;
			this.inputDoublePly = false;
			this.standalone = false;
			this.inputAngle = (Angle)0.0f;
			this.inputJustification = ShearComponentLineJustification.Center;
			// Grout depth is stored in internal distance units. The default is 1.5 inches
			// converted by the units factory.
			this.groutDepth = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Daldaren.Shared.Units.LengthUnits.Inches); //Inches

			this.headerProps = HeaderProperties.NewInstance();
			this.createHeader = false;
			this.headerFabricationType = PanelMaterialFabricationType.FabricatedLVL;
		} 

		#endregion

		#region ISerializable Members

		/// <summary>
		/// Restores the properties from the SerializationInfo.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private ShearPanelProperties(SerializationInfo info, StreamingContext context)
		{
			// The info is kept because OnDeserialization runs later and may need to read legacy
			// keys that no field maps to any more.
			SerializeHelper.DataIn(this, info, context);
			this.serializationInfo = info;
		}

		#region ISerializable Members

		/// <summary>
		/// Saves the properties to the SerializationInfo.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
            // GetObjectData does actions that are specific for this instance context and should not be shared with other shear panels.
            // Back up values if this set, GetObjectData has been called, and the instance of framedShearAssemblyProperties is common
            // with other wall segments.

            CommonShearFrameProperties backup = FramedShearAssemblyProperties;

			// If its a shear assembly we don't want to save the properties.
			if (panelType == ShearAssemblyType.Shear)
				FramedShearAssemblyProperties = null;

			SerializeHelper.DataOut(this, info, context);

            // Restore backup values if they had to be changed.

			FramedShearAssemblyProperties = backup;
		}

		#endregion

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks if the shift is valid. If so, sets the ReferenceLocation and returns true.
		/// Otherwise displays a message and returns false.
		/// </summary>
		/// <param name="distance"></param>
		///<param name="minOffset">The left most point of the wall begins at this position.</param>
		/// <param name="maxOffset">The right most point of the wall exists in Xs space at this position.</param>
		/// <returns>Returns true if the value is validated false otherwise.</returns>
		public bool ShiftInWall(float distance, float minOffset, float maxOffset)
		{
			bool computed = false;
			// referenceLocation changes only when the shifted position validates. Otherwise a
			// high-priority message is shown and the old value is kept.
			var newLoc = this.referenceLocation + distance;
			// startsAtRightEnd is always passed as false here, and minOffset and maxOffset are
			// used as the wall bounds.
			if (!this.ValidateLocation(newLoc, this.justification, this.placeOuterStuds, minOffset, maxOffset, false, this.studPly, this.studMaterial))
			{
				string msg = string.Format(Strings.Text(Strings.ID.InvalidShearPanelLength), Strings.Text(Strings.ID.TitleShiftDistance));
				string header = Strings.Text(Strings.ID.InvalidGeometry);

				DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
					msg,
					header,
					MessageSettings.MessageButtons.OK,
					Strings.ID.InvalidShearPanelLength.ToString());
			}
			else
			{
				this.ReferenceLocation = newLoc;
				computed = true;
			}
			return computed;
		}

		/// <summary>
		/// Returns true if Shear Panel is of the framed type and is set to place nonstandard panel width
		/// in a choosen wall location and has the WallSelection input method.
		/// </summary>
		/// <param name="wallPoly">Wall polygon to get a bounding box.</param>
		/// <param name="startsAtRightEnd">Direction of the wall horizontal reference.</param>
		/// <returns>Boolean indicating if the location is valid for this process.</returns>
		public bool ValidateLocation(PolygonN wallPoly, bool startsAtRightEnd)
		{
			return this.ValidateLocation(referenceLocation, justification, placeOuterStuds, wallPoly, startsAtRightEnd);
		}
		/// <summary>
		/// Returns true if Shear Panel is of the framed type and is set to place nonstandard panel width
		/// in a choosen wall location and has the WallSelection input method.
		/// </summary>
		/// <param name="location">Location of wall panel.</param>
		/// <param name="justification">Justification of the panel.</param>
		/// <param name="placeStuds">Shear stud placement setting.</param>
		/// <param name="wallPoly">Wall polygon to get a bounding box.</param>
		/// <param name="startsAtRightEnd">Direction of the wall horizontal reference.</param>
		/// <returns>Boolean indicating if the location is valid for this process.</returns>
		public bool ValidateLocation(float location, ComponentJustification justification, StudPlacement placeStuds, PolygonN wallPoly, bool startsAtRightEnd)
		{
			return this.ValidateLocation(location, justification, placeStuds, wallPoly.Left(), wallPoly.Right(), startsAtRightEnd, this.studPly, this.studMaterial);
		}
		/// <summary>
		/// Returns true if Shear Panel is of the framed type and is set to place nonstandard panel width
		/// in a choosen wall location and has the WallSelection input method.
		/// </summary>
		/// <param name="location">Location of wall panel.</param>
		/// <param name="justification">Justification of the panel.</param>
		/// <param name="placeStuds">Shear stud placement setting.</param>
		/// <param name="wallPoly">Wall polygon to get a bounding box.</param>
		/// <param name="startsAtRightEnd">Direction of the wall horizontal reference.</param>
		/// <param name="ply">Shear Stud ply setting.</param>
		/// <returns>Boolean indicating if the location is valid for this process.</returns>
		public bool ValidateLocation(float location, ComponentJustification justification, StudPlacement placeStuds, PolygonN wallPoly, bool startsAtRightEnd, StartEndPly ply)
		{
			return this.ValidateLocation(location, justification, placeStuds, wallPoly.Left(), wallPoly.Right(), startsAtRightEnd, ply, this.studMaterial);
		}
		/// <summary>
		/// Returns true if Shear Panel is of the framed type and is set to place nonstandard panel width
		/// in a choosen wall location and has the WallSelection input method.
		/// </summary>
		/// <param name="location">Location of wall panel.</param>
		/// <param name="justification">Justification of the panel.</param>
		/// <param name="placeStuds">Shear stud placement setting.</param>
		/// <param name="wallPoly">Wall polygon to get a bounding box.</param>
		/// <param name="startsAtRightEnd">Direction of the wall horizontal reference.</param>
		/// <param name="material">Stud material setting.</param>
		/// <returns>Boolean indicating if the location is valid for this process.</returns>
		public bool ValidateLocation(float location, ComponentJustification justification, StudPlacement placeStuds, PolygonN wallPoly, bool startsAtRightEnd, StartEndMaterial material)
		{
			return this.ValidateLocation(location, justification, placeStuds, wallPoly.Left(), wallPoly.Right(), startsAtRightEnd, this.studPly,material);
		}

		/// <summary>
		/// Returns true if Shear Panel is of the framed type and is set to place nonstandard panel width
		/// in a choosen wall location and has the WallSelection input method.
		/// </summary>
		/// <param name="location">Location of wall panel.</param>
		/// <param name="justification">Justification of the panel.</param>
		/// <param name="placeStuds">Shear stud placement setting.</param>
		/// <param name="xMin">X value of minimum point in wall's bounding box.</param>
		/// <param name="xMax">X value of maximum point in wall's bounding box.</param>
		/// <param name="startsAtRightEnd">Whether wall is drawn from right to left.</param>
		/// <param name="ply">Shear Stud ply setting.</param>
		/// <param name="material">Stud material setting.</param>
		/// <returns>Boolean indicating if the location is valid for this process.</returns>
		private bool ValidateLocation(float location, ComponentJustification justification, StudPlacement placeStuds, float xMin, float xMax, bool startsAtRightEnd, StartEndPly ply, StartEndMaterial material)
		{
			//check shear panel first.  If Panel Type is Framed with the WallSelection input method, skip since Program will pick best location option.
			float panelWidth = 0.0f;
			if (PanelType == ShearAssemblyType.Shear)
			{
				panelWidth = (panelSelection.SelectedInstanceMaterial as IShearPanel).NetWidth;
			}
			else
			{

				// With WallSelection input the program picks the location itself, so any requested
				// location counts as valid. The framed properties must be non-null for framed
				// types.
				if (framedShearAssemblyProperties.InputMethod == ShearInputMethod.WallSelection)
					return true;

				panelWidth = framedShearAssemblyProperties.PanelLength;
			}

			//stud thicknesses
			float panelStudThickness = 0.0f; //Startmost
			float panelStudThicknessEnd = 0.0f; //Endmost

			// Stud thickness is the material width times the ply count on each end. For example, a
			// 1.5 wide stud at 2 ply gives 3.0. With StudPlacement.None both stay zero, whatever
			// ply is set.
			if (placeStuds != StudPlacement.None)
			{
				panelStudThickness = CommonWallUtilities.GetMaterialWidth(material.Startmost.SelectedInstanceMaterial) * ply.StartPly;
				panelStudThicknessEnd = CommonWallUtilities.GetMaterialWidth(material.Endmost.SelectedInstanceMaterial) * ply.EndPly;
			}

			//Need to include tolerance in calculations
			xMin -= Daldaren.Shared.Units.ToleranceDistance;
			xMax += Daldaren.Shared.Units.ToleranceDistance;

			bool validLocation = false;

			float panelMin = -1.0f;
			float panelMax = -1.0f;

			switch (justification)
			{
				// Here location is the start face. For example, with location 10, width 48 and
				// studs 3 and 1.5, the span is 7 to 59.5.
				case ComponentJustification.InsideFace:
					panelMin = location - (panelStudThickness);
					panelMax = location + panelWidth + panelStudThicknessEnd;
					break;
				// Here location is the end face. The panel and start stud extend before it, and
				// only the end stud extends after it.
				case ComponentJustification.OutsideFace:
					panelMin = location - (panelWidth + panelStudThickness);
					panelMax = location + panelStudThicknessEnd;
					break;
				// For example, with location 30, width 48 and studs 3 and 3, the span is 3 to 57.
				case ComponentJustification.Centerline:
					panelMin = location - (panelWidth * 0.5f + panelStudThickness);
					panelMax = location + (panelWidth * 0.5f + panelStudThicknessEnd);
					break;
			}
			
			// A justification not listed above leaves both ends at -1. That passes only if the
			// widened wall range covers -1.
			if (panelMin >= xMin && panelMin <= xMax &&
				panelMax >= xMin && panelMax <= xMax)
			{
				validLocation = true;
			}

			return validLocation;

		}
		#endregion

		#region Properties

		public ShearAssemblyType PanelType
		{
			get { return panelType; }
		}

		/// <summary>
		/// Methodto set the shear assembly type. This method will ensure the correct generate hold downs value.
		/// </summary>
		/// <param name="newType">New shear assembly type to set to.</param>
		/// <param name="newFrameProps">The new common shear frame properties to set to.</param>
		public void Set_PanelType(ShearAssemblyType newType, CommonShearFrameProperties newFrameProps)
		{
			//set properties
			if (newType == ShearAssemblyType.Shear || newFrameProps != null)
			{
				panelType = newType;
				framedShearAssemblyProperties = newFrameProps;
			}

			//set generate hold downs based on panel type
			if (panelType == ShearAssemblyType.Framed_Shear)
			{
				generateHoldDowns = true;
			}
			else if (panelType == ShearAssemblyType.Framed_Brace)
			{
				generateHoldDowns = false;
			}
		}

		/// <summary>
		/// Specifies if tie down hardware to be should be generated at the time of command complete.
		/// Changed via changing panel Elevation (TypeElevation) for now
		/// </summary>
		public bool GenerateHoldDowns
		{
			get { return generateHoldDowns; }

			set { this.generateHoldDowns = value; }
		}

		public ShearPanelAnalysis ShearAnalysisMethod
		{
			get { return shearAnalysisMethod; }
			set { shearAnalysisMethod = value; }
		}

		public StrappingAttachment StrappingAttachment
		{
			get { return strappingAttachment; }
			set { strappingAttachment = value; }
		}

		public NonDesignMaterialSelection StrappingMaterial
		{
			get { return strappingMaterial; }
			set { strappingMaterial = value; }
		}

		public Manufacturer PanelManufacturer
		{
			get { return panelManufacturer; }
			set { panelManufacturer = value; }
		}

		public PlacementType Placement
		{
			get { return placement; }
			set { placement = value; }
		}

		public float GroutDepth
		{
			get { return groutDepth; }
			set { groutDepth = value; }
		}

		public NonDesignMaterialSelection PanelSelection
		{
			get { return panelSelection; }
			set { panelSelection = value; }
		}

		public StudPlacement PlaceOuterStuds
		{
			get { return placeOuterStuds; }
			set { placeOuterStuds = value; }
		}

		public StartEndPly StudPly
		{
			// A missing ply is created on first read with zero on both ends, unlike the default
			// from StartEndPly.New() in InitializeDefaultValues.
			get { return studPly ?? (studPly = StartEndPly.New(0, 0)); }
			set { studPly = value; }
		}

		public StartEndMaterial StudMaterial
		{
			get { return studMaterial ?? (studMaterial = StartEndMaterial.New((NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.FramingStud, RootOrganization.Id)))); }
			set { studMaterial = value; }
		}


		public ComponentJustification Justification
		{
			get { return justification; }
			set { justification = value; }
		}

		public MemberJustification WallJustification
		{
			get { return wallJustification; }
			set { wallJustification = value; }
		}

		public HFCavityJustification CavityJustification
		{
			get { return cavityJustification; }
			set { cavityJustification = value; }
		}

		/// <summary>
		/// Returns whether the Shear Panel is Shear Wall TrusJoist SBE allowing for it to be trimmed.
		/// </summary>
		public bool IsTrimableShearPanel
		{
			get
			{
				bool zRtn = false;

				if (this.PanelManufacturer == Manufacturer.TrusJoist && this.BribeLioPanelTypeSelection == TJType.bribeLioShearBrace)
					zRtn = true;

				return zRtn;
			}
		}

		public float ElevationOffset
		{
			get { return elevationOffset; }
			set { elevationOffset = value; }
		}

		public float TopElevationDifference
		{
			get { return topElevationDifference; }
			set { topElevationDifference = value; }
		}

		public float ReferenceLocation
		{
			get { return referenceLocation; }
			set { this.referenceLocation = value; }
		}

		public HFPanelType HFPanelTypeSelection
		{
			get { return hfPanelType; }
			set { hfPanelType = value; }
		}

		public TJType BribeLioPanelTypeSelection
		{
			get { return bribeLioPanelType; }
			set { bribeLioPanelType = value; }
		}

		public PanelMaterialFabricationType PanelMaterialFabricationType
		{
			get { return panelMaterialFabricationType; }
			set { panelMaterialFabricationType = value; }
		}

		public CommonShearFrameProperties FramedShearAssemblyProperties
		{
			get { return framedShearAssemblyProperties; }
			set { framedShearAssemblyProperties = value; }
		}

		public ShearComponentLineJustification InputJustification
		{
			get { return inputJustification; }
			set { inputJustification = value; }
		}

		public Angle InputAngle
		{
			get { return inputAngle; }
			set { inputAngle = value; }
		}
		#region Header Properties
		public HeaderProperties HeaderProps
		{
			get 
			{
				if (headerProps == null)
				{
					// May come in null from serialized file.
					headerProps = HeaderProperties.NewInstance();
				}
				return headerProps; 
			}
			set { headerProps = value; }
		}
		public bool CreateHeader
		{
			get { return createHeader; }
			set { createHeader = value; }
		}
		public PanelMaterialFabricationType HeaderFabricationType
		{
			get { return headerFabricationType; }
			set { headerFabricationType = value; }
		} 
		#endregion

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns true if strapping attachment method option should be available on the initial panel properties page.
		/// </summary>
		public bool IsStrappingOptionAvailable
		{
			get
			{
				bool computed = false;
				// The strapping option is hidden for HardyFrame panels whose net height exactly
				// equals 78 or 79.5 inches after unit conversion. The comparison is exact float
				// equality with no tolerance.
				if (this.PanelType == ShearAssemblyType.Shear && this.PanelManufacturer == Manufacturer.HardyFrame)
				{
					var matPanel = (this.PanelSelection.SelectedInstanceMaterial as IShearPanel);
					var height = matPanel.NetPanelHeight;
					computed = height != UnitsFactory.DefaultInstance.DistanceToInternal(78.0f, Shared.Units.LengthUnits.Inches) && 
						height != UnitsFactory.DefaultInstance.DistanceToInternal(79.5f, Shared.Units.LengthUnits.Inches);
				}
				return computed;
			}
		}

		#endregion

		#region interface implementation

		#region IDeserializationCallback Members

		public void OnDeserialization(Object sender)
		{
			// After deserialization each material selection is replaced by its interned instance
			// for the category, so reloaded panels share selections the same way as freshly
			// created ones. Stud materials are read through StudMaterial, which supplies a default
			// pair if the stored value is null.
			this.panelSelection = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.FramingShear, this.panelSelection);
			this.studMaterial = StartEndMaterial.New(NonDesignMaterialSelection.Intern(MaterialApplicationCategory.FramingStud, this.StudMaterial.Startmost), NonDesignMaterialSelection.Intern(MaterialApplicationCategory.FramingStud, this.StudMaterial.Endmost));
			this.strappingMaterial = NonDesignMaterialSelection.Intern(MaterialApplicationCategory.ShearStrapping, this.strappingMaterial);

			// Files saved before FixPanelMan stored the manufacturer in a form that may no longer
			// map to a licensed maker, so it is checked against the consider lists of the panel
			// selection.
			if (this.FileSerializedVersion < (byte)SerializedVersion.FixPanelMan)
			{
				this.FixupPanelManufacturer();
			}

			// Before SideStudPlacement the file held placeOuterStuds as a bool and a single
			// studSelection. A true value becomes studs on both ends, one ply each, with that
			// selection used for both ends. False becomes no studs, and ply and material keep
			// whatever the constructor path left.
			if (this.FileSerializedVersion < (byte)SerializedVersion.SideStudPlacement)
			{
				// This reads the raw bool kept from the deserialization constructor, because the
				// current field is an enum and holds no meaningful value for these old files.
				bool oldPlaceOuterStudsValue = (bool)serializationInfo.GetValue("placeOuterStuds", typeof(bool));

				if (oldPlaceOuterStudsValue == true)
				{
					this.PlaceOuterStuds = StudPlacement.Both;
					this.StudPly = StartEndPly.New(1, 1);
					this.StudMaterial = StartEndMaterial.New(NonDesignMaterialSelection.NewInstance(serializationInfo.GetValue("studSelection", typeof(NonDesignMaterialSelection)) as NonDesignMaterialSelection));
				}
				else
				{
					this.PlaceOuterStuds = StudPlacement.None;
				}
			}

			// The SerializationInfo is only needed for the upgrade above. Releasing it here keeps
			// it from being held for the object's lifetime.
			this.serializationInfo = null;

			// At the end after all upgrade code, set serialized version to current.
			this.FileSerializedVersion = (byte)SerializedVersion.Current;
		}

		/// <summary>
		/// This method will make sure there is at least one valid manufacturer in this.PanelManufacturer.
		/// </summary>
		private void FixupPanelManufacturer()
		{
			// Look for the manufacturer available
			var validManufacturers = GetPanelManufacturersByMaterials(this.PanelSelection.ConsiderLists);

			// Verify that stored value is still valid.
			if (!validManufacturers.Contains(this.PanelManufacturer))
			{
				// If no licensed shear panel material names a known maker, the result is
				// HardyFrame. Otherwise it is the first entry of a HashSet, whose order is not
				// defined, so with both makers licensed either one may be chosen.
				this.PanelManufacturer = validManufacturers.DefaultIfEmpty(Manufacturer.HardyFrame).First();
			}
		}

		#endregion

		/// <summary>
		/// Returns true if Wall Side settings should be available.
		/// </summary>
		/// <param name="wallThickness">Thickness of the host wall.</param>
		/// <returns>True if wall side settings are available otherwise false.</returns>
		public bool IsWallSideSettingsApplicable(float wallThickness)
		{
			// Wall side settings need the wall to be strictly thicker than the panel depth. For
			// example, a 3.5 deep panel needs a wall thicker than 3.5.
			return PanelType == ShearAssemblyType.Shear && PanelManufacturer == Manufacturer.HardyFrame &&
				wallThickness > ((IShearPanel)this.PanelSelection.SelectedInstanceMaterial).ActualDepth;
		}

		/// <summary>
		/// Returns true if set Double Ply option should be available.
		/// </summary>
		/// <param name="wallThickness">Thickness of the host wall.</param>
		/// <returns>True if set Double Ply option should be available otherwise false.</returns>
		public bool IsInputDoublePlyApplicable(float wallThickness)
		{
			// Double ply needs room for two panels. For example, with a 3.5 deep panel the wall
			// must be at least 7.0.
			return PanelType == ShearAssemblyType.Shear && PanelManufacturer == Manufacturer.HardyFrame &&
				wallThickness >= (2.0f * ((IShearPanel)this.PanelSelection.SelectedInstanceMaterial).ActualDepth);
		}

		///<summary>
		/// Returns <see langword="true"/> if differing sheathing properties exist.
		///</summary>
		///<param name="propsToCheck">Frame properties to use in comparison.</param>
		///<remarks>Two shear walls never differ; a shear wall and a framed assembly always differ; two framed assemblies compare their sheathing properties.</remarks>
		public bool SheathingPropertiesChanged(ShearPanelProperties propsToCheck)
		{
			// Only when both panels are framed does this reach the framed comparison, which
			// assumes FramedShearAssemblyProperties is non-null on both.
			if (PanelType != ShearAssemblyType.Shear || propsToCheck.PanelType != ShearAssemblyType.Shear)
			{
				// Only one of them is framed, so the sheathing differs.
				if ((PanelType != ShearAssemblyType.Shear) ^ (propsToCheck.PanelType != ShearAssemblyType.Shear))
				{
					return true;
				}

				return FramedShearAssemblyProperties.DifferentSheathingProperties(propsToCheck.FramedShearAssemblyProperties);
			}

			// Shear walls have no framed sheathing properties to compare.
			return false;
		}

		#endregion
	}
}
