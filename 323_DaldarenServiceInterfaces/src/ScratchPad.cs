using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    // The scratch pad part 088's auto-frame makes a framing set on before it goes into the job: the
    // entities are held aside, then handed all at once to the container the pad was made for.
    public partial interface IScratchPad
    {
        /// <summary>
        /// Holds the entity on the pad (once); false when it already is.
        /// </summary>
        bool AddEntity(IEntity entity);

        /// <summary>
        /// Hands every held entity, in the order added, to the pad's container, and empties the pad.
        /// </summary>
        void TransferAllEntities();
    }

    /// <summary>
    /// Makes a scratch pad for a container (the level the entities go into).
    /// </summary>
    public static class ScratchPadFactory
    {
        public static IScratchPad NewInstance(IEntityContainer target)
        {
            return new ScratchPad(target);
        }

        private sealed class ScratchPad : IScratchPad
        {
            private readonly IEntityContainer target;

            private readonly List<IEntity> entities = new List<IEntity>();

            public ScratchPad(IEntityContainer target)
            {
                this.target = target;
            }

            public bool AddEntity(IEntity entity)
            {
                if (entity == null || entities.Contains(entity))
                    return false;
                entities.Add(entity);
                return true;
            }

            public void TransferAllEntities()
            {
                foreach (IEntity entity in entities)
                    target.AddEntity(entity);
                entities.Clear();
            }
        }
    }
}
