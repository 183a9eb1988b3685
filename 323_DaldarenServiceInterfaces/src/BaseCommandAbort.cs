namespace Daldaren.ServiceInterfaces
{
    public abstract partial class BaseCommand
    {
        /// <summary>
        /// Aborts the command whatever state it is in; whether it was aborted. A command with no
        /// state of its own to end aborts at once (parts 024, 210, 212 and 324 end theirs).
        /// </summary>
        public virtual bool Abort()
        {
            return true;
        }
    }
}
