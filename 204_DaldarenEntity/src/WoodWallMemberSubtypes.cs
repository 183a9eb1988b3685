/*
 * Supplies two comparers that order WoodWallMember objects by height, plus two member subtypes.
 * The descending comparer sorts by Regions.TopMostY, highest first. The ascending one sorts by
 * Regions.BottomMostY, lowest first. Both treat any pair that is not two WoodWallMembers as equal.
 * FosteredWoodWallMember is a copy of a member placed under another parent; it remembers the
 * original parent and member type and uses them for drawing colour, undo/redo state and deletion
 * when that parent is deleted. WoodWallMemberWithLabel carries a label through undo/redo and
 * computes a plan-view label position; on deserialization it drops its label and swaps itself for
 * a plain WoodWallMember.
 */
using System;
using System.Collections;
using Daldaren.Materials;
using Daldaren.EntityManager;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using Daldaren.Member;
using Daldaren.Foundation.Utilities.Exceptions;
using Daldaren.Geometry;
using Daldaren.Interfaces.Persistence;
using Daldaren.Properties.MemberProperties;
using Daldaren.Properties.ValueType;
using LormeNix.Persistence.Utilities;
using Daldaren.Services.Truss;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Attributes;
using Daldaren.ServiceInterfaces.ModelAccess;
using Daldaren.ServiceInterfaces.Exceptions;
using Daldaren.ServiceInterfaces.PanelBuilder.Facade;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingBufferClasses;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Geometry;
using Daldaren.Settings;
using Daldaren.Utilities;
using LormeNix.Materials.Commands;




namespace Daldaren.Entity
{
	public class WallMemberComparerDescendingTopHeight : IComparer
	{
		#region IComparer Members

		public int Compare(object member1, object member2)
		{
			int compareVal = 0;
			if((member1 is WoodWallMember) && (member2 is WoodWallMember))
			{
				float maxYMem1 = ((WoodWallMember)member1).Regions.TopMostY;
				// The operands are reversed, so a higher top sorts first: tops 10 and 20 give
				// 20.CompareTo(10) = 1, which places member1 after member2.
				compareVal = ((WoodWallMember)member2).Regions.TopMostY.CompareTo(maxYMem1);
			}

			return compareVal;
		}

		#endregion
	}

	public class WallMemberComparerAscendingTopHeight : IComparer
	{
		#region IComparer Members

		public int Compare(object member1, object member2)
		{
			int compareVal = 0;
			if((member1 is WoodWallMember) && (member2 is WoodWallMember))
			{
				float maxYMem1 = ((WoodWallMember)member1).Regions.BottomMostY;
				float maxYMem2 = ((WoodWallMember)member2).Regions.BottomMostY;

				// For bottoms 5 and 3 this returns 1, so the member with bottom 3 comes first.
				compareVal = maxYMem1.CompareTo(maxYMem2);
			}

			return compareVal;
		}

		#endregion
	}

	[Serializable]
	class FosteredWoodWallMember : WoodWallMember, IFosteredWoodWallMember, IWoodWallMember, ICloneable, IDependOnOthers
	{
		/// <summary>
		/// Set at construction and by SetFosterParentAsOriginalParentComponent, and restored by
		/// SetData; drawing colour and dependency tracking both use it.
		/// </summary>
		private IEntityParent originalParentComponent;
		private MemberType originalMemberType;

		/// <summary>
		/// Leaves no original parent and type Other; GetDrawingBuffer then falls back to base
		/// drawing because OriginalParentComponent is null.
		/// </summary>
		protected FosteredWoodWallMember()
			: base()
		{
			originalParentComponent = null;
			originalMemberType = MemberType.Other;
		}

		public FosteredWoodWallMember(WoodWallMember originalMember, IEntityParent fosterParent, MemberType newMemberType)
			: base(originalMember)
		{
			// Read from the original before Properties is replaced, so the old parent and type
			// survive the change to newMemberType.
			originalParentComponent = originalMember.ParentComponent;
			originalMemberType = originalMember.GetMemberType();
			
			Properties = WallMemberProperties.NewInstance(originalMember.Properties, newMemberType);
		}

