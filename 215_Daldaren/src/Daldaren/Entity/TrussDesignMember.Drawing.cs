using System.Drawing;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.FabricatedItems;

// What part 215's repair scab entity (Entity/TrussDesignRepairScab.cs) builds on: a design member
// made of its part alone, under the truss it is put in (as the entity creator puts its entities),
// and the drawing of a design member in each view, which a kind of member gives its own way.
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        /// <summary>
        /// A design member of the member alone: its truss is the truss profile it is put under.
        /// </summary>
        public TrussDesignMember(ITrussMember member)
            : this(null, member)
        {
        }

        /// <summary>The member's colour in 3D: that of its elevation member lines.</summary>
        protected virtual Color Color
        {
            get { return RuntimeDrawingDataManager.GetColorLineStyle(TrussMemberDrawingMaskCache.MemberLineMask(TrussMemberLineID.TopLine)).FillColor.Color; }
        }

        /// <summary>The name of the member's kind of entity.</summary>
        protected virtual string GetEntityTypeName()
        {
            return EntityTypeName;
        }

        /// <summary>Adds the member's 3D primitives (a kind of member that has a solid adds it).</summary>
        internal virtual void AddProjectionPrimitives(GroupPrimitive gp)
        {
        }

        /// <summary>Adds the member's plan primitives (a kind of member seen in plan adds them).</summary>
        internal virtual void AddPlanPrimitives(GroupPrimitive gp)
        {
        }

        /// <summary>
        /// Adds the member's elevation primitives (a kind of member drawn apart from its truss adds
        /// them).
        /// </summary>
        protected virtual void DrawElevation(GroupPrimitive gp, ViewType viewType, DrawingBufferArgs args, ToolWindowTypes toolWindowType)
        {
        }

        /// <summary>
        /// The member's primitives in the view: its elevation, 3D or plan drawing, in one group; none
        /// in a view it is not drawn in.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer dbuff = new DrawingBuffer();
            if ((ViewsNotValidForDrawing & viewType) != ViewType.NONE)
            {
                return dbuff;
            }
            GroupPrimitive gp = new GroupPrimitive(ID);
            if ((viewType & ViewType.Elevation) != ViewType.NONE)
            {
                DrawElevation(gp, viewType, args, ToolWindowTypes.None);
            }
            else if (viewType == ViewType.ProjectionView)
            {
                AddProjectionPrimitives(gp);
            }
            else if (viewType == ViewType.Plan)
            {
                AddPlanPrimitives(gp);
            }
            if (gp.Primitives.Count > 0)
            {
                gp.SetMaskFromPrimitives();
                dbuff.Add(gp);
            }
            return dbuff;
        }
    }
}
