/*
 * Wraps a Highlight so the entity manager can draw it, only in the view where it was created and
 * on top of other drawing. The Highlight field is not serialized. A deserialized entity has none
 * and draws only an empty group. RegisterLocalMaskEnums gives the Highlighter family a green
 * primary style and a red secondary style.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Primitive=Daldaren.Shared.DrawingPrimitives.Primitive;

namespace Daldaren.EntityManager.Assistant
{
	[Serializable]
	public class HighlightEntity : EntityBase, IDraw, IPersist, ISerializable
	{
		[NonSerialized] 
		private Highlight _highlight;
		
		public Highlight Highlight
		{
			get { return _highlight; }
			set { _highlight = value; }
		}

		public HighlightEntity(Highlight highlight)
		{
			_highlight = highlight;
		}

		/// <summary>
		/// Restores base data through SerializeHelper and sets the highlight to null on purpose,
		/// since it was never written out.
		/// </summary>
		private HighlightEntity(SerializationInfo info, StreamingContext context) : base()
		{
			SerializeHelper.DataIn(this, info, context);
			_highlight = null;
		}

		// ISerializable
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public override ViewType ViewsNotValidForDrawing
		{
			// Every view except the creation view is reported invalid for drawing.
			get { return ViewType.AllViews & ~ViewTypeCreatedIn; }
		}

		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			DrawingBuffer db = new DrawingBuffer();

			if (viewType == ViewTypeCreatedIn)
			{
				// A group is added even with no highlight, so the creation view always gets
				// exactly one group.
				GroupPrimitive gp = new GroupPrimitive(ID, Primitive.VisibilityCheckType.OrMask);
				if (_highlight != null)
				{
					_highlight.AddPrimitive(viewType, gp);
					gp.DrawOrderHint = Primitive.DrawingOrderHint.Topmost;
					// The mask is derived only after the highlight has added its primitives.
					gp.SetMaskFromPrimitives();
				}
				db.Add(gp);
			}

			return db;
		}

		public override string EntityName
		{
			get { return EntityTypeName; }
		}

		public override string EntityTypeName
		{
			get { return "Highlight"; }
		}

		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum(FamilyType.Highlighter, typeof(HighlightID));
			Types.RegisterDefaultColorStyle(FamilyType.Highlighter, HighlightID.HighlightPrimary,
				Color.Green, Color.Green, null, 3);
			Types.RegisterDefaultColorStyle(FamilyType.Highlighter, HighlightID.HighlightSecondary,
				Color.Red, Color.Red, null, 3);
			return true;
		}

		public override void UpdateEntityInfo(EntityInfo entityInfo)
		{
			entityInfo.Name = EntityName;
			entityInfo.Properties = EntityName;
			entityInfo.ShortInfo = " ";
			return;
		}
	}
}
