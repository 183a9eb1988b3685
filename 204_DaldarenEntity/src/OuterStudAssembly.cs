/*
 * Frames one end of a wood wall: it classifies the end from the parent wall's geometry and the
 * neighbouring wall, picks an end-framing type from the outer stud properties, and builds members
 * through abstract creation hooks that subclasses supply. Instead of building its own members, it
 * can create a junction subcomponent, fabricate it, and take over that subcomponent's members and
 * regions. Fabricate, Extents and the critical-stud test all depend on the width and depth that
 * SetStudDimensions stores, and the regions list is rebuilt on each fabrication. Deserialization
 * queues assemblies in two static collections, which CleanUpAfterJobLoad drains after a job is
 * loaded. Wall break and merge handling, plate trimming and plan-checker reporting use the same
 * corner and framing classification.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using EntityWoodWall.Enums;
using EntityWoodWall.Interfaces;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using Type = System.Type;
using Daldaren.ServiceInterfaces;
using Daldaren.Services;
using Daldaren.Woodwall.Utilities;
using Daldaren.Member;
using Daldaren.MemberUtilities;
using LormeNix.Geometry.Utilities;
using LormeNix.DisplayProperties;
using PropertiesWoodWall.Enums;
using PropertiesCommonWall.Enums;
using EntityCommonwallUtilities;
using Daldaren.Entity;
using EntityWoodWallUtilities;

namespace Daldaren.Entity
{
    // Inside the namespace, so that it is not hidden by the namespace Daldaren.DisplayProperties.
    using DisplayProperties = Daldaren.Shared.DisplayProperties;

	/// <summary>
	/// Subclasses supply the wall end, the fabrication position and region, and the member-building
	/// hooks that Fabricate calls for each framing type.
	/// </summary>
	[Serializable]
	public abstract class OuterStudAssembly : WoodWallComponentEntity, IDistributableOnWoodWallBreak, IDistributableOnWoodWallMerge, IBreakAndTrimPlates, ISerializable, IDeserializationCallback, IEntityContainer, IEntity, IPlanCheckerEntity
	{
		#region Fields

		/// <summary>
		/// Serialized backing field for Props. ExtendRegionThroughTopAndBottomPlates,
		/// TrimAndBreakPlates and OnDeserialization read it directly, so they skip the lazy default
		/// that Props creates.
		/// </summary>
		private DisplayProperties.OuterStudProperties properties;
		/// <summary>
		/// Holds no value until SetStudDimensions runs. Extents and Fabricate call it first;
		/// CanOuterStudBeReplacedByCriticalStud reads the field without refreshing it.
		/// </summary>
		[NonSerialized] protected float studWidth;
		[NonSerialized] protected float studDepth;
		/// <summary>
		/// Not serialized, so it is null after a load; the CriticalStudRegions getter makes up for
		/// that.
		/// </summary>
		[NonSerialized] private Region2DCollection criticalStudRegions;
		/// <summary>
		/// Serialized junction that does the framing when the end uses a subcomponent. The
		/// Subcomponent property builds it lazily, and Entities yields it after the base entities.
		/// </summary>
		private IJunction subcomponent;
		/// <summary>
		/// Set only by CheckSharedStudFabrication; Fabricate and Clear reset it to false.
		/// </summary>
		private bool isSharingStud;
		/// <summary>
		/// Static, so it is shared by all instances. The deserialization constructor fills it with
		/// assemblies that carried a "props" entry, and CleanUpAfterJobLoad drains it and sets it
		/// to null.
		/// </summary>
		[NonSerialized] private static EntityCollection outOfDateAssemblies;
		/// <summary>
		/// Static queue of loaded assemblies whose subcomponent named a different parent.
		/// CleanUpAfterJobLoad reparents them and clears the collection.
		/// </summary>
		[NonSerialized] private static EntityCollection incorrectParentAssemblies;

		#endregion

		#region Abstract Members

		/// <summary>
		/// Supplies the stud position and the region that Fabricate extends through the plates and
		/// then passes to the creation hooks.
		/// </summary>
		protected abstract void GetFabricationPosition(out float position, out Region2D region);

		/// <summary>
		/// Selects which end of the parent wall this assembly frames, and so chooses every
		/// left/right branch below.
		/// </summary>
		public abstract WallInputEnd WallEnd { get; }

		/// <summary>
		/// Passed to SubcomponentFactory when the Subcomponent getter builds the junction.
		/// </summary>
		protected abstract JunctionType CornerJunctionType { get; }

		/// <summary>
		/// Called from Fabricate for a corner-post mitered end, with the build side and the
		/// fabricated end segment for this end.
		/// </summary>
		protected abstract void CreateCornerPostAssembly(Region2D region, DisplayProperties.WallPrimarySide wallSide, LineSeg wallSeg, Guid facilityId);

		/// <summary>
		/// Fabricate passes rotated true for an end cut at 45 degrees, and addMember false when
		/// this wall precedes the connecting wall in the level's entity order.
		/// </summary>
		protected abstract void Create45DegreeFillerAssembly(Region2D region, bool rotated, bool addMember = true);

		protected abstract void CreateAngledStudAssembly(Region2D region);

		protected abstract void CreateRippedStudAssembly(Region2D region);

		/// <summary>
		/// ply is EndPly for square, mitered and angled ends and FreeEndPly for free ends.
		/// </summary>
		protected abstract void CreateEndStudAssembly(Region2D region, float position, int ply);

		/// <summary>
		/// holdsSharedStud is true when this assembly sits on the parent wall's right end.
		/// </summary>
		protected abstract void CreateSharedStud(bool holdsSharedStud, Region2D region, float position);

		#endregion

		#region Properties

		/// <summary>
		/// Returns the outer stud properties
		/// </summary>
		public DisplayProperties.OuterStudProperties Props
		{
			// Creates the properties on first read and caches them: defaults when there is no
			// parent wall, otherwise built from the wall's outer stud properties. Later changes to
			// the wall's properties do not reach an assembly that is already cached.
			get
			{
				if (properties == null)
				{
					if (parentWall == null)
						properties = DisplayProperties.OuterStudProperties.New(); //Needed for manufacturing -- it deserializes odd.
					else
						properties = DisplayProperties.OuterStudProperties.New(parentWall.Properties.OuterStudProps);
				}
				return properties;
			}

			set
			{
				// Stores the instance as given; callers in this class pass the result of
				// OuterStudProperties.New.
				properties = value;
			}
		}

		/// <summary>
		/// Returns the stud critical areas
		/// </summary>
		public Region2DCollection CriticalStudRegions
		{
			get
			{
				// When the field is null, a new empty collection is returned and not stored, so
				// anything added to it is lost.
				Region2DCollection tempCollection = criticalStudRegions;
				if (criticalStudRegions == null)
					tempCollection = new Region2DCollection();

				return tempCollection;
			}

			set
			{
				criticalStudRegions = value;
			}
		}

		/// <summary>
		/// Only assemblies that have members or room at their end are reported to the plan checker.
		/// </summary>
		public override bool PlanCheckerInclude => IsFabricated;

		public DisplayPropertiesBase PlanCheckerProperties
		{
			get
			{
				// Without a parent wall, a new default material set stands in for the wall's
				// materials.
				if (parentWall != null)
					return new DisplayProperties.DisplayOuterStudProperties(Props, parentWall.Materials);
				else
					return new DisplayProperties.DisplayOuterStudProperties(Props, DisplayProperties.WoodWallMaterialProperties.NewInstance());
			}
		}

		public override int PlanCheckerInstanceSubType
		{
			get 
			{
				// Square, free, mitered and corner ends map to 0, 1, 2 and 3; any other corner
				// type reports -1.
				int result = -1;
				switch (OuterStudCorner)
				{
					case DisplayProperties.OuterStudCornerType.SquareEnd:
						result = 0;
						break;
					case DisplayProperties.OuterStudCornerType.FreeEnd:
						result = 1;
						break;
					case DisplayProperties.OuterStudCornerType.MiteredEnd:
						result = 2;
						break;
					case DisplayProperties.OuterStudCornerType.CornerEnd:
						result = 3;
						break;
				}
				return result;
			}
		}

		public override string[] PlanCheckerAvailableSubTypes
		{
			get 
			{
				// Builds a new array of four localized labels on each read.
				return new string[] { Strings.Text(Strings.ID.OuterStudAssembly), Strings.Text(Strings.ID.WI_FreeEndStud), Strings.Text(Strings.ID.WI_CornerEndStud), Strings.Text(Strings.ID.MiteredEndStud) };
			}
		}

		public override Type PlanCheckerCustomGroupType
		{
			get
			{
				// Uses the abstract base type, so every subclass is grouped together.
				return typeof(OuterStudAssembly);
			}
		}

		protected float cornerPostLongSide
		{
			// Converts a fixed inch value to internal units on each read; Extents adds it when
			// sizing a corner post.
			get { return UnitsFactory.DefaultInstance.DistanceToInternal(0.19791666667f, LengthUnits.Inches); }
		}

		protected float cornerPostShortSide
		{
			// Converts a fixed inch value to internal units on each read, for subclasses.
			get { return UnitsFactory.DefaultInstance.DistanceToInternal(0.078125f, LengthUnits.Inches); }
		}

		protected float threeSixteenths
		{
			// Converts a fixed inch value to internal units on each read, for subclasses.
			get { return UnitsFactory.DefaultInstance.DistanceToInternal(0.015625f, LengthUnits.Inches); }
		}

		/// <summary>
		/// Returns/Sets the junction entity if square framing type is of type subcomponent.
		/// </summary>
		public IJunction Subcomponent
		{
			get
			{
				// Built only when none exists and the assembly belongs to a job. The template
				// selection depends on the corner type, and a missing selection is replaced by a
				// default one. If no region can be derived, the field stays null and the build is
				// tried again on the next read.
				if (subcomponent == null && ContainedInJob)
				{
					JunctionTemplateSelection junctionProps;
					switch (this.OuterStudCorner)
					{
						case DisplayProperties.OuterStudCornerType.CornerEnd:
						case DisplayProperties.OuterStudCornerType.MiteredEnd:
							junctionProps = Props.AngleEndSubComponentSelection;
							break;
						case DisplayProperties.OuterStudCornerType.FreeEnd:
							junctionProps = Props.FreeEndSubComponentSelection;
							break;
						default:
							junctionProps = Props.SquareEndSubComponentSelection;
							break;
					}

					if (junctionProps == null)
						junctionProps = JunctionTemplateSelection.NewInstance();

					// The templates come from the job's junction simulator library, and the
					// selection resolves its template against them.
					JunctionSimulatorTemplateCollection templates = ContainingJob.CreateFromLibrary(typeof(Daldaren.Shared.DisplayProperties.JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;
					JunctionProperties junctionSettings = new JunctionProperties(parentWall.Materials, junctionProps.Template(templates), templates);

					// The butting panel is as wide as the wall is thick; flat-facing rotate and
					// manual override match the defaults that SubcomponentProperties returns when
					// there is no subcomponent.
					junctionSettings.ButtingPanelWidth = parentWall.Thickness;
					junctionSettings.FlatFacingType = FlatFacingEnum.FlatFacingRotate;
					junctionSettings.ManualOverride = true;

					Region2D subRegion = GetSubcomponentRegion(parentWall.WallRegions, junctionSettings);
					
					if (subRegion != null)
						subcomponent = SubcomponentFactory.NewInstance(null, null, subRegion, CornerJunctionType, junctionSettings, InputJustificationEnum.PreserveProportion);	
				}

				// The parent is reassigned on every read, including for a subcomponent that was
				// copied or loaded.
				if (subcomponent != null)
					subcomponent.Parent = this;

				return subcomponent;
			}
		}

		/// <summary>
		/// Returns the Region for the subcomponent
		/// </summary>
		private Region2D GetSubcomponentRegion(Region2DCollection regions, JunctionProperties junctionProps)
		{
			// Returns null for a null or empty collection. An EndStuds instance takes the last
			// nailing width before the last region's end; any other type takes it after the first
			// region's start. Example: last XEnd 100 and nailing width 3.5 give 96.5 to 100.
			// Heights are fixed at 0 to 10; only the X span is derived.
			Region2D subReg = null;
			if (regions != null && regions.Count > 0)
			{
				//if this is an end stud, use the end most region
				float nailingWidth = junctionProps.NailingWidth;
				float xStart;
				float xEnd;
				if (this is EndStuds)
				{
					xEnd = regions[regions.Count - 1].XEnd;
					xStart = xEnd - nailingWidth;
				}
				else
				{
					xStart = regions[0].XStart;
					xEnd = xStart + nailingWidth;
				}

				subReg = new Region2D(xStart, 0f, 10f, xEnd, 0f, 10f);
			}

			return subReg;
		}

		/// <summary>
		/// Returns true if the endstud is acting like a subcomponent
		/// </summary>
		public bool IsSubcomponent
		{
			get
			{
				// Unlike GetEndFramingType, a mitered end counts as a subcomponent whenever it is
				// a 45-degree filler end, plain or rotated, whatever its angle-end framing
				// setting.
				bool isSubcomponent = false;

				switch (OuterStudCorner)
				{
					case DisplayProperties.OuterStudCornerType.SquareEnd:
						if (Props.SquareEndFraming == OuterStudProperties.SquareEndFramingType.Subcomponent)
							isSubcomponent = true;
						break;
					case DisplayProperties.OuterStudCornerType.CornerEnd:
						if (Props.AngleEndFraming == OuterStudProperties.AngleEndFramingType.Subcomponent)
							isSubcomponent = true;
						break;
					case DisplayProperties.OuterStudCornerType.MiteredEnd:
						if (Is45DegreeFillerEnd(WallEnd) || IsRotated45DegreeFillerEnd(WallEnd))
							isSubcomponent = true;
						break;
					default:
						if (Props.FreeEndFraming == OuterStudProperties.FreeEndFramingType.Subcomponent)
							isSubcomponent = true;
						break;
				}

				return isSubcomponent;
			}
		}

		public bool IsSharingStud
		{
			get { return isSharingStud; }
			private set { isSharingStud = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public OuterStudAssembly()
		{
		}

		/// <summary>
		/// Constructor used for creating new outer stud assemblies
		/// </summary>
		public OuterStudAssembly(DisplayProperties.OuterStudProperties osp)
		{
			// Builds the properties through OuterStudProperties.New rather than storing osp
			// itself.
			Props = DisplayProperties.OuterStudProperties.New(osp);
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		protected OuterStudAssembly(OuterStudAssembly studAssemblyToCopy)
			: base(studAssemblyToCopy)
		{
			Props = DisplayProperties.OuterStudProperties.New(studAssemblyToCopy.Props);
			this.isSharingStud = studAssemblyToCopy.isSharingStud;
			// The copied junction is reparented, so it points to the new assembly and not to the
			// source.
			if (studAssemblyToCopy.subcomponent != null)
			{
				subcomponent = (IJunction)studAssemblyToCopy.subcomponent.Copy();
				subcomponent.Parent = this;
			}
		}

		/// <summary>
		/// deserialize constructor
		/// </summary>
		protected OuterStudAssembly(SerializationInfo info, StreamingContext context)
		{
			// SerializeHelper fills the serialized fields, including subcomponent, before the
			// checks below read them.
			SerializeHelper.DataIn(this, info, context);

			// A "props" entry marks an assembly whose material selections CleanUpAfterJobLoad must
			// refresh from the wall.
			if (info.Contains("props"))
			{
				Props = (DisplayProperties.OuterStudProperties)info.GetValue("props", typeof(DisplayProperties.OuterStudProperties));

				if (outOfDateAssemblies == null)
					outOfDateAssemblies = new EntityCollection();
				outOfDateAssemblies.Add(this);
			}

			// The wrong parent is recorded here and fixed in CleanUpAfterJobLoad, when every
			// loaded object is available.
			if (subcomponent != null && subcomponent.Parent != this)
			{
				if (incorrectParentAssemblies == null)
					incorrectParentAssemblies = new EntityCollection();
				incorrectParentAssemblies.Add(this);
			}
		}

		/// <summary>
		/// Handles labeling out of date endstuds
		/// </summary>
		public static void CleanUpAfterJobLoad()
		{
			// Call this after a job has been loaded and its assemblies have their parent walls.
			// Each queued assembly gets the wall's current end, ripped and angled stud material
			// selectors, one property at a time. Assemblies without a wall are skipped but are
			// still dropped from the queue.
			if (outOfDateAssemblies != null)
			{
				foreach (OuterStudAssembly studAssy in outOfDateAssemblies)
				{
					if (studAssy.parentWall != null)
					{
						NonDesignMaterialSelection endStudMat = studAssy.parentWall.Materials.OuterStudMaterialSelector;
						studAssy.Props = DisplayProperties.OuterStudProperties.New(studAssy.Props, DisplayProperties.OuterStudProperties.Property.EndStudMaterial, endStudMat);

						NonDesignMaterialSelection rippedMat = studAssy.parentWall.Materials.RippedOuterStudMaterialSelector;
						studAssy.Props = DisplayProperties.OuterStudProperties.New(studAssy.Props, DisplayProperties.OuterStudProperties.Property.RippedStudMaterial, rippedMat);

						NonDesignMaterialSelection angledStudMat = studAssy.parentWall.Materials.AngledOuterStudMaterialSelector;
						studAssy.Props = DisplayProperties.OuterStudProperties.New(studAssy.Props, DisplayProperties.OuterStudProperties.Property.AngledStudMaterial, angledStudMat);

					}
				}
				// Nulling the queue lets the next load start a new one.
				outOfDateAssemblies = null;
			}

			// Reasonability check on subcomponents created with old code.
			if (incorrectParentAssemblies != null)
			{
				foreach (OuterStudAssembly studAssy in incorrectParentAssemblies)
				{
					if (studAssy.subcomponent != null)
						studAssy.subcomponent.Parent = studAssy;
				}

				incorrectParentAssemblies.Clear();
			}
		}

		#endregion

		#region Extents

		public override void Extents(out float start, out float end)
		{
			// Order matters: an unfabricated end reports a zero span, a user-modified one uses the
			// base extents, a required subcomponent reports its own extents, and only then do the
			// framing-type rules apply.
			if (!IsFabricated)
			{
				start = end = 0;
				return;
			}

			if (UserModified)
			{
				base.Extents(out start, out end);
				return;
			}

			if (Props.SubcomponentRequired(OuterStudCorner) && Subcomponent != null)
			{
				// Realigns the junction's butting region to the current wall regions before
				// reading its extents, so the result follows wall edits.
				Region2D subRegion = GetSubcomponentRegion(ParentWall.WallRegions, SubcomponentProperties);
                Subcomponent.ResetButtingRegion(subRegion);
				Subcomponent.Extents(out start, out end);
				return;
			}

			EndFramingType framingType = GetEndFramingType();
			switch (framingType)
			{
				case EndFramingType.CornerPost:
				{
					this.SetStudDimensions();
					// CornerPost is chosen only when MiteredEnd is CornerPost, so the stud width
					// is always added here to the fixed long-side value.
					float horizontalExtent = cornerPostLongSide + (Props.MiteredEnd == OuterStudProperties.MiteredEndStud.CornerPost ? studWidth : 0.0f);
					// The fabricated end segment for this end, mapped back through the wall's plan
					// view transformer; only its X values are used.
					LineSeg refSeg = parentWall.PlanViewTransformer.Reverse(WallEnd == WallInputEnd.LeftEnd ? ParentWall.StartFabricatedSegment : ParentWall.EndFabricatedSegment);
					if (WallEnd == WallInputEnd.LeftEnd)
					{
						// A left end starts at the segment's smaller X and extends right; a right
						// end ends at the larger X and extends left.
						start = Math.Min(refSeg[0].X, refSeg[1].X); 
						end = start + horizontalExtent;
					}
					else
					{
						end = Math.Max(refSeg[1].X, refSeg[0].X);
						start = end - horizontalExtent;
					}
				}
					break;
				case EndFramingType.AngledStud:
				{
					// An angled stud covers exactly the X span of the fabricated end segment.
					LineSeg refSeg = parentWall.PlanViewTransformer.Reverse(WallEnd == WallInputEnd.LeftEnd ? ParentWall.StartFabricatedSegment : ParentWall.EndFabricatedSegment);
					start = Math.Min(refSeg[0].X, refSeg[1].X);
					end = Math.Max(refSeg[0].X, refSeg[1].X);
				}
					break;
				case EndFramingType.RippedStud:
				{
					LineSeg refSeg = parentWall.PlanViewTransformer.Reverse(WallEnd == WallInputEnd.LeftEnd ? ParentWall.StartFabricatedSegment : ParentWall.EndFabricatedSegment);
					start = Math.Min(refSeg[0].X, refSeg[1].X);
					end = Math.Max(refSeg[0].X, refSeg[1].X);
					this.SetStudDimensions();
					// The ripped piece also takes EndPly stud widths inward. Example: segment 0 to
					// 1.5, studWidth 1.5 and EndPly 2 give 0 to 4.5 on the left end.
					if (WallEnd == WallInputEnd.LeftEnd)
						end += studWidth*Props.EndPly;
					else
						start -= studWidth*Props.EndPly;
				}
					break;
				case EndFramingType.CornerFiller45:
				{
					LineSeg refSeg = parentWall.PlanViewTransformer.Reverse(WallEnd == WallInputEnd.LeftEnd ? ParentWall.StartFabricatedSegment : ParentWall.EndFabricatedSegment);
					this.SetStudDimensions();

					// Extension is the segment's X span times sin 45°; a span of 2 extends the end
					// by about 1.414, beyond the larger X on the right end and below the smaller X
					// on the left end.
					float extension = (float)(Math.Abs(refSeg[0].X - refSeg[1].X) * Math.Sin(Tolerance.DegreesToRadians(45)));
					if (WallEnd == WallInputEnd.RightEnd)
					{
						start = Math.Min(refSeg[0].X, refSeg[1].X);
						end = Math.Max(refSeg[0].X, refSeg[1].X) + extension;
					}
					else
					{
						end = Math.Max(refSeg[1].X, refSeg[0].X);
						start = Math.Min(refSeg[0].X, refSeg[1].X) - extension;
					}
				}
					break;
				default:
				{
					// Covers end studs, shared studs, free ends and subcomponents with no
					// junction. A shared stud takes half a stud width (1.5 becomes 0.75), a free
					// end takes FreeEndPly widths, and the others take one width, measured inward
					// from the wall regions' outermost X.
					this.SetStudDimensions();
					float totalStudWidth = studWidth;
					if (framingType == EndFramingType.SharedStud)
						totalStudWidth *= 0.5f;
					else if (framingType == EndFramingType.FreeEnd)
						totalStudWidth *= Props.FreeEndPly;

					if (WallEnd == WallInputEnd.LeftEnd)
					{
						start = ParentWall.WallRegions.StartMostX;
						end = start + totalStudWidth;
					}
					else
					{
						end = ParentWall.WallRegions.EndMostX;
						start = end - totalStudWidth;
					}
				}
					break;
			}
		}

		
		#endregion

		#region Framing

		public bool IsFabricated
		{
			get
			{
				//if there are any internal entities this assume assembly.  Non-reduced framing types always have internal entities.
				if (this.InternalEntities.Count > 0)
					return true;
				
				// Passes zero as the test width, so the extent checks in HasRoom run only if zero
				// exceeds TolStartOrEndComponent.
				return HasRoom(0.0f);
			}
		}

		#region EndFramingType

		/// <summary>
		/// Helper function to determine the end framing type of this assembly
		/// </summary>
		public EndFramingType GetEndFramingType()
		{
			// A square end that shares a stud reports SharedStud before its framing setting is
			// checked. A mitered end that is neither a corner post nor a plain 45-degree filler,
			// including a rotated filler, jumps to the corner-end rules.
			switch (this.OuterStudCorner)
			{
				case DisplayProperties.OuterStudCornerType.SquareEnd:
					if (this.IsSharingStud)
						return EndFramingType.SharedStud;
					else if (Props.SquareEndFraming == OuterStudProperties.SquareEndFramingType.Subcomponent)
						return EndFramingType.Subcomponent;
					return EndFramingType.EndStud;
				case DisplayProperties.OuterStudCornerType.MiteredEnd:
					if (this.IsCornerPostEnd(this.WallEnd))
						return EndFramingType.CornerPost;
					else if (this.Is45DegreeFillerEnd(this.WallEnd))
						return EndFramingType.CornerFiller45;
					goto case DisplayProperties.OuterStudCornerType.CornerEnd;
				case DisplayProperties.OuterStudCornerType.CornerEnd:
					switch (Props.AngleEndFraming)
					{
						case OuterStudProperties.AngleEndFramingType.Subcomponent:
							return EndFramingType.Subcomponent;
						case OuterStudProperties.AngleEndFramingType.Angled:
							return EndFramingType.AngledStud;
						case OuterStudProperties.AngleEndFramingType.Ripped:
							return EndFramingType.RippedStud;
						case OuterStudProperties.AngleEndFramingType.EndStud:
						default:
							return EndFramingType.EndStud;
					}
				case DisplayProperties.OuterStudCornerType.FreeEnd:
					if (Props.FreeEndFraming == OuterStudProperties.FreeEndFramingType.Subcomponent)
						return EndFramingType.Subcomponent;
					return EndFramingType.FreeEnd;
				default:
					return EndFramingType.FreeEnd;
			}
		}

		#endregion

		/// <summary>
		/// Returns true if the end in question has enough room for the assembly
		/// </summary>
		/// <param name="testWidth">Any material less than this value is okay to consider there is room for this end stud.  This value should be greather than 0</param>
		private bool HasRoom(float testWidth)
		{
			// Any start or end component on this end means there is no room. Above the tolerance,
			// an opening, junction, beam pocket or subassembly whose near extent lies within
			// testWidth of the wall end also blocks. Example: StartMostX 0, opening minX 0.5 and
			// testWidth 0.75 give false.
			WallInputEnd wallEnd = WallEnd;
			foreach (IStartEndComponent comp in EntityEnumerableUtilities.Filter(parentWall.Entities, false, new Type[] { typeof(IStartEndComponent) }))
			{
				switch (wallEnd)
				{
					case WallInputEnd.LeftEnd:
						{
							if (comp.StartComponent)
								return false;

							if (testWidth > DefaultConstants.Walls.TolStartOrEndComponent)
							{
								if (comp is OpeningAssembly || comp is Junction || comp is BeamPocket || comp is Subassembly)
								{
									float minX, maxX;
									((IWoodWallComponent)comp).Extents(out minX, out maxX);
									if (Math.Abs(minX - ParentWall.WallRegions.StartMostX) < testWidth)
										return false;
								}
							}
						}
						break;
					case WallInputEnd.RightEnd:
						{
							if (comp.EndComponent)
								return false;

							if (testWidth > DefaultConstants.Walls.TolStartOrEndComponent)
							{
								if (comp is OpeningAssembly || comp is Junction || comp is BeamPocket || comp is Subassembly)
								{
									float minX, maxX;
									((IWoodWallComponent)comp).Extents(out minX, out maxX);
									if (Math.Abs(maxX - ParentWall.WallRegions.EndMostX) < testWidth)
										return false;
								}
							}
						}
						break;
				}
			}

			return true;
		}

		protected bool IsCornerPostEnd(WallInputEnd wallEnd)
		{
            DisplayProperties.WallPrimarySide wallSide;
            return IsCornerPostEnd(wallEnd, out wallSide);
		}

		protected bool IsCornerPostEnd(WallInputEnd wallEnd, out DisplayProperties.WallPrimarySide wallSide)
		{
			// The wall check runs first, so wallSide is always assigned by IsCorner45DegreeMiter
			// even when the property test fails.
			return parentWall.IsCorner45DegreeMiter(wallEnd, out wallSide) && Props.MiteredEnd == OuterStudProperties.MiteredEndStud.CornerPost;
		}

		internal bool Is45DegreeFillerEnd(WallInputEnd wallEnd)
		{
			return Props.MiteredEnd == OuterStudProperties.MiteredEndStud.Filler45Degrees && parentWall.IsCorner45DegreeMiter(wallEnd);
		}

		internal bool IsRotated45DegreeFillerEnd(WallInputEnd wallEnd)
		{
			DisplayProperties.WallPrimarySide wallSide;
			// The rotated filler depends on an end cut at 45 degrees, not on a 45-degree miter
			// corner.
			return Props.MiteredEnd == OuterStudProperties.MiteredEndStud.Filler45Degrees && parentWall.IsEndCutAtAngle(wallEnd, 45.0, out wallSide);
		}
		
		private bool CanOuterStudBeReplacedByCriticalStud(WallInputEnd end, float position)
		{
			// Relies on studWidth having been set by an earlier SetStudDimensions call. End studs
			// and subcomponents multiply it by EndPly, free ends by FreeEndPly.
			EndFramingType framingType = GetEndFramingType();
			float width = studWidth;
			switch (framingType)
			{
				case EndFramingType.EndStud:
				case EndFramingType.Subcomponent:
					width *= Props.EndPly;
					break;
				case EndFramingType.FreeEnd:
					width *= Props.FreeEndPly;
					break;
			}

			// The stud span runs inward from position. Example: left end at 0 with studWidth 1.5
			// and EndPly 2 gives 0 to 3; a critical region of 0 to 3.5 contains it, so the outer
			// stud is not built. No critical regions means false.
			float minX = end == WallInputEnd.LeftEnd ? position : position - width;
			float maxX = end == WallInputEnd.LeftEnd ? position + width : position;
			//endstud positions shall be full stud widths from the ends
			foreach (Region2D critical in CriticalStudRegions)
			{
				//Critical stud positions are center line positions.
				if (minX - critical.XStart >= -Units.ToleranceDistance && critical.XEnd - maxX >= -Units.ToleranceDistance)
					return true;
			}

			return false;
		}

		public void FabricateEndPads()
		{
			// Pads are considered only for a WoodWall with a pad offset above tolerance at either
			// end.
			WoodWall wall = parentWall as WoodWall;
			if(wall!=null)
			{
				if(wall.PadOffsetAtEnd(WallInputEnd.LeftEnd)>Units.ToleranceDistance || wall.PadOffsetAtEnd(WallInputEnd.RightEnd)>Units.ToleranceDistance)
				{
					float minZShort = float.MinValue;
					float maxZShort = float.MaxValue;
					float minZTall = float.MinValue;
					float maxZTall = float.MaxValue;
					float topPltForPad = float.MinValue;
					float btmPltForPad = float.MaxValue;

					EntityCollection plates = new EntityCollection(EntityEnumerableUtilities.Filter(parentWall.Entities, false, new Type[]{typeof(Plates)}));

					// When the wall starts at its right end, the left and right pad pickers are
					// swapped.
					NonDesignMaterialSelection leftMaterial = NonDesignMaterialSelection.NewInstance(wall.StartsAtRightEnd?wall.Properties.RightEndPadMaterialPicker:wall.Properties.LeftEndPadMaterialPicker);
					float leftPadWidth;
					float padDepth;
					// padDepth is overwritten by the second call; only the pad widths are kept.
					WallMemberProperties.CalculateThinnedDimensions(leftMaterial, OrientationModification.None, out padDepth, out leftPadWidth);
					NonDesignMaterialSelection rightMaterial = NonDesignMaterialSelection.NewInstance(wall.StartsAtRightEnd?wall.Properties.LeftEndPadMaterialPicker:wall.Properties.RightEndPadMaterialPicker);
					float rightPadWidth;
					WallMemberProperties.CalculateThinnedDimensions(rightMaterial, OrientationModification.None, out padDepth, out rightPadWidth);

                    foreach (Plates p in plates)
                    {
                        foreach (WoodWallMember m in p.GetAllEntitiesOfType(typeof(WoodWallMember), true))
                        {
                            PolygonN poly = m.Poly;
                            // Normalizing the winding is what lets the fixed corner indices below
                            // be read in a consistent order.
                            poly.MakeClockwiseOrAntiClockwise(true);
                            float xFirst = poly.Left();
                            float xSecond = poly.Right();

                            // Only bottom plate members feed topPltForPad (largest right X) and
                            // btmPltForPad (smallest left X), which become the pad's X start.
                            if (p is BottomPlates)
                            {
                                if (xSecond > topPltForPad)
                                    topPltForPad = xSecond;
                                if (xFirst < btmPltForPad)
                                    btmPltForPad = xFirst;
                            }

                            // Members reaching within rightPadWidth of the fabricated end set the
                            // short-end bounds: the largest poly[2].Y and the smallest poly[3].Y.
                            if (((xSecond - wall.FabricatedEndMostX + rightPadWidth) > -Units.ToleranceDistance) && (poly[2].Y > minZShort))
                                minZShort = poly[2].Y;

                            if ((((xSecond - wall.FabricatedEndMostX + rightPadWidth) > -Units.ToleranceDistance)) && (poly[3].Y < maxZShort))
                                maxZShort = poly[3].Y;

                            // Members reaching within leftPadWidth of the fabricated start set the
                            // tall-end bounds from poly[1].Y and poly[0].Y.
                            if ((((wall.FabricatedStartMostX + leftPadWidth - xFirst) > -Units.ToleranceDistance)) && (poly[1].Y > minZTall))
                                minZTall = poly[1].Y;

                            if ((((wall.FabricatedStartMostX + leftPadWidth - xFirst) > -Units.ToleranceDistance)) && (poly[0].Y < maxZTall))
                                maxZTall = poly[0].Y;
                        }
                    }

					// A bound still at its sentinel means no plate member reached that end, so no
					// pad is made.
					if(minZShort==float.MinValue || maxZShort==float.MaxValue || minZTall==float.MinValue || maxZTall==float.MaxValue)
						return;

					// Only the pad for this assembly's own end is created, passing the first bound
					// as height and the second as heightLower.
					if(wall.PadOffsetAtEnd(WallInputEnd.LeftEnd)>Units.ToleranceDistance && WallEnd==WallInputEnd.LeftEnd)
					{
						CreateEndPadding(WallInputEnd.LeftEnd, topPltForPad, leftPadWidth, minZTall, maxZTall, leftMaterial);
					}
					else if(wall.PadOffsetAtEnd(WallInputEnd.RightEnd)>Units.ToleranceDistance && WallEnd==WallInputEnd.RightEnd)
					{
						CreateEndPadding(WallInputEnd.RightEnd, btmPltForPad, rightPadWidth, minZShort, maxZShort, rightMaterial);
					}
				}
			}
		}

		/// <summary>
		/// Creates end stud padding for this assembly
		/// </summary>
		private void CreateEndPadding(WallInputEnd end, float xLoc, float width, float height, float heightLower, NonDesignMaterialSelection memberMat)
		{
            WoodWall wall = parentWall as WoodWall;
			if (wall == null)
				return;

			// The bottom and top lines are horizontal at heightLower and height, running from xLoc
			// to xLoc plus width.
			LineEq btm = new LineEq(new FPoint(xLoc, heightLower), new FPoint(xLoc + width, heightLower));
			LineEq top = new LineEq(new FPoint(xLoc, height), new FPoint(xLoc + width, height));
            // As in CreateOuterStudMember, (1, 0, -x) is the vertical reference line at x: half a
            // pad width inside the fabricated start or end. Example: end at 120 and width 1.5 give
            // 118.5.
            LineEq refLine = end == WallInputEnd.LeftEnd ? new LineEq(1, 0, -wall.FabricatedStartMostX - width / 2) : new LineEq(1, 0, -(wall.FabricatedEndMostX - width / 2));

            WallMemberProperties properties = WallMemberProperties.NewInstance(memberMat, MemberType.EndPad, MemberReduction.None);
            IWoodWallMember padding = WoodWallMemberFactory.NewIMemberInstance(this, refLine, btm, top, properties);
            // A null member from the factory is skipped without any error.
            if (padding != null)
                AddEntity(padding);
		}

		#endregion

		#region Entities

		public override IEnumerable<IEntity> Entities
		{
			get 
			{
				foreach (IEntity entity in base.Entities)
					yield return entity;

				// Reads the field, so enumerating entities never triggers the lazy subcomponent
				// build.
				if (subcomponent != null)
					yield return subcomponent;
			}
		}

		#endregion

		#region Fabricate

		/// <summary>
		/// Fabricates the members of this assembly.
		/// </summary>
		public override void Fabricate()
		{
			// Stud dimensions must be set before the critical-stud test and the creation hooks
			// run; members and regions are then fully cleared, so each call rebuilds from scratch.
			SetStudDimensions();

			const bool removeAll = true;
			ClearMembers(removeAll);
			this._regions.Clear();

			OuterStudProperties props = this.Props;

			this.IsSharingStud = false;

			// Pads are built even when there are no available regions, and before any early
			// return.
			FabricateEndPads();

			if (!AvailableRegions.IsEmpty())
			{
				Region2D region;
				float position;
				WallInputEnd end = this.WallEnd;

				GetFabricationPosition(out position, out region);

				// Must come before the creation hooks, so members span the plates chosen by
				// ExtendPlatesSelector.
				ExtendRegionThroughTopAndBottomPlates(ref region);

				switch (this.OuterStudCorner)
				{
					case DisplayProperties.OuterStudCornerType.SquareEnd:
						bool holdsSharedStud;
						// A shared stud replaces all other square-end framing, and the method
						// returns at once.
						if (this.CheckSharedStudFabrication(out holdsSharedStud))
						{
							CreateSharedStud(holdsSharedStud, region, position);
							return;
						}

						if (Props.SquareEndFraming == OuterStudProperties.SquareEndFramingType.Subcomponent)
						{
							// Falls back to an end stud when the junction produced nothing, unless
							// a critical stud already covers the position.
							if (!FabricateSubcomponent())
							{
								if (!CanOuterStudBeReplacedByCriticalStud(end, position))
									CreateEndStudAssembly(region, position, props.EndPly);
							}
						}
						else if (!CanOuterStudBeReplacedByCriticalStud(end, position))
						{
							CreateEndStudAssembly(region, position, props.EndPly);
						}
						break;
					case DisplayProperties.OuterStudCornerType.MiteredEnd:
						DisplayProperties.WallPrimarySide wallSide;
						if (this.IsCornerPostEnd(end, out wallSide))
						{
							//determine which end of the wall this corner post is going on.
							LineSeg cornerSeg = end == WallInputEnd.RightEnd ? parentWall.EndFabricatedSegment : parentWall.StartFabricatedSegment;
							CreateCornerPostAssembly(region, wallSide, cornerSeg, ParentWall.FacilityAccessor.FacilityID);
						}
						else if (Is45DegreeFillerEnd(end))
						{
							// Without a connecting WoodWall no filler is requested, but the end
							// stud is still built.
							WoodWall connectingWall = parentWall.GetConnectingWall(end) as WoodWall;
							if(connectingWall!=null)
							{
								// Whichever of the two walls comes first in the level's entity
								// order decides the call: this wall first requests the filler with
								// addMember false, the connecting wall first with the default
								// true.
								foreach(IEntity entity in ContainingLevel.GetAllEntitiesOfType(typeof(IEntity),true))
								{
									if(entity==parentWall)
									{
										Create45DegreeFillerAssembly(region, false, false);
										break;
									}
									else if(entity==connectingWall)
									{
										Create45DegreeFillerAssembly(region, false);
										break;
									}
								}
							}

							CreateEndStudAssembly(region, position, props.EndPly);
						}
						else if (this.IsRotated45DegreeFillerEnd(end))
						{
							Create45DegreeFillerAssembly(region, true);
							CreateEndStudAssembly(region, position, props.EndPly);
						}
						else
						{
							HandleNon45DegreeCornerType();
						}
						break;
					case DisplayProperties.OuterStudCornerType.CornerEnd:
						HandleNon45DegreeCornerType();
						break;
					case DisplayProperties.OuterStudCornerType.FreeEnd:
						if (Props.FreeEndFraming == OuterStudProperties.FreeEndFramingType.Subcomponent)
						{
							if (!FabricateSubcomponent())
							{
								if (!CanOuterStudBeReplacedByCriticalStud(end, position))
									CreateEndStudAssembly(region, position, props.FreeEndPly);
							}
						}
						else if (!CanOuterStudBeReplacedByCriticalStud(end, position))
						{
							CreateEndStudAssembly(region, position, props.FreeEndPly);
						}
						break;
				}

				// Local helper shared by corner ends and by mitered ends that are neither corner
				// posts nor fillers; it captures region, position and end from the enclosing
				// block.
				void HandleNon45DegreeCornerType()
				{
					switch (Props.AngleEndFraming)
					{
						case OuterStudProperties.AngleEndFramingType.Subcomponent:
							if (!FabricateSubcomponent())
								HandleEndStudFramingType();
				
							break;
						case OuterStudProperties.AngleEndFramingType.Angled:
							CreateAngledStudAssembly(region);
							break;
						case OuterStudProperties.AngleEndFramingType.Ripped:
							// Ripped framing builds both the ripped piece and a regular end stud.
							CreateRippedStudAssembly(region);
							CreateEndStudAssembly(region, position, props.EndPly);
							break;
						case OuterStudProperties.AngleEndFramingType.EndStud:
						default:
							HandleEndStudFramingType();
							break;
					}
				}


				void HandleEndStudFramingType()
				{
					if (!CanOuterStudBeReplacedByCriticalStud(end, position))
						CreateEndStudAssembly(region, position, props.EndPly);
				}
			}
			return;
		}

		/// <summary>
		/// Replaces the region's top with the top plates' highest Y and/or its bottom with the
		/// bottom plates' lowest Y, leaving X unchanged. With Both, the bottom step keeps the top
		/// set by the top step. A missing plate component leaves that side alone.
		/// </summary>
		private void ExtendRegionThroughTopAndBottomPlates(ref Region2D region)
		{
			if (this.properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Top || this.properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
				TopPlates topPlates = this.parentWall.GetPlateComponent(true) as TopPlates;
				if (topPlates != null)
					region = new Region2D(region.XStart, region.YBtm, topPlates.Regions.TopMostY, region.XEnd, region.YBtm, topPlates.Regions.TopMostY);
			}

			if (this.properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Bottom || this.properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
				BottomPlates bottomPlates = this.parentWall.GetPlateComponent(false) as BottomPlates;
				if (bottomPlates != null)
					region = new Region2D(region.XStart, bottomPlates.Regions.BottomMostY, region.YTop, region.XEnd, bottomPlates.Regions.BottomMostY, region.YTop);
			}
		}

		private bool FabricateSubcomponent()
		{
			// Goes through the property, so the junction is created here if needed.
			IJunction subComponent = this.Subcomponent;
			if (subComponent != null)
			{
				subComponent.AvailableRegions = this.AvailableRegions;
				Region2D subRegion = GetSubcomponentRegion(ParentWall.WallRegions, SubcomponentProperties);
                subComponent.ResetButtingRegion(subRegion);
				if (subComponent is Junction)
					(subComponent as Junction).CriticalStudRegions = this.CriticalStudRegions;

				subComponent.FabricateWithoutNotification();

				// Internal entities are taken from the junction in reverse order, so removing by
				// index stays valid, and they are added to this assembly. Its regions are recorded
				// as this assembly's.
				if (subComponent.InternalEntities.Count > 0)
				{
					this._regions.Add(subComponent.Regions);

					for (int i = subComponent.InternalEntities.Count - 1; i >= 0; i--)
					{
						IEntity entity = subComponent.InternalEntities[i];
						subComponent.InternalEntities.RemoveAt(i);
						this.AddEntity(entity);
					}

					return true;
				}

				// A junction with no template and no members counts as handled, so no end stud
				// fallback runs; false is returned only when there is no junction, or it built
				// nothing while having a template.
				if (subComponent.Template == null)
					return true;
			}

			return false;
		}

		protected void Create45DegreeFillerAssembly(LineSeg cornerSeg, DisplayProperties.WallPrimarySide buildSide, Region2D region, bool rotated, bool addMember)
		{
            // 45-degree fillers use the ripped stud material selection.
            NonDesignMaterialSelection material = NonDesignMaterialSelection.NewInstance(Props.RippedStudMaterialSelector);

            bool buildSideIsPrimary = parentWall.PrimarySide == buildSide;
            // The left primary side builds from corner-segment point 1 and any other side from
            // point 0.
            int buildSideIndex = buildSide == DisplayProperties.WallPrimarySide.LeftPrimarySide ? 1 : 0;

			float TopPlateLowPoint(WoodWall wall, LineSeg wallSegment)
			{
				if (wall.GetPlateComponent(true) is TopPlates topPlates)
				{
					// Samples the top plates at both corner points and lowers them by the outer
					// plate width divided by the cosine of the slope between them. Example: width
					// 1.5 on flat plates lowers each by 1.5, and the lower of the two is returned.
					float pt1 = topPlates.CurrentRegions.GetTopMostPointExtended(wallSegment[buildSideIndex].X).Y;
					float pt2 = topPlates.CurrentRegions.GetTopMostPointExtended(wallSegment[1 - buildSideIndex].X).Y;
					
					float angle = new LineSeg(wallSegment[buildSideIndex].X, pt1, wallSegment[1 - buildSideIndex].X, pt2).FindAngleToHorizontal();
					float offset = Math.Abs((topPlates.HasOuterPlate() ? topPlates.OuterPlateMaterialWidth : 0) / (float)Math.Cos(angle));

					return Math.Min(pt1 - offset, pt2 - offset);
				}

				// Without top plates, the given region's top is kept.
				return region.YTop;
			}

			float BtmPlateLowPoint(WoodWall wall, LineSeg wallSegment)
			{
				if (wall.GetPlateComponent(false) is BottomPlates btmPlates)
				{
					float pt1 = btmPlates.CurrentRegions.GetBtmMostPointExtended(wallSegment[buildSideIndex].X).Y;
					float pt2 = btmPlates.CurrentRegions.GetBtmMostPointExtended(wallSegment[1 - buildSideIndex].X).Y;

					float angle = new LineSeg(wallSegment[buildSideIndex].X, pt1, wallSegment[1 - buildSideIndex].X, pt2).FindAngleToHorizontal();
					float offset = Math.Abs((btmPlates.HasOuterPlate() ? btmPlates.OuterPlateMaterialWidth : 0) / (float)Math.Cos(angle));

					// Mirror of the top case: raised by the outer plate width, and the higher
					// result is returned.
					return Math.Max(pt1 + offset, pt2 + offset);
				}

				return region.YBtm;
			}

            PolygonN poly;
            LineEq fabLine;
            poly = rotated ? GetRotatedFillerPolygon(cornerSeg, buildSideIndex, out fabLine) : GetFillerPolygon(cornerSeg, buildSideIndex, out fabLine);

            float left, right, tht, wid;
            poly.CalcBounds(out left, out right, out tht, out wid);
            // adjWid is the polygon's X span and adjTht the absolute difference of the other two
            // bound outputs; both go to the member properties.
            float adjWid = Math.Abs(right - left);
            float adjTht = Math.Abs(wid - tht);

			// Member heights should match the plates heights at the faces of the assembly.
			float topPlateLowPoint = TopPlateLowPoint((ParentWall as WoodWall), cornerSeg);
			float btmPlateLowPoint = BtmPlateLowPoint((ParentWall as WoodWall), cornerSeg);
			// With a connecting wood wall, the corner segment is mapped into that wall's
			// coordinates, and the member keeps the lowest top and highest bottom of the two
			// walls.
			if (parentWall.GetConnectingWall(WallEnd) is WoodWall connectingWall)
			{
				LineSeg connectingWallSegment = connectingWall.PlanViewTransformer.Reverse(parentWall.PlanViewTransformer.Move(cornerSeg));
				topPlateLowPoint = Math.Min(topPlateLowPoint, TopPlateLowPoint(connectingWall, connectingWallSegment));
				btmPlateLowPoint = Math.Max(btmPlateLowPoint, BtmPlateLowPoint(connectingWall, connectingWallSegment));
			}

			// The member region spans the polygon's X range with flat top and bottom.
			Region2D memberRegion = new Region2D(poly.Left(), btmPlateLowPoint, topPlateLowPoint, poly.Right(), btmPlateLowPoint, topPlateLowPoint);

            WallMemberProperties properties = WallMemberProperties.NewInstance(material, MemberType.Stud45DegFiller, MemberReduction.None, buildSideIsPrimary, 0.0f, OrientationModification.None, adjTht, adjWid);
            
            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, fabLine, new LineEq(memberRegion.BtmSeg), new LineEq(memberRegion.TopSeg), poly, properties);
            if (addMember && member != null)
                AddEntity(member);

            // The region is recorded even when addMember is false or the factory returns null.
            this._regions.Add(memberRegion);
		}

        /// <summary>
        /// Right triangle on the corner plus a point offset by the X span times sin 45°. Example:
        /// build (0,0) and turn (2,1) give right angle (2,0), buildTop about (-1.414, 1.414), cut
        /// distance about 3.414, and a reference line at x about 0.293.
        /// </summary>
        internal static PolygonN GetFillerPolygon(LineSeg cornerSeg, int buildSideIndex, out LineEq refLine)
        {
            int turnSideIndex = 1 - buildSideIndex;
            FPoint buildPt = cornerSeg[buildSideIndex];
            FPoint turnPt = cornerSeg[turnSideIndex];
            FPoint rightAnglePt = new FPoint(turnPt.X, buildPt.Y);
            float baseLegLength = (float)(Math.Abs(turnPt.X - buildPt.X) * Math.Sin(Tolerance.DegreesToRadians(45.0f)));
            float lenXSign = turnPt.X > buildPt.X ? baseLegLength : baseLegLength * -1.0f;
            float lenYSign = turnPt.Y > buildPt.Y ? baseLegLength : baseLegLength * -1.0f;
            FPoint buildTopPt = new FPoint(buildPt.X - lenXSign, buildPt.Y + lenYSign);
            float backEndCuttingDistance = Math.Abs(turnPt.X - buildTopPt.X);

            refLine = new LineEq(1, 0, -rightAnglePt.X + (buildPt.X < turnPt.X ? backEndCuttingDistance / 2f : -backEndCuttingDistance / 2f));
            return new PolygonN(buildPt, rightAnglePt, turnPt, buildTopPt);
        }

        /// <summary>
        /// Rotated shape. Example: build (0,0) and turn (1,1) give right angle (1,0), buildTop (1,
        /// 0.414) from √2 − 1, turnBottom about (0.707, 0.707), and a reference line at x 0.5,
        /// halfway across the X span.
        /// </summary>
        internal static PolygonN GetRotatedFillerPolygon(LineSeg cornerSeg, int buildSideIndex, out LineEq refLine)
        {
            int turnSideIndex = 1 - buildSideIndex;
            FPoint buildPt = cornerSeg[buildSideIndex];
            FPoint turnPt = cornerSeg[turnSideIndex];
            FPoint rightAnglePt = new FPoint(turnPt.X, buildPt.Y);
            float baseLegLength = Math.Abs(buildPt.Y - turnPt.Y) * ((float)Math.Sqrt(2) - 1.0f);
            baseLegLength = buildPt.Y > turnPt.Y ? baseLegLength * -1.0f : baseLegLength;
            FPoint buildTopPt = new FPoint(rightAnglePt.X, rightAnglePt.Y + baseLegLength);
            float offsetLength = Math.Abs(turnPt.Y - buildTopPt.Y) / 2.0f;
            float lenXSign = buildPt.X < turnPt.X ? offsetLength * -1.0f : offsetLength;
            float lenYSign = buildPt.Y < turnPt.Y ? offsetLength * -1.0f : offsetLength;
            FPoint turnBottomPt = new FPoint(turnPt.X + lenXSign, turnPt.Y + lenYSign);

            float backEndCuttingDistance = Math.Abs(buildPt.X - rightAnglePt.X);

            refLine = new LineEq(1, 0, -rightAnglePt.X + (buildPt.X < turnPt.X ? backEndCuttingDistance / 2f : -backEndCuttingDistance / 2f));
            return new PolygonN(buildPt, rightAnglePt, buildTopPt, turnBottomPt);
        }
		
		protected DisplayProperties.OuterStudCornerType OuterStudCorner
		{
			get
			{
				// Recomputed on each read from the current wall geometry; without a wall, the end
				// is treated as free.
				if (parentWall == null)
					return DisplayProperties.OuterStudCornerType.FreeEnd;

				switch (parentWall.GetCornerType(WallEnd))
				{
					case WallCornerType.Collinear: 
					case WallCornerType.PlainCorner:
                    {
                        IWall connectingWall = parentWall.GetConnectingWall(WallEnd);
                        // A plain or collinear corner is square when there is no neighbour, or the
                        // neighbour is perpendicular, collinear or butts this end; any other angle
                        // goes through the miter test.
                        if (connectingWall == null || parentWall.IsPerpindicular(connectingWall) || parentWall.IsCollinear(connectingWall) || parentWall.ButtsEnd(connectingWall))
                            return DisplayProperties.OuterStudCornerType.SquareEnd;

                        return HandleMiterCornerType();
                    }
					case WallCornerType.Corner45:
						return HandleMiterCornerType();
					default:
						return DisplayProperties.OuterStudCornerType.FreeEnd;

					DisplayProperties.OuterStudCornerType HandleMiterCornerType()
					{
						DisplayProperties.WallPrimarySide wallSide;
						// A 45-degree miter or an end cut at 45 degrees makes a mitered end; any
						// other angle makes a corner end.
						if (parentWall.IsCorner45DegreeMiter(WallEnd, out wallSide) || parentWall.IsEndCutAtAngle(WallEnd, 45.0, out wallSide))
							return DisplayProperties.OuterStudCornerType.MiteredEnd;
						else
							return DisplayProperties.OuterStudCornerType.CornerEnd;
					}
				}
			}
		}

		public override DisplayPropertiesBase ComponentDisplayProperties
		{
			get
			{
				// Builds a new display object on each read, combining Props, the corner type and a
				// copy of the subcomponent's junction properties.
				DisplayProperties.DisplayOuterStudProperties displayOuterStudProperties = new DisplayProperties.DisplayOuterStudProperties(Props, OuterStudCorner, new DisplayProperties.JunctionProperties(SubcomponentProperties), parentWall.Materials)
				{
					ConcealProperties = parentWall.Properties.ConcealProperties
				};

				return displayOuterStudProperties;
			}
			set
			{
				// Props are rebuilt from the display's base properties. Junction properties apply
				// only when a subcomponent is needed and the first composite entry is a junction
				// display; an empty composite or no need drops the junction.
				Props = DisplayProperties.OuterStudProperties.New(value.GetBaseProperties() as DisplayProperties.OuterStudProperties);
				if (Props.SubcomponentRequired(OuterStudCorner))
				{
					CompositeDisplayProperties composite = value as CompositeDisplayProperties;
					if (composite != null && composite.CompositeProperties.Count > 0)
					{
						DisplayJunctionProperties jsp = composite.CompositeProperties[0] as DisplayJunctionProperties;
						if (jsp != null)
							SubcomponentProperties = jsp.ContainedProps;
					}
					else
						subcomponent = null;
				}
				else
					subcomponent = null;
			}
		}

		public DisplayProperties.JunctionProperties SubcomponentProperties
		{
			get
			{
				// Without a junction, a new default with flat-facing rotate and manual override is
				// returned and not stored.
				if (subcomponent != null)
					return subcomponent.Properties;

				return new DisplayProperties.JunctionProperties()
						   {
                               FlatFacingType = DisplayProperties.FlatFacingEnum.FlatFacingRotate,
                               ManualOverride = true
						   };
			}
			set
			{
				// Setting can build the junction through the lazy getter. A template name change
				// turns on width adjustment before the new properties are assigned.
				IJunction subComponent = this.Subcomponent;
				if (subComponent != null)
				{
					if (value.Template != null && subComponent.Properties.Template.EntityName != value.Template.EntityName)
						subComponent.WidthAdjustDuringFabrication(true);
					subComponent.Properties = value;
				}
			}
		}

		public override bool CanBeBroken
		{
			get
			{
				return true;
			}
		}

		public override bool CanBeAutoBroken
		{
			get
			{
				return true;
			}
		}

		public override void Clear()
		{
			// Sharing is reset before the base clear so a cleared assembly never reports a shared
			// stud.
			this.IsSharingStud = false;
			base.Clear();
		}

		#endregion

		#region Material Replacement

		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
			// Angled, ripped and end stud types each keep their own selector but take the
			// replacement's instance material. Junction types change nothing, yet every path
			// notifies the parent at the end.
			switch (memberType)
			{
				case MemberType.AngleStud:
					{
						NonDesignMaterialSelection angledMat = NonDesignMaterialSelection.NewInstance(Props.AngledStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
						Props = DisplayProperties.OuterStudProperties.New(Props, OuterStudProperties.Property.AngledStudMaterial, angledMat);
					}
					break;
				case MemberType.RippedStud:
					{
						NonDesignMaterialSelection rippedMat = NonDesignMaterialSelection.NewInstance(Props.RippedStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
						Props = DisplayProperties.OuterStudProperties.New(Props, OuterStudProperties.Property.RippedStudMaterial, rippedMat);
					}
					break;
				case MemberType.EndStud:
					{
						NonDesignMaterialSelection endStudMat = NonDesignMaterialSelection.NewInstance(Props.EndStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial);
						Props = DisplayProperties.OuterStudProperties.New(Props, OuterStudProperties.Property.EndStudMaterial, endStudMat);
						if(parentWall!=null)
						{
							//only the outer stud material in the wall properties gets updated here.
							parentWall.Properties.MaterialProperties = DisplayProperties.WoodWallMaterialProperties.NewInstance(parentWall.Materials, DisplayProperties.WoodWallMaterialProperties.WoodWallMaterialSelectionType.Stud, NonDesignMaterialSelection.NewInstance(parentWall.Materials.OuterStudMaterialSelector, replacementMaterial.SelectedInstanceMaterial));
							parentWall.Parent.EntityChanged(parentWall, EntityChangeType.UPDATE);
						}
					}
					break;
				case MemberType.Junction:
					break;
			}
            Parent.EntityChanged(this, EntityChangeType.UPDATE);
		}

		#endregion

		#region Draw

		protected override Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
		{
			// Uses the junction drawing mask rather than a dedicated one.
			return DrawingMaskCache.Junctions(loadBearing, fieldFramed);
		}
		#endregion

		#region Utilities

        public void ClearRegions()
        {
            _regions.Clear();
        }

		protected void SetStudDimensions()
		{
			// Uses the end stud material only when there is a parent wall and a selected material;
			// otherwise fixed inch defaults are converted to internal units.
			IMaterial mat = parentWall != null ? Props.EndStudMaterialSelector.SelectedInstanceMaterial : null;

			if (mat != null)
			{
				studWidth = CommonWallUtilities.GetMaterialWidth(mat);
				studDepth = mat.ActualDepth;
			}
			else 
			{
				studWidth = UnitsFactory.DefaultInstance.DistanceToInternal(0.125f, LengthUnits.Inches);
				studDepth = UnitsFactory.DefaultInstance.DistanceToInternal(0.29166666f, LengthUnits.Inches);
			}
		}

		protected bool CreateOuterStudMember(Region2D region, float leftFacePosition, float rightFacePosition, bool sharedStud)
		{
			//Make sure the values passed in are within the region.  ie Corners will be fabricated against the edge of the wall
			bool returnVal = false;
			// Face positions are clamped to the region unless the stud is shared, so a shared stud
			// can stand across the wall edge. Example: region 0 to 10, faces -1 and 1.5 give a
			// centre of 0.75; shared faces -0.75 and 0.75 give 0.
			float leftPoint = leftFacePosition < region.XStart && !sharedStud ? region.XStart : leftFacePosition;
			float middle = Math.Abs((rightFacePosition > region.XEnd && !sharedStud ? region.XEnd : rightFacePosition) - leftPoint) * 0.5f + leftPoint;
			LineEq refLine = new LineEq(1, 0, -middle);//perpendicular line used as the refeference line in the member calculation.

            WallMemberProperties properties = WallMemberProperties.NewInstance(NonDesignMaterialSelection.NewInstance(Props.EndStudMaterialSelector), MemberType.EndStud, MemberReduction.None, BuildOnPrimary);
            // Returns false when the factory yields no member.
            IWoodWallMember member = WoodWallMemberFactory.NewIMemberInstance(this, refLine, new LineEq(region.BtmSeg), new LineEq(region.TopSeg), properties);
            if (member != null)
            {
                AddEntity(member);
                returnVal = true;
            }
			return returnVal;
		}

		private bool CheckSharedStudFabrication(out bool holdsSharedStud)
		{
			IsSharingStud = false;
			holdsSharedStud = false;

			// Sharing needs: the option on both ends, a collinear WoodWall neighbour joined
			// right-to-left or left-to-right, neither assembly user-modified, equal end stud
			// materials, equal stud heights at the ends, and room for half a material width at
			// both ends.
			if (Props.CollinearEndsShareStuds)
			{
				IWall connectingWall = parentWall.GetConnectingWall(WallEnd);
				WallInputEnd sharedEnd;
				IWoodWall connectingWoodWall = connectingWall as IWoodWall;
				if (connectingWoodWall != null && parentWall.IsCollinear(connectingWoodWall, out sharedEnd))
				{
					if ((WallEnd == parentWall.RightEnd && sharedEnd == connectingWoodWall.LeftEnd) || (WallEnd == parentWall.LeftEnd && sharedEnd == connectingWoodWall.RightEnd))
					{
                        OuterStudAssembly sharedEndStudAssambley = connectingWoodWall.GetEndFramingComponent(sharedEnd) as OuterStudAssembly;
                        if (sharedEndStudAssambley != null && sharedEndStudAssambley.Props.CollinearEndsShareStuds && !UserModified && !sharedEndStudAssambley.UserModified 
                            && Props.EndStudMaterialSelector.SameContents(sharedEndStudAssambley.Props.EndStudMaterialSelector) && parentWall.WallsHaveSameStudHeightAtEnds(connectingWoodWall, WallEnd, sharedEnd))
						{
							float reduction = Props.EndStudMaterialSelector.SelectedInstanceMaterial.ActualWidth*.5f;
							if (HasRoom(reduction) && sharedEndStudAssambley.HasRoom(reduction))
							{
								// The right-end assembly holds the shared stud.
								holdsSharedStud = WallEnd == parentWall.RightEnd;
								IsSharingStud = true;
							}
						}
					}
				}
			}

			// Returns the field, which was reset above and so is true only when every check
			// passed.
			return isSharingStud;
		}

		protected void AddRegion(float leftX, float rightX, Region2D r)
		{
            // xLeft and xRight hold the region's bottom Y and yLeft and yRight its top Y at the
            // two X values, so the added region follows sloped plates.
            float xLeft = r.GetBtmPointAtX(leftX).Y;
            float yLeft = r.GetTopPointAtX(leftX).Y;

            float xRight = r.GetBtmPointAtX(rightX).Y;
            float yRight = r.GetTopPointAtX(rightX).Y;

            this._regions.Add(new Region2D(leftX, xLeft, yLeft, rightX, xRight, yRight));
		}

		internal IJunction GetJunctionForSubstitution(out DisplayProperties.OuterStudProperties.Property propertyToReplace)
		{
			bool shouldReplace = false;
			// AngledStudMaterial is the default output even when null is returned.
			propertyToReplace = DisplayProperties.OuterStudProperties.Property.AngledStudMaterial;
			switch (this.OuterStudCorner)
			{
				case DisplayProperties.OuterStudCornerType.CornerEnd:
				case DisplayProperties.OuterStudCornerType.MiteredEnd:
					if (Props.AngleEndFraming == OuterStudProperties.AngleEndFramingType.Subcomponent)
					{
						shouldReplace = true;
						propertyToReplace = DisplayProperties.OuterStudProperties.Property.AngleEndSubComponentSelection;
					}
					break;
				case DisplayProperties.OuterStudCornerType.SquareEnd:
					if (Props.SquareEndFraming == OuterStudProperties.SquareEndFramingType.Subcomponent)
					{
						shouldReplace = true;
						propertyToReplace = DisplayProperties.OuterStudProperties.Property.SquareEndSubComponentSelection;
					}
					break;
				case DisplayProperties.OuterStudCornerType.FreeEnd:
					if (Props.FreeEndFraming == OuterStudProperties.FreeEndFramingType.Subcomponent)
					{
						shouldReplace = true;
						propertyToReplace = DisplayProperties.OuterStudProperties.Property.FreeEndSubComponentSelection;
					}
					break;
			}

			// Returns the field, so no junction is built here; mitered ends count whenever
			// angle-end framing is Subcomponent.
			return shouldReplace ? subcomponent : null;
		}

		internal IJunction GetJunctionForSubstitution()
		{
			DisplayProperties.OuterStudProperties.Property throwaway;
			return GetJunctionForSubstitution(out throwaway);
		}


		public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
		{
			OuterStudAssembly destinationStartStud = destination.GetComponentOfType(WoodWallComponent.StartStud) as OuterStudAssembly;
			OuterStudAssembly destinationEndStud = destination.GetComponentOfType(WoodWallComponent.EndStud) as OuterStudAssembly;
			OuterStudAssembly replaceStud = null;
			// This assembly moves to the destination only when all of its material lies beyond the
			// source reference length; with no material at all, the end segment's start must lie
			// on the perpendicular at the break point.
			float breakAmount = source.RefSegment.Length();
			if (MaterialRegions.StartMostX > breakAmount && MaterialRegions.EndMostX > breakAmount)
			{
				if (WallEnd == WallInputEnd.RightEnd && destinationEndStud != null)
					replaceStud = destinationEndStud;
				else if (WallEnd == WallInputEnd.LeftEnd && destinationStartStud != null)
					replaceStud = destinationStartStud;
			}
			else if (this.MaterialRegions.Count == 0)
			{
				LineEq perpendicular = breakData.refLine.Perpendicular(breakData.breakPoint);
				if (WallEnd == WallInputEnd.RightEnd && destinationEndStud != null && perpendicular.IsPointOn(parentWall.EndFabricatedSegment.StartPoint, Units.ToleranceDistance))
					replaceStud = destinationEndStud;
				else if (WallEnd == WallInputEnd.LeftEnd && destinationStartStud != null && perpendicular.IsPointOn(parentWall.StartFabricatedSegment.StartPoint, Units.ToleranceDistance))
					replaceStud = destinationStartStud;
			}

            if (replaceStud != null)
            {
                // The destination's stud for the same end is removed and queued to go back to the
                // source, while this one is queued to move and is shifted by the offset.
                destination.RemoveEntity(replaceStud);

                breakData.EntitiesToMove.Add(this);
                breakData.EntitiesToAddToUs.Add(replaceStud);
                TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
				return true;
            }
			return false;
		}

		public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
		{
			// Assemblies that are not user-modified use the base merge handling.
			if (!UserModified)
				return base.DistributeOnWoodWallMerge(destination, source, mergeData, reversed);

			if (destination != source)
			{
				OuterStudAssembly sourceStartStud = source.GetComponentOfType(WoodWallComponent.StartStud) as OuterStudAssembly;
				OuterStudAssembly sourceEndStud = source.GetComponentOfType(WoodWallComponent.EndStud) as OuterStudAssembly;
				OuterStudAssembly destStartStud = destination.GetComponentOfType(WoodWallComponent.StartStud) as OuterStudAssembly;
				OuterStudAssembly destinationEndStud = destination.GetComponentOfType(WoodWallComponent.EndStud) as OuterStudAssembly;
				CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);
				// A user-modified source end stud keeps its role: the destination's matching stud
				// is removed, and a copy of it is added to the source.
				if (this == sourceEndStud && destinationEndStud != null)
				{
					destination.RemoveEntity(destinationEndStud);
					source.AddEntity(destinationEndStud.CreateCopy());
				}
				else if (this == sourceStartStud && destStartStud != null)
				{
					destination.RemoveEntity(destStartStud);
					source.AddEntity(destStartStud.CreateCopy());
				}
			}

			return true;
		}

		#endregion

		#region IDeserializationCallback Members

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);

			// IsSubcomponent reads Props on every branch, so properties is non-null before
			// UseOldJunctionProperties is read.
			if (IsSubcomponent && properties.UseOldJunctionProperties)
			{
				JunctionCleanup.AddOuterStudForMapping(this);
			}

			// The field is replaced by OuterStudProperties.Intern of the current Props.
			properties = DisplayProperties.OuterStudProperties.Intern(this.Props);
		}


		#endregion

		public abstract override WoodWallComponent ComponentTypeName { get; }

		public override Mask UseEntityMask => Types.MaskDetail(FamilyType.WoodWall, WoodWallLineID.WoodWallMemberPlan);

		/// <summary>
		/// Without a parent wall, a default line segment is highlighted.
		/// </summary>
		public override LineSeg RefSegForPlanCheckerHighlight => ParentWall?.RefSegment ?? new LineSeg();

		public abstract override int SortValue { get; }

		public override string EntityName
		{
			get 
			{
				// Filler ends get the filler label, even when a junction exists.
				if (Is45DegreeFillerEnd(WallEnd) || IsRotated45DegreeFillerEnd(WallEnd))
					return Strings.Text(Strings.ID.Stud45DegFiller);

				// Reading Subcomponent can build the junction lazily.
				return IsSubcomponent && Subcomponent != null ? Subcomponent.EntityName : EntityTypeName;
			}
		}

		#region IBreakAndTrimPlates Members

		public void TrimAndBreakPlates()
		{
			PlateEditType editType;
			float left, right, leftAngle, rightAngle;
			var wallParent = Parent as WoodWall;

			// Top plates are trimmed for 45-degree filler ends and for Top or Both extension; the
			// last TrimPlates argument marks top (true) or bottom (false).
			if (properties.MiteredEnd == OuterStudProperties.MiteredEndStud.Filler45Degrees || properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Top
				|| properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
				if (wallParent != null)
				{
					TrimPlateFraming(out editType, out left, out leftAngle, out right, out rightAngle, parentWall.GetPlateComponent(true) as Plates);
					wallParent.TrimPlates(editType, left, leftAngle, right, rightAngle, true);
				}
			}

			if (properties.MiteredEnd == OuterStudProperties.MiteredEndStud.Filler45Degrees || properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Bottom
				|| properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
				TrimPlateFraming(out editType, out left, out leftAngle, out right, out rightAngle, parentWall.GetPlateComponent(false) as Plates);
				wallParent.TrimPlates(editType, left, leftAngle, right, rightAngle, false);
			}
		}

		#endregion

		#region private methods

		///<summary>
		/// Trims or breaks the plates based on the position of the end stud.
		///</summary>
		private void TrimPlateFraming(out PlateEditType editType, out float left, out float leftAngle, out float right, out float rightAngle, Plates plates)
		{
			// The edit stays None with zeros unless this assembly's regions intersect the plates
			// and there are available regions.
			editType = PlateEditType.None;
			left = right = leftAngle = rightAngle = 0;
			if (Regions != null && Regions.Intersects(plates.Regions))
			{
				if (this.AvailableRegions.Count <= 0) { 
					return; 
				}
				float startShape = Regions.StartMostX;
				float endShape = Regions.EndMostX;
				float startShapeValue = Math.Min(startShape, endShape);
				float endShapeValue = Math.Max(startShape, endShape);
				float startMaterial = MaterialRegions.StartMostX;
				float endMaterial = MaterialRegions.EndMostX;
				float startMaterialValue = Math.Min(startMaterial, endMaterial);
				float endMaterialValue = Math.Max(startMaterial, endMaterial);
                // Available space starting after the material means trimming the plate start at
                // the shape's end. If it also ends before the material, the edit becomes TrimEnd
                // at the shape's start; if only the end is short, the plate is removed.
                if (this.AvailableRegions.GetItem(0).XStart > startMaterialValue)
				{
					left = endShapeValue;
					editType = PlateEditType.TrimStart;
				}
				if (this.AvailableRegions[this.AvailableRegions.Count - 1].XEnd < endMaterialValue)
				{
					if (editType == PlateEditType.None)
						editType = PlateEditType.Remove;
					else
					{
						right = startShapeValue;
						editType = PlateEditType.TrimEnd;
					}
				}
				// When neither side is short, the plate is split across the shape's X span, for
				// example 10 to 11.5.
				if (editType == PlateEditType.None)
				{
					left = startShapeValue;
					right = endShapeValue;
					editType = PlateEditType.Split;
				}
			}
		}

		#endregion
	}
}
