/*
 * Builds and maintains stud alignment lines, each one defined by a copied entity segment and a
 * copied alignment group. The factory offers three ways to create one: from a segment, by copying
 * another line, or from a group plus a referenced entity. The group is copied whenever it is
 * stored or read, so callers never hold the internal instance. Changing the link type rebuilds the
 * segment, and changes are reported to the parent job only while the entity is part of a job. The
 * line is drawn and selectable only in the front view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties.StudAlignment;
using Daldaren.Geometry;
using Daldaren.Shared;
using DrawingPrimitives = Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
	public class StudAlignmentEntityFactory
	{
		public static IStudAlignmentEntity NewInstance(EntitySegment definingEntitySegment, StudAlignmentGroup group)
		{
			return new StudAlignmentEntity(definingEntitySegment, group);
		}

		public static IStudAlignmentEntity NewInstance(IStudAlignmentEntity alignmentEntityToCopy)
		{
			// The copy constructor reads the source's fields, so the argument must be a
			// StudAlignmentEntity.
			return new StudAlignmentEntity(alignmentEntityToCopy as StudAlignmentEntity);
		}

		public static IStudAlignmentEntity NewInstance(StudAlignmentGroup alignmentEntityGroupToCopy , IEntity entityToBeReferenceTo , Enum alignment)
		{
			return new StudAlignmentEntity(alignmentEntityGroupToCopy,entityToBeReferenceTo,alignment);
		}
	}

	[Serializable]
	class StudAlignmentEntity : EntityBase, IStudAlignmentEntity, IDraw, System.Runtime.Serialization.ISerializable
	{
		[NonSerialized]
		private bool isPastedAlignment = false;

		private Enum alignmentID = null;
	
		private EntitySegment definingSegment = null;

		private StudAlignmentGroup alignmentGroup = null;

		/// <summary>
		/// When set, this takes the place of the segment's selected entity; the copy constructor
		/// and the group-based constructor assign it.
		/// </summary>
		[NonSerialized]
		private IEntity referencedEntity = null;

		public Enum WallID
		{
			get
			{
				// A stored wall ID comes first; the segment's detail is used only when none was
				// stored.
				if (alignmentID != null)
				{
					return alignmentID;
				}
				return definingSegment.SelectedEntityDetail;
			}
		}

		public bool IsPastedAlignment
		{
			get			
			{
				return isPastedAlignment; 
			}
			set
			{
				isPastedAlignment = value;
			}
		}

		public IEntity ReferencedEntity
		{
			get
			{
				if (referencedEntity == null)
				{
					return definingSegment.SelectedEntity as IEntity;
				}
				return referencedEntity;
			}
		}

		public bool AcceptsAutoAlignment
		{
			get
			{
				// This goes through the copying getter, so each read builds a new group.
				return AlignmentGroup.AllowsAutomaticAlignment;
			}
		}

		public StudAlignmentEntity(EntitySegment definingEntitySegment, StudAlignmentGroup group)
		{
			definingSegment = new EntitySegment(definingEntitySegment);
			// The group is copied so that later edits made by the caller do not reach this entity.
			alignmentGroup = group.CreateCopy() as StudAlignmentGroup;
			alignmentID = definingSegment.SelectedEntityDetail;
			this.hidden = false;
		}

		public StudAlignmentEntity(StudAlignmentEntity entityToCopy)
		{
			// The copy gets its own segment and group but shares the referenced entity.
			this.definingSegment = entityToCopy.definingSegment != null ? new EntitySegment(entityToCopy.definingSegment) : null;
			this.alignmentID = entityToCopy.alignmentID;
			this.referencedEntity = entityToCopy.referencedEntity;

			this.alignmentGroup = (entityToCopy.AlignmentGroup.CreateCopy() as StudAlignmentGroup);
			this.hidden = entityToCopy.hidden;
		}

		public StudAlignmentEntity(StudAlignmentGroup alignmentToCopy, IEntity entityToReference , Enum alignmentWallID)
		{
			this.alignmentGroup = (alignmentToCopy.CreateCopy() as StudAlignmentGroup);
			this.referencedEntity = entityToReference;
			this.alignmentID = alignmentWallID;
			// This constructor sets no defining segment and starts the line hidden.
			this.hidden = true;
		}

		#region IStudAlignmentEntity

		public LineEq AlignmentLine
		{
			get 
			{
				return definingSegment.Eq2D;
			}
		}

		public StudAlignmentGroup AlignmentGroup
		{
			get
			{
				// A copy is returned, so changes made to it have no effect until it is assigned
				// back through the setter.
				return alignmentGroup.CreateCopy() as StudAlignmentGroup;
			}
			set
			{
				UpdateFromGroup(value);
			}
		}

		private void UpdateFromGroup(StudAlignmentGroup updatedAlignmentGroup)
		{
			if (updatedAlignmentGroup != null)
			{
				// The segment is rebuilt only when the link type really changes and the current
				// link is not absolute. An absolute line keeps its absolute segment, while the
				// stored group is still replaced below.
				if (updatedAlignmentGroup.AlignmentLinkType != alignmentGroup.AlignmentLinkType && alignmentGroup.AlignmentLinkType != StudAlignmentLineLinkType.LinkedToAbsolute)
				{
					alignmentGroup.AlignmentLinkType = updatedAlignmentGroup.AlignmentLinkType;
					switch (updatedAlignmentGroup.AlignmentLinkType)
					{
						case StudAlignmentLineLinkType.LinkedToCenterLine:
							definingSegment = new EntitySegment(definingSegment.SelectedEntity, WallLineID.CenterLine);
							break;
						case StudAlignmentLineLinkType.LinkedToExterior:
							// For example, going from CenterLine to Exterior rebuilds the segment
							// on the same entity's exterior wall line.
							definingSegment = new EntitySegment(definingSegment.SelectedEntity, WallLineExtID.Exterior);
							break;
						case StudAlignmentLineLinkType.LinkedToAbsolute:
						default:
							// The segment is built from the 3D segment alone, so the line is no
							// longer tied to an entity.
							definingSegment = EntitySegment.CreateAbsoluteEntitySegment(definingSegment.Seg3D);
							break;
					}
					// The wall line ID follows the rebuilt segment.
					alignmentID = definingSegment.SelectedEntityDetail;
				}
				// The whole group is replaced, including its members and its name.
				alignmentGroup = updatedAlignmentGroup.CreateCopy() as StudAlignmentGroup;

				// A null group is ignored and no change is reported.
				markChanged();
			}
		}

		private bool hidden = false;

		public bool Hidden
		{
			get
			{
				return hidden;
			}
			set
			{
				hidden = value;
			}
		}

		public bool IsLinkedToEntity(ISelectable ent)
		{
			if (LinkedToEntity)
			{
				// Compares identity, not equality.
				return ReferenceEquals(definingSegment.SelectedEntity, ent);
			}
			return false;
		}

		private bool LinkedToEntity
		{
			get 
			{
				// An absolute line never counts as linked, even if its segment still has a
				// selected entity.
				return (definingSegment != null &&
						definingSegment.SelectedEntity != null &&
						alignmentGroup.AlignmentLinkType != StudAlignmentLineLinkType.LinkedToAbsolute);
			}
		}


		public void UnAlign(IWoodWall wall)
		{
			alignmentGroup.Remove(wall.ID);
			markChanged();
		}

		public void Align(IWoodWall wall)
		{
			// The check keeps wall IDs from being listed twice, but AlignStuds and the change
			// notice run on every call.
			if (!alignmentGroup.Contains(wall.ID))
			{
				alignmentGroup.Add(new AlignedWallProperties(wall.ID, wall.EntityName));
			}
			wall.AlignStuds(this);
			markChanged();
		}

		void markChanged()
		{
			// ContainedInJob and Parent come from EntityBase; outside a job the change goes
			// unreported.
			if (ContainedInJob)
			{
				Parent.EntityChanged(this, EntityChangeType.Properties);
			}
		}

		public void ChangeLinkType(StudAlignmentLineLinkType linkType)
		{
			// Working on a copy means UpdateFromGroup still sees the old link type in
			// alignmentGroup to compare against.
			StudAlignmentGroup updatedGroup = alignmentGroup.CreateCopy() as StudAlignmentGroup;
			updatedGroup.AlignmentLinkType = linkType;
				UpdateFromGroup(updatedGroup);
			}

		public void Rename(string newName)
		{
			// The name is changed in place; EntityName reads it directly.
			alignmentGroup.Name = newName;
		}

		#endregion

		#region IDraw Members

		public override DrawingPrimitives.DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			var dbuff = new DrawingPrimitives.DrawingBuffer();

			// Every other view gets an empty buffer.
			if (viewType == ViewType.FrontView)
			{
				var buff = new DrawingPrimitives.GroupPrimitive(ID, DrawingPrimitives.Primitive.VisibilityCheckType.DoNotCheckVisibility);
				// A hidden line still adds its group, with its ID, but the group holds no
				// primitives.
				if (!Hidden)
				{
					LineEq eq = AlignmentLine;
					var line = new DrawingPrimitives.LineEquation(Types.MaskDetail(FamilyType.StudAlignmentType, WallLineID.AlignmentLine), eq.A, eq.B, eq.C);
					line.ColorMask = Types.MaskDetail(FamilyType.StudAlignmentType, WallLineID.AlignmentLineColor);
					buff.Primitives.Add(line);
					buff.SetMaskFromPrimitives();
					// The primitive is a full line equation, which has no finite extent to bound.
					buff.HasBounds = false;
				}
				dbuff.Add(buff);
			}
			return dbuff;
		}

		ViewType IDraw.ViewsNotValidForDrawing
		{
			get 
			{	
				// XOR clears only the FrontView flag, so every view except the front view is
				// marked invalid.
				return ViewTypeExt.AllViews ^ ViewType.FrontView;
			}
		}

		#endregion

		#region ISelectable Members


		public HitTestConstraintType HitTestConstraint
		{
			get
			{
				return HitTestConstraintType.CanSelect;
			}
		}

		public float HitTest(ref HitTestDetail detail)
		{
			// The hit test runs against the last drawn buffer, so the line can be hit only after
			// it has been drawn in the front view.
			return base.HitTestLastDrawnPrimitiveBuffer(ref detail);
		}

		public LineSeg3D LineSegment(EntitySegment entitySegment)
		{
			return new LineSeg3D();
		}

		public bool HitTestLine(ref HitTestDetail detail, LineSeg lineSegment)
		{
			return false;
		}

		public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
		{
			return false;
		}

		public override bool ValidViewForSelection(ViewType view)
		{
			return view == ViewType.FrontView;
		}
		#endregion


		#region IEntity Members

		public override string EntityName
		{
			get
			{
				return alignmentGroup.Name;
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.STUDALIGNMENTENTITYTYPEDISPLAYSTRING);
			}
		}

		#endregion

		#region ISupportColors
		public override bool RegisterLocalMaskEnums()
		{
			return false;
		}
		#endregion



		public override void UpdateEntityInfo(Interfaces.EntityInfo entityInfo)
		{
			entityInfo.Name = EntityTypeName + " - " + EntityName;
			var eq = AlignmentLine;
			// Horizontal lines are labelled "Y:" and vertical ones "X:", both using eq.C as a
			// display distance; sloped lines get no label.
			if (eq.IsHorizontal())
			{
				var height = UnitsFactory.DefaultInstance.InternalToDisplayString(eq.C, Daldaren.Shared.Units.Type.Distance, true);
				entityInfo.Name += " Y: " + height;
			}
			else if (eq.IsVertical())
			{
				var height = UnitsFactory.DefaultInstance.InternalToDisplayString(eq.C, Daldaren.Shared.Units.Type.Distance, true);
				entityInfo.Name += " X: " + height;
			}
		}
		#region ISerializable Members

		private StudAlignmentEntity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Fields are restored by the shared helper rather than set one by one here.
			Serialization.SerializeHelper.DataIn(this, info, context);
		}

		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			Serialization.SerializeHelper.DataOut(this, info, context);
		}

		#endregion

	}
}
