using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using IFCExporter = Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.MCADExporter;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Utilities;
using Shared = Daldaren.Shared;
using DrawingPrimitives = Daldaren.Shared.DrawingPrimitives;
using Geometry = Daldaren.Geometry;
using geInternal = Daldaren.Geometry.Internal;
using geObject = Daldaren.Geometry.Objects;
using geUtility = Daldaren.Geometry.Utilities;
using Daldaren.Geometry.Objects;
using IExportSubComponentIFC = Daldaren.ServiceInterfaces.IFCExporter.Interfaces.IExportSubComponentIFC;
using ISelectable = Daldaren.ServiceInterfaces.ISelectable;
using Daldaren.ServiceInterfaces;
using IStructural = Daldaren.ServiceInterfaces.IStructural;
using Daldaren.AdapterLayer;
using Daldaren.BuildingCode.Utilities;
using Daldaren.Commonwall;
using Daldaren.Commonwall.CalcModels;
using Daldaren.Commonwall.Utilities;
using Daldaren.DesignToolTips;
using Daldaren.FramingModel.Interfaces;
using Daldaren.Geometry;
using Daldaren.Geometry.Internal;
using Daldaren.Geometry.Shapes;
using Daldaren.Geometry.Utilities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.LocalizedStrings.IDEntryConstants;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ProductionLicensing;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Settings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.PackageTypes;
using Daldaren.Shared.ProductExposure;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
	/// <summary>
	/// A OpeningAssembly contains a Rough Opening for a Common Wall.
	/// </summary>
	public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly,
		ICloneable,
		IEntityID,
		IWallEntityLabel,
		IEntityLabel,
		IEntityParent,
		ISimpleModify,
		IGeometricModifyBase,
		ISelectable,
		IShiftInWall,
		IBelongInWall,
		IEntityContainer,
		IContainRoughOpenings,
		IContainReportableEngineeredComponents,
		IContainHeaderInfo,
		IStructural,
		IDistributableOnWallMerge,
		IDistributableOnWallBreak,
		INeedWallBoundaryValidation,
		IExposeAdditionalProducts,
		IContainCreationTagData,
		IExportTBK,
		ITriggerCriticalStudUpdates,
		IMorphComponentsToCrippleComponents,
		IDistributableOnWoodWallMerge,
		IWallPlanViewEditComponent,
		IWallComponent,
		IWallPlanCheckerEntity,
		IPlanCheckerEntity,
		IOpeningMaterialEntity,
		IEngErrorsAndWarnings,
		IParticipateInEngineering,
		IOptionsEntity,
		IContainsMultipleLabels,
		IOptionModify, IElevationLabelEntity, IModelDataProvider,
		IExportSubComponentIFC, ILabelScalableTextInformation, IStartEndComponent, IWoodWallComponent,
		IDraw, IModify
	{
		/// <summary>
		/// The numeric values are stored with saved data; existing entries must keep their numbers
		/// and new ones go at the end.
		/// </summary>
		private enum SerializedVersion : byte
		{
			SafetyRailTypeAdded = 1,

			FixingFosteredMembers = 3,

			PlyToPlyLaminationPropertiesAddition = 4,

			/// <summary>
			/// Always set this to the last entry in this enumeration.
			/// </summary>
			Current = PlyToPlyLaminationPropertiesAddition,
		}

		/// <summary>
		/// What measurement type to use from the wall's reference start
		/// </summary>
		public enum OpeningStartEndMeasurement
		{
			/// <summary>
			/// Uses the normal rough opening measurement
			/// </summary>
			RoughOpening,
			/// <summary>
			/// Header Extents
			/// </summary>
			HeaderExtents,
			/// <summary>
			/// Outside King measurement
			/// </summary>
			OutsideKing
		}

		#region Properties

		public void RemoveMessage(Daldaren.ServiceInterfaces.Messages.IMessage iMsg)
		{
			if (messageList != null)
			{
				messageList.Remove(iMsg);
			}
		}

		public void ResetMessages(Daldaren.ServiceInterfaces.Messages.Severity sev)
		{
			if (messageList != null)
			{
				messageList.RemoveAll();
			}
		}

		/// <summary>
		/// Trigger the PDS checks on this entity
		/// </summary>
		/// <param name="structureSettings">Check relevant settings structure</param>
		public void RunPDSChecks(IStructureCheckSettings structureSettings)
		{
			// We play no role in Structural Engineering.
		}

		/// <summary>
		/// Trigger the PAS checks on this entity
		/// </summary>
		/// <param name="structureSettings">Check relevant settings structure</param>
		public void RunPASChecks(IStructureCheckSettings structureSettings)
		{
			// We play no role in Structural Engineering.
		}

		/// <summary>
		/// Trigger the S checks on this entity
		/// </summary>
		/// <param name="structureSettings">Check relevant settings structure</param>
		public void RunSChecks(IStructureCheckSettings structureSettings)
		{
			// We play no role in Structural Engineering.
		}

		/// <summary>
		/// Trigger the HS checks for entities
		/// </summary>
		/// <param name="structureSettings">Check relevant settings structure</param>
		public void RunHSChecks(IStructureCheckSettings structureSettings)
		{
			// We play no role in Structural Engineering.
		}

		/// <summary>
		/// Trigger the DLS checks for entities
		/// </summary>
		/// <param name="structureSettings">Check relevant settings structure</param>
		public void RunDLSChecks(IStructureCheckSettings structureSettings)
		{
			// We play no role in Structural Engineering.
		}

		/// <summary>
		/// Trigger the LDS checks for entities
		/// </summary>
		/// <param name="jobPortal">Job portal object created externally with needed objects</param>
		public void RunLDSChecks(IJobPortalEx jobPortal)
		{
			// We play no role in Structural Engineering.
		}
		/// <summary>
		/// Indicates whether or not this entity was "passive" when the job was saved
		/// to disk.  Seeing a setting of true here will cause the trigger to be
		/// released.
		/// </summary>
		public bool Passive
		{
			// Passive reads true only when both this entity and its header are passive; the setter
			// keeps both in step so the two normally agree.
			get { return Header != null ? isPassive && Header.Passive : isPassive; }
			set
			{
				isPassive = value;
				if (Header != null)
					Header.Passive = value;
			}
		}

		/// <summary>
		/// Whether this component is engineered
		/// </summary>
		/// <returns>True if engineered, false otherwise</returns>
		public bool HasEngineeringResults()
		{
			// Either messages on this opening or header engineering results count as engineering
			// results.
			return (messageList != null && messageList.Count > 0)
				|| (Header != null && Header.HasEngineeringResults());
		}

		public override bool NeedsValidation { get { return true; } }

		bool IMorphComponentsToCrippleComponents.ValidEntityToTrimTo
		{
			// With a shared header, only the opening that holds the shared header is used to trim
			// cripples to; otherwise every opening is.
			get { return !ShareHeader || ContainSharedHeader; }
		}

		float IMorphComponentsToCrippleComponents.StartKingStudWidth
		{
			get
			{
				// The king stud width is one ply's material width times the ply count, e.g. 1.5 ×
				// 2 plies = 3.
				return CommonWallUtilities.GetMaterialWidth(Properties.KingStudMat.Startmost.SelectedInstanceMaterial)
					* StartmostKingStudPly;
			}
		}

		float IMorphComponentsToCrippleComponents.EndKingStudWidth
		{
			get
			{
				return CommonWallUtilities.GetMaterialWidth(Properties.KingStudMat.Endmost.SelectedInstanceMaterial)
					* EndmostKingStudPly;
			}
		}

		float IMorphComponentsToCrippleComponents.GetHeaderTop(float xStart, float xEnd)
		{
			return HeaderTop;
		}

		float IMorphComponentsToCrippleComponents.GetHeaderBottom(float xStart, float xEnd)
		{
			return HeaderBottom;
		}

		bool IMorphComponentsToCrippleComponents.WillIntersectHeader(float xStart, float xEnd)
		{
			// Only the header's x-range is tested; the cripple range must overlap it by more than
			// the distance tolerance. Ranges that only touch at an edge do not count as
			// intersecting.
			float headerXStart, headerXEnd;
			GetCompleteHeaderExtents(out headerXStart, out headerXEnd);

			if (FloatingPointExtensions.IsLessThanOrEqual(xEnd, headerXStart, Units.ToleranceDistance) ||
				FloatingPointExtensions.IsGreaterThanOrEqual(xStart, headerXEnd, Units.ToleranceDistance))
			{
				return false;
			}

			return true;
		}
		Region2DCollection IMorphComponentsToCrippleComponents.UnavailableRegions
		{
			get { return new Region2DCollection(this.Regions); }
		}

		public bool GetCripplePly(MemberType mbrType,
			Region2D memberBoundingRegion, out int cripplePly)
		{
			// The out value defaults to one ply so callers get a usable count even when false is
			// returned for other member types.
			cripplePly = 1;

			switch (mbrType)
			{
				case MemberType.Header:
					cripplePly = Properties.HeaderCripplePly;
					break;

				case MemberType.Sill:
					cripplePly = Properties.SillCripplePly;
					break;

				case MemberType.Filler:
					cripplePly = Properties.FillerCripplePly;
					break;

				default:
					return false;
			}

			return true;
		}

		public bool ShouldContainCriticalCripples
		{
			get { return true; }
		}

		public IList<IRoughOpening> ContainedRoughOpenings
		{
			get
			{
				List<IRoughOpening> openingList = new List<IRoughOpening>();
				if (ContainedRoughOpening != null)
				{
					openingList.Add(ContainedRoughOpening as IRoughOpening);
				}
				return openingList;
			}
		}

		Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
		{
			// The elevation label uses its own settings type; all other labels use the entity's
			// general label settings type.
			if (label == ElevationLabel)
				return typeof(DisplayElevationROLabelSettings);

			return LabelSettingsType;
		}

		protected ILabel BottomPlateViewLabel
		{
			get
			{
				// The bottom plate label is created lazily as a copy of the plan label; with no
				// plan label there is nothing to copy and null is returned.
				if (bottomPlateViewLabel == null && Label != null)
					BottomPlateViewLabel = Label.CreateCopy(this);

				// Handles the case of already created bottomplate labels being added
				//  to the bottomplate view collection sent to the walls.
				if (bottomPlateViewLabel != null &&
					bottomPlateViewLabel.SubViewCreatedIn != SubViewType.BottomPlateView &&
					parentWall != null)
				{
					parentWall.InitElevationLabel(bottomPlateViewLabel, SubViewType.BottomPlateView);
				}

				return bottomPlateViewLabel;
			}
			set
			{
				// Replacing the label first removes the old one from this entity's children so the
				// two never sit in the collection together.
				if (bottomPlateViewLabel != null)
					RemoveEntity(bottomPlateViewLabel);

				bottomPlateViewLabel = value;

				if (bottomPlateViewLabel != null)
				{
					// The Contains check keeps the same label from being added twice when the
					// setter is given the current value.
					if (!Entities.Contains(bottomPlateViewLabel))
						AddEntity(bottomPlateViewLabel);

					bottomPlateViewLabel.Mask = DrawingMaskCache.BottomPlateViewLabels;
				}
			}
		}

		public IList<ILabel> GetLabelsForView(ViewType view)
		{
			return GetLabelsForView(view, true);
		}
		private IList<ILabel> GetLabelsForView(ViewType view, bool forceInitalization)
		{
			List<ILabel> labels = new List<ILabel>();
			if ((view & ViewType.Plan) == ViewType.Plan && Label != null)
				labels.Add(Label);

			if ((view & ViewType.Elevation) == ViewType.Elevation && ElevationLabel != null)
				labels.Add(ElevationLabel);

			// Only an existing bottom plate label is returned here, so a label that was never
			// created is not created just by asking for the elevation labels.
			if ((view & ViewType.Elevation) == ViewType.Elevation && bottomPlateViewLabel != null)
			{
				// The property getter may create the copy and re-initialize it for the bottom
				// plate sub-view; the field is returned as is when initialization must not run.
				labels.Add(forceInitalization ? BottomPlateViewLabel : bottomPlateViewLabel);
			}
			return labels;
		}

		public string GetLabelTemplateForView(ViewType view, string labelTemplate)
		{
			return string.Empty;
		}

		/// <summary>
		/// Forwards changes from the label.
		/// </summary>
		/// <param name="oldLabel">The old label.</param>
		/// <param name="newLabelProperties">The new label properties.</param>
		public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
		{
			// Changes coming from the elevation label are not forwarded; that label uses its own
			// settings type (see LabelSettingsTypeForLabel) and is kept separate from the plan and
			// bottom plate labels.
			if (oldLabel == ElevationLabel) return;

			// Update Together
			List<ILabel> labels = GetLabelsForView(ViewType.AllViews, false).ToList().FindAll
				(l => l.LabelSettings.Equals(oldLabel.LabelSettings));

			foreach (ILabel updatedLabel in labels)
			{
				// The label that raised the change already has the new text; only its siblings
				// with equal settings are updated and notified.
				if (oldLabel != updatedLabel)
				{
					updatedLabel.Text = newLabelProperties.Text;
					updatedLabel.Parent.EntityChanged(updatedLabel, EntityChangeType.LabelMessage);
				}
			}
		}

		/// <summary>
		/// Move the Labels back to the default location.  The client calls
		/// this just prior to trimming the wall to create the Elevation Labels.
		/// </summary>
		public void ResetLabelPositions(ViewType view)
		{
			IList<ILabel> labels = GetLabelsForView(view, false);
			foreach (ILabel label in labels)
			{
				label.MoveLocation();
				EntityChanged(label, EntityChangeType.LabelMessage);
			}
		}

		public void PrepareLabelsForView(ViewType view)
		{
			if ((view & ViewType.Elevation) == ViewType.Elevation)
			{
				int tier = BottomPlateViewStackedLabelTier();
				WoodWall parent = ParentWall as WoodWall;
				// Tier 0 means no stacking; the wall lays out both labels itself. Any higher tier
				// places the bottom plate label by hand and assumes the parent is a WoodWall and
				// the label is a Label.
				if (tier > 0)
				{
					Label elevLabel = BottomPlateViewLabel as Label;
					// Label height above the wall bottom: half a font height, one font height per
					// tier, and 2 inches per tier. Example, font 6, tier 2: 3 + 12 + 2 × 2 in. The
					// wall thickness is then added before converting to a bottom plate view
					// height.
					float offsetFromWallBottom = 0.5f * elevLabel.Font.Size +
						(tier * elevLabel.Font.Size) +
						(tier * UnitsFactory.DefaultInstance.DistanceToInternal(
							2f,
							Units.LengthUnits.Inches));
					offsetFromWallBottom += parent.Thickness;
					float height = parent.GetOffsetFromBottomPlateViewHeight(offsetFromWallBottom);
					elevLabel.UpdateLocation(new PointF(elevLabel.Location.X, height));
					elevLabel.UpdateLeaderVerticalStartLocs(height);
					elevLabel.ContainingLevel.EntityChanged(elevLabel, EntityChangeType.LabelMoved);
				}
				else
				{
					parent.PrepareElevationLabels(BottomPlateViewLabel);
					parent.PrepareElevationLabels(ElevationLabel);
				}
			}
		}

		/// <summary>
		/// Returns true if the label's text is a property that can be set independently
		/// of this entity's other labels.
		/// </summary>
		public bool LabelsTextCanDiffer { get { return false; } }


		/// <summary>
		/// Whether this label is dynamically labelled using the free form label object
		/// </summary>
		/// <param name="labelSettingsType">Label's label settings type.</param>
		/// <returns>true if the text is dynamically labelled with a free form label object.</returns>
		public bool IsDynamicallyLabelled(Type labelSettingsType)
		{
			return false;
		}

		public string ChangedInOption
		{
			get { return _changedInOption; }
			set { _changedInOption = value; }
		}

		public OptionChangeType ChangeTypeInOption
		{
			get { return _changeTypeInOption; }
			set { _changeTypeInOption = value; }
		}

		public override bool Optionable { get { return true; } }

		public IOptionModifyState GetEntityState()
		{
			OpeningOptionState state = new OpeningOptionState(this);
			// The snapshot holds copies of both property sets, keyed by ModificationID, so later
			// edits to the live opening do not alter it.
			state.Add(new OptionModifyPropertyData((int)OpeningOptionState.ModificationID.OpeningProps, new OpeningAssemblyProperties(Properties)));
			state.Add(new OptionModifyPropertyData((int)OpeningOptionState.ModificationID.RoughOpeningProps, new RoughOpeningProperties(roughOpening.Properties)));
			return state;
		}

		public void ApplyStateModifications(IOptionModifyState newState)
		{
		}

		/// <summary>
		/// Gets the Elevation Label object
		/// </summary>
		public ILabel ElevationLabel
		{
			get { return roughOpening.ElevationLabel; }
			set { roughOpening.ElevationLabel = value; }
		}

		IEnumerable<ModelDataGroup> IModelDataProvider.GetSupportedGroups(ViewType viewType, Guid viewedEntityID)
		{
			yield return ModelDataGroup.Opening;
		}

		void IModelDataProvider.UpdateData(ModelDataGroup groupType, IEnumerable<ModelData> data)
		{
			if (groupType == ModelDataGroup.Opening)
			{
				// Single() throws unless exactly one ModelDataOpening is supplied for the opening
				// group.
				ModelDataOpening structppData = data.Cast<ModelDataOpening>().Single();

				structppData.HeaderMaterial = DesignMaterialForHeader.SelectedMaterialName;
				structppData.Width = ContainedRoughOpening.Properties.TrueOpeningWidth;
				structppData.Height = ContainedRoughOpening.Properties.RoughOpeningHeight;
				structppData.Type = ContainedRoughOpening.Properties.Type.ExtractDisplayName();
				structppData.WallLabel = (IntelligentString)ParentWall.Label.Text;
				// Framed openings report the true opening height as header height; other types
				// report the true opening top height.
				if (ContainedRoughOpening.Properties.Type == RoughOpeningProperties.OpeningType.Framed)
				{
					structppData.HeaderHeight = ContainedRoughOpening.Properties.TrueOpeningHeight;
				}
				else
				{
					structppData.HeaderHeight = ContainedRoughOpening.Properties.TrueOpeningTopHeight;
				}

				structppData.Template = ContainedRoughOpening.Properties.Template.Label
					+ (ContainedRoughOpening.Properties.IsCustomized ?
						" (" + Strings.Text(Strings.ID.ReadOnlyOpeningTemplateCustomized) + ")" : string.Empty)
					// MCN 801906 - Adding library name to opening templates
					+ " [" + ContainedRoughOpening.Properties.Template.LibraryName + "]";

				if (properties.IncludeHeader)
				{
					structppData.HeaderStyle = properties.HeaderStyleProps.Name;
					structppData.HeaderLocation = properties.HeaderLocation.ExtractDisplayName();
				}
				else
				{
					structppData.HeaderStyle = string.Empty;
					structppData.HeaderLocation = string.Empty;
				}
				// When the wall starts at its right end, start and end are mirrored so Left and
				// Right match the view: the end ply is reported as left and the start ply as
				// right.
				structppData.LeftJackStudPly = parentWall.StartsAtRightEnd ?
					properties.TrimmerPly.EndPly.ToString() : properties.TrimmerPly.StartPly.ToString();
				structppData.RightJackStudPly = parentWall.StartsAtRightEnd ?
					properties.TrimmerPly.StartPly.ToString() : properties.TrimmerPly.EndPly.ToString();
				structppData.LeftKingStudPly = parentWall.StartsAtRightEnd ?
					properties.KingStudPly.EndPly.ToString() : properties.KingStudPly.StartPly.ToString();
				structppData.RightKingStudPly = parentWall.StartsAtRightEnd ?
					properties.KingStudPly.StartPly.ToString() : properties.KingStudPly.EndPly.ToString();

				if (_changeTypeInOption != OptionChangeType.Unchanged)
				{
					// Format "option:change type"; the value is null when the opening was not
					// changed in an option.
					structppData.ChangeInOption = string.Format("{0}:{1}", _changedInOption, _changeTypeInOption.ToString());
				}
				else
				{
					structppData.ChangeInOption = null;
				}
			}
		}

		/// <summary>
		/// What additional product types this element exposes
		/// </summary>
		public ProductSpecificationCollection AdditionalProducts
		{
			get { return ContainedRoughOpening.Properties.AdditionalProducts; }
			set { ContainedRoughOpening.Properties.AdditionalProducts = value; }
		}

		Mask IExposeAdditionalProducts.AdditionalProductsVisbilityMask
		{
			get { return GetSwitchMask(ViewType.Plan); }
		}

		public override WallComponentIFCExportArgs GetIFCExportArgs(Geometry.Transform3D parentTransform, IFCExporter.Enums.IFCLOD lod)
		{
			WallComponentIFCExportArgs exportArgs = base.GetIFCExportArgs(parentTransform, lod);

			RoughOpeningProperties roughOpeningProps = this.roughOpening.Properties;
			GroupPrimitive parentPrimitive = new GroupPrimitive(this.EntityName, this.ID);

			return IFCExporter.IFCExportArgsUtilities.GetRoughWallOpening(roughOpeningProps, this.roughOpening, exportArgs, parentPrimitive, this.BottomHeight, this.Parent);
		}

		/// <summary>
		/// Gets the MCAD export args for this entity.
		/// </summary>
		/// <param name="parentTransform">The parent's three-dimensional transform.</param>
		/// <returns>The opening MCAD export data</returns>
		public override WallComponentMCADExportArgs GetMCADExportArgs(Geometry.Transform3D parentTransform)
		{
			WallComponentMCADExportArgs exportArgs = base.GetMCADExportArgs(parentTransform);

			RoughOpeningProperties roughOpeningProps = this.roughOpening.Properties;
			GroupPrimitive parentPrimitive = new GroupPrimitive(this.EntityName, this.ID);

			return MCADExportArgsUtilities.GetRoughWallOpening(roughOpeningProps, this.roughOpening, exportArgs, parentPrimitive, this.BottomHeight, this.Parent);
		}

		/// <summary>
		/// Property for Scale Type
		/// </summary>
		public ScaleTextTypes ScaleType
		{
			get
			{
				// Girder truss openings keep their label text unscaled; all others scale with
				// height.
				return StructureType == StructuralType.Girder ? ScaleTextTypes.neverScale : ScaleTextTypes.Uniform;
			}
		}

		public TextVerticalJustificationStyles GetVerticalAnchorJustification(PointF labelPoint)
		{
			return TextVerticalJustificationStyles.Center;
		}

		public Mask UpdateTrimmerColorMask(ViewType viewType, IWoodWallMember member, Mask mask)
		{
			Mask currentMask = mask;
			if (viewType == ViewType.Elevation || viewType == ViewType.ElevationBottomPlate)
			{
				// In elevation views, members in the critical support stud list are drawn with the
				// critical stud color; everything else keeps the mask passed in.
				if (criticalSupportStuds != null && criticalSupportStuds.Contains(member))
					currentMask = DrawingMaskCache.CriticalStudsColor;
			}
			return currentMask;
		}
		#endregion
	}


	/// <summary>
	/// This Object compares Opening Assembly by Increasing Height
	/// </summary>
	public class OpeningComparerAscendingHeight : IComparer
	{
		public int Compare(Object obj1, Object obj2)
		{
			int result = 0;
			// If either argument is not an IOpeningAssembly (including null), the pair compares as
			// equal (0) rather than throwing, so mixed lists keep such items wherever the sort
			// leaves them.
			if (obj1 is IOpeningAssembly && obj2 is IOpeningAssembly)
			{
				RoughOpeningProperties openingProps1 =
					((IOpeningAssembly)obj1).ContainedRoughOpening.Properties;
				RoughOpeningProperties openingProps2 =
					((IOpeningAssembly)obj2).ContainedRoughOpening.Properties;
				// Both height values are top height minus opening height, i.e. the bottom of the
				// rough opening. Example: top 82, height 36 gives 46, so openings sort by where
				// they start above the floor, not by their size.
				float height1 = openingProps1.RoughOpeningTopHeight -
					openingProps1.RoughOpeningHeight;
				float height2 = openingProps2.RoughOpeningTopHeight -
					openingProps2.RoughOpeningHeight;
				result = height1.CompareTo(height2);
			}
			return result;
		}
	}

	/// <summary>
	/// This Object compares ContainHeader by descending Height
	/// </summary>
	public class OpeningComparerDescendingHeight : IComparer<IOpeningAssembly>
	{
		/// <summary>
		/// Comparer object for sorting lists by descending height
		/// </summary>
		/// <param name="obj1">First opening to sort</param>
		/// <param name="obj2">Second opening to sort</param>
		/// <returns></returns>
		public int Compare(IOpeningAssembly obj1, IOpeningAssembly obj2)
		{
			int result = 0;

			// A null on either side yields 0 (equal); nulls are not ordered before or after real
			// openings.
			if (obj1 != null && obj2 != null)
			{
				RoughOpeningProperties openingProps1 =
					obj1.ContainedRoughOpening.Properties;

				RoughOpeningProperties openingProps2 =
					obj2.ContainedRoughOpening.Properties;

				float height1 = openingProps1.RoughOpeningTopHeight -
					openingProps1.RoughOpeningHeight;

				float height2 = openingProps2.RoughOpeningTopHeight -
					openingProps2.RoughOpeningHeight;

				// Arguments are swapped relative to the ascending comparer so that the highest
				// opening bottom comes first.
				result = height2.CompareTo(height1);
			}

			return result;
		}
	}

	[Serializable]
	public class OpeningOptionState : OptionModifyState
	{
		/// <summary>
		/// These numeric IDs are the keys stored in snapshots; changing their values would mismatch
		/// saved option data.
		/// </summary>
		public enum ModificationID : int
		{
			OpeningProps = 0,
			RoughOpeningProps = 1
		}

		protected OpeningOptionState()
		{
		}

		public OpeningOptionState(IOptionModify entity)
			: base(entity)
		{
		}

		#region Serialization

		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		protected OpeningOptionState(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		#endregion


		#region IDeserializationCallback Members

		public void OnDeserialization(object sender)
		{
			// After deserialization, material values are swapped for their interned instances so
			// equal materials share one object again.
			foreach (IOptionModifyData data in Updates)
			{
				OptionModifyPropertyData optionModifyPropertyData = data as OptionModifyPropertyData;
				if (optionModifyPropertyData != null)
				{
					foreach (PropertyDetail propertyDetail in optionModifyPropertyData.PropertyChanges)
					{
						if (propertyDetail.Value is StartEndMaterial)
						{
							propertyDetail.Value = StartEndMaterial.Intern((StartEndMaterial)propertyDetail.Value);
						}
						else if (propertyDetail.Value is NonDesignMaterialSelection)
						{
							propertyDetail.Value = NonDesignMaterialSelection.Intern((NonDesignMaterialSelection)propertyDetail.Value);
						}
					}
				}
			}
		}
		#endregion
	}
}
