using Daldaren.Geometry;
using Daldaren.Shared;

// Members of the label and container contracts that part 204's custom rough opening implements
// explicitly, and that the labelled entities and containers of the other parts already give.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntityLabel
    {
        /// <summary>The kind's name in labels.</summary>
        string EntityLabelType { get; }

        /// <summary>The line along which a label of the entity may be moved in the view; null for none.</summary>
        LineSeg GetLabelPositionConstraintSegment(Daldaren.Entity.ILabel label, ViewType vt);

        /// <summary>Whether the label is one of the entity's own.</summary>
        bool IsMyLabel(Daldaren.Entity.ILabel label);
    }

    public partial interface IEntityContainer
    {
        /// <summary>Adds the entity to the held entities without making this its parent; false if held already.</summary>
        bool AddEntityWithoutSettingParentContainer(IEntity entity);

        /// <summary>The held entity nearest the hit test's point, filling the detail; null for none.</summary>
        IEntity FindClosestOfType(ref HitTestDetail detail);
    }

    public partial class BribeLio
    {
        public bool AddEntityWithoutSettingParentContainer(IEntity entity)
        {
            if (Entities.Contains(entity))
                return false;
            Entities.Add(entity);
            return true;
        }

        public IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            return EntityEnumerableUtilities.FindClosestOfType(Entities, ref detail);
        }
    }
}
