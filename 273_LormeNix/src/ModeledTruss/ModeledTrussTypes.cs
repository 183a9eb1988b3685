using System;
using LormeNix.Foundation.Units;

namespace LormeNix.ModeledTruss
{
	/// <exclude/>
	/// <summary>
	/// Interface that is derived from the truss and is used to affect the construction of the truss
	/// </summary>
	public interface ISingleRestraint
	{
		/// <summary>
		/// Point to be used to locate the restraint.
		/// </summary>
	 	LormeNix.Geometry.Point2D RestraintPosition { get; }

		/// <summary>
		/// Amount of force applied for each inch of movement in the restraint.
		/// </summary>
	 	float RestraintStiffness { get; }

		/// <summary>
		/// Percentage of discretization that this object as a range is applied to.
		/// </summary>
	 	float Continuity { get; }

		/// <summary>
		/// Defines whether this restraint should be applied as a continuous restraint.
		/// </summary>
	 	bool IsContinuous { get; }

	} // interface ISingleRestraint

	/// <exclude/>
	/// <summary>
	/// This is a work around for SpeedWeb properties to avoid binding issues with non-writable properties
	/// </summary>
	public interface ISpeedWebZoneProperties : IWoodWebbingZoneProperties, IWebbingZoneProperties
	{
		/// <summary>
		/// Active is the only member this interface adds. Every other member comes from
		/// IWoodWebbingZoneProperties, which already derives from IWebbingZoneProperties, so
		/// listing IWebbingZoneProperties again here changes nothing about which members an
		/// implementer must supply.
		/// </summary>
		bool Active { get; }
	} // interface ISpeedWebZoneProperties

	/// <exclude/>
	public interface IStressDesignResultItem : IDesignResultItemEx, IDesignResultItem
	{
		/// <summary>
		/// Effective length Ly (s inch) used to calculate allowable compressive stress.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float BendingEffectLengthLy { get; }

		/// <summary>
		/// Effective length LzUL (u inch) used to calculate allowable compressive stress.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float BendingEffectLengthLzUltraSpan { get; }

		/// <summary>
		/// Effective length Lx (s inch) used to calculate allowable compressive stress.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float CompressionEffectLengthLx { get; }

		/// <summary>
		/// Effective length Ly (s inch) used to calculate allowable compressive stress.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float CompressionEffectLengthLy { get; }

		/// <summary>
		/// Effective length LzUL (u inch) used to calculate allowable compressive stress.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float CompressionEffectLengthLzUltraSpan { get; }

		/// <summary>
		/// Critical compressive stress Fcun (psi) determined by the ultraspan algorithm.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Pressure, "PressureExtra001")]
		float CriticalCompressiveStressUltraSpan { get; }

		/// <summary>
		/// The maximum spacing among the restraints of the range.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Length, "Small")]
		float MaxRestraintSpacing { get; }

		/// <summary>
		/// The ID of the member stress calculation was performed on.
		/// </summary>
		string MemberID { get; }

		/// <summary>
		/// Sum of the member stress ratios f/F of the shear stress and bending stress and axial stress combined. goes off a shear resistance table which can be various shapes.
		/// </summary>
		float CombinedStressIndex { get; }

