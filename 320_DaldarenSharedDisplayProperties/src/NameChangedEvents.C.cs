namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>Asks a name change's handlers: the name is taken when none refuses it (or none is hooked).</summary>
    internal static class NameChangedEvents
    {
        public static bool Accepts(NameChangedEventHandler handlers, string newName)
        {
            if (handlers == null)
                return true;
            foreach (NameChangedEventHandler handler in handlers.GetInvocationList())
            {
                if (!handler(newName))
                    return false;
            }
            return true;
        }
    }
}
