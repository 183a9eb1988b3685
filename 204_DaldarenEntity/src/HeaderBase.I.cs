namespace Daldaren.Entity
{
    /// <summary>
    /// A header's passive flag, which its opening sets along with its own (IHeader.Passive).
    /// </summary>
    public abstract partial class HeaderBase
    {
        public bool Passive { get; set; }
    }
}
