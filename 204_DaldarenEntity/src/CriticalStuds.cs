using LormeNix.DisplayProperties;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Entity;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using PropertiesWoodWall.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Daldaren.Entity
{
	/// <summary>
	/// Represents critical studs in a wood wall.
	/// </summary>
	[Serializable]
	public class CriticalStuds : WoodWallComponentEntity, ISerializable, IDeserializationCallback, IWoodWallComponent, IShiftInWall, IBelongInWall, ITriggerCriticalStudUpdates, IOptionModify, IDistributableOnWoodWallBreak, IWallPlanViewEditComponent, EntityWoodWall.Interfaces.IBreakAndTrimPlates, EntityWoodWall.Interfaces.IHandleWoodWallStudsCategoryMaterialChange, EntityWoodWall.Interfaces.IHandleWoodWallMaterialChange, IStartEndComponent
	{
		#region Fields

		private CriticalStudsCreationType createdFrom;
		private byte FileSerializedVersion;
		private bool userEditedProperties = false;
		[NonSerialized]
		private IMorphComponentsToCrippleComponents crippleComponent = null;
		[NonSerialized]
		private BeamPocket inBeampocket = null;
		private object componentAbove;
		private AutoStudProperties autoStudProps = null;

		private StructuralType type;
		private StructuralSubTypeFlag subTypeFlag;

		private ObjectJustification.LateralPosition justification;
		private CriticalStudProperties properties = null;

		/// <summary>
		/// -9999 marks a location that has not been resolved yet. The Location getter replaces it
		/// from the connection's intersection with the wall the first time that can succeed.
		/// </summary>
		private float location = -9999;

		private float studBlockStart = 0.0F;
		private float studBlockEnd = 0.0F;
		private bool lastUsedNailingCrippleMaterial = false;

		//Added reductions
		private float thinnedMemberDepth;
		private float thinnedMemberWidth;
		private ThinWidthFixedSideType thinWidthFixedSide;
		private ThinDepthFixedSideType thinDepthFixedSide;
		#endregion Fields

		#region Properties of Type CriticalStudsCreationType

		/// <summary>
		/// Determines the way this CriticalStud was created.
		/// </summary>
		public CriticalStudsCreationType CreatedFrom
		{
			get
			{
				return createdFrom;
			}
			set
			{
				createdFrom = value;
			}
		}

		#endregion Properties of Type CriticalStudsCreationType

		#region Properties of Type Bool

		/// <summary>
		/// Determines whether this CriticalStud was created indirectly (though messages).
		/// </summary>
		public bool IsIndirect
		{
			get
			{
				return CreatedFrom == CriticalStudsCreationType.CollAbove ||
					CreatedFrom == CriticalStudsCreationType.BeampocketAbove ||
					CreatedFrom == CriticalStudsCreationType.RoofTransferedLoad ||
					CreatedFrom == CriticalStudsCreationType.Customized ||
					CreatedFrom == CriticalStudsCreationType.CeilingTransferedLoad;
			}
		}

		/// <summary>
		/// Determines whether this CriticalStud was created directly by the auto-generating engine.
		/// </summary>
		public bool IsDirect
		{
			get
			{
				return CreatedFrom == CriticalStudsCreationType.AutomaticSupport ||
					CreatedFrom == CriticalStudsCreationType.CriticalSupportStud;
			}
		}

		/// <summary>
		/// Determines whether this CriticalStud was created automatically.
		/// </summary>
		public bool IsAutoCreated
		{
			get
			{
				return CreatedFrom != CriticalStudsCreationType.Manual;
			}
		}


		/// <summary>
		/// Returns whether or not user has modified the properties of the critical stud since it was auto-generated.
		/// </summary>
		public bool UserEditedProperties
		{
			get
			{
				//if this was generated manually, the user can't possibly change the stud props
				return !IsAutoCreated || userEditedProperties;
			}
			private set
			{
				userEditedProperties = value;
			}
		}

		/// <summary>
		/// Determines whether this CriticalStud is a nailer.
		/// </summary>
		public bool IsNailer
		{
			get
			{
				return CreatedFrom == CriticalStudsCreationType.TemporaryNailer ||
					CreatedFrom == CriticalStudsCreationType.FillNailer;
			}
		}

		/// <summary>
		/// Returns true if created from above was manually set to support an opening or beampocket.
		/// </summary>
		internal bool CreatedFromAbove
		{
			get
			{
				return CreatedFrom == CriticalStudsCreationType.CollAbove ||
					CreatedFrom == CriticalStudsCreationType.BeampocketAbove;
			}
		}

		#endregion Properties of Type Bool

		#region Properties of Type IMorphComponentsToCrippleComponents

		/// <summary>
		/// Gets or sets the component this stud belongs to.
		/// </summary>
		public IMorphComponentsToCrippleComponents CrippleComponent
		{
			get
			{
				return crippleComponent;
			}
			set
			{
				crippleComponent = value;
			}
		}

		/// <summary>
		/// Gets or sets the beampocket that this stud belongs to.
		/// </summary>
		public BeamPocket InBeampocket
		{
			get
			{
				return inBeampocket;
			}
			set
			{
				inBeampocket = value;
			}
		}

		#endregion Properties of Type IMorphComponentsToCrippleComponents

		#region Properties and Variables of Type IEntity

		public IEntity ComponentAbove
		{
			get
			{
				return componentAbove as IEntity;
			}
		}

		public OpeningAssembly OpeningAbove
		{
			get 
            {
                return componentAbove as OpeningAssembly;
            }
			set 
            {
                componentAbove = value;
            }
		}

		public CriticalStuds ManualCriticalStudAbove
		{
			get
			{
				return componentAbove as CriticalStuds;
			}
			set 
            {
                componentAbove = value;
            }
		}

		public BeamPocket ManualBeampocketAbove
		{
			get
			{
				return componentAbove as BeamPocket;
			}
			set 
            {
                componentAbove = value;
            }
		}

        public IUserLoad UserLoadAbove 
        {
            get
            {
                return componentAbove as IUserLoad;
            }
            set
            {
                componentAbove = value;
            }
        }

		#endregion Properties and Variables of Type Entity

		#region Properties of Type AutoStudProperties

		/// <summary>
		/// Returns or sets the stud properties.
		/// </summary>
		public AutoStudProperties AutoStudProps
		{
			get
			{
				return autoStudProps;
			}
			set
			{
				autoStudProps = value;
			}
		}

		#endregion Properties of Type AutoStudProperties

		#region Properties of Type CriticalStudProperties

		/// <summary>
		/// Gets or sets the critical stud properties.
		/// </summary>
		public CriticalStudProperties Properties
		{
			get
			{
				if (this.properties == null)
				{
					this.properties = CriticalStudProperties.New();
				}
				return properties;
			}
			set
			{
				properties = value;
			}
		}

		/// <summary>
		/// sets StudBlockStart
		/// </summary>
		public float StudBlockStart
		{
			set
			{
				studBlockStart = value;
			}
		}

		/// <summary>
		/// sets StudBlockEnd
		/// </summary>
		public float StudBlockEnd
		{
			set
			{
				studBlockEnd = value;
			}
		}

		#endregion Properties of Type CriticalStudProperties

		#region Properties of Type ObjectJustification.LateralPosition

		/// <summary>
		/// Returns or sets the x position.
		/// </summary>
		public float Location
		{
			get
			{
				if (location == -9999.0f)
				{
					// The location is resolved from the first connection only. The value is kept
					// only once the connection overlaps the wall's available regions, so later
					// calls retry until then.
					ConnectionObject co = ConnectionObjects[0];
					if (co != null)
					{
						if (ContainedInJob)
						{
							float start, end;
							WoodWall ww = this.Parent as WoodWall;
							if (ww.GetIntersectionRange(co.WorldIntersectionObject(), out start, out end))
							{
								float wwEnd = this.AvailableRegions.EndMostX;
								float wwStart = this.AvailableRegions.StartMostX;

								//We may not be ready to get to this point.  If component hasn't 
								//been finalized...
								if (start >= wwEnd || end <= wwStart)
								{
									return location;
								}
								// Default placement centres the stud on the intersection range. A
								// range from 10 to 13 gives location 11.5.
								justification = ObjectJustification.LateralPosition.Center;
								location = (start + end) / 2.0f;

								IStructural supported = SupportedEntity;
								this.type = supported.StructureType;
								this.subTypeFlag = supported.StructureSubTypeFlags;

								// Wall and roof beam supports that reach a wall end are pinned to
								// that end and justified so the plies grow inward. When the range
								// covers both ends, the start check runs last, so the stud ends up
								// Left at the wall start.
								if (this.type == StructuralType.Wall || this.type == StructuralType.RoofBeam)
								{
									if (end >= wwEnd || start <= wwStart)
									{
										if (end >= wwEnd)
										{
											location = wwEnd;
											justification = ObjectJustification.LateralPosition.Right;
										}
										if (start <= wwStart)
										{
											location = wwStart;
											justification = ObjectJustification.LateralPosition.Left;
										}
									}
								}
							}
						}
					}
				}
				return location;
			}
			set
			{
				location = value;
			}
		}

		public ObjectJustification.LateralPosition Justification
		{
			get
			{
				return this.justification;
			}
			set
			{
				this.justification = value;
			}
		}

		/// <summary>
		/// Gets the stud's center in wall coordinates, without regard to 
		/// whether the stud is (auto-)critical, common, or a post, and 
		/// accounting for the offset property.
		/// </summary>
		public float Center
		{
			get
			{
				// Center converts the justified location into a true centre. For example, Left
				// justification at location 10 with offset 0, 3 plies and width 1.5 gives 10 +
				// 3*1.5/2 = 12.25.
				float studWidth = Properties.StudWidth;
				float middle = Location + Properties.Offset;
				switch (justification)
				{
					case ObjectJustification.LateralPosition.Left:
						middle = middle + Properties.Plies * studWidth / 2f;
						break;
					case ObjectJustification.LateralPosition.Right:
						middle = middle - Properties.Plies * studWidth / 2f;
						break;
					case ObjectJustification.LateralPosition.Center:
						//Nothing to do here.  Proceed to return middle.
						break;
					default:
						break;
				}
				return middle;
			}
		}

		#endregion Properties of Type ObjectJustification.LateralPosition

		#region Properties of Type Float

		/// <summary>
		/// Sets the ThinnedMemeberDepth property
		/// </summary>
		public float ThinnedMemberDepth
		{
			set
			{
				this.thinnedMemberDepth = value;
			}
		}

		/// <summary>
		/// Sets the ThinnedMemberWidth property
		/// </summary>
		public float ThinnedMemberWidth
		{
			set
			{
				this.thinnedMemberWidth = value;
			}
		}

		public ThinWidthFixedSideType ThinWidthFixedSide
		{
			set
			{
				this.thinWidthFixedSide = value;
			}
		}
		private string _changedInOption = null;
		private OptionChangeType _changeTypeInOption = OptionChangeType.Unchanged;

		public ThinDepthFixedSideType ThinDepthFixedSide
		{
			set
			{
				this.thinDepthFixedSide = value;
			}
		}

		#endregion Properties of Type Float

		#region Constructors

		public CriticalStuds(): base ()
        {
            FileSerializedVersion = (byte)SerializedVersion.Current;
        }


		/// <summary>
		/// Creates a manual CriticalStuds.
		/// </summary>
		/// <param name="regions"></param>
		/// <param name="props"></param>
		/// <param name="x"></param>
		/// <param name="justify"></param>
		/// <param name="connObj"></param>
		/// <param name="autoProperties"></param>
		/// <param name="supported"></param>
		/// <param name="creationType"></param>
		public CriticalStuds(Region2DCollection regions, CriticalStudProperties props,
			float x, ObjectJustification.LateralPosition justify, ConnectionObject connObj,
			AutoStudProperties autoProperties, IStructural supported, CriticalStudsCreationType creationType)
			: base(regions)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;
			if (connObj != null)
			{
				ConnectionObjects.Add(connObj);
			}
			this.autoStudProps = AutoStudProperties.New(autoProperties);
			this.Properties = CriticalStudProperties.New(props);
			this.justification = justify;
			this.location = x;
			this.CreatedFrom = creationType;
			this.studBlockStart = this.studBlockEnd = 0.0f;
			this.lastUsedNailingCrippleMaterial = false;
			if (supported != null)
			{
				type = supported.StructureType;
				subTypeFlag = supported.StructureSubTypeFlags;
			}
		}


		public CriticalStuds(Region2DCollection regions, CriticalStudProperties props,
			float x, ObjectJustification.LateralPosition justify,
			CriticalStudsCreationType creationType)
			: base(regions)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;
			this.Properties = CriticalStudProperties.New(props);
			this.justification = justify;
			this.location = x;
			this.CreatedFrom = creationType;
			this.studBlockStart = this.studBlockEnd = 0.0f;
			this.lastUsedNailingCrippleMaterial = false;
		}


		/// <summary>
		/// Create an automatically created CriticalStud embedded within another object, such as an opening.
		/// </summary>
		/// <param name="props"></param>
		/// <param name="x"></param>
		/// <param name="justify"></param>
		/// <param name="componentAboveUs">Component above us.</param>
		/// <param name="autoPropsArg">The current versions of the auto-properties.  Some of this data will be cached locally.</param>
		public CriticalStuds(CriticalStudProperties props, float x, ObjectJustification.LateralPosition justify, IWoodWallComponent componentAboveUs, AutoStudProperties autoPropsArg)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;
			this.autoStudProps = AutoStudProperties.New(autoPropsArg);
			this.Properties = CriticalStudProperties.New(props);
			this.justification = justify;
			this.location = x;
			this.studBlockStart = this.studBlockEnd = 0.0f;
			this.lastUsedNailingCrippleMaterial = false;

			if (componentAboveUs is OpeningAssembly)
			{
				OpeningAbove = componentAboveUs as OpeningAssembly;
				this.CreatedFrom = CriticalStudsCreationType.CollAbove;
			}
			else if (componentAboveUs is CriticalStuds)
			{
				this.ManualCriticalStudAbove = componentAboveUs as CriticalStuds;
				this.CreatedFrom = CriticalStudsCreationType.RoofTransferedLoad;
			}
			else if (componentAboveUs is BeamPocket)
			{
				this.ManualBeampocketAbove = componentAboveUs as BeamPocket;
				this.CreatedFrom = CriticalStudsCreationType.CeilingTransferedLoad;
			}
		}

		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="studsToCopy">CriticalStuds to be copied</param>
		protected CriticalStuds(CriticalStuds studsToCopy)
			: base(studsToCopy)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;

			this.createdFrom = studsToCopy.createdFrom;
			this.justification = studsToCopy.justification;
			this.location = studsToCopy.location;
			this.subTypeFlag = studsToCopy.subTypeFlag;
			this.type = studsToCopy.type;
			this.studBlockStart = studsToCopy.studBlockStart;
			this.studBlockEnd = studsToCopy.studBlockEnd;
			this.lastUsedNailingCrippleMaterial = studsToCopy.lastUsedNailingCrippleMaterial;
			this.userEditedProperties = studsToCopy.userEditedProperties;
			if (studsToCopy.AutoStudProps != null)
			{
				AutoStudProps = AutoStudProperties.New(studsToCopy.AutoStudProps);
			}
			Properties = CriticalStudProperties.New(studsToCopy.Properties);
		}

		/// <summary>
		///
		/// </summary>
		/// <param name="toCopy"></param>
		/// <param name="objectAboveUs"></param>
		public CriticalStuds(CriticalStuds toCopy, object objectAboveUs)
			: this(toCopy)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;
			this.componentAbove = objectAboveUs;
		}

		/// <summary>
		/// Constructor specialized for automatic assignment of connection objects during SearchConnectionObjectsService.
		/// </summary>
		/// <param name="toCopy">The original CriticalStuds.</param>
		/// <param name="co">The new connection object.</param>
		public CriticalStuds(CriticalStuds toCopy, ConnectionObject co)
			: this(toCopy)
		{
            FileSerializedVersion = (byte)SerializedVersion.Current;
			if (co != null)
			{
				ConnectionObjects.Clear();
				ConnectionObjects.Add(co);
			}
		}

		#endregion Constructors

		#region Functions of Area of Study: 3. Extents

		/// <summary>
		/// Gets the start and end positions of the critical stud in wall coordinates.
		/// </summary>
		/// <param name="start">Holds starting location on return.</param>
		/// <param name="end">Holds ending location on return.</param>
		public override void Extents(out float start, out float end)
		{
			// A user-modified stud that still has members reports the extents of those members
			// rather than the computed ones, so manual member edits are not overridden here.
			if (UserModified && InternalEntities.Count > 0)
			{
				base.Extents(out start, out end);
				return;
			}
			CalculateExtents(Properties.StudWidth, out start, out end);
		}

		/// <summary>
		/// Calculates the start and end positions of the critical stud for the given stud width, 
		/// taking into account the plies, the offset and the justification.
		/// </summary>
		/// <param name="studWidth">Width of a single ply.</param>
		/// <param name="start">Holds starting location on return.</param>
		/// <param name="end">Holds ending location on return.</param>
		private void CalculateExtents(float studWidth, out float start, out float end)
		{
			// A user-modified stud with no members, such as an auto stud removed through Delete,
			// gets zero plies and therefore a zero-width span at its location.
			int plies = UserModified && InternalEntities.Count == 0 ? 0 : Properties.Plies;
			float loc = Location + Properties.Offset;
			// The span is plies times width. For example, Right justification at 20 with 2 plies
			// of 1.5 gives start 17 and end 20; Centered gives 18.5 to 21.5.
			float span = plies * studWidth;
			switch (this.justification)
			{
				case ObjectJustification.LateralPosition.Right:
					start = loc - span;
					break;
				case ObjectJustification.LateralPosition.Left:
					start = loc;
					break;
				default:
					start = loc - span / 2f;
					break;
			}
			end = start + span;
		}

		/// <summary>
		/// Gets the start and end positions of the critical stud in wall coordinates, taking 
		/// into account the stud properties and the vertical justification.
		/// </summary>
		/// <param name="csProps">Critical stud properties.</param>
		/// <param name="csStart">Holds starting location on return.</param>
		/// <param name="csEnd">Holds ending location on return.</param>
		public void GetStartAndEnd(CriticalStudProperties csProps, out float csStart, out float csEnd)
		{
			// This follows the same rules as CalculateExtents but uses the given properties and
			// ignores UserModified. Any justification other than Right or Centered starts at the
			// location.
			float loc = this.Location + csProps.Offset;
			float width = csProps.StudWidth;
			switch (this.justification)
			{
				case ObjectJustification.LateralPosition.Right:
					csStart = loc - csProps.Plies * width;
					break;
				case ObjectJustification.LateralPosition.Center:
					csStart = loc - csProps.Plies * width / 2;
					break;
				default:
					csStart = loc;
					break;
			}
			csEnd = csStart + csProps.Plies * width;
		}

		#endregion Functions of Area of Study: 3. Extents

		#region Functions of Area of Study: 4. Perform Fabrication

		/// <summary>
		/// Creates the critical stud along with it's entities.
		/// </summary>
		public override void Fabricate()
		{
			// Fabricate rebuilds from scratch. It clears members and regions, computes regions and
			// members, hands members to the cripple above when cripples are requested, and finally
			// empties this component.
			bool clearInterfererenceInformation = true;
			ClearMembers(clearInterfererenceInformation);
			_regions.Clear();

			AutoStudProperties autoProps = this.parentWall.Properties.AutoStudProps;
			bool assignMaterialsIntoCrippleEntities = CrippleComponent != null;
			//If there is no cripple above, then these need to be broken up
			EntityTypesWallDirectLoadTransferSettings loadTransferSettings = parentWall.GetLibraryDirectLoadTransferSettings();
			bool dirrectLoadByRows = loadTransferSettings != null ? loadTransferSettings.StudPlacementMethod == StudPlacementMethod.FractionalStudsCollated : false;
			// Direct and indirect studs follow their own auto-stud settings. Any other stud
			// follows the library's cripple setting only when direct load transfer places
			// fractional studs collated, and creates cripples otherwise.
			bool createCrippleMembers = IsDirect ? autoProps.CreateCriticalCrippleDirectLoad :
				IsIndirect ? autoProps.CreateCriticalCrippleIndirectLoad : dirrectLoadByRows ? loadTransferSettings.CreateCriticalCripple : true;
			Entity.IWoodWallComponent cripple = assignMaterialsIntoCrippleEntities ? CrippleComponent as IWoodWallComponent : null;

			bool iHaveTempSheetNailerMembers = false;
			OpeningAssembly openingAboveUs = CrippleComponent as OpeningAssembly;
			float tempSheatNailTop = 0f, tempSheatNailBot = 0f;

			// Own members are built when there is no cripple above, when cripple members are
			// requested, or when the stud is a nailer. A stud with a cripple above and cripple
			// creation off builds nothing.
			if ((!assignMaterialsIntoCrippleEntities) || (createCrippleMembers) || IsNailer)
			{
				EnsureProperMaterialIsUsed();

				//get the regions the critical studs should be
				float start, end;
				Extents(out start, out end);

				// availableRegions keeps the regions before fitting and seam trimming. It is used
				// later only to tell whether any wall region existed at the stud's extents.
				Region2DCollection availableRegions = _regions = AvailableRegions.GetEverythingBetween(start, end);

				if (IsAutoCreated)
				{
					// Only automatic studs are fitted to the available regions. Manual studs keep
					// exactly the region between their extents.
					AdjustRegionToFit();
				}

				// Outside the Architect configuration, a nailer is kept only where a vertical
				// sheet seam runs through it.
				if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Architect) && IsNailer)
				{
					//don't want to have a nailer everywhere on the wall, so cut it back to only places there are seams
					RemoveRegionsWithoutSeams();
				}

				//if there is still region left and there is a cripple above, set it up right
				if (_regions.Count > 0)
				{
					if (IsAutoCreated || this.IsCritical)
					{
						if ((!IsNailer) && (CrippleComponent != null))
						{
							if (CrippleComponent.WillIntersectHeader(start, end))
							{
								//Modification to deal with "Cripple head overlaps on either side of a TF header".  WriteTest checks whether 
								//this critical stud spans over the TrimmerFrameHeader.
								bool writeTest = _regions.Count == 1 && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Architect);
								if (writeTest)
								{
									float leftKingStudEnd, rightKingStudBegin;
									CrippleComponent.GetKingStudExtents(out leftKingStudEnd, out rightKingStudBegin);
									writeTest = start.IsGreaterThanOrEqual(leftKingStudEnd, Daldaren.Shared.Units.ToleranceDistance) && end.IsLessThanOrEqual(rightKingStudBegin, Daldaren.Shared.Units.ToleranceDistance);
								}
								if (!writeTest)
								{
									this._regions = CrippleComponent.SetUpForTopCrippleComponent(_regions, start, end);
								}
							}
						}
					}
				}

				if ((_regions.Count > 0) && IsAutoCreated && !IsNailer)
				{
					if (this.InBeampocket != null)
					{
						this._regions = this.InBeampocket.SetUpForTopCrippleComponent(_regions);
					}
				}

				if (_regions.Count > 0)
				{
					// The plate extensions are added to the same collection before members are
					// built, so members are also created through the plates.
					ExtendRegionThroughTopAndBottomPlates(_regions);

					//the critical stud has the size of a critical cripple and should be broken down as such
					foreach (Region2D tempRegion in _regions)
					{
						AddMaterials(tempRegion, this.Properties.Type, this.Properties.CriticalStudMaterialSelector);
					}
				}

				iHaveTempSheetNailerMembers = HasTemporarySheetingNailer(openingAboveUs);
				if (iHaveTempSheetNailerMembers && !openingAboveUs.UserModified)
				{
					//If wall is semi-zero, we don't need to anchor the temp nailer members
					if (availableRegions.Count > 0)
					{
						AddTempSheetNailerMaterials(openingAboveUs, out tempSheatNailBot, out tempSheatNailTop);
					}
				}

				// The stud-block region is added after members were built from the regions. It
				// enlarges the component's regions but gets no members here.
				if (Math.Abs(studBlockEnd - studBlockStart) > Daldaren.Shared.Units.ToleranceDistance)
				{
					_regions.Add(AvailableRegions.GetEverythingTowardsStart(studBlockEnd).GetEverythingTowardsEnd(studBlockStart));
				}

				// Interferences are resolved only after members exist, because resolution moves,
				// removes or re-homes individual members.
				ResolveInterferences();
			}

			// When cripples are wanted and the cripple above is not user-modified, each member is
			// re-created as a fostered member of the cripple. Clear() then removes them from this
			// stud.
			if (assignMaterialsIntoCrippleEntities && createCrippleMembers && (!EntityEnumerableUtilities.IsEmpty(Entities) && (cripple != null) &&
				!cripple.UserModified && CrippleComponent.ShouldContainCriticalCripples))
			{
				Region2DCollection topRegions = CrippleComponent.TopCrippleRegions;
				Region2DCollection bottomRegions = CrippleComponent.BottomCrippleRegions;

				foreach (IWoodWallMember critMemb in Entities)
				{
					MemberType critCrippleType = MemberType.CriticalCrippleStud;
					float studCenter = 0.5f * (critMemb.Regions.TopMostY + critMemb.Regions.BottomMostY);
					// The member's vertical centre picks its type. The top cripple band is checked
					// first, then the bottom band, then the temporary nailer band; any other
					// height stays a plain critical cripple.
					if (studCenter > topRegions.BottomMostY && studCenter < topRegions.TopMostY)
					{
						critCrippleType = MemberType.CriticalCrippleAboveHeader;
					}
					else if (studCenter > bottomRegions.BottomMostY && studCenter < bottomRegions.TopMostY)
					{
						critCrippleType = MemberType.CriticalCrippleBelowHeader;
					}
					else if (iHaveTempSheetNailerMembers && studCenter > tempSheatNailBot && studCenter < tempSheatNailTop)
					{
						critCrippleType = MemberType.TempSheathingNailer;
					}

					IFosteredWoodWallMember fosteredMember = WoodWallMemberFactory.NewIFosteredMemberInstance(critMemb, cripple, critCrippleType);
					((IEntityContainer)cripple).AddEntity(fosteredMember);

					// Temporary sheathing nailers are also registered as non-structural members of
					// the modeled wall, so they stay out of structural design.
					if (critCrippleType == MemberType.TempSheathingNailer)
					{
						LormeNix.ModeledWall.IModeledWall wall = ((IExposesMemberProblem)this.ParentWall).MemberProblem as LormeNix.ModeledWall.IModeledWall;
						LormeNix.ModeledWall.IModeledWallMember modeledMember = fosteredMember as LormeNix.ModeledWall.IModeledWallMember;
						if (wall != null && fosteredMember.ParentComponent != null)
						{
							fosteredMember.ParentComponent.AddOrRemoveNonStructuralDesignableEntities(modeledMember, true);
							wall.NonStructuralMembers.Add(modeledMember);
						}
					}
				}
				Clear();
			}
		}

		/// <summary>
		/// Add the temporary nailer members to the openingAssembly furring regions
		/// </summary>
		private void AddTempSheetNailerMaterials(OpeningAssembly openingAssembly, out float tempSheathNailStudBot, out float tempSheathNailStudTop)
		{
			// The nailer runs from the rough opening's top height down by the rough opening
			// height.
			tempSheathNailStudTop = openingAssembly.ContainedRoughOpening.Properties.RoughOpeningTopHeight;
			tempSheathNailStudBot = tempSheathNailStudTop - openingAssembly.ContainedRoughOpening.Properties.RoughOpeningHeight;

			//This is for bot furring, top will always be greater than bot
			tempSheathNailStudBot = Math.Max(tempSheathNailStudBot, openingAssembly.AvailableRegions.GetBtmMostPoint(this.Location).Y);

			//To accomodate for sill.  It might be greater than the RO point
			tempSheathNailStudBot = Math.Max(tempSheathNailStudBot, openingAssembly.SillRegions.GetTopMostPoint(this.Location).Y);

			IWoodWall wall = (IWoodWall)this.ParentWall;

			float width = CommonWallUtilities.GetMaterialWidth(wall.Materials.TemporarySheathingNailerPicker.SelectedInstanceMaterial);
			float start, end;
			// The extents are recomputed with the nailer material's width, so the nailer's width
			// follows that material rather than the stud width.
			CalculateExtents(width, out start, out end);

			Region2D region = new Region2D(start, tempSheathNailStudBot, tempSheathNailStudTop, end, tempSheathNailStudBot, tempSheathNailStudTop);

			AddMaterials(region, this.Properties.Type, wall.Materials.TemporarySheathingNailerPicker);
		}

		private bool HasTemporarySheetingNailer(OpeningAssembly openingAssembly)
		{
			bool hasMembers = false;
			if (IsNailer && openingAssembly != null)
			{
				WoodWallProperties props = this.ParentWall.WallProperties as WoodWallProperties;
				if (props != null)
				{
					SheetZoneProperties zone = props.SheathingProps.SheetZoneProps;
					// When openings or the nailer are furred, the opening itself must request
					// sheathing through it, without routing, and with a temporary nailer.
					// Otherwise both settings must be Open.
					if (zone.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Furred ||
						zone.TemporarySheetingNailer == SheetZoneProperties.SheetOpeningsType.Furred)
					{
						hasMembers = openingAssembly.ContainedRoughOpening != null && openingAssembly.ContainedRoughOpening.Properties.SheetThroughOpening &&
							!openingAssembly.ContainedRoughOpening.Properties.RoutOpening && openingAssembly.ContainedRoughOpening.Properties.TemporarySheetingNailer;
					}
					else
					{
						hasMembers = zone.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Open &&
							zone.TemporarySheetingNailer == SheetZoneProperties.SheetOpeningsType.Open;
					}
				}
			}
			return hasMembers;
		}

		/// <summary>
		/// Extends the regions through the top and/or bottom plates as the properties require.
		/// </summary>
		private void ExtendRegionThroughTopAndBottomPlates(Region2DCollection _regions)
		{
			if (properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Top ||
				properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
                IWallComponent plate = this.parentWall.GetPlateComponent(true);
                Plates topPlates = plate as TopPlates;
                if (topPlates != null)
				{
                    // The added region spans the stud's full width from the stud bottom up to the
                    // top of the top plates.
                    Region2D newRegion = new Region2D(_regions.StartMostX, _regions.BottomMostY, topPlates.Regions.TopMostY, _regions.EndMostX, _regions.BottomMostY, topPlates.Regions.TopMostY);
                    _regions.Add(newRegion);
				}
			}

			if (properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Bottom ||
				properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
			{
                IWallComponent plate = this.parentWall.GetPlateComponent(false);
                BottomPlates bottomPlates = plate as BottomPlates;
                if (bottomPlates != null)
                {
                    // The added region spans from the bottom of the bottom plates up to the stud's
                    // top, including any top extension added just before.
                    Region2D newRegion = new Region2D(_regions.StartMostX, bottomPlates.Regions.BottomMostY, _regions.TopMostY, _regions.EndMostX, bottomPlates.Regions.BottomMostY, _regions.TopMostY);
                    _regions.Add(newRegion);
                }
			}
		}

		private void EnsureProperMaterialIsUsed()
		{
			//16150 : If the stud is a nailer, determine if the user modified it.  If not check to see if it is being embeded around an opening at generations time and ensure 
			//the proper material is used.  The state needs to be checked to ensure that nonexistent openings don't set the nailer in the entire wall.
			if (IsNailer)
			{
				AutoStudProperties autoProps = this.parentWall.Properties.AutoStudProps;

				bool isInNailingZone = false;
				// The first opening, subassembly or custom component whose extents contain the
				// location decides the zone.
				foreach (IEntity opening in ((IEntityParent)parentWall).Entities.Filter(false, typeof(OpeningAssembly), typeof(Subassembly), typeof(CustomComponent)))
				{
					INeedWallBoundaryValidation start = (INeedWallBoundaryValidation)opening;
					float roStart, roEnd;
					start.Extents(out roStart, out roEnd);
					if (this.Location >= roStart &&
						this.Location <= roEnd)
					{
						isInNailingZone = true;
						// When the nailing material is already applied, nothing is recomputed,
						// which avoids rebuilding the properties on every fabrication.
						if (lastUsedNailingCrippleMaterial)
							break;

						NonDesignMaterialSelection mat = autoProps.GetNailingMaterial(isInNailingZone, this.createdFrom);
						int ply = autoProps.GetNailingMaterialPly(isInNailingZone, this.createdFrom);
						this.Properties = CriticalStudProperties.New(this.Properties, ply, mat);
						lastUsedNailingCrippleMaterial = true;
						break;
					}
				}
				// A stud that left every opening zone has the non-zone nailing material and ply
				// restored. The flag keeps this from running more than once.
				if (!isInNailingZone && lastUsedNailingCrippleMaterial)
				{
					NonDesignMaterialSelection mat = autoProps.GetNailingMaterial(isInNailingZone, this.createdFrom);
					int ply = autoProps.GetNailingMaterialPly(isInNailingZone, this.createdFrom);
					this.Properties = CriticalStudProperties.New(this.Properties, ply, mat);
					lastUsedNailingCrippleMaterial = false;
				}
			}
		}

		private void ResolveInterferences()
		{
			// Only nailers and studs created from an opening or beam pocket above resolve their
			// interferences here.
			if (!IsNailer && !this.CreatedFromAbove)
			{
				return;
			}
			EntityCollection collection;
			Dictionary<IWoodWallMember, IWoodWallComponent> replaceMap =
				new Dictionary<IWoodWallMember, IWoodWallComponent>();
			Dictionary<IWoodWallMember, MemberType> foundTypes =
				new Dictionary<IWoodWallMember, MemberType>();
			//temporarily clear the interference detection cache so that we have an acurate way to detect inferrences.
			this.ClearInterferenceDetectionCache();
			AutoStudProperties autoProps = this.parentWall.Properties.AutoStudProps;
			foreach (WoodWallComponentEntity entity in ((IEntityParent)parentWall).Entities.Filter(false, typeof(CommonStuds), typeof(IMorphComponentsToCrippleComponents)))
			{
				if (this.DoesThisInterferenceNeedToBeResolved(entity))
				{
					bool interferes = this.InterferesWith(entity, out collection);
					// A user-modified component is never altered. A nailer instead drops all of
					// its own members where it clashes, and other studs leave the clash in place.
					if (entity.UserModified && interferes)
					{
						//remove the entity around the nailer
						if (IsNailer)
						{
							bool clearInterfererenceInformation = true;
							ClearMembers(clearInterfererenceInformation);
						}
					}
					else if (interferes)
					{
						foreach (ElevationInterferenceOccurrence interference in collection)
						{
							// Each occurrence holds one member of this stud and one of the other
							// component. member is the other component's member, and
							// entityToRemove is ours.
							IWoodWallMember member = interference.Entity1.Parent == this ? interference.Entity2 as IWoodWallMember : interference.Entity1 as IWoodWallMember;
							if (member != null)
							{
								IWoodWallMember entityToRemove = interference.Entity1.Parent == this ? interference.Entity1 as IWoodWallMember : interference.Entity2 as IWoodWallMember;
								//if the entityToRemove is not part of the job during multipass fabrication nailers can be added around
								//stud material alot
								if (((IEntity)entityToRemove).ContainedInJob)
								{
									MemberType memberType = member.Type;
									// Clashes with cripple or temporary nailer members are settled
									// by removing either their member or ours.
									if (memberType == MemberType.CriticalCrippleStud || memberType == MemberType.CriticalCrippleBelowHeader ||
										memberType == MemberType.CriticalCrippleAboveHeader || memberType == MemberType.TempSheathingNailer)
									{
										bool remove = true;
										//If we want to prefer the cripple components, then we need to determine if
										//the cripple is the proper size or needs to be constructed from the critical
										//studs members
										if (autoProps.NailingStudFabricationPriority == NailingStudPriority.PreferCripple && entity is IMorphComponentsToCrippleComponents)
										{
											IMorphComponentsToCrippleComponents cripple = (IMorphComponentsToCrippleComponents)entity;
											if (!cripple.ShouldContainCriticalCripples)
											{
												remove = false;
											}
											//assume the cripples are made of the correct material
											else if (this.Properties.CriticalStudMaterialSelector.SameContents(member.Properties.MaterialPicker)
												&& member.CenterLine.EquivalentLine2(entityToRemove.CenterLine, Daldaren.Shared.Units.ToleranceDistance))
											{
												//if the cripples are made of the correct material, then determine
												//if we have the correct ply.  
												Region2D critRegion = member.Regions.BoundingRegion;
												int ply;
												bool found = cripple.GetCripplePly(memberType, critRegion, out ply);
												if (found && ply == this.Properties.Plies)
												{
													remove = false;
												}
											}
										}

										if (remove)
										{
											// Our member is recorded with its target component and
											// type so it can be re-homed into that component after
											// the loop.
											entity.RemoveEntity(member);
											if (!replaceMap.ContainsKey(entityToRemove))
											{
												replaceMap.Add(entityToRemove, (IWoodWallComponent)entity);
											}
											if (!foundTypes.ContainsKey(entityToRemove))
											{
												foundTypes.Add(entityToRemove, memberType);
											}
										}
										else
										{
											RemoveEntity(entityToRemove);
										}
									}
									//If this entity is a common stud, then remove it
									else if (memberType == MemberType.CommonStud && entity is CommonStuds)
									{
										CommonStuds studs = entity as CommonStuds;
										// For common studs, only studs made of the wall's common
										// stud material can take over. A common member of any
										// other material is simply removed.
										if (this.Properties.CriticalStudMaterialSelector.SameContents(parentWall.Materials.StudMaterialPicker))
										{
											bool remove = false;
											//if this isn't aligned to common stud, it is a common = remove
											if (!member.CenterLine.EquivalentLine2(entityToRemove.CenterLine, Daldaren.Shared.Units.ToleranceDistance))
											{
												//if this isn't a common stud, remove it
												//
												//EXPLANATION:
												//If a user has defined manual common stud/alternate ply settings within the autostudproperties, then removing 1 common 
												//does not necessarly mean that it is safe to remove.  Common studs can be displaced in a 3 ply situation since the a single 
												//properties common stud block rarely spans the entire wall.  Oftentimes on generation 2 of a multipass, there exists common 
												//studs at staggered locations throughout the wall.  Thus removing a single common stud in a 3 ply situation leaves the wall 
												//structurally unfit (1 ply where their should be 2).  The following solution identifies common stud blocks that are staggerred, 
												//aggregates ply counts into the one block ensuring that all overlapping common studs in that block are accounted for.
												if (studs.Properties.AlternatePly != CommonStudProperties.AlternatingPly.One)
												{
													//first, get all of the studs with this material that interfere with the entity to remove
													List<IWoodWallMember> mems = new List<IWoodWallMember>();

													//populate the members with relatives of get
													mems.Add(member);

													//Initiate the number of plies you will find on this member
													int foundPlies = member.Properties.MaterialPicker.SelectedMaterialPly;

													IEnumerable membersToCheck = studs.Entities.Filter(false, typeof(IWoodWallMember));
													foreach (IWoodWallMember memb in membersToCheck)
													{
														if (!mems.Contains(memb))
														{
															foreach (IWoodWallMember foundMem in mems)
															{
																PolygonN newPoly;
																foundMem.Poly.Inflate(Daldaren.Shared.Units.ToleranceDistance, out newPoly);
																// Polygons are inflated by the tolerance so that
																// touching plies count as one group.
																if (memb.Poly.Overlaps(newPoly))
																{
																	mems.Add(memb);
																	foundPlies += memb.Properties.MaterialPicker.SelectedMaterialPly;
																	break;
																}
															}
														}
													}
													if (Properties.Plies > foundPlies)
													{
														remove = true;
													}
													else
													{
														//we don't want to move the critical stud to a corner.  make sure we can keep the originally
														//designated side
														LineEq perp = entityToRemove.CenterLine.Perpendicular(new FPoint(0, 0));
														FPoint products = entityToRemove.CenterLine.Intersect(perp);
														float entityToRemoveProjection = entityToRemove.LeftLine.Intersect(perp).DistanceSq(products);
														float entityToRemoveProjection2 = entityToRemove.RightLine.Intersect(perp).DistanceSq(products);
														bool leftSideOk = false;
														bool rightSideOk = false;
														foreach (IWoodWallMember mem in mems)
														{
															if (!leftSideOk && ((IWallMember)mem).LeftLine.Intersect(perp).DistanceSq(products) > entityToRemoveProjection)
															{
																leftSideOk = true;
															}
															if (!rightSideOk && ((IWallMember)mem).RightLine.Intersect(perp).DistanceSq(products) > entityToRemoveProjection2)
															{
																rightSideOk = true;
															}
															if (leftSideOk && rightSideOk)
															{
																break;
															}
														}
														// When the group does not extend past our member on
														// both sides, the stud is used instead, so it keeps
														// its designated side.
														if (!leftSideOk || !rightSideOk)
														{
															remove = true;
														}
													}
												}
												else
												{
													remove = true;
												}
											}
											else if (this.Properties.Plies > studs.Properties.StudPly)
											{
												remove = true;
											}
											if (remove)
											{
												entity.RemoveEntity(member);
												// On replacement, every member of this stud is
												// re-homed, not just the clashing one, so that the
												// plies stay together in one component.
												foreach (IWoodWallMember memb in this.Entities.Filter(false, typeof(IWoodWallMember))) //we need to have them all clumped together
												{
													if (!replaceMap.ContainsKey(memb))
													{
														replaceMap.Add(memb, (IWoodWallComponent)entity);
													}
													if (!foundTypes.ContainsKey(memb))
													{
														foundTypes.Add(memb, memberType);
													}
												}
											}
											else
											{
												RemoveEntity(entityToRemove);
											}
										}
										else
										{
											entity.RemoveEntity(member);
										}
									}
								}
							}
						}
					}
				}
			}
			if (replaceMap.Count > 0)
			{
				// The default type is used only when comp is set. A member without a recorded type
				// takes the type and component of the first recorded member whose height range
				// overlaps it; otherwise it stays here.
				foreach (IWoodWallMember memb in this.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
				{
					MemberType memberType = MemberType.CriticalCrippleAboveHeader;
					IWoodWallComponent comp = null;
					if (foundTypes.ContainsKey(memb))
					{
						memberType = foundTypes[memb];
						comp = replaceMap[memb];
					}
					else
					{
						foreach (IWoodWallMember foundTypeMBs in foundTypes.Keys)
						{
							if (memb.TopHeight > foundTypeMBs.BottomHeight && memb.BottomHeight < foundTypeMBs.TopHeight)
							{
								memberType = foundTypes[foundTypeMBs];
								comp = replaceMap[foundTypeMBs];
								break;
							}
						}
					}
					if (comp != null)
					{
						IFosteredWoodWallMember fosteredMember = WoodWallMemberFactory.NewIFosteredMemberInstance(memb, comp, memberType);
						((IEntityContainer)comp).AddEntity(fosteredMember);
						RemoveEntity(memb);
						// The receiving component's cache is cleared because it just gained a
						// member.
						comp.ClearInterferenceDetectionCache();
					}
				}
			}
		}

		/// <summary>
		/// Clears the interference detection cache and re-detects interference occurrences to determine
		/// whether the entity actually has interferences or just has a cached result that held between actions.
		/// </summary>
		/// <param name="component">The component to check</param>
		/// <returns>False if the component might have an interference, true otherwise</returns>
		private bool DoesThisInterferenceNeedToBeResolved(IWoodWallComponent component)
		{
			if (component != null)
			{
				component.ClearInterferenceDetectionCache();
				EntityCollection collection;
				this.InterferesWith(component, out collection);
				foreach (ElevationInterferenceOccurrence interferenceOccurence in collection)
				{
					// When automatic resolution is on and a library rule matches any occurrence,
					// the clash is left to that rule and is not handled here.
					if (this.parentWall.Properties.AutoResolveInterferences &&
						this.DoInterferenceRulesExists(interferenceOccurence) )
					{
						return false;
					}
				}
			}
			return true;
		}

		private bool DoInterferenceRulesExists(ElevationInterferenceOccurrence interferenceOccurence)
		{
			// Library rules are looked up only when both entities belong to the job. Otherwise no
			// rule is reported.
			if (interferenceOccurence.Entity1.ContainedInJob && interferenceOccurence.Entity2.ContainedInJob)
			{
				AutoInterference autointf = new AutoInterference(interferenceOccurence, parentWall);
				autointf.CalculateEntityTypes();
				AutoInterferenceResolutionCollection_Container container =
					(ContainingJob as ILibrarySettingsContainer).CreateFromLibrary(typeof(DisplayAutoInterferenceResolutionCollection_Container)) as AutoInterferenceResolutionCollection_Container;
				if (container != null)
				{
					foreach (AutoInterferenceResolutionCollection interferenceCollection in container)
					{
						foreach (AutoInterferenceDefinition definition in interferenceCollection)
						{
							if (autointf.ComponentsMatch(definition))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private void RemoveRegionsWithoutSeams()
		{
			WoodWall wall = Parent as WoodWall;
			ArrayList regionsWithSeams = new ArrayList();
			// Iterate over wall's seams and their regions
			// lets figure out the regions we want to keep
			foreach (Region2D region in _regions)
			{
				bool hasSeam = false;
				foreach (LineSeg mseam in wall.MergedVerticalSeams)
				{
					LineEq verticalLine = new LineEq(mseam);
					LineSeg intersection = region.IntersectingSegment(verticalLine);
					LineSeg overlap;
					// A seam counts only if its overlap with the region, within tolerance, is at
					// least the minimum seam length from the auto-stud settings.
					if (intersection != null && intersection.Overlap(mseam, Units.ToleranceDistance, out overlap, 0.0025f) &&
						overlap.Length() >= (wall.Properties.AutoStudProps.MinimumSeamLength - Units.ToleranceDistance))
					{
						hasSeam = true;
						break;
					}
				}
				// If intersection exists, keep it.
				if (hasSeam)
				{
					regionsWithSeams.Add(region);
				}
			}

			//generate the region collection to be shifted
			_regions.Clear();
			// With no seams anywhere, _regions stays empty and the nailer builds no members.
			if (regionsWithSeams.Count > 0)
			{
				_regions.Add(regionsWithSeams);
			}
		}

		private void AddMaterials(Region2D reg, MemberType type, NonDesignMaterialSelection material)
		{
			//Modified for Nailing task
			MemberType memberType =  IsNailer ? MemberType.Nailer : MemberType.CriticalStud;
			IWoodWallMember entity;

			//Switched to a method that takes reductions if appropriate
			WallMemberProperties matProperties;
			// The reduction overload is used as soon as either thinned dimension is positive.
			if (thinnedMemberWidth > 0.0f || thinnedMemberDepth > 0.0f)
			{
				matProperties = WallMemberProperties.NewInstance(material,
					memberType,
					MemberReduction.Both,
					BuildOnPrimary,
					0.0f, //depth
					OrientationModification.Fixed, WallMemberProductionStyle.AccomodateForPosition,
					thinnedMemberDepth, thinnedMemberWidth, thinDepthFixedSide,
					thinWidthFixedSide, 0.0f, Attachment.None, false);
			}
			else
			{
				matProperties = WallMemberProperties.NewInstance(material, memberType,
					MemberReduction.None, BuildOnPrimary,
					OrientationModification.Fixed, WallMemberProductionStyle.AccomodateForPosition);
			}

			LineEq topLine = new LineEq(reg.BtmStartPt, reg.BtmEndPt);
			LineEq btmLine = new LineEq(reg.TopEndPt, reg.TopStartPt);

			LineEq verticalLine;
			float start = reg.XStart;
			float x;
			float width = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial);
			// The ply count rounds up. A region 4.5 wide with width 1.5 gives 3 members, and a
			// region 4 wide also gives 3, with the last member running past XEnd.
			int ply = (int)Math.Ceiling((reg.XEnd - reg.XStart) / width);
			for (int j = 1; j <= ply; j++)
			{
				x = start + width / 2;
				verticalLine = new LineEq(reg.GetBtmPointAtX(x), reg.GetTopPointAtX(x));
				entity = WoodWallMemberFactory.NewIMemberInstance(this, verticalLine, topLine, btmLine, matProperties);
				if (entity != null)
				{
					AddEntity(entity);
				}
				start += width;
			}
		}

		/// <summary>
		/// Detects whether the stud should be rebuilt with different properties and updates
		/// the stud if so.
		/// </summary>
		/// <param name="props">The updated AutoStudProperties</param>
		/// <param name="plies">The number of plies to create</param>
		public bool ResetStudIfNeccessary(AutoStudProperties props, int plies)
		{
			bool result = false;
			ConnectionObject connection = ConnectionObj;
			if (connection != null)
			{
				//If we don't have user modified props, or the stud got connected, use the
				//the provided material instead.  Otherwise, we want to prefer user modifications.
				if (!UserEditedProperties || connection.Status != ConnectionStatus.Confirmed)
				{
					IStructural structural = SupportedEntity;
					IMaterial studMaterial = props.GetStudMaterial(CreatedFrom, structural).SelectedInstanceMaterial;
					IMaterial previousMaterial = studMaterial;
					if (this.autoStudProps != null)
					{
						previousMaterial = this.autoStudProps.GetStudMaterial(CreatedFrom, structural).SelectedInstanceMaterial;
					}
					// The materials are compared by reference, so a different instance of equal
					// content still counts as a change.
					bool diffMaterial = previousMaterial != studMaterial;
					bool diffPlies = this.Properties.Plies != plies;
					bool diffType = structural.StructureType != type;
					bool diffSubType = structural.StructureSubTypeFlags != subTypeFlag;

					if (diffType || diffSubType || diffPlies || diffMaterial)
					{
						this.autoStudProps = AutoStudProperties.New(props);
						//update the type and subtype
						type = structural.StructureType;
						subTypeFlag = structural.StructureSubTypeFlags;

						bool hydrateRegions = this.Properties.CriticalStudMaterialSelector.SelectedInstanceMaterial != studMaterial;
						NonDesignMaterialSelection selector = props.GetStudMaterial(CreatedFrom, structural);

						this.Properties = CriticalStudProperties.New(this.Properties, plies, selector);
						// A true result asks for a rebuild only when the plies or the built
						// material changed. A type-only change just updates the cached values.
						result = (diffPlies || hydrateRegions); //if we only need to update the materials, we don't need to rebuild everything below it
					}
				}
			}
			return result;
		}
		#endregion

		#region Functions of Area of Study: 6. Use Access

		/// <summary>
		/// Determines whether the critical stud is supporting a roof beam.
		/// </summary>
		private bool IsSupportingRoofBeam
		{
			get
			{
				IStructural structural = SupportedEntity;
				return structural != null && structural.StructureType == StructuralType.RoofBeam;
			}
		}

		/// <summary>
		/// Gets the structural member that is being supported by the critical stud.
		/// </summary>
		public IStructural SupportedEntity
		{
			get
			{
				ConnectionObject co = ConnectionObj;
				if (co != null)
				{
					IStructural supported = (IStructural)co.Supported;
					IStructural support = (IStructural)co.Supporter;
					// The supported entity is the side of the connection that is not a wood wall.
					// When the supported side is a wood wall, the supporter is returned.
					return supported as WoodWall == null ? supported : support;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the connection object associated with a stud.
		/// </summary>
		public ConnectionObject ConnectionObj
		{
			get
			{
				if (this.ConnectionObjects.Count > 0)
				{
					return this.ConnectionObjects[0];
				}
				return null;
			}
		}

		/// <summary>
		/// Creates a polygon corresponding to critical stud footprint onto the 
		/// plan view.
		/// </summary>
		/// <returns>New polygon in plan view framing units.</returns>
		public Polygon4 PlanPolygon()
		{
			Polygon4 polygon = new Polygon4();
			CommonWall parentWall = this.parentWall as CommonWall;
			if (parentWall != null)
			{
				float myStart, myEnd;
				this.Extents(out myStart, out myEnd);

				FPoint p1 = (FPoint)parentWall.PlanViewTransformer.Move(new FPoint(myStart, 0));
				FPoint p2 = (FPoint)parentWall.PlanViewTransformer.Move(new FPoint(myEnd, 0));

				LineEq perpendicularLeftSide = parentWall.RefLine.Perpendicular(p1);
				LineEq perpendicularRightSide = parentWall.RefLine.Perpendicular(p2);

				polygon = new Polygon4(parentWall.LeftLine.Intersect(perpendicularLeftSide),
						parentWall.RightLine.Intersect(perpendicularLeftSide),
						parentWall.RightLine.Intersect(perpendicularRightSide),
						parentWall.LeftLine.Intersect(perpendicularRightSide));
			}
			return polygon;
		}

		/// <summary>
		/// Determines whether the critical stud is part of a multiple ply critical stud.
		/// </summary>
		public bool IsStudSubcomponent
		{
			get
			{
				return Properties.Plies > 1;
			}
		}

		/// <summary>
		/// Determines whether this is a post, as opposed to a critical stud.
		/// </summary>
		public bool IsPost
		{
			get
			{
				// A stud wider than the wall's default critical stud material counts as a post.
				return (CommonWallUtilities.GetMaterialWidth(Properties.CriticalStudMaterialSelector.SelectedInstanceMaterial) >
					CommonWallUtilities.GetMaterialWidth(parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker.SelectedInstanceMaterial));
			}
		}

		/// <summary>
		/// Determines whether this stud is actually a common stud.
		/// </summary>
		public bool IsCommon
		{
			get
			{
                if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Architect))
                {
                    return false;
                }
				// A stud is common only outside Architect, as a single non-post ply at a common
				// stud location, with the common stud material, and as a nailer.
				return !IsStudSubcomponent && !IsPost
						  && parentWall.CommonStudsComponent.IsCommonStudLocation(location)
						  && parentWall.Properties.MaterialProperties.StudMaterialPicker.SameContents(Properties.CriticalStudMaterialSelector)
						  && IsNailer;
			}
		}

		/// <summary>
		/// Determines whether this object is a critical stud.
		/// </summary>
		public bool IsCritical
		{
			get
			{
				return !IsPost && !IsCommon;
			}
		}

		/// <summary>
		/// Adjust autogenerated regions to those that match requested critical stud end(s).
		/// </summary>
		private void AdjustRegionToFit()
		{
			//be within a tolerance
			float tolerance = Units.ToleranceDistance;
			float csWidth = Properties.StudWidth;
			float csStart, csEnd;
			this.Extents(out csStart, out csEnd);

			Region2DCollection region = new Region2DCollection();

			foreach (Region2D reg in _regions)
			{
				float? shiftl = null;
				float? shiftr = null;
				float? loc = null;

				// The stud is grown toward a region edge it overhangs. shiftl is positive when the
				// stud starts before the region, and shiftr is negative when it ends past it.
				if (csStart < reg.XStart - tolerance)
				{
					shiftl = reg.XStart - csStart;
					loc = reg.XStart;
				}
				if (csEnd > reg.XEnd + tolerance)
				{
					shiftr = reg.XEnd - csEnd;
					loc = reg.XEnd;
				}

				if (loc != null)
				{
					Region2DCollection k = AvailableRegions.GetEverythingAbove(reg.YBtm).GetEverythingBelow(reg.YTop);
					k = k.GetRegionsWithXValue((float)loc);
					if (shiftl != null && shiftr == null)
					{
						//grow to the left
						float newX1 = (float)loc;
						float newX2 = csEnd + (float)shiftl;

						//snap back if needed
						if (newX2 > k.EndMostX)
						{
							// The far end is snapped back to whole stud widths. With k.EndMostX -
							// newX1 = 4 and width 1.5, it rounds up to 3 widths, giving newX2 =
							// newX1 + 4.5.
							int increments = (int)Math.Ceiling((k.EndMostX - newX1) / csWidth);
							newX2 = newX1 + increments * csWidth;
						}
						Region2DCollection j = k.GetEverythingBetween(newX1, newX2);
						float l = (Math.Abs(newX2 - newX1));
						// When the available region is narrower than the requested width, it is
						// extended from its end back to the full width instead of being trimmed.
						if (Math.Abs(j.EndMostX - j.StartMostX).IsLessThan(l, Units.ToleranceDistance))
						{
							float exStart = j.EndMostX - l;
							float exEnd = j.EndMostX;
							region.Add(j.GetExtendedRegion(exStart, exEnd));
						}
						else
						{
							region.Add(j);
						}
					}
					else if (shiftl == null && shiftr != null)
					{
						//grow to the right
						float newX1 = csStart + (float)shiftr;
						float newX2 = (float)loc;

						//snap back if needed
						if (newX1 < k.StartMostX)
						{
							int increments = (int)Math.Ceiling((newX2 - k.StartMostX) / csWidth);
							newX1 = newX2 - increments * csWidth;
						}
						Region2DCollection j = k.GetEverythingBetween(newX1, newX2);
						float l = (Math.Abs(newX2 - newX1));
						if (Math.Abs(j.EndMostX - j.StartMostX).IsLessThan(l, Units.ToleranceDistance))
						{
							float exStart = j.StartMostX;
							float exEnd = j.StartMostX + l;
							region.Add(j.GetExtendedRegion(exStart, exEnd));
						}
						else
						{
							region.Add(j);
						}
					}
					else if (shiftl != null && shiftr != null)
					{
						float newX1, newX2;
						if ((float)shiftl >= (float)shiftr)
						{
							newX1 = (float)loc;
							int increments = (int)Math.Ceiling((k.EndMostX - newX1) / csWidth);
							newX2 = newX1 + increments * csWidth;
						}
						else
						{
							newX2 = (float)loc;
							int increments = (int)Math.Ceiling((newX2 - k.StartMostX) / csWidth);
							newX1 = newX2 - increments * csWidth;
						}
						Region2DCollection j = k.GetEverythingBetween(newX1, newX2);
						float wid1 = Math.Abs(newX2 - newX1);
						float wid2 = Math.Abs(j.EndMostX - j.StartMostX);
						if (wid2.IsLessThan(wid1, Units.ToleranceDistance))
						{
							// When the stud overhangs on both sides, the shortfall is split
							// evenly. A required width of 4.5 against 3.5 available extends each
							// side by 0.5.
							float shift = 0.5f * (wid1 - wid2);
							float newStart = j.StartMostX - shift;
							float newEnd = j.EndMostX + shift;
							region.Add(j.GetExtendedRegion(newStart, newEnd));
						}
						else
						{
							region.Add(j);
						}
					}
				}
				else
				{
					region.Add(reg);
				}
			}
			_regions = region;
		}

        public bool PropertiesEquivalent(CriticalStuds otherStud)
        {
            return otherStud != null && this.Properties.Equals(otherStud.Properties) ? true : false;
        }
		#endregion Functions Related to Access

        #region Implementing ISupportsCriticalStudComponent
        public bool IsCreatedBelow(IEntity entity)
        {
            if (this.ComponentAbove == entity)
            {
                return true;
            }
            else if (this.ConnectionObj != null)
            {
                ConnectionObject connObj = null;
                if (this.CreatedFrom == CriticalStudsCreationType.BeampocketAbove)
                {
                    CriticalStuds studs = entity as CriticalStuds;
                    connObj = studs != null ? studs.ConnectionObj : null;
                }
                else if (this.CreatedFrom == CriticalStudsCreationType.Customized)
                {
                    BeamPocket pocket = entity as BeamPocket;
                    if (pocket != null)
                    {
                        foreach (ConnectionObject pocketConn in pocket.ConnectionObjects)
                        {
                            if (pocketConn != null && pocketConn.Equal(this.ConnectionObj, Compare.FullConnectionPointSimultaneousPartEach))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                if (connObj != null && connObj.Equal(this.ConnectionObj, Compare.FullConnectionPointSimultaneousPartEach))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Implementing ISupportsCriticalStudComponent

        #region Implementing IGeometricModifyBase

        /// <summary>
        /// Name of the entity
        /// </summary>
        public override string EntityName
        {
            get
            {
                return "Critical Stud";
            }
        }

        /// <summary>
        /// Returns the entity type name.
        /// </summary>
        public override string EntityTypeName
        {
            get
            {
                return "Critical Stud";
            }
        }

        #endregion Implementing IGeometricModifyBase

        #region Implementing ISerializable

        /// <summary>
        /// Serialize the CriticalStuds object.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            this.FileSerializedVersion = (byte)SerializedVersion.Current;
            SerializeHelper.DataOut(this, info, context);
        }

		private enum SerializedVersion : byte
		{
			ManualInputsNeedsUpdating = 0,
			RemoveOldStructuralSubType = 1,
			InitializeThinnedFixedSide = 2,
			Current = 3,
		}

		/// <summary>
		/// Deserialize to an Critical Stud object.
		/// </summary>
		/// <param name="info">Serialization info</param>
		/// <param name="context">Streaming context</param>
		private CriticalStuds(SerializationInfo info,
		  StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);

			// Files that stored openingAbove separately restore it here, but only when no
			// component above was read by DataIn.
			if (this.componentAbove == null && info.Contains("openingAbove"))
			{
				//Deserialize opening above.  We did not serialize this initially, as we wanted to 
				//construct independent objects and reset the nailer materials.  Due to the potential that 
				//the opening was created with a direct reference, we no longer need to to re-initialize the 
				//openingAbove from scratch.  In this event, deserialize the opening and continue with 
				//that.
				this.componentAbove = (OpeningAssembly)info.GetValue("openingAbove", typeof(OpeningAssembly));
			}

			// Files up to version 1 stored the old subtype as an int, which is converted to flags
			// here.
			if (FileSerializedVersion <= (byte)SerializedVersion.RemoveOldStructuralSubType)
			{
				if (info.Contains("subType"))
				{
					StructuralSubType dep = (StructuralSubType)info.GetInt32("subType");
					subTypeFlag = StructuralSubTypeUtilities.Convert(dep);
				}
			}
		}

		/// <summary>
		/// Perform additional post-deserialization on the CriticalStuds instance.
		/// Callback from SerializationCallbackBroker, invoked in response to
		/// completion of deserialization of all object instances that implement 
		/// ISerializable.
		/// </summary>
		/// <param name="sender">Object that mirrors the serialization event.</param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);

			// Deserialized properties are replaced by their interned instances, so equal property
			// sets are shared.
			this.autoStudProps = Daldaren.Shared.DisplayProperties.AutoStudProperties.Intern(this.autoStudProps);
			this.properties = Daldaren.Shared.DisplayProperties.CriticalStudProperties.Intern(this.properties);
            // Manual studs from version 0 files lose their connections and their component above,
            // because those inputs were stale.
            if (this.FileSerializedVersion == (byte)SerializedVersion.ManualInputsNeedsUpdating &&
                this.CreatedFrom == CriticalStudsCreationType.Manual)
            {
				this.ConnectionObjects.Clear();
				this.componentAbove = null;
            }
			// Files up to version 2 had no fixed sides for thinning. Left is assumed for any
			// thinned dimension, and existing members are rebuilt with it.
			if (FileSerializedVersion <= (byte)SerializedVersion.InitializeThinnedFixedSide)
			{
				bool updateReductionStyle = false;
				if (thinnedMemberDepth > 0)
				{
					ThinDepthFixedSide = ThinDepthFixedSideType.Left;
					updateReductionStyle = true;
				}
				if (thinnedMemberWidth > 0)
				{
					ThinWidthFixedSide = ThinWidthFixedSideType.Left;
					updateReductionStyle = true;
				}
				if (updateReductionStyle)
				{
					foreach (IWoodWallMember member in this.Entities)
					{
						member.Properties = WallMemberProperties.NewInstance(member.Properties,
							member.Properties.Reductions, member.Properties.ThinDepth, member.Properties.ThinWidth, thinDepthFixedSide, thinWidthFixedSide);
					}
				}
			}
			// The object is stamped as current, so the upgrades above run only once.
			this.FileSerializedVersion = (byte)SerializedVersion.Current;
		}
		#endregion Implementing ISerializable

		#region Implementing IBelongInWall

		public override WoodWallComponent ComponentTypeName
		{
			get
			{
				return WoodWallComponent.CriticalStud;
			}
		}

		public override void ResetForRebuild()
		{
			base.ResetForRebuild();
			// A rebuild clears the user-edit flag. Nailers also reset the wall's vertical sheet
			// seams and delete themselves, so they are regenerated.
			this.UserEditedProperties = false;
			if (IsNailer)
			{
				((this.parentWall as WoodWall)).VerticalSheetSeams = new EntityWoodWall.SheetSeam.SheetSeamArray();
				this.Delete();
			}
		}

		#endregion Implementing IBelongInWall

		#region IWallPlanViewEditComponent

		public override LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties
		{
			get
			{
				if (this.ContainedInJob)
				{
					DisplayCriticalStudProperties display;
					if (this.IsAutoCreated)
					{
						display = new DisplayCriticalStudProperties(Properties);
					}
					else
					{
						display = new DisplayCriticalStudProperties(Properties, justification);
					}
					display.ConcealProperties = parentWall.Properties.ConcealProperties;
					return display;
				}
				else
				{
					return null;
				}
			}
			set
			{
				DisplayCriticalStudProperties display = value as DisplayCriticalStudProperties;
				if (display != null)
				{
					CriticalStudProperties cachedProperties = Properties;
					ObjectJustification.LateralPosition cachedJustification = justification;

					// The new properties are applied first, and Shift(0) then checks that they fit
					// the wall. They are restored if it refuses, including when the stud is not in
					// a job. UserEditedProperties stays set even when the properties are restored.
					Properties = CriticalStudProperties.New(display.Properties);
					// Automatic studs keep their computed justification.
					if (!IsAutoCreated)
					{
						justification = display.Justification;
					}
					UserEditedProperties = true;

					// Allow the setting
					float wallStart = parentWall.WallRegions.StartMostX;
					float wallEnd = parentWall.WallRegions.EndMostX;
					if (!this.Shift(0, wallStart, wallEnd))
					{
						// Restore original properties.
						Properties = cachedProperties;
						justification = cachedJustification;
					}
				}
			}
		}

		#endregion IWallPlanViewEditComponent

		/// <summary>
		/// Updates the component after the element to which it is connected has moved.
		/// </summary>
		/// <param name="extendLength">Amount that the the wall end moved.  A negative value 
		/// indicates that the wall was shortened.</param>
		public override void UpdateForWallStartChange(float extendLength)
		{
			this.Shift(extendLength);
		}

		/// <summary>
		/// Translates the position of this entity into the new wall
		/// </summary>
		/// <param name="distance">The distance the wall is moving to make this element locate to the start</param>
		/// <param name="reversed">Whether the entity is reversed with respect to the new wall</param>
		public override void TranslatePositionIntoNewWall(float distance, bool reversed)
		{
			if (reversed)
			{
				// Reversal mirrors the location before the distance is added. For example,
				// location 3 moved by 20 becomes 17.
				this.Location *= -1;
			}
			this.Location += distance;
			base.TranslatePositionIntoNewWall(distance, reversed);
		}

		#region Sorting

		/// <summary>
		/// Gets the SortValue of the critical stud. 
		/// </summary>
		public override int SortValue
		{
			get
			{
				if (IsNailer)
				{
					return 2020;
				}
				return 650;
			}
		}

		#endregion Sorting

		/// <summary>
		/// Returns whether the this elevation entity can be broken by EditAssemblyBreak.
		/// </summary>
		public override bool CanBeBroken
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns whether the this elevation entity can be automatically broken.
		/// </summary>
		public override bool CanBeAutoBroken
		{
			get
			{
				return IsNailer;
			}
		}

		public override void ReplaceMaterial(MemberType memberType, Daldaren.Materials.MaterialSelectionBase replacementMaterial)
		{
			if (memberType == MemberType.CriticalStud || memberType == MemberType.Nailer)
			{
				NonDesignMaterialSelection material = NonDesignMaterialSelection.NewInstance(Properties.CriticalStudMaterialSelector,
					replacementMaterial.SelectedInstanceMaterial);
				this.Properties = CriticalStudProperties.New(Properties, CriticalStudProperties.Property.CriticalStudMaterial, material);

				if (this.parentWall != null)
				{
					this.parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(this.parentWall.Properties.MaterialProperties,
						WoodWallMaterialProperties.WoodWallMaterialSelectionType.CriticalStudMaterial, NonDesignMaterialSelection.NewInstance(this.parentWall.Properties.MaterialProperties.CriticalStudMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
				}
			}
		}

		protected override Daldaren.Shared.Mask GetMemberSwitchMask(bool loadBearing, bool fieldFramed)
		{
			Daldaren.Shared.Mask mask;
			if (this.IsStudSubcomponent)
			{
				mask = Daldaren.Woodwall.Utilities.DrawingMaskCache.StudSubcomponent(loadBearing, fieldFramed);
			}
			else if (this.IsPost)
			{
				mask = Daldaren.Woodwall.Utilities.DrawingMaskCache.InWallPost(loadBearing, fieldFramed);
			}
			else if (IsCommon)
			{
				mask = Daldaren.Woodwall.Utilities.DrawingMaskCache.CommonStuds(loadBearing, fieldFramed);
			}
			else
			{
				mask = Daldaren.Woodwall.Utilities.DrawingMaskCache.CriticalStuds(loadBearing, fieldFramed);
			}
			return mask;
		}

		/// <summary>
		/// Determines whether the critical stud is the starting assembly component.
		/// </summary>
		public bool StartComponent
		{
			get
			{
				return (IsAutoCreated && this.Justification == ObjectJustification.LateralPosition.Left);
			}
		}

		/// <summary>
		/// Determines whether the critical stud is the ending assembly component.
		/// </summary>
		public bool EndComponent
		{
			get
			{
				return (IsAutoCreated && this.Justification == ObjectJustification.LateralPosition.Right);
			}
		}

		#region IModify

		public override IEntity CreateCopy()
		{
			return new CriticalStuds(this);
		}

		#endregion IModify

		#region IOptionData

		public override bool Optionable
		{
			get
			{
				return true;
			}
		}

		public IOptionModifyState GetEntityState()
		{
			CriticalStudsOptionState state = new CriticalStudsOptionState(this);
			state.Add(new OptionModifyPropertyData(0, CriticalStudProperties.New(this.Properties)));
			state.Add(new OptionModifyPropertyData(1, AutoStudProperties.New(this.AutoStudProps)));
			return state;
		}

		public void ApplyStateModifications(IOptionModifyState newState)
		{
			//No state changes skip Verify
		}

		public string ChangedInOption
		{
			get
			{
				return _changedInOption;
			}

			set
			{
				_changedInOption = value;
			}
		}

		public OptionChangeType ChangeTypeInOption
		{
			get
			{
				return _changeTypeInOption;
			}

			set
			{
				_changeTypeInOption = value;
			}
		}

		#endregion

		#region Shifting

		/// <summary>
		/// Returns a 2-tuple true representing the minimum and maximum (respectively) allowed offsets for a critical stud..
		/// </summary>
		/// <param name="wallStart">Wall start location.</param>
		/// <param name="wallEnd">Wall end location.</param>
		public void AllowedOffset(float wallStart, float wallEnd, out float minOffset, out float maxOffset)
		{
			// The raw location, without the offset, is used, so the limits are absolute offsets.
			// For example, Left at 5 with 2 plies of 1.5 on a wall from 0 to 20 allows offsets
			// from -5 to 12.
			float loc = this.location;
			float studSpan = this.Properties.Plies * this.Properties.StudWidth;

			float min = loc;
			switch (this.justification)
			{
				case ObjectJustification.LateralPosition.Right:
					min -= studSpan;
					break;
				case ObjectJustification.LateralPosition.Center:
					min -= studSpan / 2;
					break;
				default:
					break;
			}

			float max = min + studSpan;
			minOffset = (wallStart - min);
			maxOffset = (wallEnd - max);
		}

		public override bool Shift(float distance, float wallStart, float wallEnd)
		{
			//If this instance of CriticalStuds is not contained in a job, we can just return now.
			if (!this.ContainedInJob)
			{
				return false;
			}

			float minOffset, maxOffset;
			this.AllowedOffset(wallStart, wallEnd, out minOffset, out maxOffset);

			float offset = this.Properties.Offset;
			float kdistance = distance;
			// The distance is compared against the room left from the current offset. Out of range
			// moves ask the user, and confirming clamps the offset to the limit.
			if (kdistance > (maxOffset - offset))
			{
				string caption = Strings.Text(Strings.ID.RF_MOVE_COLLISION);
				string desc = Strings.Text(Strings.ID.FP_WARN_POST_COLLISION);
				int userResult = (int)DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.MediumHigh, caption, desc,
					MessageSettings.MessageButtons.ShowOKCancel, Strings.ID.RF_MOVE_COLLISION.ToString());
				//since messaging will spit up the message multiple times if you handle it from controller code, just do it here
				if (userResult == (int)System.Windows.Forms.DialogResult.OK)
				{
					Properties = CriticalStudProperties.New(this.Properties, CriticalStudProperties.Property.Offset, maxOffset);
				}
				else
				{
					return false;
				}
			}
			else if (kdistance < (minOffset - offset))
			{
				string caption = Strings.Text(Strings.ID.RF_MOVE_COLLISION);
				string desc = Strings.Text(Strings.ID.FP_WARN_POST_COLLISION);
				int userResult = (int)DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.MediumHigh,
						caption, desc, MessageSettings.MessageButtons.ShowOKCancel, Strings.ID.RF_MOVE_COLLISION.ToString());

				//since messaging will spit up the message multiple times if you handle it from controller code, just do it here
				if (userResult == (int)System.Windows.Forms.DialogResult.OK)
				{
					Properties = CriticalStudProperties.New(this.Properties, CriticalStudProperties.Property.Offset, minOffset);
				}
				else
				{
					return false;
				}
			}
			else
			{
				Properties = CriticalStudProperties.New(this.Properties, CriticalStudProperties.Property.Offset, offset + kdistance);
			}

			//signal entity changed to trigger re-labeling
			this.EntityChanged(this, EntityChangeType.AnyGeometric);
			foreach (IWoodWallMember entity in this.Entities.Filter<IWoodWallMember>(false))
			{
				this.EntityChanged(entity, EntityChangeType.AnyGeometric);
			}
			base.Shift(distance);
			return true;
		}

		public override void Shift(float shiftDist)
		{
			// This overload moves the base location itself, not the offset.
			this.Location += shiftDist;
			base.Shift(shiftDist);
			if (Parent != null)
			{
				this.Parent.EntityChanged(this, EntityChangeType.Geometry);
			}
		}

		#endregion

		#region Partial movement outside wall

		/// <summary>
		/// Determines whether this element can be moved partially outside the wall.
		/// </summary>
		/// <returns>True if the element can be moved partially outside the wall.</returns>
		public override bool CanBePartiallyMovedOutsideWall()
		{
			return true;
		}

		#endregion Partial movement outside wall

		#region Hit testing

		/// <summary>
		/// This function will process the hit testing for this class
		/// </summary>
		/// <param name="detail">The detail of the hit test information</param>
		public override float HitTest(ref HitTestDetail detail)
		{
			float min = detail.ClosestDistance;
			float distance = float.MaxValue;
			// Only Plan View, Elevation View
			if (detail.ViewType == ViewType.PlanView || detail.ViewType == ViewType.ElevationView)
			{
				//view inside the wall only, since that's reasonably easier and contains the hit test part we need.
				distance = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
			}
			return distance;
		}

		#endregion Hit testing

		#region Updating

		public bool Delete()
		{
			bool success = false;
			foreach (IEntity entity in InternalEntities)
			{
				//Need to force force removal of this entity from the internal entities aggregated by entities.
				this.EntityRemoved(entity);
			}
			// Nailers and manual studs are removed from their parent. Automatic studs stay as
			// zero-ply, user-modified placeholders, so regeneration does not recreate them and
			// their extents collapse to zero.
			if (IsNailer || !IsAutoCreated)
			{
				success = RemoveFromParentContainer();
			}
			else
			{
				this.Properties = CriticalStudProperties.New(this.Properties, CriticalStudProperties.Property.Plies, 0);
				UserModified = true;
				InternalEntities.Clear();
				// These changes will trigger the studs below me to become un-BuildOn
				EntityChanged(this);
				_regions.Clear();
				success = true;
			}
			return success;
		}

		/// <summary>
		/// for autocreated critical studs, we need to signal whoever is supporting us
		/// </summary>
		public bool UpdateCSBelowMe
		{
			get
			{
				return !this.IsAutoCreated;
			}

		}
		#endregion

		#region IBreakAndTrimPlates
		#region IDistributableOnWoodWallBreak

		public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
		{
			bool distributed = false;
			// On a wall break, only manual or user-modified studs are distributed. Automatic ones
			// are expected to regenerate.
			if (!IsAutoCreated || UserModified)
			{
				distributed = WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData);

				if (this.IsAutoCreated)
				{
					this.DistributeAutomaticConnections(source, destination);
				}
			}
			return distributed;
		}

		#endregion

		#region IDistributableOnMerge

		private void DistributeAutomaticConnections(IWoodWall source, IWoodWall destination)
		{
			IJob job = source.ContainingJob;
			// The loop runs backwards because each replaced connection is removed and appended.
			// Appended items lie beyond i and are not revisited.
			for (int i = this.ConnectionObjects.Count - 1; i >= 0; i--)
			{
				ConnectionObject co = this.ConnectionObjects[i];
				ConnectionObject newCo = CommonWallUtilities.CreateConnection(co.Supported, destination, job, false);
				if (newCo != null)
				{
					this.ConnectionObjects.RemoveAt(i);
					this.ConnectionObjects.Add(newCo);
				}
			}
		}

		public override bool DistributeOnWoodWallMerge(IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
		{
			if (source != destination)
			{
				//If we are merging CriticalStuds onto Post material, then we need to update the critical Studs to be posts
				if (mergeData.isReplacing)
				{
					this.Properties = CriticalStudProperties.New(this.Properties, CriticalStudProperties.Property.CriticalStudMaterial, destination.Properties.MaterialProperties.CriticalStudMaterialPicker);
				}
				if (this.IsAutoCreated)
				{
					this.DistributeAutomaticConnections(source, destination);
				}
				CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this, destination, source, mergeData, reversed);
				return true;
			}
			return false;
		}

		#endregion // IDistributableOnMerge
		#endregion // IBreakAndTrimPlates

		#region IHandleWoodWallStudsCategoryMaterialChange
		#region Implementing IModify

		public override bool Cut()
		{
			return true;
		}

		public override IModify Copy()
		{
			return new CriticalStuds(this);
		}

		#endregion //IModify

		#region ISupportsValidation

		public override bool NeedsValidation
		{
			get
			{
				return base.NeedsValidation || !IsAutoCreated;
			}
		}

		#endregion //ISupportsValidation

		#region IHandleWoodWallMaterialChange
		/// <summary>
		/// Updates the wood wood.
		/// </summary>
		/// <param name="updatedMaterialProps">The updated material props.</param>
		public void UpdateWoodWallMaterialProperties(WoodWallMaterialProperties updatedMaterialProps)
		{
			// Wall material changes skip user-modified studs, studs with edited properties, and
			// nailers. Clearing the flag forces EnsureProperMaterialIsUsed to recompute nailing
			// material.
			if (!this.UserModified && !this.UserEditedProperties && !IsNailer)
			{
				this.Properties = CriticalStudProperties.New(this.Properties,
									CriticalStudProperties.Property.CriticalStudMaterial,
									updatedMaterialProps.CriticalStudMaterialPicker);
				this.lastUsedNailingCrippleMaterial = false;
				EnsureProperMaterialIsUsed();
			}
		}

		#endregion //IHandleWoodWallMaterialChange

		#region IHandleWoodWallStudsCategoryMaterialChange

		public void UpdateWoodWallStudsCategoryMaterialProperties(SingleMaterialDisplayList displayStudsCategory)
		{
			if (!UserModified && !UserEditedProperties)
			{
				NonDesignMaterialSelection material = null;
				Strings.ID matID = Strings.ID.RF_PARAM_MAIN_STUD;
				if (IsNailer)
				{
					if (CreatedFrom == CriticalStudsCreationType.TemporaryNailer && parentWall.Properties.AutoStudProps.UseJoiningAndEdgeNailing)
					{
						matID = Strings.ID.RF_PARAM_HEADER_TO_STUD_FILLER_MATERIAL;
					}
					else
					{
						matID = Strings.ID.RF_PARAM_EDGE_AND_INTERIOR_NAILING;
					}
				}
				else if (CreatedFrom == CriticalStudsCreationType.AutomaticSupport && ConnectionObj.Supported != null)
				{
					material = parentWall.Properties.AutoStudProps.GetStudMaterial(CreatedFrom, ConnectionObj.Supported);
				}

				if (material == null)
				{
					foreach (DisplayPropertiesBase display in displayStudsCategory.NestedCompositeProperties)
					{
						SingleNonDesignMaterialDisplay mat = display as SingleNonDesignMaterialDisplay;
						if (mat != null && mat.DisplayNameID == matID)
						{
							material = mat.Material;
							break;
						}
					}
				}

				if (material != null)
				{
					this.Properties = CriticalStudProperties.New(this.Properties,
										CriticalStudProperties.Property.CriticalStudMaterial, material);
					this.lastUsedNailingCrippleMaterial = false;
					EnsureProperMaterialIsUsed();
				}
			}
		}
		#endregion
		#endregion // IHandleWoodWallStudsCategoryMaterialChange
		#region Trimming plates

		public void TrimAndBreakPlates()
		{
			float start, leftAngle, end, rightAngle;
			EntityWoodWall.Enums.PlateEditType editType;
			WoodWall wall = this.Parent as WoodWall;
			if (wall != null)
			{
				if (properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Top ||
					properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
				{
					TrimPlateFraming(out editType, out start, out leftAngle,
									out end, out rightAngle, this.parentWall.GetPlateComponent(true) as Plates);
					wall.TrimPlates(editType, start, leftAngle, end, rightAngle, true);
				}
				if (properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Bottom ||
					properties.ExtendPlatesSelector == PlatesToExtendComponentsThrough.Both)
				{
					TrimPlateFraming(out editType, out start, out leftAngle,
									out end, out rightAngle, this.parentWall.GetPlateComponent(false) as Plates);
					wall.TrimPlates(editType, start, leftAngle, end, rightAngle, false);
				}
			}
		}
		/// <summary>
		/// Determines if a trimmer is arranged so it trims a top or bottom plate, and
		/// if it does, specifies where that trimming occurs.
		/// </summary>
		/// <param name="editType">Nature of trimming to perform.</param>
		/// <param name="left">If Split, left coordinate of break.</param>
		/// <param name="leftAngle">If Trimmed, angle to cut stud's left end.</param>
		/// <param name="right">If Split, right coordinate of break.</param>
		/// <param name="rightAngle">If Trimmed, angle to cut stud's right end.</param>
		private void TrimPlateFraming(out EntityWoodWall.Enums.PlateEditType editType, out float left, out float leftAngle,
			out float right, out float rightAngle, Plates plates)
		{
			editType = EntityWoodWall.Enums.PlateEditType.None;
			left = right = leftAngle = rightAngle = 0.0f;

			//check for null regions or plates not interfered with
			if (Regions != null && Regions.Intersects(plates.Regions))
			{
				// Nothing is trimmed when the stud has no available regions, even if it intersects
				// the plates.
				if (AvailableRegions.Count <= 0)
				{
					return;
				}

				//if they are, we need to split it
				float startOfRegion = Regions.StartMostX;
				float endOfRegion = Regions.EndMostX;

				// Min and max order the break ends, so left never exceeds right.
				float studStart = Math.Min(startOfRegion, endOfRegion);
				float studEnd = Math.Max(startOfRegion, endOfRegion);

				left = studStart;
				right = studEnd;

				editType = EntityWoodWall.Enums.PlateEditType.Split;
			}
		}
		#endregion Trimming plates
	}
}
