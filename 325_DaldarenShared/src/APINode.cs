namespace Daldaren.Shared
{
    /// <summary>
    /// An object of the model as the interfaces hand it out, such as the object a post's top is
    /// linked to: whether it is sloped (a post under a sloped object shows its top end cut).
    /// </summary>
    public class APINode
    {
        public bool IsObjectSloped { get; set; }
    }
}
