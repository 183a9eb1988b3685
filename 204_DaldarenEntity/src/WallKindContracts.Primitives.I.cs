namespace Daldaren.Entity
{
    public partial interface ISimpleWall
    {
        /// <summary>Brings the members' primitives, made in the wall's own frame, into the view.</summary>
        void TransformMemberPrimitives(Daldaren.Shared.ViewType viewType, Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp);
    }
}
