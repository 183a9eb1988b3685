/*
 * UDLRLinearInputEntity is an abstract entity defined by an input segment, a linear input style
 * and a first-entity flag, optionally carrying a detail object. Subclasses supply the parallel
 * outline segments and implement flipping and centering. Drawing emits a center line and, for the
 * double-line style, the outline lines, picking primary or related highlight IDs from
 * IsFirstEntity. Both public constructors chain into the private one, while deserialization
 * bypasses it and lets SerializeHelper restore the fields.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Wintellect.PowerCollections;

namespace Daldaren.EntityManager.Assistant
{
    [Serializable]
    public abstract class UDLRLinearInputEntity : EntityBase, IDraw, IPersist
    {
        #region Private Attributes

        /// <summary>
        /// Optional; stays null when built from a segment alone or when copying an entity that has
        /// no detail.
        /// </summary>
        private IUDLRInputEntityDetail inputDetail;

        private LineSeg definedInputSegment;

        private LinearInputStyle inputStyle;

        private bool isFirstEntity;

        #endregion

        /// <summary>
        /// The detail is stored as given, not copied, so the caller and this entity share it.
        /// </summary>
        public UDLRLinearInputEntity( IUDLRInputEntityDetail detail, LineSeg inputSegment, LinearInputStyle style, bool isFirst )
            : this( inputSegment, style, isFirst )
        {
            inputDetail = detail;
        }

        /// <summary>
        /// Copy constructor: the segment is rebuilt by the private constructor and the detail is
        /// cloned with Copy, so the copy does not share the source's detail.
        /// </summary>
        public UDLRLinearInputEntity( UDLRLinearInputEntity inputEntity )
            : this( inputEntity.definedInputSegment, inputEntity.inputStyle, inputEntity.isFirstEntity  )
        {
            if ( inputEntity.inputDetail != null )
            {
                inputDetail = inputEntity.inputDetail.Copy();
            }
        }

        private UDLRLinearInputEntity( LineSeg inputSegment, LinearInputStyle style, bool isFirst )

        {
            // Builds a new LineSeg rather than keeping the caller's instance.
            definedInputSegment = new LineSeg( inputSegment );
            inputStyle = style;
            isFirstEntity = isFirst;
        }

        public IUDLRInputEntityDetail InputDetail
        {
            get
            {
                return inputDetail;
            }
        }

        public LineSeg DefinedInputSegment
        {
            get { return definedInputSegment; }
            // Unlike the constructors, the setter stores the given instance directly.
            set { definedInputSegment = value; }
        }

        public LinearInputStyle InputStyle
        {
            get { return inputStyle; }
        }

        public bool IsFirstEntity
        {
            get { return isFirstEntity; }
            set { isFirstEntity = value; }
        }

        /// <summary>
        /// Read only when the style is DoubleLine, to draw the outline lines.
        /// </summary>
        public abstract LineSegArray DoubleLineSegments { get; }

        public abstract void Flip( );

        public abstract void Center( );

        #region IDraw Members

        /// <summary>
        /// Plan and Elevation draw only when the parent is not an BribeLio, which includes a null
        /// parent, while Section and Perspective draw only under an BribeLio, so an entity never
        /// appears in both groups of views.
        /// </summary>
        private bool DrawInThisView( ViewType viewType )
        {
            switch ( viewType )
            {
                case ViewType.Plan:
                case ViewType.Elevation:
                    return !( Parent is BribeLio );
                case ViewType.Section:
                case ViewType.Perspective:
                    return Parent != null && Parent is BribeLio;
                default:
                    return false;
            }
        }

        public override DrawingBuffer GetDrawingBuffer( ViewType viewType, DrawingBufferArgs args )
        {
            DrawingBuffer buffer = new DrawingBuffer( );
            if ( DrawInThisView( viewType ) )
            {
                // Snap types are set to None, so the group offers no snap types.
                GroupPrimitive lGroup = new GroupPrimitive( ID );
                lGroup.SnapTypes = Primitive.SnapType.None;
                // The first entity uses the CenterLine highlight ID and any other uses
                // RelatedCenterLine, so the two can be highlighted apart.
                Line centerLine = new Line( Types.MaskDetail( FamilyType.InputTracker, IsFirstEntity ? InteractiveSelection.HighlightID.CenterLine : InteractiveSelection.HighlightID.RelatedCenterLine ), DefinedInputSegment[0], DefinedInputSegment[1] );
                centerLine.DrawOrderHint = Primitive.DrawingOrderHint.UDLRInputEntityCenterLine;
                lGroup.Primitives.Add( centerLine );
                if ( inputStyle == LinearInputStyle.DoubleLine )
                {
                    Mask lineIDMask = Types.MaskDetail( FamilyType.InputTracker, IsFirstEntity ? InteractiveSelection.HighlightID.OutlineLine : InteractiveSelection.HighlightID.RelatedOutlineLine );
                    foreach ( LineSeg seg in DoubleLineSegments )
                    {
                        Line aLine = new Line( lineIDMask, seg[0], seg[1] );
                        // Outline lines share the center line's draw order hint, and so does the
                        // group below.
                        aLine.DrawOrderHint = Primitive.DrawingOrderHint.UDLRInputEntityCenterLine;
                        lGroup.Primitives.Add( aLine );
                    }
                }
                lGroup.DrawOrderHint = Primitive.DrawingOrderHint.UDLRInputEntityCenterLine;
                // Sets the group mask from its lines after all of them are added, so the outline
                // lines are included.
                lGroup.SetMaskFromPrimitives();
                buffer.Add( lGroup );
            }
            return buffer;
        }

        #endregion

        public override bool RegisterLocalMaskEnums()
        {
            return true;
        }

        #region Persist Implementation

        /// <summary>
        /// Deserialization constructor; it does not go through the private constructor, so the
        /// fields come only from SerializeHelper.
        /// </summary>
        protected UDLRLinearInputEntity( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn( this, info, context );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataOut( this, info, context );
        }

        #endregion        
    }
}