		public FosteredWoodWallMember(FosteredWoodWallMember memberToCopy)
			: base(memberToCopy)
		{
			this.originalParentComponent = memberToCopy.originalParentComponent;
			this.originalMemberType = memberToCopy.OriginalMemberType;
		}

		public IWoodWallComponent OriginalParentComponent
		{
			// Yields null when the stored parent is not an IWoodWallComponent.
			get { return originalParentComponent as IWoodWallComponent; }
		}

		public MemberType OriginalMemberType
		{
			get { return originalMemberType; }
		}

		public void SetFosterParentAsOriginalParentComponent()
		{
			// After this call the current parent and the current material member type count as
			// original, so colour and deletion follow the present parent.
			originalParentComponent = ParentComponent;
			originalMemberType = this.Properties.MaterialMemberType;
		}

		public bool OriginalParentWasAutoCreated
		{
			// True only for a CriticalStuds parent that reports IsAutoCreated; any other parent
			// type gives false.
			get { return (originalParentComponent is CriticalStuds) && ((CriticalStuds)originalParentComponent).IsAutoCreated; }
		}

		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			if(ParentWall == null || OriginalParentComponent == null)
				return base.GetDrawingBuffer(viewType, args);

			// Draws with the original parent's colour mask, so the member keeps the look of the
			// component it came from.
			Mask originalMask = this.OriginalParentComponent.GetColorMask(viewType);
			return GetDrawingBuffer(viewType, args, originalMask);
		}

		public override ViewType ViewsNotValidForDrawing
		{
			get
			{
				return base.ViewsNotValidForDrawing;
			}
		}

		#region Serialization and Cloning Methods

		protected FosteredWoodWallMember(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override global::Daldaren.ServiceInterfaces.IEntity CreateCopy()
		{
			return new FosteredWoodWallMember(this);
		}

		public override UndoRedoMemento GetData()
		{
			UndoRedoMemento memento = base.GetData();
			// Appends two slots after the base state: the parent, then the type. SetData reads
			// them back from the end, so this order must match. With 5 base entries they land at 5
			// and 6.
			int newStateIndex = memento.GrowStateDataBy(2);

			memento.StateData[newStateIndex] = originalParentComponent;
			memento.StateData[newStateIndex + 1] = originalMemberType;

			return memento;
		}

		public override void SetData(UndoRedoMemento memento)
		{
			// With 7 entries, the type comes from index 6 and the parent from 5, and indices 0 to
			// 4 go to the base.
			int lastStateDataIndex = memento.StateData.Length - 1;
			this.originalMemberType = (MemberType)memento.StateData[lastStateDataIndex];
			this.originalParentComponent = memento.StateData[lastStateDataIndex - 1] as IEntityParent;

			object[] baseStateData = new object[memento.StateData.Length - 2];
			Array.Copy(memento.StateData, 0, baseStateData, 0, baseStateData.Length);

			UndoRedoMemento basicMemento = new UndoRedoMemento(baseStateData);
			// Keeps the value-type index of the full memento, so the base restores the same way.
			basicMemento.AllValueTypesFromIndex = memento.AllValueTypesFromIndex;

			base.SetData(basicMemento);
		}

		#endregion

		#region IDependOnOthers Members

		public IEntity[] Dependencies
		{
			get
			{
				// Always one element, which may be null if the original parent is not an
				// IWoodWallComponent.
				return new IEntity[] { OriginalParentComponent };
			}
		}

		public bool DependenciesChanged(IEntityChangeToken[] changes)
		{
			// Any Deleted change deletes this member and returns true. Other actions, or an empty
			// array, return false.
			for(int i = 0; i < changes.Length; ++i)
				if(changes[i].ActionChanged == EntityAction.Deleted)
				{
					Delete();
					return true;
				}

			return false;
		}

		public DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap)
		{
			// The dependency is never remapped.
			return DependencyReplacementResult.NotFound;
		}

		#endregion

		#region IWoodWallMember Members

		/// <summary>
		/// These explicit interface members forward to the base implementations.
		/// </summary>
		float IWoodWallMember.FabricationDepth
		{
			get { return base.FabricationDepth; }
		}

		PolygonN IWoodWallMember.Poly
		{
			get { return base.Poly; }
		}

		bool IWoodWallMember.ExtendToLine(LineEq intersectionLine, HitTestDetail.End end)
		{
			return base.ExtendToLine(intersectionLine, end);
		}

