namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// Called by the program when a command of this manager has completed; nothing to do by default.
        /// </summary>
        public virtual void OnCommandIsComplete()
        {
        }
    }
}
