namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A result under the load it belongs to: a load fragment, a load type or a load combination.
    /// </summary>
    public class LoadingResult<TIdentifier, TLoadObject>
    {
        public LoadingResult(TIdentifier loadIdentifier, TLoadObject loadObject)
        {
            LoadIdentifier = loadIdentifier;
            LoadObject = loadObject;
        }

        public TIdentifier LoadIdentifier { get; private set; }

        public TLoadObject LoadObject { get; private set; }
    }
}