		void IWoodWallMember.Thin(bool adjustTouchingMembers, float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide, Daldaren.Materials.MaterialSelectionBase mat, OrientationModification orientationModification)
		{
			base.Thin(adjustTouchingMembers, thinDepth, thinWidth, thinDepthFixedSide, thinWidthFixedSide, mat, orientationModification);
		}

		#endregion
	}

	#region WoodWallMemberWithLabel

	[Serializable]
	[Obsolete("WoodWallMemberWithLabel should no longer be needed or used.", true)]
	partial class WoodWallMemberWithLabel : WoodWallMember, IWoodWallMemberWithLabel, IWoodWallMember, ICloneable, IEntityLabel, IEntityParent, ISpecializedUndoRedoMemento, IDeserializationCallback
	{
		#region ISpecializedUndoRedoMemento Members

		private ILabel label;

		public override UndoRedoMemento GetData()
		{
			// The base fills the first slots, and the label takes the one added here at the end.
			UndoRedoMemento memento	= base.GetData();
			int newStateIndex		= memento.GrowStateDataBy(1);

			// stateData[0].. are from base class	
			memento.StateData[newStateIndex] = label;

			return memento;
		}

		public override void SetData(UndoRedoMemento memento)
		{
			// The base gets the whole memento, including the label slot; the label is then read
			// from the last index.
			base.SetData(memento);
			label						= (ILabel)memento.StateData[memento.StateData.Length - 1];			
		}

		#endregion

		#region Constructors

		private WoodWallMemberWithLabel() 
		{
		}

		#endregion

		#region IEntityLabel

		public ILabel Label
		{
			get{return label;}
			set{label = value;}
		}
	
		public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
		{
			// No segment, so label placement is not constrained.
			return null;
		}

		public override ConsolidationGroupEnum LabelConsolidationGroup
		{
			get
			{
				return ConsolidationGroupEnum.WoodMembers;
			}
		}

		public override string LabelConsolidationCode(IConsolidationCodeSettings settings)
		{
			// Only outer stud assembly parents get a code built from the corner post material and
			// length; every other parent uses the base code.
			if(this.Parent is OuterStudAssembly)
			{
				OuterStudAssembly parent = this.Parent as OuterStudAssembly;
				OuterStudProperties studProps	= parent.Props;

				IMaterial oStudMat = studProps.CornerPostMaterialSelection(parent.FacilityAccessor.FacilityID).SelectedInstanceMaterial;
				// set the initial label length of the outer stud to the stud length
				float oStudLength = EstimatedLength;
				if(settings is DisplayLengthRoundingSettings)
				{
					DisplayLengthRoundingSettings roundingSettings = settings as DisplayLengthRoundingSettings;
					// call the displaySettings to see if it affects the length.
					oStudLength = (float)roundingSettings.GetLabellingConsolidationLength(studProps.CornerPostMaterialSelection(roundingSettings.FacilityAccessor.FacilityID), oStudMat,
																						  DisplayLengthRoundingSettings.RoundingApplication.OuterStudLength, oStudLength,
																						  false, 
																						  MaterialData.GetEntityTypeID(this), MaterialData.GetEntityTypeMember(this));
				}
				// The code comes from the material plus the length, which is rounded only when the
				// settings are DisplayLengthRoundingSettings.
				return oStudMat.GenerateSortID(UnitsFactory.DefaultInstance, oStudLength);
			}
			return base.LabelConsolidationCode(settings);
		}

		public override Type LabelSettingsType
		{
			get{return typeof(DisplayWoodWallLabelSettings);}
		}

		public bool IsMyLabel(ILabel labelArg)
		{
			return labelArg == this.Label;
		}
		private void Adjust45DegreeStudLabel(ref FPoint labelPt, FPoint comparisonPoint)
		{
			// Shifts the label by a fixed offset along the unit vector toward comparisonPoint.
			float offset = DefaultConstants.Walls.FortyFiveDegreeStudLabelOffset;
			FPoint perp = (comparisonPoint - labelPt).NormalizedVector();
			labelPt = labelPt + perp * offset;
		}

		public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
		{
			IWall wall = this.ParentWall;
			if(wall != null && this.Member != null)
			{
				// calculate point to draw label in plan view
				PolygonN memPoly		= GetPlanPoly();
				PlanViewTransformer vt	= wall.PlanViewTransformer;
				// Only a four-point plan polygon is handled; any other shape falls through to the
				// label's current location.
				if(memPoly.NumPoints == 4)
				{
					PointF p1  = vt.Move(memPoly[0]);
					PointF p2  = vt.Move(memPoly[1]);
					PointF p3  = vt.Move(memPoly[2]);
					PointF p4  = vt.Move(memPoly[3]);

					LineSeg lineSeg1	= new LineSeg(p1, p4);
					LineSeg lineSeg2	= new LineSeg(p2, p3);
					// The longer of the two transformed long edges holds the label: with lengths
					// 3.5 and 92, the 92 edge is used.
					LineSeg lineSeg		= lineSeg1.Length() > lineSeg2.Length() ? lineSeg1 : lineSeg2;

					FPoint labelPos		= lineSeg.MidPoint;

					//allows the labels location to be adjusted for diagonal studs only
					LineSeg centSeg		= wall.PrimaryLineSegment;
					if(this.Type == global::Daldaren.Member.MemberType.S_DIAGONAL)
					{
						LineEq line			= new LineEq(lineSeg);				
						// Diagonal studs move toward the projection of the wall centre midpoint
						// onto their edge line.
						Adjust45DegreeStudLabel(ref labelPos, line.Project(wall.CenterSegment.MidPoint));
					}

					CommonWallProperties.WallSide side;
					// Left only when labelPos lies on the primary segment; otherwise Right.
					side		= centSeg.PointOn(labelPos) ? CommonWallProperties.WallSide.Left : CommonWallProperties.WallSide.Right;
					
					return wall.SetLabelParallelPositionProperties(side, labelPos, this.Label);
				}
			}

			// Reached without a wall, without a Member, or with a non-four-point polygon.
			return new LocationLabel(labelArg.Location);
		}

		public void UpdateLabel()
		{
			// Does nothing without a label. Otherwise the label moves first and the parent is then
			// told it changed.
			if (this.Label != null)
			{
				this.Label.MoveLocation();
				this.Parent.EntityChanged(this.Label);
			}
		}

		public EntityLabelAppCat LabelApplicationCategory
		{
			get
			{
				return EntityLabelAppCat.WoodWallMemberWithLabel;
			}
		}

		#endregion
		#region Serialization and Cloning methods

		private WoodWallMemberWithLabel(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		#endregion

		#region IDeserializationCallback Members

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// A deserialized label is deleted and dropped, whatever happens below.
			if(this.label != null)
			{
				((ISimpleModify)this.label).Delete();
				this.label = null;
			}
			if(this.ContainedInJob)
			{
				// Out with the old
				WoodWallMember newMember = new WoodWallMember((WoodWallMember)this);
				
				if(this.Parent is IEntityContainer)
				{
					// in with the new
					((IEntityContainer)this.Parent).AddEntity(newMember);
				}
				// Removal runs even when the parent is not an IEntityContainer, in which case the
				// copy is never added.
				this.RemoveFromParentContainer();
			}
		}


		private static Type typeWoodWallMemberWithLabel = typeof(WoodWallMemberWithLabel);

		#endregion

		#region IWoodWallMember Members

		/// <summary>
		/// These explicit interface members forward to the base implementations.
		/// </summary>
		float IWoodWallMember.FabricationDepth
		{
			get { return base.FabricationDepth; }
		}

		PolygonN IWoodWallMember.Poly
		{
			get { return base.Poly; }
		}

		bool IWoodWallMember.ExtendToLine(LineEq intersectionLine, HitTestDetail.End end)
		{
			return base.ExtendToLine(intersectionLine, end);
		}

		void IWoodWallMember.Thin(bool adjustTouchingMembers, float thinDepth, float thinWidth, ThinDepthFixedSideType thinDepthFixedSide, ThinWidthFixedSideType thinWidthFixedSide, Daldaren.Materials.MaterialSelectionBase mat, OrientationModification orientationModification)
		{
			base.Thin(adjustTouchingMembers, thinDepth, thinWidth, thinDepthFixedSide, thinWidthFixedSide, mat, orientationModification);
		}

		#endregion
	}

	#endregion
}