		/// <summary>
		/// Maximum section force of member in help:Menu_Options_Preferences|preferences|group=Fraiming_Pallete_Group (lb).
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Force, "Large")]
		float MaxForce { get; }

		/// <summary>
		/// The maximum of the axial resistance ratios for the range.
		/// </summary>
		float InPlaneCsi { get; }

		/// <summary>
		/// Maximum section moment of member in help:Menu_Options_Preferences|preferences|group=Fraiming_Pallete_Group (lb·inch).
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Moment, "Medium")]
		float MaxMoment { get; }

		/// <summary>
		/// Maximum section shear force of member in help:Menu_Options_Preferences|preferences|group=Fraiming_Pallete_Group (lb).
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Force, "Large")]
		float MaxShearForce { get; }

		/// <summary>
		/// String that represents horizontal load types.
		/// </summary>
		string HorizontalLoad { get; }

		/// <summary>
		/// String that represnets vertical load types.
		/// </summary>
		string VerticalLoad { get; }

		/// <summary>
		/// Elastic buckling moment Meunb (lb·inch) determined by the ultraspan algorithm.
		/// </summary>
		[ExternalUnit(LormeNix.Foundation.Units.MeasurementType.Moment, "Medium")]
		float ElasticBucklingMomentUltraSpan { get; }

		/// <summary>
		/// The maximum of the axial resistance ratios for the range.
		/// </summary>
		float AxialStressIndex { get; }

		/// <summary>
		/// The maximum of the shear resistance ratios for the range.
		/// </summary>
		float ShearStressIndex { get; }

		/// <summary>
		/// The maximum of the bending resistance ratios for the range.
		/// </summary>
		float BendingStressIndex { get; }

		/// <summary>
		/// The net moment divided by the strong axis moment of resistance for the range.
		/// </summary>
		float OutOfPlaneCsi { get; }

		/// <summary>
		/// Start Joint of the load range
		/// </summary>
		int StartJointID { get; }

		/// <summary>
		/// End Joint of the load range
		/// </summary>
		int EndJointID { get; }
  
	} // interface IStressDesignResultItem
	
	/// <summary>
	/// Interface for Stub truss properties. Passed to the ModeledTruss.CreateStubTruss method
	/// </summary>
	public interface IStubProperties
	{
		/// <summary>
		/// Left, Right or Top Stub
		/// </summary>
		StubTypeEnum Type { get; }

		/// <summary>
		/// Only used for Left and Right Stubs
		/// </summary>
		StubEndMethodEnum FromEndMethod { get; }

		/// <summary>
		/// Only used for Top Stub
		/// </summary>
		StubTopMethodEnum FromTopMethod { get; }

		/// <summary>
		/// Distance for Left, Right and Top stubs.
		/// </summary>
		float Distance { get; }

		/// <summary>
		/// If true, an existing, member seat cut is maintained
		/// </summary>
		bool MaintainSeatCut { get; }

		/// <summary>
		/// Will not be deactivated by the truss design engine
		/// </summary>
		bool LegDown { get; }

		/// <summary>
		/// If true, overhangs are maintained.
		/// </summary>
		bool MaintainOverhangs { get; }

		/// <summary>
		/// Additional Stub
		/// </summary>
		float AdditionalStub { get; }

		/// <summary>
		/// If true, splices are maintained.
		/// </summary>
		bool MaintainSplices { get; }

		/// <summary>
		/// If true, end details are maintained.
		/// </summary>
		bool MaintainEndDetails { get; }

		/// <summary>
		/// If true, webs are maintained.
		/// </summary>
		bool MaintainWebs { get; }

	} // interface IStubProperties

	/// <summary>
	/// Interface for truss info kept for Carried Trusses.
	/// </summary>
	public interface ITrussCarriedTrussInfo
	{
		/// <summary>
		/// Returns the truss name.
		/// </summary>
		string TrussName { get; }

		/// <summary>
		/// Whether the truss should piggyback left or right of the surface truss.
		/// </summary>
		SkewEnum TrussSkewSetting { get; }

		/// <summary>
		/// The skew of the piggyback truss in degrees.  Positive would skew the truss to the right of the surface truss.  Negative would skew the truss left.
		/// </summary>
		float TrussSkew { get; }

		/// <summary>
		/// If the truss should be flat, down or up.
		/// </summary>
		SlopeEnum TrussSlopeSetting { get; }

		/// <summary>
		/// The slope of the piggyback truss.
		/// </summary>
		float TrussSlope { get; }

		/// <summary>
		/// Units that describe the slope value.  Degrees or pitch.
		/// </summary>
		SlopeUnitsEnum TrussSlopeUnits { get; }

		/// <summary>
		/// The unique id of the piggyback truss.
		/// </summary>
		System.Guid InventoryID { get; }

		/// <summary>
		/// The number of plies of the piggyback truss.
		/// </summary>
		int NumPlies { get; }

		/// <summary>
		/// The wood type of the guid.
		/// </summary>
		System.Guid MaterialID { get; }

		/// <summary>
		/// If the piggyback truss is a Flat truss or a Standard truss.
		/// </summary>
		bool IsFlat { get; }

		/// <summary>
		/// The height of the heel of a standard piggyback truss.
		/// </summary>
		float HeelHeight { get; }

	} // interface ITrussCarriedTrussInfo

	/// <summary>
	/// Interface for truss info kept for Carrying Trusses.
	/// </summary>
	public interface ITrussConnectingGeometryInfo
	{
		/// <summary>
		/// The beginning location for laying the truss out.  This property is relative to the surface truss.  Negative values will begin to lay out the piggyback toward the left.
		/// </summary>
		float StartLoc { get; }

		/// <summary>
		/// Not currently used.
		/// </summary>
		float EndLoc { get; }

		/// <summary>
		/// The spacing between the ends of the surface trusses that this truss should be laid out.
		/// </summary>
		float TrussSpacing { get; }

		/// <summary>
		/// Whether the truss should include odd spacing at the start of the surface truss, the end, or both.
		/// </summary>
		OddSpacingEnum TrussSpacingSetting { get; }

	} // interface ITrussConnectingGeometryInfo

	/// <summary>
	/// Interface to access the information of the oncoming connections to the truss.
	/// </summary>
	public interface ITrussConnection
	{
		/// <summary>
		/// Returns the user defined name for the connecting entity.
		/// </summary>
		string ConnectingEntityName { get; }

		/// <summary>
		/// Origin of the oncoming and supporting for simple conncections.
		/// </summary>
		LormeNix.Geometry.Point2D StartPosition { get; }

		/// <summary>
		/// Determines direction of oncoming force. e.g. StartPosition=HingedPoint1 and EndPosition=HingedPoint 2 oncoming is pulling down.
		/// </summary>
		LormeNix.Geometry.Point2D EndPosition { get; }

		/// <summary>
		/// Returns the adjusted start position of this connection.
		/// </summary>
		LormeNix.Geometry.Point2D AdjustedStartPosition { get; }

		/// <summary>
		/// Returns the adjusted end position of this connection.
		/// </summary>
		LormeNix.Geometry.Point2D AdjustedEndPosition { get; }

		/// <summary>
		/// Returns the adjusted start position of the chord that this connection was made to.
		/// </summary>
		LormeNix.Geometry.Point2D OncomingStartPosition { get; }

		/// <summary>
		/// Returns the adjusted end position of the chord that this connection was made to.
		/// </summary>
		LormeNix.Geometry.Point2D OncomingEndPosition { get; }

		/// <summary>
		/// Angle the connection hits the supported chord.
		/// </summary>
		float ConnectionAngle { get; }

		/// <summary>
		/// Returns the type of chord that this connection is attached to.
		/// </summary>
		TrussConnectionChordType Chord { get; }

		/// <summary>
		/// Returns the type of chord on the connecting truss that this connection is attached to (if this truss is a supporter, it will be one of the top level chords, if it's a support, it will be the chord on the piggyback that it's attached to).
		/// </summary>
		TrussConnectionChordType OncomingChord { get; }

		/// <summary>
		/// Returns true if the supporter is the supporter, false if the supporter is the support.
		/// </summary>
		bool IsSupporter { get; }

		/// <summary>
		/// Read-only like the rest of this interface, so a caller gets the support type of the
		/// connection but cannot assign it through ITrussConnection.
		/// </summary>
		BearingSupportType SupportedType { get; }

		/// <summary>
		/// Returns the identifier associated with the truss that this truss is supporting or is being supported by.
		/// </summary>
		System.Guid OncomingId { get; }

		/// <summary>
		/// Read-only flag exposed alongside EngineeredConnection; this interface states no rule
		/// tying the flag to whether that reference is set.
		/// </summary>
		bool HasDesignableConnector { get; }

		/// <summary>
		/// Returns the reference to the IConnection object
		/// </summary>
		LormeNix.ConnectionDesign.Interfaces.IEngineeredConnection EngineeredConnection { get; }

		/// <summary>
		/// Flags the type of tie down to be used on the connection. Some connections almost demand certain tie downs.
		/// </summary>
		TieDownTypes DefaultTieDownType { get; }

		/// <summary>
		/// Indicates if connection is active or inactive such as for deactivated webs.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// ResetBearingStatus is the only method on ITrussConnection, and every other member is a
		/// get-only property. Whatever bearing state it resets is not reachable through any
		/// property shown here.
		/// </summary>
		void ResetBearingStatus();

		/// <summary>
		/// Specifies Distance from Bearing location of Supported point for Non-Load Bearing Supports (talking the composite), (positive infers an mmajor UP movement of supported location)
		/// </summary>
		float UserDefinedHeightOfSupporterBearingLocation { get; }

		/// <summary>
		/// Specifies Distance from Bearing location of Supported point for Non-Load Bearing Supports (talking the composite), (positive infers an mmajor UP movement of supported location)
		/// </summary>
		float UserDefinedHeightOfSupportedBearingLocation { get; }

	} // interface ITrussConnection

	/// <exclude/>
	public interface ITrussDesignEngineLabeling
	{
		/// <summary>
		/// Ability to reset the modeled truss label on the creation of a new modeled truss.
		/// </summary>
	 	void ResetLabel(string resetLabel, System.Guid modelId, IModeledTruss modeledTruss, IModeledTrussContainer modeledTrussContainer);
	} // interface ITrussDesignEngineLabeling

	/// <exclude/>
	public interface ITrussDesignEngineSetup
	{
		/// <summary>
		/// Creates a Facility Information object from the information the UI passes down from the job properties
		/// </summary>
	 	void SetupFacilityInformationFromJob(System.Guid JobID);
	} // interface ITrussDesignEngineSetup

	/// <exclude/>
	public interface ITrussLoad : LormeNix.Loading.IModeledLoad
	{
		/// <summary>
		/// Specifies which side the load should be placed on. Type: ChordTypes.
		/// </summary>
	 	ChordTypes LoadedChord { get; }

		/// <exclude/>
		/// <summary>
		/// Flag indicates of the load is coming from above or below. relative to the truss modeling coordinate system. (Deprecated 7/13/11)
		/// </summary>
	 	bool IsFromAbove { get; }

		/// <summary>
		/// Additional data related to the load created.
		/// </summary>
	 	ITrussUserLoadInfo TrussUserLoadInfo { get; }

		/// <summary>
		/// Indicates how this load should be treated in computation. e.g. weighted or as a dead load etc.
		/// </summary>
	 	AdditionalUserLoadTypeInfo AdditionalUserLoadTypeInfo { get; }

		/// <summary>
		/// Start and end points of a load applied to a web member
		/// </summary>
	 	LormeNix.Geometry.LineSeg2D WebLoadSupportSegment { get; }

		/// <summary>
		/// Flag indicates if the user load was entered in the plan view or not. Null is that the default behavior should be used.
		/// </summary>
	 	bool? UserLoadEnteredInPlanView { get; }
	} // interface ITrussLoad

	/// <summary>
	/// Interface that describes the default material and consider list for a truss
	/// </summary>
	public interface ITrussMemberMaterial
	{
		/// <summary>
		/// The default entity type member for the truss
		/// </summary>
		LormeNix.EntityTypes.EntityTypeMember DefaultEntityTypeMember { get; }

		/// <summary>
		/// The default material for the truss
		/// </summary>
		LormeNix.MaterialManagement.BusinessInterfaces.IMaterial DefaultMaterial { get; }

		/// <summary>
		/// The fixity settings used to determine whether the material will be changed during a design event
		/// </summary>
		LormeNix.MaterialManagement.BusinessEntities.Fixity MaterialFixity { get; }

		/// <summary>
		/// The consider list designating what professional engineering status the members have
		/// </summary>
		LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList { get; }

		/// <summary>
		/// True when the member is modelled on it's actual flat section, False when the member is modelled on it's edge section. Affect the converting of allowable stresses.
		/// </summary>
		bool IsOnFlat { get; }

	} // interface ITrussMemberMaterial

	/// <summary>
	/// Specialized Modeled Reaction class extended to support jobsite modeling.
	/// </summary>
	public interface ITrussReaction : LormeNix.Loading.IModeledReaction
	{
		/// <summary>
		/// Associated bearing ID.
		/// </summary>
	 	string BearingID { get; }

		/// <summary>
		/// Load case that has the governing reaction force.
		/// </summary>
	 	int LoadCaseID { get; }

	} // interface ITrussReaction

	/// <exclude/>
	public interface ITrussSettingsAccessor
	{
	 	/// <summary>
	 	/// Exposes the ITruss itself rather than copies of individual settings, so a caller reaches
	 	/// the truss through this accessor.
	 	/// </summary>
	 	LormeNix.TrussBase.ITruss Truss { get; }
	} // interface ITrussSettingsAccessor

	/// <exclude/>
	public interface ITrussSettingsAccessorConsumer
	{
		/// <summary>
		/// This is the only property among these interfaces with a setter. Consumers receive their
		/// accessor by assignment, so they must tolerate it being replaced or not yet assigned when
		/// they read it.
		/// </summary>
		ITrussSettingsAccessor TrussSettingsAccessor { get; set; }
	} // interface ITrussSettingsAccessorConsumer

	/// <exclude/>
	public interface ITrussSnapshotInformation
	{
		/// <summary>
		/// Cost of materials
		/// </summary>
	 	float Cost { get; }

		/// <summary>
		/// Total linear material length
		/// </summary>
	 	float BoardFootage { get; }
	} // interface ITrussSnapshotInformation

	/// <exclude/>
	public interface ITrussUserLoadInfo
	{
		/// <summary>
		/// Specifies which side the load should be placed on.
		/// </summary>
	 	LoadFaces LoadFace { get; }

		/// <summary>
		/// Load Case.
		/// </summary>
	 	AppliedLoadCases AppliedLoadCase { get; }

		/// <summary>
		/// Custom Load Case Name.
		/// </summary>
	 	string LoadCase { get; }

		/// <summary>
		/// The unique identification number of the load
		/// </summary>
	 	System.Guid LoadSourceId { get; }

		/// <exclude/>
		/// <summary>
		/// This will be to sets of values that will be stored with the load to describe the connection.
		/// </summary>
	 	ITrussUserLoadConnectionInfo ConnectionInfo { get; }
	} // interface ITrussUserLoadInfo

	/// <exclude/>
	public interface IUserLoadData
	{
		/// <summary>
		/// The unique identification number of the load
		/// </summary>
	 	System.Guid LoadID { get; }

		/// <summary>
		/// Label breakout option
		/// </summary>
	 	LabelGroupBreakoutOption LabelBreakOutOption { get; }
	} // interface IUserLoadData

	/// <exclude/>
	public interface IWalingPlateGeometry
	{
		/// <summary>
		/// The points that make up the Waling plate outline in geometric order
		/// </summary>
	 	System.Collections.Generic.IEnumerable<LormeNix.Geometry.Point2D> Boundary { get; }

	 	/// <summary>
	 	/// Read-only side selector for the waling plate; the side is fixed by the implementer, not
	 	/// settable through this interface.
	 	/// </summary>
	 	bool IsAttachedToFrontOfTruss { get; }

	 	/// <summary>
	 	/// Vertical placement of the plate is one of Top, Center or Bottom from
	 	/// WalingPlateJustification.
	 	/// </summary>
	 	WalingPlateJustification Justification { get; }

		/// <summary>
		/// The material used for the custom outline  or the Material id of the item picked from the Inventory list.
		/// </summary>
	 	LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; }

	 	/// <summary>
	 	/// Selects one of Standard, GableBracing or CantileveredGableSupport; with no explicit
	 	/// values, Standard is 0 and is what default(WalingPlateType) yields.
	 	/// </summary>
	 	WalingPlateType WalingType { get; }

		/// <summary>
		/// Material is modeled on its flat axis
		/// </summary>
	 	bool IsMaterialOnFlat { get; }
	} // interface IWalingPlateGeometry

	/// <exclude/>
	public interface IWallOpeningData
	{
		/// <summary>
		/// This indicates that this truss is being generated for a component wall opening.
		/// </summary>
	 	bool IsComponentWallOpening { get; }

		/// <summary>
		/// Add additional opening members selected.
		/// </summary>
	 	bool IncludeAdditionalOpeningMembers { get; }

		/// <summary>
		/// Additional opening members selected.
		/// </summary>
	  	System.Collections.Generic.List<LormeNix.TrussDesignEngine.Commands.IPointToPointMemberInputParameters> OpeningMembers { get; }
	} // interface IWallOpeningData

	/// <summary>
	/// Interface describing all the settings for the "standard" webbing zones defined on a truss.
	/// </summary>
	public interface IWebbingZoneProperties
	{
		/// <summary>
		/// The enumeration describing the pattern of the webs
		/// </summary>
		WebPatternTypeEnum WebbingPattern { get; }

		/// <summary>
		/// The enumeration describing the method by which members are located in horizontal direction
		/// </summary>
		WebbingDirectionEnum WebbingDirection { get; }

		/// <summary>
		/// The enumeration describing where the webs end on this end
		/// </summary>
		WebStartLocationEnum StartLocation { get; }

		/// <summary>
		/// The enumeration describing where the webs end on this end
		/// </summary>
		WebStartLocationEnum EndLocation { get; }

		/// <summary>
		/// The minimum width of a chase
		/// </summary>
		float MinimumChaseWidth { get; }

		/// <summary>
		/// The maximum width of a chase
		/// </summary>
		float MaximumChaseWidth { get; }

		/// <summary>
		/// True when the chase should be located at the opposite end to bearing
		/// </summary>
		bool IsOppositeEndToBearing { get; }

		/// <summary>
		/// The enumeration describing Include Strongback on
		/// </summary>
		IncludeStrongbackEnum IncludeStrongback { get; }

		/// <summary>
		/// The enumeration describing Include Strongback on
		/// </summary>
		IncludeStrongbackEnum IncludeStrongbackAtChase { get; }

		/// <summary>
		/// The value describing the Maximum Strongback Spacing
		/// </summary>
		float MaximumStrongbackSpacing { get; }

		/// <summary>
		/// The enumeration describing Strongback Location
		/// </summary>
		StrongbackVerticalLocationEnum StrongbackVerticalLocation { get; }

		/// <summary>
		/// Paired with StrongbackVerticalLocation and MaximumStrongbackSpacing in the strongback
		/// group; this interface places no range on the value.
		/// </summary>
		float StrongbackVerticalReductionHeight { get; }

		/// <summary>
		/// The value describing the number of Verticals
		/// </summary>
		int NumberOfVerticals { get; }

		/// <summary>
		/// True indicates to use the right or bottom chase position.
		/// </summary>
		bool UseAlternateFloatingChaseLocation { get; }

		/// <summary>
		/// The web pattern within the fixed chase
		/// </summary>
		FixedChaseWebbingDirectionEnum WebbingDirectionAtFixedChase { get; }

		/// <summary>
		/// The number of diagonal webs within the fixed chase
		/// </summary>
		int FixedDiagonalCount { get; }

		/// <summary>
		/// The end of the truss that the fixed chase is located at
		/// </summary>
		FixedEndEnum FixedEnd { get; }

	} // interface IWebbingZoneProperties
	
	/// <summary>
	/// Specialized version of IModeledLoad that supports creation of wind and snow loads.
	/// </summary>
	public interface IWindAndSnowEnvelopeLoading
	{
		/// <summary>
		/// List of ptessure zones. area[loadCaseIndex][pressure zone index].
		/// </summary>
	 	System.Collections.Generic.Dictionary<LormeNix.Loading.LoadCaseComponent, System.Collections.Generic.List<IPressureZoneData>> PressureZones { get; }
	} // interface IWindAndSnowEnvelopeLoading

	/// <summary>
	/// Interface describing all the settings for the "standard" webbing zones defined on a truss that are specific to wood webbing material.
	/// </summary>
	public interface IWoodWebbingZoneProperties : IWebbingZoneProperties
	{
		/// <summary>
		/// The material to be used to create wood webbing 
		/// </summary>
		ITrussMemberMaterial WebMaterial { get; }

		/// <summary>
		/// True when square cut webs are to be created at this end
		/// </summary>
		bool UseSquareCutWebs { get; }

		/// <summary>
		/// The horizontal length of a square cut web
		/// </summary>
		float SquareCutWebLength { get; }

		/// <summary>
		/// The method to be used for the horizontal length of a square cut web
		/// </summary>
		SquareCutWebMethodEnum SquareCutWebMethod { get; }

		/// <summary>
		/// If panels are shorter than this value, end in a square cut web
		/// </summary>
		float SquareCutShorterThan { get; }

		/// <summary>
		/// The method to be used for Setting Equal Panels
		/// </summary>
		EqualPanelMethodEnum EqualPanelMethod { get; }

		/// <summary>
		/// Top chord web length
		/// </summary>
		float HorizontalWebLength { get; }

		/// <summary>
		/// The horizontal length for Alternate Webs.
		/// </summary>
		bool UseAltHorizontalWebLength { get; }

		/// <summary>
		/// The Alternate Horizontal Web Length
		/// </summary>
		float AltHorizontalWebLength { get; }
		
		/// <summary>
		/// The Number Of Webs
		/// </summary>
		int NumberOfWebs { get; }	

		/// <summary>
		/// The number of webs to double
		/// </summary>
		int NumberOfWebsToDouble { get; }

		/// <summary>
		/// True when the chase should be located at the opposite end to bearing
		/// </summary>
		bool DefineInitialWebLocation { get; }

		/// <summary>
		/// Initial Web Location on the Left Side of the Truss
		/// </summary>
		float LeftWebLocation { get; }

		/// <summary>
		/// Initial Web Location on the Right Side of the Truss
		/// </summary>
		float RightWebLocation { get; }

		/// <summary>
		/// The hybrid webbing option
		/// </summary>
		HybridWebbingOption HybridWebbing { get; }

		/// <summary>
		/// True when the a Vertical Should be Placed at K Web Diagonals
		/// </summary>
		bool AddVertAtKwebDiagonal { get; }

		/// <summary>
		/// True when webs are to be made perpendicular to the bottom chord;false when webs are to be made perpendicular to top chord.
		/// </summary>
		bool MakeWebsPerpToBC { get; }

	} // interface IWoodWebbingZoneProperties

    /// <summary>
    /// This enum describes the methods of including the strongback in a webbing framing
    /// </summary>
	public enum IncludeStrongbackEnum
    {
        /// <summary>
        /// Members have implicit values FromTop = 0, FromBottom = 1, None = 2, so
        /// default(IncludeStrongbackEnum) is FromTop, not None. Reordering these lines changes the
        /// numbers any stored or cast value refers to.
        /// </summary>
        FromTop,
        FromBottom,
        None,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        FromBearingConditionAtEnd = 3,
        IncludeStrongbacks = 4,
        // Read by the truss display properties (part 318) under these names.
        Omit,
    }

    /// <summary>
    /// Enumerates the directions we can use to create continuous studs within an infill zone.
    /// </summary>
	public enum InfillContinuousStudDirection
    {
        /// <summary>
        /// Implicit values Vertical = 0 and Horizontal = 1; an uninitialised field reads as
        /// Vertical.
        /// </summary>
        Vertical,
        Horizontal,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        LeftToRight = 2,
    }

    /// <summary>
    /// Enumerator for infill webbing method
    /// </summary>
	public enum InfillMethod
    {
        /// <summary>
        /// GableZone = 0 and FillerZone = 1 by position, so GableZone is the default.
        /// </summary>
        GableZone,
        FillerZone,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Stick = 2,
        Studs = 3,
    }

    /// <summary>
    /// The display text comes from the LocDisplayName resource keys, not from the member names, so
    /// renaming a member leaves the shown text unchanged. Moving members still changes their
    /// numeric values: None = 0, LetInMember = 1, DualRidge = 2.
    /// </summary>
    public enum InfillPartialGableStyle
    {       
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.Infill_PartialGablePitched_None) ]
        None,
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.Infill_PartialGablePitched_LetInMember) ]
        LetInMember,
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.Infill_PartialGablePitched_DualRidge) ]
        DualRidge,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Buttcut = 3,
        Studs = 4,
    }

    /// <summary>
    /// Enumerates whether we want vertical, horizontal, or both types of studs.
    /// </summary>
	public enum InfillStudOrientation
    {
        /// <summary>
        /// Both is a separate third value (2), not a bitwise combination of Vertical (0) and
        /// Horizontal (1); the enum is not marked Flags, so test it with equality, not masks.
        /// </summary>
        Vertical,
        Horizontal,
        Both
    }

	/// <summary>
	/// No = 0 is the default, so a new IUserLoadData that sets nothing reports no label breakout.
	/// Display text is taken from the resource keys on each member.
	/// </summary>
	public enum LabelGroupBreakoutOption
    {
		[ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.LoadLabellingOption_No) ]
        No,
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.LoadLabellingOption_DifferentLabellingGroup) ]
        DifferentLabellingGroup,
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.LoadLabellingOption_VariantLabellingGroup) ]
        VariantLabellingGroup,
        // Read by the truss display properties (part 318) under these names.
        All,
    }

    /// <summary>
    /// Distance = 0 is the default. Other (4) is a catch-all, so code switching on this enum should
    /// treat it explicitly rather than assume one of the four named kinds.
    /// </summary>
    public enum LineParameterVariableType
    {
        Distance,
        Angle,
        Percentage,
        Pitch,
        Other
    }

    /// <summary>
    /// Specifies edt what image orientation type the load should be drawn at.
    /// </summary>
	public enum LoadDrawingType 
    {
        /// <summary>
        /// Values run Dead = 0 through Tornado = 7 by position. Inserting a member before Tornado
        /// renumbers it and everything after it.
        /// </summary>
        Dead,
        Live,
        Snow,
        Wind,
        FloorLive,
        Drag,
        Combined,
        Tornado
    }
    
    /// <summary>
    /// Specifies which side the load should be placed on.
    /// </summary>
	public enum LoadFaces
    {
        /// <summary>
        /// BothSides (2) is its own value, not FrontSide | BackSide; the enum has no Flags
        /// attribute, and FrontSide is 0, so OR-ing the first two would give BackSide, not
        /// BothSides.
        /// </summary>
        FrontSide,
        BackSide,
        BothSides,
        TopEdge,
    }

    /// <summary>
	/// Define Louver Justification
	/// </summary>
	public enum LouverJustification
    {
        /// <summary>
        /// Left = 0, Center = 1, Right = 2; the default is Left.
        /// </summary>
        Left,
        Center,
        Right,
    }

    /// <summary>
    /// Defines Louver Triangular Definition
    /// </summary>
	public enum LouverTriangularDefinition
    {
		/// <summary>
		/// Width = 0 and Height = 1; the default is Width.
		/// </summary>
		Width,
		Height,
	}

    /// <summary>
    /// None = 0, so an unset louver type reads as None.
    /// </summary>
    public enum LouverType
    {
        None,
        Rectangular,
        Triangular,
        DoubleRectangular
    }

	/// <summary>
	/// Any = 0, Fix = 1, Max = 2; default(MaterialDesignFixity) is Any.
	/// </summary>
	public enum MaterialDesignFixity
    {
        Any,

        Fix,

        Max
    }

    /// <summary>
    /// TopChord = 0 by position, so it is the default; each member's display text comes from its
    /// resource key.
    /// </summary>
    public enum MechZoneACAppliedLocation
    {
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACAppliedLocation_TopChord) ]
        TopChord,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACAppliedLocation_BottomChord) ]
        BottomChord,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACAppliedLocation_InternalChord) ]
        InternalChord,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        WEBS = 3,
        // Read by the truss display properties (part 318) under these names.
        OnDeck,
    }

    /// <summary>
    /// None = 0 is the default. The AC members carry their numbers only in the name; their enum
    /// values are 1, 2 and 3 by position, so never use the integer value of a member as the number
    /// in its name (AC150 is 2, not 150).
    /// </summary>
    public enum MechZoneACLoadType
    {
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACLoadType_None) ]
        None,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACLoadType_120) ]
        AC120,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACLoadType_150) ]
        AC150,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACLoadType_200) ]
        AC200,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneACLoadType_UserDefined) ]
        UserDefined,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        COPPERMAX = 5,
        CZ = 6,
        TN = 7,
    }

    /// <summary>
    /// Yes = 0, so default(MechZoneCollarTieOption) is Yes, not No. A field left unset therefore
    /// reads as Yes.
    /// </summary>
    public enum MechZoneCollarTieOption
    {
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneCollarTieOptions_Yes) ]
        Yes,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneCollarTieOptions_No) ]
        No,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneCollarTieOptions_BestFit) ]
        BestFit,
        // Read by the truss display properties (part 318) under these names.
        CutBelow = 3,
        Inhibited,
        NoCollarTie,
        TieOn,
    }

    /// <summary>
    /// RoomWidth = 0 by position and is the default.
    /// </summary>
    public enum MechZoneDesignMethod
    {
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneDesignMethod_RoomWidth) ]
        RoomWidth,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneDesignMethod_WallHeight) ]
        WallHeight,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneDesignMethod_WallOffset) ]
        WallOffset,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Pitch = 3,
    }

    /// <summary>
    /// NoChanges = 0 is the default. WebsNeedRecut and PropsOnlyNoRecut are separate values, not
    /// flags, so only one can be held at a time.
    /// </summary>
    public enum MechZoneEditType
    {
        NoChanges,
        WebsNeedRecut,
        PropsOnlyNoRecut,
        // Read by the truss display properties (part 318) under these names.
        MajorParameters,
        MinorParameters,
    }

    /// <summary>
    /// The byte underlying type stores each value in one byte, so any cast from a wider integer
    /// truncates to 0..255. The four members take 0..3, with No_StackedBC = 0 as the default.
    /// </summary>
    public enum MechZoneStackedBCType : byte
    {
        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneStackedBCType_No) ]
        No_StackedBC,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneStackedBCType_Full) ]
        Fully_StackedBC,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneStackedBCType_Structural) ]
        Structural_StackedBC,

        [ LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.MechZoneStackedBCType_NonStructural) ]
        NonStructural_StackedBC,
        // Read by the truss display properties (part 318) under these names: no stacked chord is
        // the value above; the eave and positive slope chords are new.
        Eave = 4,
        PositiveSlope,
    }

    /// <summary>
    /// Describes what has changed in terms of a modeled truss.
    /// </summary>
    [Flags]
    public enum ModeledTrussChangeType 
    {
        /// <summary>
        /// Flags enum: each member after None owns one distinct bit, so several changes combine
        /// with |. For example Label | Loading is 0x40 | 0x100 = 0x140. None = 0 is the empty set,
        /// so test membership with (value &amp; flag) != 0 rather than HasFlag(None), which is
        /// always true. A new member must take the next unused bit, 0x1000, or it would overlap an
        /// existing change.
        /// </summary>
        None            = 0x00,
   
        Detail          = 0x01,

        FramingZone     = 0x02,

        Ledger          = 0x04,
 
        Infill          = 0x08,
           
		Attic           = 0x10,
		
        General         = 0x20,
    
        Label           = 0x40,

        FlipTruss       = 0x80,

        Loading         = 0x100,

        Connection      = 0x200,

        Bracing         = 0x400,

        Plies           = 0x800,

        // Part 202: the truss's profile (its outline) changed.
        TrussProfile    = 0x1000,


        // Part 006: the truss's design setup must be worked out again (its details changed).
        RecalculateRequiredDesignSetup = 0x2000,
        // Part 204: a wall truss header's materials and its members' bearings changed.
        Materials = 0x4000,
        MemberBearings = 0x8000,
        // Part 088: the truss was turned end for end (its profile and its children's reversed).
        Reversed = 0x10000,
    }

    /// <summary>
    /// Start = 0 by position is the default spacing setting. StartAndEnd is its own value (3), not
    /// a combination of Start and End.
    /// </summary>
    public enum OddSpacingEnum
    {
        Start,
        Center,
        End,
        StartAndEnd,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        AllNonBearing = 4,
    }

    /// <summary>
    /// Edge = 0 is the default orientation.
    /// </summary>
    public enum Orientation
    {
        Edge,
        Flat,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Vertical = 2,
    }

    /// <summary>
    /// None = 0 is the default outlooker method.
    /// </summary>
    public enum OutlookerMethod
    {
        None,
        Auto,
        Manual,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        ByDefineDistances = 3,
    }

    /// <summary>
    /// None = 0 is the default overframe type.
    /// </summary>
    public enum OverframeType
    {
        None,
        California,
        Stepdown,
        // Read by the truss display properties (part 318) under these names.
        Overframed,
        StubberForHeelDetail,
    }

    /// <summary>
    /// Defines where a parapet attachment is located relative to a truss.
    /// </summary>
	public enum ParapetAttachmentLocation
    {
        /// <summary>
        /// None = 0 means no parapet attachment and is the default. The four positions are separate
        /// values, not combinable flags.
        /// </summary>
        None,
		FrontLeft,
        BackLeft,
        FrontRight,
        BackRight
    }

    /// <summary>
    /// Determines how the build type will be created.
    /// HingedPlate - Joints will be created on the top, and plates will be specified for the first and last joints adjacent to the attached component.
    /// Trussed - the end of the truss will be created centered on the attached truss.
    /// </summary>
	public enum PiggyBackBuildType
    {
		/// <summary>
		/// HingedPlate = 0 is the default build type; the summary above describes what each value
		/// produces.
		/// </summary>
		HingedPlate,
		Trussed,
    }

    /// <summary>
    /// None = 0 is the default offset.
    /// </summary>
    public enum PiggybackCapTrussOffsetType
    {
        None,
        Left,
        Right,
        // Read by the truss display properties (part 318) under these names.
        Default,
    }

	/// <summary>
	/// Values follow declaration order from BorderViolation = 0 to PrescriptivePlacement = 8.
	/// Inserting or removing a member renumbers every later failure.
	/// </summary>
	public enum PlatingJointFailure
    {
        BorderViolation,
        MinimumPlateSize,
        InvalidJoint,
        NoPlateSelected,
        MetalWebOverlap,
        JSICheck,
        PlateRotation,
        SpliceBlockSize,
        PrescriptivePlacement
    }

	/// <summary>
	/// Numbering is positional from ConnectionCover = 0 to InvalidPosition = 30. Append new
	/// failures at the end so existing members keep their values.
	/// </summary>
	public enum PlatingMemberFailure
    {   
        ConnectionCover,
        TiePlate,
        TensionPerpendicularToGrainBite,
        ShearArea,
        MiscBiteAndCoverage,
        NibCoverage,
        BitePerpendicularToCut,
        ShearPlateBiteAndCoverage,
        MinimumChordBite,
        CentreLineBite,
        NetSectionBite,
        ConcentratedLoadBite,
        ParallelToMainMemberBite,
        MetalWebNesting,
        CrossSectionBite,
        BearingCoverage,
        MetalStrength,
        GripArea,
        ExcessiveWebCut,
        WideWebContactCover,
        ShortPrimaryWebCover,
        MiscCoverage,
        ShearPlateCoverage,
        MiscBite,
        ShearPlateBite,
        RollingShearCheck,
		CombinedMetalStrength,
		LumberCrush,
		PeakCoverage,
        CSAConnection,
        InvalidPosition
    }

    /// <summary>
    /// TopChord = 0 by position and is the default segment.
    /// </summary>
    public enum SegmentLoadingType
    {
        TopChord,
        BottomChord,
        Soffit,
        AtticFloor,
        AtticWall,
        AtticCeiling,
        ExternalVerticalChord
    }

    /// <summary>
    /// Both (3) is a distinct value, not FrontFace | BackFace; the enum is not marked Flags.
    /// </summary>
    public enum SheathArea
    {
        None,
        FrontFace,
        BackFace,
        Both,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Left = 4,
        Right = 5,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Area4x8 = 6,
    }

    /// <summary>
    /// One is pinned to 1, so Two = 2 and Three = 3, and each value equals its ply count.
    /// default(SheathPlys) is 0, which matches no member, so an unset field holds an unnamed value.
    /// </summary>
    public enum SheathPlys
    {
        One 	            = 1,
        Two, 
        Three
    }

    /// <summary>
    /// None = 0 is the default. Used by ITrussCarriedTrussInfo.TrussSkewSetting, where the side is
    /// chosen; the signed angle is carried separately in TrussSkew.
    /// </summary>
    public enum SkewEnum
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// None = 0 is the default. Used by ITrussCarriedTrussInfo.TrussSlopeSetting, with the
    /// magnitude in TrussSlope.
    /// </summary>
    public enum SlopeEnum
    {
        None,
        Down,
        Up,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Horizontal = 3,
    }

    /// <summary>
    /// Selects how ITrussCarriedTrussInfo.TrussSlope is read; Degrees = 0 is the default, so a
    /// slope with unset units is read as degrees.
    /// </summary>
    public enum SlopeUnitsEnum
    {
        Degrees,
        Pitch,
    }

    /// <summary>
    /// Up = 0 is the default. Auto is a fifth value (4), not a combination of the directions.
    /// </summary>
    public enum SnapDirection
    {
        Up,
        Down,
        Left,
        Right,
        Auto,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        ExistingOrNotSet = 5,
    }

    /// <summary>
    /// Positional numbering from LeftToRight = 0 to SpecifiedStartLocation = 7; LeftToRight is the
    /// default.
    /// </summary>
    public enum SpacingMethod
    {
        LeftToRight,
        RightToLeft,
        CenterOut,
        OutsideIn,
		PeakOut,
		LouverOut,
		PeakToPeak,
        SpecifiedStartLocation,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Standard = 8,
        UserDefinedAverage = 9,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        AutoWebSpacing = 10,
        DesignToEdgeDistance = 11,
        Percentage = 12,
        VerticalAlign = 13,
        // The hip overframe infill's spacing (part 318).
        HipOverframe = 14,
    }

    /// <summary>
    /// This enum describes methods of determining the length of the web when it's cut square
    /// </summary>
    public enum SquareCutWebMethodEnum
    {
        /// <summary>
        /// The values are explicit (10, 20), so default(SquareCutWebMethodEnum) is 0, which names
        /// no member. The gaps leave room for new members without renumbering these two.
        /// </summary>
        CutToLength = 10,
        HorizontalPanelLength = 20,
        // Read by the truss display properties (part 318) under these names.
        MaxLength,
    }

    /// <summary>
    /// This enum describes where the strongback should be located tothe right : 
    /// LeftAndOutside, LeftAndInside, RightAndOutside, RightAndInside
    /// </summary>
    public enum StrongbackVerticalLocationEnum
    {
        /// <summary>
        /// Explicit values 0..3 fix each location's number regardless of declaration order.
        /// LeftAndOutside = 0 is also the default.
        /// </summary>
        LeftAndOutside = 0,
        LeftAndInside = 1,
        RightAndOutside = 2,
        RightAndInside = 3,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        BeforeVertFirst = 4,
        CenterChaseLineFromBegin = 5,
        // Read by the truss display properties (part 318) under these names.
        ContainingPanel,
    }

    /// <summary>
    /// Describes how to consider the distance parameter when creating an End stub.
    /// </summary>
    public enum StubEndMethodEnum
    {
        /// <summary>
        /// The Distance parameter specifies how close to the chord of the truss should the cut be.
        /// </summary>
        StubDistance = 5,

        /// <summary>
        /// The Distance parameter represents the length parallel to the chord from a web that describes the remaining length of the stub.
        /// </summary>
        RemainingSpan = 10,
    }

    /// <summary>
    /// Describes how to consider the distance parameter when creating a Top stub.
    /// </summary>
    public enum StubTopMethodEnum
    {
        /// <summary>
        /// Measured from the peak of the truss to the centerline of the column.
        /// </summary>
        OverAllHeight = 5,

        /// <summary>
        /// Represents the height of the top of the stub relative to the bottom chords of the truss itself.
        /// </summary>
        TrussHeight = 10,

        /// <summary>
        /// Measured from the very top of the truss to the top of the rectangular column above the top of the truss.
        /// </summary>
        FromTop = 15,

        /// <summary>
        /// Described the length from the heel of the truss to the point on the column directly above that point
        /// </summary>
        FlatLength = 20,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Arbitrary = 21,
    }

    /// <summary>
    /// Describes the type of stub when running the Truss Design stub engine. This is passed the script's run as CreateStubTruss to the TrussDesignEngine
    /// </summary>
    public enum StubTypeEnum
    {
        /// <summary>
        /// Create a stub point on the left end.
        /// </summary>
        LeftEnd,

        /// <summary>
        /// Create a stub point on the right end.
        /// </summary>
        RightEnd,

        /// <summary>
        /// Create a stub on the top of the truss.
        /// </summary>
        Top,
    }

    /// <summary>
    /// DoublePlate = 0 by position is the default; Auto (7) is a plain value, not a flag.
    /// </summary>
    public enum SupportingEntityType
    {
        DoublePlate,
        ConcreteWall,
        Ledger,
        ToeNail,
        Hanger,
        Header,
        HangerAndWall,
        Auto,
        Plane,
        Earthed,
        // The supporting entities that the bearings (part 072) map their symbols to.
        Wood,
        Steel,
        Lateral,
        Ridge,
        Jackpost,
        Witness,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        ExistingOrNotSet = 16,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Wall = 17,
    }

	/// <summary>
	/// HorizontalRoller = 0 is the default support type, not Auto, which is 4.
	/// </summary>
	public enum SupportType
    {
		HorizontalRoller,
		Pinned,
		Rigid,
        VerticalRoller,
        Auto,
        // The supports that the bearings (part 072) map their fixities to.
        ContinuousBearing,
        Uplift,
        Lateral,
        Outrigger,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        ExistingOrNotSet = 9,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Single = 10,
    }

    /// <summary>
    /// Values are implicit ordinals, so each member's number is its position, and the trailing
    /// comments record it. Entries without a comment continue the count: TRS_WALL_MEMBER = 19,
    /// TRS_COLLAR_MEMBER = 20, TRS_APEX_REF_MEMBER = 21, TRS_HINGE_GAP_MEMBER = 22. Inserting
    /// anywhere shifts every later value and leaves those comments stale.
    /// </summary>
    public enum TRS_MEMBER_TYPE
    {
        TRS_ORIGIN_MEMBER, //0,                  /* Pseudo member used internally.          */
        TRS_REF_MEMBER, //1,                     /* Pseudo member used internally.          */
        TRS_TOP_CHORD_MEMBER, //2,               /* Normal top chord member.                */
        TRS_BOTTOM_CHORD_MEMBER, //3,            /* Normal bottom chord member.             */
        TRS_WEB_MEMBER, //4,                      /* Normal web member.                      */
        TRS_WEDGE_MEMBER, //5,                    /* Member that crosses the BL of chord.    */
        TRS_RNFRMBR_MEMBER, //6,                  /* User defined HipSet member.             */
        TRS_BLOCK_MEMBER, //7,                    /* HipSet block member.                    */
        TRS_DTREF_MEMBER, //8,                    /* Diagonal top chord reference member.    */
        TRS_DBREF_MEMBER, //9,                    /* Diagonal bottom chord reference member. */
        TRS_DREF_MEMBER, //10,                     /* Diagonal web reference member.          */
        TRS_OTHER_MEMBER, //11,                    /* Internal use only - not in documentation*/
        TRS_CONNECTOR_MEMBER, //12,                /* Member that connects supporting objects.*/
        TRS_RNFRWEB_MEMBER, //13,                  /* HipSet web member.                      */
        TRS_SCAB_MEMBER, //14,                     /* Scab member (only used by thin chord trusses). */
        TRS_SPLREF_MEMBER, //15,                   /* Truss is built on these points late.    */
        TRS_NIBBLOCK_MEMBER, //16,                 /* Nib block member.                       */
        TRS_GREF_MEMBER, //17,                     /* Gable reference member.                 */
        TRS_BREF_MEMBER, //18,                     /* Blocking reference member.              */
        /// <summary>
        /// Position 19, directly after TRS_BREF_MEMBER (18).
        /// </summary>
        TRS_WALL_MEMBER,
        TRS_COLLAR_MEMBER,
        TRS_APEX_REF_MEMBER,                        // Apex reference member.
        TRS_HINGE_GAP_MEMBER,
        TRS_HINGE_REFERENCE_MEMBER, //23,           /* Internal use only - not in documentation*/
        TRS_FIELD_GAP_MEMBER, //24,                 /* Internal use only - not in documentation*/

        // Jan 2007 - Added for blocking 
        TRS_POSIBLOCK_MEMBER, //25,

        // Dec 2007 - Added for Floor Truss Systems
        TRS_SAHEEL_MEMBER, //26,

        // Jan 2008 - Added for Alternate Chord Location
        TRS_DCHREF_MEMBER, //27,

        // Apr 2011 - Added for Trimming
        TRS_TRIMMABLE_MEMBER, //28,

        /// <summary>
        /// The panel member group spans TRS_PNL_STUD = 29 through TRS_PNL_NOG = 46 contiguously.
        /// </summary>
        TRS_PNL_STUD, //29,       
        TRS_PNL_TOPPLT, //30,      
        TRS_PNL_BTMPLT, //31,      
        TRS_PNL_VTP, //32,         
        TRS_PNL_VBP, //33,         
        TRS_PNL_JUNCTION_STUD, //34,
        TRS_PNL_BLOCK, //35,       
        TRS_PNL_CRITICAL_STUD, //36,
        TRS_PNL_TRIMSTUD, //37,    
        TRS_PNL_UNDERSTUD, //38,   
        TRS_PNL_LINTEL, //39,      
        TRS_PNL_SILL, //40,        
        TRS_PNL_TOPJACK, //41,     
        TRS_PNL_BTMJACK, //42,     
        TRS_PNL_PACKER, //43,      
        TRS_PNL_TRIMMER, //44,     
        TRS_PNL_PAD, //45,         
        TRS_PNL_NOG, //46,        

        /// <summary>
        /// Value 47, immediately after the panel range ends at 46.
        /// </summary>
        TRS_RIBBON_BLOCK_MEMBER, //47,

        TRS_GABLE_STUD_MEMBER, //48,

        // Dec 2008 - Added for Virtual Web Types.
        TRS_TURBOWEB_MEMBER, //49,

        // Nov 2009 - Added to disallow Ledger generation.
        TRS_LEFT_SLIDER_MEMBER, //50,
        /// <summary>
        /// The left/right pairs are adjacent, so the right member is always one above its left
        /// partner (50/51, 52/53).
        /// </summary>
        TRS_RIGHT_SLIDER_MEMBER, //51,

        // Sept 2012 - Added for Crossbow
        TRS_LEFT_WEDGE_MEMBER, //52,
        TRS_RIGHT_WEDGE_MEMBER, //53,
        TRS_DIAGONAL_HIP_GIRDER_MEMBER, //54,
        TRS_END_FIRE_CUT_VERTICAL, //55,
        TRS_INTERMEDIATE_VERTICAL, //56,
        TRS_CHASE_VERTICAL_LEFT, //57,
        TRS_CHASE_VERTICAL_RIGHT, //58,
        TRS_ADDITIONAL_TOP_CHORD, //59,
        TRS_ADDITIONAL_BOTTOM_CHORD, //60,
        TRS_END_VERTICAL, //61,

        /// <summary>
        /// Value 62, between TRS_END_VERTICAL (61) and TRS_ADDITIONAL_TOP_CHORD_VERTICAL (63).
        /// </summary>
        TRS_STRONGBACK_VERTICAL, //62, //for CrossBow

        TRS_ADDITIONAL_TOP_CHORD_VERTICAL, //63,

        /// <summary>
        /// Must stay last. At 64 it equals the count of real member types before it (0..63), so it
        /// can size arrays or bound loops over member types. A new type must go above it so it
        /// keeps that meaning.
        /// </summary>
        TRS_MAX_MEMBER_TYPE, //64,
    }

    /// <summary>
    /// Defines the three locations that the joint a web is attached to can be moved to
    /// </summary>
    public enum ThreeWebJointLocationEnum
    {
        /// <summary>
        /// The web is attached to the same panel as the web connected to the top chord end of a diagonal.
        /// </summary>
        Top = 10,

        /// <summary>
        /// The web is attached to the same panel as the web connected to the bottom chord end of a diagonal.
        /// </summary>
        Bottom = 20,

        /// <summary>
        /// Either (30) is its own value, not Top | Bottom; the enum is not marked Flags, and 10 |
        /// 20 would give 30 only by coincidence of bits (01010 | 10100 = 11110).
        /// </summary>
        Either = 30
    }

    /// <summary>
    /// Flags enum whose lowest member, None, is bit 0x01, not 0. A zero value therefore names no
    /// member, and None can be OR-ed with other tie downs like any other bit. The two combined
    /// orderings (0x10 and 0x20) are separate bits and are not built from OverHeelWebTieDown |
    /// VerticalWebTieDown.
    /// </summary>
    [Flags]
    public enum TieDownTypes
    {
        /// <summary>
        /// This connection is to be treated without any immediate lateral force restraint.
        /// </summary>
        None = 0x01,

        /// <summary>
        /// This connection is to be treated using some standard restraint technique (in this case let the design engine decide which direction, parallel or perpendicular).
        /// </summary>
        Standard = 0x02,

        /// <summary>
        /// This connection is to be treated as an over heel web tie down
        /// </summary>
        OverHeelWebTieDown = 0x04,

        /// <summary>
        /// This connection is to be treated as a vertical web tie down.
        /// </summary>
        VerticalWebTieDown = 0x08,

        /// <summary>
        /// This connection has both an over heel web tie down and vertical web tie down where the over heel web tie down is higher up on the chord than the vertical web tie down.
        /// </summary>
        OverHeelWebTieDownVerticalWebTieDown = 0x10,

        /// <summary>
        /// Distinguished from 0x10 only by which tie down sits higher on the chord, so the order of
        /// the two words is the whole meaning.
        /// </summary>
        VerticalWebTieDownOverHeelWebTieDown = 0x20
    }

    /// <summary>
    /// Common = 0 is the default build type. The set of modifiers that may accompany it is in
    /// TrussBuildTypeModifier.
    /// </summary>
    public enum TrussBuildType
    {
        Common,
        Valley,
        Jack,
        PiggyBackCap,
        Solid,
        FloorTruss,
        PosiStrut,
        LayinGable,
        Attic,
        Blocking,
        VergeSprocket,
        PosiStrutRoof,
        // Part 204's truss header of a wall opening.
        ProductionHeader,
    }

    [Flags]
    public enum TrussBuildTypeModifier
    {
        /// <summary>
        /// None = 0 is the empty set of modifiers; the other members each own one bit and combine
        /// with |. For example, Girder | RoofPlane = 0x81.
        /// </summary>
        None = 0x00,
        Girder = 0x01,
        /// <summary>
        /// The Obsolete attribute makes any use of this member produce a compiler warning. Keeping
        /// it reserves bit 0x02, so no new modifier reuses that bit.
        /// </summary>
        [Obsolete("This constant should no longer be used.  Use either 'StructuralGable' or 'SupportedGable' instead (but not both).")]
        ObsoleteGable = 0x02,
        /// <summary>
        /// Per the Obsolete message, StructuralGable and SupportedGable are meant to be used one at
        /// a time, although as flags nothing stops both bits being set.
        /// </summary>
        StructuralGable = 0x04,
        SupportedGable = 0x08,
        /// <summary>
        /// The three closure values are separate bits (0x10, 0x20, 0x40), so nothing in the type
        /// keeps a value to a single closure state.
        /// </summary>
        ClosureOpen = 0x10,
        ClosurePartial = 0x20,
        ClosureClosed = 0x40,
        RoofPlane = 0x80,
        CeilingPlane = 0x100,
        SupporterTruss = 0x200,
        // The closures under the names part 318's truss type description uses; a rafter and the
        // gable ends with outriggers on one side take bits of their own.
        Rafter = 0x400,
        LeftGable = 0x800,
        RightGable = 0x1000,
    }

    [Flags]
    public enum TrussConnectionChordType
    {
        /// <summary>
        /// Flags values start at 0x2; bit 0x1 is unused, and 0 names no member, so a default
        /// TrussConnectionChordType matches none of the chord types. Combine with | and test with a
        /// mask.
        /// </summary>
        TopChord = 0x2,
        BottomChord = 0x4,
        WalingPlate = 0x8,
        EndVertical = 0x10,
        Other = 0x20,
        VirtualOverhangStrut = 0x40,
        Web = 0x80,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        CombinedChord = 256,
    }

    public enum TrussFlagType
    {
        /// <summary>
        /// DetailReview = 0 is the only member and therefore also the default.
        /// </summary>
        DetailReview,
    }

    /// <summary>
    /// Indicates where a load is being applied that was picked up from a external source.
    /// </summary>
	public enum TrussLoadingSource
    {
        /// <summary>
        /// LayoutLoaded = 0 is the default source.
        /// </summary>
        LayoutLoaded,
        ComponentLoaded
    }

    public enum TrussType
    {
        /// <summary>
        /// FloorTruss = 0, so an unset TrussType reads as a floor truss.
        /// </summary>
        FloorTruss,
        RoofTruss,
        // Read by the truss display properties (part 318) under these names.
        Jack,
        // The roof truss's (part 202) kinds of member: rafters, beams, joists, the posi-strut roof
        // truss, and a kind the truss works out from its build (AutoType).
        RoofRafter,
        ValleyRafter,
        HangingBeam,
        CeilingJoist,
        PosiStrutRoof,
        CeilingRafter,
        RoofBeam,
        CeilingBeam,
        AutoType,
    }

    public enum WalingPlateJustification
    {
        /// <summary>
        /// Top = 0 is the default; used by IWalingPlateGeometry.Justification.
        /// </summary>
        Top,
        Center,
        Bottom
    }

    public enum WalingPlateType
    {
        /// <summary>
        /// Standard = 0 is the default; used by IWalingPlateGeometry.WalingType.
        /// </summary>
        Standard,
        GableBracing,
        CantileveredGableSupport
    }

    /// <summary>
    /// Describes the various web pattern types available
    /// </summary>
    public enum WebPatternTypeEnum
    {
        /// <summary>
        /// The values are explicit and spaced by ten, so 0 is not a member and a default
        /// WebPatternTypeEnum holds no valid pattern.
        /// </summary>
        Warren = 10,
        KWeb = 20,
        PosiStrut = 30,
        Howe = 40,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        HybridWarren = 41,
        // Read by the truss display properties (part 318) under these names.
        NVees,
        Regular,
        USE_DEFAULT,
        Vees,
    }

    /// <summary>
    /// 21 and 22 sit between Bottom and Bearing without renumbering either. The default 0 matches
    /// no member.
    /// </summary>
    public enum WebStartLocationEnum
    {
        Top = 10,
        Bottom = 20,
        LeftTopRightBottom = 21,
        LeftBottomRightTop = 22,
        Bearing = 30,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        MidOfFirstPanel = 31,
        MidOfInteriorOnly = 32,
        MidOfLastPanel = 33,
        // Read by the truss display properties (part 318) under these names.
        CommonChord,
        USE_DEFAULT,
    }

    /// <summary>
    /// Describes the various directions the web framing methods
    /// </summary>
    /// <remarks>
    /// The methods are described with respect to (when looking at a printed truss) where the webs on the left attach to
    /// the bottom chord, top chord, or split across those values.
    /// </remarks>
    public enum WebbingDirectionEnum
    {
        /// <summary>
        /// Vertical webs located from the chase widths
        /// </summary>
        Chase_Floating = 10,
        /// <summary>
        /// Vertical webs located from chase widths, smart chases
        /// </summary>
        Chase_Centered = 20,
        /// <summary>
        /// Continues the ten-step numbering after the two chase methods (10, 20). 0 matches no
        /// member.
        /// </summary>
        WebFromLeft = 30,
        WebFromRight = 40,
        WebOutsideIn = 50,
        WebEqualPanels = 60,
        WebEqualPanelsSym = 70,
        WebToSpanCenter = 80,
        WebCenterOut = 90,
        // The speed web zones' directions (part 318), each a value of its own after these.
        USE_DEFAULT = 100,
        Vertical = 110,
        Horizontal = 120,
        Single = 130,
        Multiple = 140,
        NorthWest = 150,
        SouthEast = 160,
        Equal = 170,
        Converging = 180,
        Parallel = 190,
        BendToBendEvenPieces = 200,
        BendToBendHybrid = 210,
        Chase_Opening_Horizontal_Only = 220,
        Chase_Opening_Vertical = 230,
        Equal_Panel_Horizontal = 240,
        Equal_Panel_Vertical = 250,
        // The webbing zone's directions part 215's elevation drawing tells apart (an arrow each way
        // for these, one for Left or Right): unset (0, which matches no member above), both ways
        // and neither way.
        Undefined = 0,
        Both = 260,
        Neither = 270,
    }
}
