namespace Daldaren.Engineering
{
    using LormeNix.ModeledTruss;

    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;

    public static partial class TrussDesignEngineUtility
    {
        /// <summary>
        /// Tells the models of a truss that it changed (a detail's settings, a dado cut, a
        /// strongback...): the truss's entity (its profile, or the modeled truss itself when it is
        /// an entity) passes the change up to its parents, the job's views are told it changed and
        /// the job is marked changed. Nothing happens without a modeled truss.
        /// </summary>
        public static void NotifyModelsOfTrussChanges(IJobPortalEx jobPortal, IModeledTrussFrame modeledTrussFrame, EntityChangeType changeType)
        {
            if (modeledTrussFrame == null)
            {
                return;
            }
            IEntity entity = modeledTrussFrame.TrussProfile() as IEntity ?? modeledTrussFrame as IEntity;
            if (entity == null)
            {
                return;
            }
            entity.Parent?.EntityChanged(entity, changeType);
            IJob job = jobPortal?.Job;
            if (job != null)
            {
                job.EntityChanged(entity);
                job.SetJobChanged();
            }
        }
    }
}
